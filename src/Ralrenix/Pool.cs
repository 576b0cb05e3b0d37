/*
 * Reuses clones of one template GameObject. The getter hands out the most recently returned
 * inactive clone and reactivates it; if none is inactive, it returns null when capped or creates a
 * new clone. The setter deactivates an object and stores it for reuse. The preinstantiating
 * constructors push their clones through the setter, so they start inactive. Components that
 * implement IPooling are told which pool owns them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ralrenix {
    public class Pool {

        private GameObject poolObject;
        private bool capped;
        private bool hidden;

        private List<GameObject> poolActive = new List<GameObject>();
        private List<GameObject> poolInActive = new List<GameObject>();

        public Pool(GameObject obj) {
            this.poolObject = obj;
            // The template is set active, and clones copy that state, so they are active until
            // stored.
            this.poolObject.SetActive(true);
        }

        public Pool(GameObject obj, int preInstantiated) : this(obj) {
            for (int i = 0; i < preInstantiated; i++) {
                GameObject instance = UnityEngine.Object.Instantiate(this.poolObject);

                // give instances a number. for debugging purposes onaly
                instance.name = instance.name.Replace("(Clone)", "_" + i);

                IPooling[] pooling = instance.GetComponents<IPooling>();

                if (pooling.Length > 0) {
                    foreach (IPooling p in pooling) {
                        p.SetOwnPool(this);
                    }
                }
                this.PoolObject = instance;
            }
        }

        /// <summary>
        /// The constructors chain from this one to the three-argument one, then the two-argument
        /// one, then the one-argument one. So capped and hidden are assigned only after the
        /// preinstantiated clones are already stored, and those clones do not get HideInHierarchy.
        /// </summary>
        public Pool(GameObject obj, int preInstantiated, bool hardCapped, bool hidden) : this(obj, preInstantiated, hardCapped) {
            this.hidden = hidden;
        }

        public Pool(GameObject obj, int preInstantiated, bool hardCapped) : this(obj, preInstantiated) {
            this.capped = hardCapped;
        }

        public UnityEngine.GameObject PoolObject {
            get {
                if (poolInActive.Count != 0) {
                    // Taking from the end of the list makes reuse last-in, first-out.
                    GameObject obj = poolInActive[poolInActive.Count - 1];
                    poolInActive.RemoveAt(poolInActive.Count - 1);
                    obj.SetActive(true);
                    if (hidden) {
                        obj.hideFlags = HideFlags.None;
                    }

                    poolActive.Add(obj);

                    return obj;
                }
                if (capped) {
                    return null;
                }
                return AddActive();
            }

            set {
                // Objects not tracked as active are still accepted and stored.
                if (poolActive.Contains(value)) {
                    poolActive.Remove(value);
                }

                value.SetActive(false);

                if (hidden) {
                    value.hideFlags = HideFlags.HideInHierarchy;
                }

                poolInActive.Add(value);
            }
        }

        private GameObject AddActive() {
            GameObject obj = UnityEngine.Object.Instantiate(this.poolObject);
            // Every IPooling component found here receives the pool.
            foreach (IPooling pooling in obj.GetComponents<IPooling>()) {
                pooling.SetOwnPool(this);
            }

            poolActive.Add(obj);

            return obj;
        }
    }
}
