/*
 * Thin helpers over PathologicalGames PoolManager that spawn and despawn through the one pool
 * registered under POOL_KEY. The generic Spawn overloads return a component from the spawned
 * instance.
 */
using PathologicalGames;
using UnityEngine;

namespace Rooster
{
 
    public static class PoolUtils
    {
        /// <summary>
        /// A pool must be registered under this name before any call, or the lookup fails.
        /// </summary>
        public const string POOL_KEY = "Pools";

        public static T Spawn<T>(Transform transform, Vector3 position, Quaternion rotation) where T : Component
        {
            // GetComponent returns null when the spawned object lacks T.
            return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation).GetComponent<T>();
        }

        public static T Spawn<T>(string prefapName, Vector3 position, Quaternion rotation) where T : Component
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation).GetComponent<T>();
        }

        public static Transform Spawn(string prefapName, Vector3 position, Quaternion rotation)
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation);
        }

        public static Transform Spawn(Transform transform, Vector3 position, Quaternion rotation)
        {
            return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation);
        }

        public static void Despawn(Transform transform) {
            // Only active objects are despawned, so calling this on an inactive instance does
            // nothing.
            if (transform.gameObject.activeSelf) {
				
                PoolManager.Pools[POOL_KEY].Despawn ( transform);
			
			}
         
        }

        public static void Despawn(Transform transform, float time) {
            // Activity is checked at call time; the pool handles the delay itself.
            if (transform.gameObject.activeSelf) {

				PoolManager.Pools [POOL_KEY].Despawn (transform, time);
            }
            
        }
    }
}
