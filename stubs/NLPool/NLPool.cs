// Stand-in for the NLPool object pool asset: PoolManager and PoolObject.
// Not the asset: a plain pool of prefab copies, made with Instantiate and reused once returned (see README, stubs/).
using System.Collections.Generic;
using UnityEngine;

namespace NLPool
{
    public class PoolManager : MonoBehaviour
    {
        static PoolManager instance;

        /// <summary>The prefabs the pool copies, by id (host-set, as the scene would).</summary>
        public List<GameObject> prefabs = new List<GameObject>();

        readonly Dictionary<int, Stack<PoolObject>> free = new Dictionary<int, Stack<PoolObject>>();

        void Awake()
        {
            instance = this;
        }

        // Hands out an active copy of prefab `id`: a returned one if there is one, else a new one.
        public static PoolObject Get(int id)
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PoolManager>();
            }
            return instance.Take(id);
        }

        PoolObject Take(int id)
        {
            Stack<PoolObject> stack;
            if (free.TryGetValue(id, out stack))
            {
                while (stack.Count > 0)
                {
                    PoolObject pooled = stack.Pop();
                    if (pooled != null)
                    {
                        pooled.gameObject.SetActive(true);
                        return pooled;
                    }
                }
            }
            GameObject copy = Instantiate(prefabs[id]);
            PoolObject made = copy.GetComponent<PoolObject>();
            if (made == null)
            {
                made = copy.AddComponent<PoolObject>();
            }
            made.pool = this;
            made.prefabId = id;
            copy.SetActive(true);
            return made;
        }

        internal void Put(PoolObject pooled)
        {
            Stack<PoolObject> stack;
            if (!free.TryGetValue(pooled.prefabId, out stack))
            {
                stack = new Stack<PoolObject>();
                free[pooled.prefabId] = stack;
            }
            if (!stack.Contains(pooled))
            {
                stack.Push(pooled);
            }
        }
    }

    public class PoolObject : MonoBehaviour
    {
        internal PoolManager pool;
        internal int prefabId;

        // Hides the copy and gives it back to its pool for the next Get.
        public void Return()
        {
            gameObject.SetActive(false);
            if (pool != null)
            {
                pool.Put(this);
            }
        }
    }
}
