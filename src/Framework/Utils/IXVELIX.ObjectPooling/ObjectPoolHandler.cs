/*
 * Keeps one static Pool per name and hands out or takes back pooled GameObjects.
 * InitializeObjectPooling builds a pool, named after the prefab, for each GameObject prefab under
 * the Resources folder at prefabFolderPath, and fills each to its target count. It then starts a
 * coroutine that, every timeBetweenCycles seconds, lets each pool move its stock of inactive
 * instances toward that target. Release goes through the instance's ObjectPoolItem, which calls
 * back into the owning pool.
 */
using IXVELIX.Coroutines;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IXVELIX.ObjectPooling
{
    public class ObjectPoolHandler
    {

        #region Variables


        protected static bool isInitialized = false;

        public static float timeBetweenCycles = 1f;
        /// <summary>
        /// Caps how many instances each pool creates or destroys in one cycle.
        /// </summary>
        public static int maxInstantiationsPerCycle = 1;
        public static bool pauseCycle = false;
        public static string prefabFolderPath = "ObjectPooledPrefabs";
        public static int defaultMaxInstances = 5;


        protected static Dictionary<string, Pool> poolDictionary = new Dictionary<string, Pool>();
        static CoroutineWrapper primaryCycle;

        #endregion



        #region Properties

        public static bool IsInitialized { get { return isInitialized; } }

        #endregion



        #region Setup methods

        public static void InitializeObjectPooling()
        {
            CreatePools();
            poolDictionary.OrderByDescending(x => x.Value.priority);
            primaryCycle = new CoroutineWrapper(PoolCycle());
            primaryCycle.Start();
            isInitialized = true;
        }

        public static void CreatePools()
        {
            GameObject[] prefabArray = Resources.LoadAll<GameObject>(prefabFolderPath);
            for (int i = 0; i < prefabArray.Length; i++)
            {
                // Names already registered are skipped, so calling this again only adds pools for
                // newly found prefabs.
                if (!poolDictionary.ContainsKey(prefabArray[i].name))
                {
                    AddPool(prefabArray[i].name, new Pool(prefabArray[i]), true);
                }
            }
        }

        public static void AddPool(string poolName, Pool pool, bool spawnMaxInstances)
        {
            // Dictionary.Add throws on a name already present.
            poolDictionary.Add(poolName, pool);

            if (spawnMaxInstances)  // Instatiates the objects of the pool on the set up
            {
                pool.CreateInstances(pool.targetInstances);
            }
        }

        #endregion



        #region Runtime Functions

        public static T Get<T>(string objectID) where T : Component
        {
            // Only logs; the lookup below still runs.
            if (!isInitialized)
            {
                Debug.LogError("Object Pooling is not initialized");
            }

            GameObject gameObject = Get(objectID);

            return gameObject.GetComponent<T>();
        }

        public static GameObject Get(string objectID)
        {
            // An unknown objectID throws KeyNotFoundException from the dictionary indexer.
            Pool pool = poolDictionary[objectID];

            return pool.Get();
        }

        public static void Release(GameObject gameObject)
        {
            ObjectPoolItem objectPoolItem = gameObject.GetComponent<ObjectPoolItem>();
            objectPoolItem.OnManualRelease();
        }


        public static void ReleaseAllChildren(Transform parentTransform)
        {
            // Always takes child 0. Unparenting removes it from this transform, so childCount
            // drops by one each pass until the loop ends.
            while (parentTransform.childCount > 0)
            {
                var child = parentTransform.GetChild(0);
                child.SetParent(null, false);
                child.gameObject.SetActive(false);

                Release(child.gameObject);
            }
        }

        #endregion



        #region Pool Cycle

        public static IEnumerable PoolCycle()
        {
            while (true)
            {
                // pauseCycle is read only here, so pausing during the wait does not skip the
                // update that follows it. While paused, the loop rechecks every frame.
                if (!pauseCycle)
                {
                    yield return new WaitForSeconds(timeBetweenCycles);

                    yield return new WaitForEndOfFrame();

                    foreach (var pool in poolDictionary)
                    {
                        pool.Value.Update();
                    }
                }
                else
                {
                    yield return null;
                }

            }
        }

        #endregion

        #region Timers


        /// <summary>
        /// Starts its own coroutine that releases go after timer seconds.
        /// </summary>
        public static void ReleaseTimer(GameObject go, float timer)
        {
            new CoroutineWrapper(B_ReleaseTimer(go, timer)).Start();
        }

        static IEnumerable B_ReleaseTimer(GameObject go, float timer)
        {
            yield return new WaitForSeconds(timer);
            ObjectPoolHandler.Release(go);
        }
    }

        #endregion
}
