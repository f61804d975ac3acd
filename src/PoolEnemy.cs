/*
 * A spawn point filled from a PoolManager pool while the main camera's trigger overlaps it.
 * Entering or staying in that trigger spawns the object picked by type and keeps it in
 * ObjectPoolingCurrent; leaving deactivates it. IsPool stops repeat spawns during one visit, and
 * IsKill blocks all three handlers.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class PoolEnemy : MonoBehaviour
{
    public enum EnemyPoolType
    {
        MO1,
        MO2,
        MO3,
        MO4,
        MO5,
        MO6,
        ChuotChui,
        BinhBonus,
        Gift,
        
    }
    /// <summary>
    /// The enum order matches the names array in Spawn, so the values map to indexes 0 to 8.
    /// </summary>
    public EnemyPoolType type;
    public bool IsPool;
    public bool IsKill;
    public Transform ObjectPoolingCurrent;

    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("MainCamera") && !IsKill)
        {
           
            IsPool = true;
            SpawnEnemy();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Spawns when the point is already inside the camera trigger without an enter event;
        // IsPool limits it to one spawn per visit.
        if (other.tag.Equals("MainCamera") && !IsPool && !IsKill)
        {
            IsPool = true;
            SpawnEnemy();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("MainCamera") && IsPool && !IsKill)
        {
            IsPool = false;
            // The spawned object is only deactivated here, not despawned through its pool.
            ObjectPoolingCurrent.gameObject.SetActive(false);
        }
    }

    void SpawnEnemy()
    {
        switch (type)
        {
            case EnemyPoolType.MO1:
                Spawn(0);
                break;
            case EnemyPoolType.MO2:
                Spawn(1);
                break;
            case EnemyPoolType.MO3:
                Spawn(2);
                break;
            case EnemyPoolType.MO4:
                Spawn(3);
                break;
            case EnemyPoolType.MO5:
                Spawn(4);
                break;
            case EnemyPoolType.MO6:
                Spawn(5);
                break;
            case EnemyPoolType.ChuotChui:
                Spawn(6);
                break;
            case EnemyPoolType.BinhBonus:
                Spawn(7);
                break;
            case EnemyPoolType.Gift:
                Spawn(8);
                break;
        }
    }

    void Spawn(int index)
    {
        string[] names = { "MO1Enemy", "MO2Enemy", "MO3Enemy", "MO4Enemy", "MO5Enemy", "MO6Enemy", "ChuotChui", "BinhBonus", "Gift" };
        // Enemies come from the "Enemy" pool, the bottle and the gift from the "Item" pool.
        ObjectPoolingCurrent = PoolManager.Pools[index < 7 ? "Enemy" : "Item"].Spawn(names[index], transform.position, Quaternion.identity);
    }
}
