/*
 * Sends its own transform back to the PoolManager pool named by _name, parenting it under that
 * pool's transform.
 */
using PathologicalGames;
using UnityEngine;

public class PoolObject : MonoBehaviour
{

    public enum PoolName
    {
        Item,
        Enemy,
        Effect,
        Bullet
    }

    public PoolName _name;

    public void _OnDisable()
    {
        switch (_name)
        {
            case PoolName.Item:
                // Each case checks IsSpawned first, so calling _OnDisable on an object that pool
                // does not list as spawned does nothing.
                if (PoolManager.Pools["Item"].IsSpawned(transform))
                {
                    PoolManager.Pools["Item"].Despawn(transform, PoolManager.Pools["Item"].transform);
                }
                break;
            case PoolName.Enemy:
                if (PoolManager.Pools["Enemy"].IsSpawned(transform))
                {
                    PoolManager.Pools["Enemy"].Despawn(transform, PoolManager.Pools["Enemy"].transform);
                }
                break;
            case PoolName.Effect:
                if (PoolManager.Pools["Effect"].IsSpawned(transform))
                {
                    PoolManager.Pools["Effect"].Despawn(transform, PoolManager.Pools["Effect"].transform);
                }
                break;
            case PoolName.Bullet:
                if (PoolManager.Pools["Bullet"].IsSpawned(transform))
                {
                    PoolManager.Pools["Bullet"].Despawn(transform, PoolManager.Pools["Bullet"].transform);
                }
                break;
        }
    }
}
