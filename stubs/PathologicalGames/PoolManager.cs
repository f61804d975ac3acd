// Stand-in for the pooling package PoolManager (PathologicalGames): named pools that reuse despawned instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            EngineHost.Resetting += () => Pools.Clear();
        }
    }

    // Registers under poolName (or its GameObject's name) in Awake; prefabs are templates looked up by name.
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();

        private readonly List<Transform> instances = new List<Transform>();
        private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        private readonly HashSet<Transform> spawned = new HashSet<Transform>();
        private string registeredName;

        private void Awake()
        {
            registeredName = string.IsNullOrEmpty(poolName) ? gameObject.name : poolName;
            PoolManager.Pools[registeredName] = this;
        }

        private void OnDestroy()
        {
            if (registeredName != null && PoolManager.Pools.TryGetValue(registeredName, out SpawnPool p) && ReferenceEquals(p, this))
            {
                PoolManager.Pools.Remove(registeredName);
            }
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform prefab = prefabs.Find(p => p != null && p.name == prefabName);
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + name + ": no prefab named " + prefabName);
                return null;
            }
            return Spawn(prefab, pos, rot);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.transform, pos, rot);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (!prefabs.Contains(prefab))
            {
                prefabs.Add(prefab);
            }
            instances.RemoveAll(t => t == null);
            Transform inst = instances.Find(t => prefabOf[t] == prefab && !spawned.Contains(t));
            if (inst == null)
            {
                GameObject go = (GameObject)Object.Instantiate(prefab.gameObject);
                inst = go.transform;
                int count = 0;
                foreach (Transform t in instances)
                {
                    count += prefabOf[t] == prefab ? 1 : 0;
                }
                go.name = prefab.name + (count + 1).ToString("000");
                instances.Add(inst);
                prefabOf[inst] = prefab;
            }
            inst.parent = transform;
            inst.position = pos;
            inst.rotation = rot;
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                Debug.LogWarning("SpawnPool " + name + ": " + instance.name + " is not spawned by this pool");
                return;
            }
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        public void Despawn(Transform instance, Transform parent)
        {
            Despawn(instance);
            instance.parent = parent;
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }

        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && spawned.Contains(instance))
            {
                Despawn(instance);
            }
        }
    }
}
