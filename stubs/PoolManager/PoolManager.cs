// Stand-in for PoolManager (PathologicalGames): named pools that spawn copies of prefabs and take them back for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<Transform, GameObject> spawned = new Dictionary<Transform, GameObject>();
        readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>();
        int count;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = name.Replace("Pool", "");
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (PoolManager.Pools.TryGetValue(poolName, out p) && ReferenceEquals(p, this)) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(GameObject prefab)
        {
            Transform inst = null;
            List<Transform> free;
            if (despawned.TryGetValue(prefab, out free))
                while (inst == null && free.Count > 0) { inst = free[free.Count - 1]; free.RemoveAt(free.Count - 1); }
            if (inst == null)
            {
                inst = ((GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity)).transform;
                inst.name = prefab.name + (++count).ToString("000");
            }
            else
            {
                inst.position = Vector3.zero;
                inst.rotation = Quaternion.identity;
            }
            inst.SetParent(transform, true);
            spawned[inst] = prefab;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, transform);
        }

        public void Despawn(Transform instance, Transform parent)
        {
            GameObject prefab;
            if (!spawned.TryGetValue(instance, out prefab))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            spawned.Remove(instance);
            instance.SetParent(parent, true);
            instance.gameObject.SetActive(false);
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
            free.Add(instance);
        }
    }
}
