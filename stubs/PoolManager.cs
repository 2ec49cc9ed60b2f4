// Stand-in for PathologicalGames PoolManager: named spawn pools that reuse despawned prefab instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        internal static void ResetForHost() { Pools.pools.Clear(); }
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// A pool name that is not yet known gets a new pool object made and registered on the
        /// spot, whereas PoolManager's Pools throws for an unknown name.
        /// </summary>
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
        readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

        public GameObject Spawn(string prefabName) { return Spawn(prefabName, Vector3.zero, Quaternion.identity); }

        /// <summary>
        /// Loads the prefab by name through Resources and returns the GameObject, whereas
        /// PoolManager's Spawn returns a Transform.
        /// </summary>
        public GameObject Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform inst = null;
            List<Transform> free;
            if (despawned.TryGetValue(prefabName, out free))
                while (inst == null && free.Count > 0) { inst = free[free.Count - 1]; free.RemoveAt(free.Count - 1); }
            if (inst == null)
            {
                inst = ((GameObject)Instantiate(Resources.Load(prefabName))).transform;
                prefabOf[inst] = prefabName;
            }
            inst.parent = transform;
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst.gameObject;
        }

        public void Despawn(Transform instance)
        {
            string prefabName;
            if (!prefabOf.TryGetValue(instance, out prefabName)) return;
            List<Transform> free;
            if (!despawned.TryGetValue(prefabName, out free)) despawned[prefabName] = free = new List<Transform>();
            if (free.Contains(instance)) return;
            instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.parent = transform;
            instance.gameObject.SetActive(false);
            free.Add(instance);
        }
    }
}
