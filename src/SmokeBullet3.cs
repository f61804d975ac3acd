/*
 * Returns this smoke object to the Boss3Bullet pool, parented under the pool's transform.
 */
using PathologicalGames;
using UnityEngine;

public class SmokeBullet3 : MonoBehaviour
{
    public void DespawnSmoke()
    {
        string poolName = "Boss3Bullet";
        PoolManager.Pools[poolName].Despawn(transform, PoolManager.Pools[poolName].transform);
    }
}
