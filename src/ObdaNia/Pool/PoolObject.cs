/*
 * Keeps a list of clones of one prefab and reuses them. Get reactivates the first inactive clone
 * or instantiates a new one under root, then calls its Initialize hook. Release deactivates a
 * pooled clone and calls its Release hook. A clone's active state is the only record of whether it
 * is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ObdaNia.Pool
{
    public class PoolObject<T> where T : MonoBehaviour, IPoolObjectEventHandler
    {
        private T origin;
        private Transform root;
        private bool positionStays;
        /// <summary>
        /// Counts clones in use, meaning active and not destroyed.
        /// </summary>
        public int PoolCount => pool.Count(UseObjectPredicate);
        private List<T> pool = new List<T>();

        public PoolObject(T origin, Transform root = null, bool positionStays = false)
        {
            this.origin = origin;
            this.root = root;
            this.positionStays = positionStays;
        }

        public T Get()
        {
            var clone = pool.FirstOrDefault(UnUseObjectPredicate);
            // A destroyed clone matches the search but compares equal to null here, so it also
            // leads to a fresh instance.
            if (clone == null)
            {
                // positionStays is Instantiate's instantiateInWorldSpace flag: true keeps the
                // prefab's world position, false places it relative to root.
                clone = UnityEngine.Object.Instantiate(origin, root, positionStays);
                pool.Add(clone);
            }
            clone.gameObject.SetActive(true);
            clone.Initialize();
            return clone;
        }

        public void Release(T target)
        {
            // Only clones created by this pool can be released; any other object throws.
            if (!pool.Exists(x => x == target))
            {
                throw new Exception($"{target.name} は対象外です");
            }

            target.gameObject.SetActive(false);
            target.Release();
        }

        bool UnUseObjectPredicate(T x) => x == null || !x.gameObject.activeSelf;
        bool UseObjectPredicate(T x) => x != null && x.gameObject.activeSelf;
    }
}
