/*
 * Keeps one pooled GUIEntity view per Entity as a child of this transform. It removes a view when
 * its entity posts ENTITY_DESTROY. The entities and destroyCallbacks dictionaries always get and
 * lose the same keys together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using IXVELIX.ObjectPooling;

using IXVELIX.Messages;


[Serializable]
public class GUIEntityCollection: MonoBehaviour
{
    [SerializeField]
    string prefabName;
    Dictionary<Entity, GUIEntity> entities = new Dictionary<Entity, GUIEntity>();
    Dictionary<Entity, Action<MSGS.ENTITY_DESTROY>> destroyCallbacks = new Dictionary<Entity, Action<MSGS.ENTITY_DESTROY>>();

    [HideInInspector]
    public Entity AddEntity { set { AddEntityMethod(value); } }

    [HideInInspector]
    public Entity RemoveEntity { set { RemoveEntityMethod(value); } }

    public void AddEntityMethod(Entity ent)
    {
        // Adding an entity that is already present does nothing, so it keeps a single view and a
        // single destroy listener.
        if(entities.ContainsKey(ent) == false)
        {
            var go = ObjectPoolHandler.Get<GUIEntity>(prefabName);
            if (go == null)
                Debug.LogError("[" + name + "] tried to add prefab entity [" + prefabName + "] but prefab was not found or does not have GUIEntity on it.");

            entities.Add(ent, go);

            go.SetupEntity(ent);
            go.transform.SetParent(transform, false);
            go.gameObject.SetActive(true);

            // The callback is stored per entity so RemoveEntityMethod can unsubscribe exactly this
            // delegate.
            Action<MSGS.ENTITY_DESTROY> callback = (msg) => 
            {
                ent.Messager.RemoveListener(destroyCallbacks[ent]);
                RemoveEntityMethod(ent);
            };

            destroyCallbacks.Add(ent, callback);

            ent.Messager.AddListener<MSGS.ENTITY_DESTROY>(callback);
        }
    }

    public void RemoveEntityMethod(Entity ent)
    {
        if(entities.ContainsKey(ent))
        {
            // The view goes back to the pool before the dictionary entries are dropped. Removing
            // an entity that is not present only logs an error.
            ObjectPoolHandler.Release(entities[ent].gameObject);
            ent.Messager.RemoveListener(destroyCallbacks[ent]);
            destroyCallbacks.Remove(ent);
            entities.Remove(ent);
        }
        else
        {
            Debug.LogError("[" + name + "] tried to remove entity [" + ent.name + "] but entity was not found.");
        }
    }
}
