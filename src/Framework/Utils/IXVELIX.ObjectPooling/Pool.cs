/*
 * Holds the inactive instances of one prefab on a stack and creates more when it runs short.
 * Stacked instances are deactivated and hidden in the hierarchy. Get pops one or instantiates a
 * new one, clears the hide flag and leaves it inactive. Each new instance gets an ObjectPoolItem
 * whose callback returns it to this pool, or destroys it when easyClean is set. Update, called by
 * the handler's cycle, moves the stack size toward targetInstances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXVELIX.ObjectPooling
{
    public class Pool
    {

        protected Stack<GameObject> inactivePool = new Stack<GameObject>();
        protected GameObject prefabReference;
        protected string prefabPath = string.Empty;


        public bool easyClean;
        public int targetInstances;
        public int priority;


        #region Setup Methods

        public Pool(GameObject prefabReference)
        {
            this.prefabReference = prefabReference;
            InitializePool();
        }

        public Pool(string pathName)
        {
            // The path is kept as well, so InstantiateInstance can load from it again if the
            // reference is null.
            prefabPath = ObjectPoolHandler.prefabFolderPath + "/" + pathName;
            prefabReference = (GameObject)Resources.Load(prefabPath, typeof(GameObject));
            InitializePool();
        }

        public void InitializePool()
        {
            // Every pool's target starts at the handler's defaultMaxInstances, read at
            // construction.
            targetInstances = ObjectPoolHandler.defaultMaxInstances;
        }

        public void CreateInstances(int quantity)
        {
            for (int i = 0; i < quantity; i++)
            {
                Disable(InstantiateInstance());
            }
        }

        #endregion




        #region Runtime Functions

        public GameObject Get()
        {
            GameObject go = null;

            if (inactivePool.Count > 0)
            {
                go = inactivePool.Pop();
            }
            else
            {
                go = InstantiateInstance();
            }

            if (go == null)
            {
                Debug.Break();
            }
            go.hideFlags = HideFlags.None;
            return go;
        }

        protected void DisableItem(GameObject item)
        {
            if (easyClean)
            {
                GameObject.Destroy(item);
            }
            else
            {
                Disable(item);
            }
        }

        protected void Disable(GameObject item)
        {
            item.hideFlags = HideFlags.HideInHierarchy;
            item.SetActive(false);

            inactivePool.Push(item);
        }

        #endregion




        #region Pool methods

        GameObject InstantiateInstance()
        {
            GameObject go = null;

            if (prefabReference != null)
            {
                go = GameObject.Instantiate(prefabReference);
            }
            else if (!string.IsNullOrEmpty(prefabPath))
            {
                go = GameObject.Instantiate((GameObject)Resources.Load(prefabPath));
            }
            else
            {
                Debug.LogError("No reference or path to a prefab were given, and so can't instantiate an object to the pool");
                return null;
            }

            ObjectPoolItem poolItemComp = go.GetComponent<ObjectPoolItem>();

            if (poolItemComp == null)
            {
                poolItemComp = go.AddComponent<ObjectPoolItem>();
            }

            // The callback is attached only after deactivation, so an OnDisable raised here finds
            // no callback and cannot push the instance onto the stack; the caller decides what
            // happens to it.
            poolItemComp.gameObject.SetActive(false);
            poolItemComp.OnDisableCallback += DisablePoolItemCallback;

            go.hideFlags = HideFlags.HideInHierarchy;
            return go;
        }

        public void DisablePoolItemCallback(ObjectPoolItem objectPoolItem)
        {
            DisableItem(objectPoolItem.gameObject);
        }

        public void Update()
        {
            // Only stacked instances count, so handed-out objects get replaced. With
            // targetInstances 5, 8 stacked and maxInstantiationsPerCycle 1, difference is 3, one
            // instance is destroyed per call, and the stack reaches 5 after three cycles.
            int difference = inactivePool.Count - targetInstances;
            int instantiationsProcessed = 0;


            while (difference != 0 && instantiationsProcessed < ObjectPoolHandler.maxInstantiationsPerCycle)
            {
                instantiationsProcessed++;
                if (difference > 0)
                {
                    GameObject go = inactivePool.Pop();
                    GameObject.Destroy(go);
                    difference--;
                }
                else if (difference < 0)
                {
                    Disable(InstantiateInstance());
                    difference++;
                }
            }
        }

        #endregion

    }
}
