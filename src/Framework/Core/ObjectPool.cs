/*
 * Hands out reusable GameObject instances, keeping one list per prefab keyed by the prefab's
 * instance ID. Creating an instance first reuses any inactive one in that list, and otherwise
 * instantiates a new one under the pool's own transform. DestroyPool deactivates an instance and
 * re-parents it to the pool, so later requests can hand it out again. Because the pool is a scene
 * singleton, the pool and its child instances are tied to the current scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Resource;

namespace Client.Framework.Core
{
    public class ObjectPool : SceneSingleton<ObjectPool>
    {
        /// <summary>
        /// Each list keeps every instance ever made from that prefab, active or not; an instance
        /// counts as free only while activeSelf is false.
        /// </summary>
        Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>>();

        public GameObject CreateGameObject(string prefabName)
        {
            var prefab = GameSingleton<ResourceManager>.Instance.Get<GameObject>(prefabName);
            Debug.Assert(prefab, "[" + prefabName + "]がResourceManagerにロードされていません");

            return CreateGameObject(prefab);

        }

        public T CreateGameObject<T>(string prefabName)
        {
            var go = CreateGameObject(prefabName);
            return go.GetComponent<T>();
        }

        public T CreateGameObject<T>(GameObject prefab)
        {
            var go = CreateGameObject(prefab);
            return go.GetComponent<T>();
        }

        public GameObject CreateGameObject(GameObject prefab)
        {
            int id = prefab.GetInstanceID();

            if (!pooledGameObjects.ContainsKey(id))
            {
                pooledGameObjects.Add(id, new List<GameObject>());
            }

            List<GameObject> list = pooledGameObjects[id];

            GameObject ret = null;

            // Linear scan in creation order. A reused object keeps the position, rotation and
            // parent it had when it was released.
            foreach (var go in list)
            {
                if (!go.activeSelf)
                {
                    go.SetActive(true);
                    return go;
                }
            }

            ret = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            ret.transform.parent = this.transform;
            list.Add(ret);

            return ret;
        }

        /// <summary>
        /// Nothing is destroyed here. Any object deactivated by other code also becomes free for
        /// reuse.
        /// </summary>
        public void DestroyPool(GameObject go)
        {
            go.SetActive(false);
            go.transform.SetParent(cachedTransform);
        }

        public bool IsContain(GameObject obj)
        {
            // プールに含まれているか
            foreach (var list in pooledGameObjects.Values)
            {
                if (list.Contains(obj))
                {
                    return true;
                }
            }

            return false;
        }
    }

}
