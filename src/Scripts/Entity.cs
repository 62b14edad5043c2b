/*
 * Holds components keyed by their runtime type, one behaviour per concrete type, named child
 * entities and a per-entity messenger, while static lists track every constructed, not yet
 * destroyed entity and the predicate listeners that run when an entity is activated. Behaviours
 * added through AddBehaviours get their FillComponent properties filled by reflection from the
 * components already present, so components must be added before the behaviours that need them.
 * Activate runs children first, then repeating listeners, then one-shot listeners, which are
 * dropped afterwards. Destroy posts ENTITY_DESTROY, removes global relays, clears the messenger,
 * destroys children, stops behaviours and releases a pooled view before clearing components.
 */
using IXVELIX.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;


public class Entity : IEntity
{
    private Entity parent;
    /// <summary>
    /// Used as the key in a parent's nestedEntities at the time of AddEntity, and rewritten by
    /// Destroy, so a later lookup by the new name misses the old key.
    /// </summary>
    public string name = string.Empty;
    public MessagingSystem Messager = new MessagingSystem();
    private Dictionary<string, Entity> nestedEntities = new Dictionary<string, Entity>();
    /// <summary>
    /// Keyed by the component's runtime type, so GetComponent&lt;T&gt; finds a component only when
    /// T is exactly that type, not a base class or interface.
    /// </summary>
    private Dictionary<Type, IComponent> components = new Dictionary<Type, IComponent>();
    public Dictionary<Type, EntityBehaviour> behaviours = new Dictionary<Type, EntityBehaviour>();
    /// <summary>
    /// Closures that remove this entity's global MSGer listeners; Destroy runs them all.
    /// </summary>
    private List<Action> relayUnsubscribers = new List<Action>();
    public Entity(string name)
    {
        this.name = name;
        // Registration happens here rather than in Activate, so FindEntities and the immediate
        // branch of FindFirstEntity already see an entity that has never been activated.
        entities.Add(this);
    }
    private static List<IEntity> entities = new List<IEntity>();
    /// <summary>
    /// Keyed by delegate equality, so a later removal must pass a predicate equal to the one
    /// registered, usually the same instance.
    /// </summary>
    private static Dictionary<Func<IEntity, bool>, List<Action<Entity>>> listenPredicates = new Dictionary<Func<IEntity, bool>, List<Action<Entity>>>();
    private static Dictionary<Func<IEntity, bool>, List<Action<Entity>>> listenPredicatesOneShot = new Dictionary<Func<IEntity, bool>, List<Action<Entity>>>();

    public static IEnumerable<Entity> FindEntities(System.Func<IEntity, bool> predicate)
    {
        // The query is lazy over the static list, so creating or destroying an entity while the
        // result is being enumerated throws InvalidOperationException.
        return entities.Where(predicate).Select(e => (Entity)e);
    }
    public static void AddEntityListener(Func<IEntity, bool> predicate, Action<Entity> callback)
    {
        if (!listenPredicates.TryGetValue(predicate, out var listener))
        {
            listener = new List<Action<Entity>>();
            listenPredicates.Add(predicate, listener);
        }
        // A callback already registered under this predicate is not added twice.
        if (listener.Contains(callback)) return;
        listener.Add(callback);
    }

    /// <summary>
    /// Runs the callback at once on the first registered match; otherwise it waits in the one-shot
    /// table until a matching entity is activated, and then it fires once.
    /// </summary>
    public static void FindFirstEntity(Func<IEntity, bool> predicate, Action<Entity> callback)
    {
        var enumerator = FindEntities(predicate).GetEnumerator();
        if (enumerator.MoveNext())
        {
            callback.Invoke(enumerator.Current);
            return;
        }
        
        //Wait for first

        if (!listenPredicatesOneShot.TryGetValue(predicate, out var listener))
        {
            listener = new List<Action<Entity>>();
            listenPredicatesOneShot.Add(predicate, listener);
        }
        if (listener.Contains(callback)) return;
        listener.Add(callback);
        return;
    }

    public static void RemoveEntityListener(Func<IEntity, bool> predicate, Action<Entity> callback)
    {
        if (listenPredicates.TryGetValue(predicate, out var listener))
        {
            listener.Remove(callback);
            // The emptied entry is dropped so Activate no longer evaluates its predicate.
            if (listener.Count == 0) listenPredicates.Remove(predicate);
        }
    }

    /// <summary>
    /// Applies to current matches now and to future matches on activation; a match that is
    /// registered but not yet activated gets the callback here and again when it activates.
    /// </summary>
    public static void AffectAll(Func<IEntity, bool> predicate, Action<Entity> callback)
    {
        foreach (var entity in FindEntities(predicate)) callback.Invoke(entity);
        AddEntityListener(predicate, callback);
    }

    /// <summary>
    /// Undo runs on the current matches, and the listener is removed only if predicate and callback
    /// equal the ones given to AffectAll.
    /// </summary>
    public static void UnAffectAll(Func<IEntity, bool> predicate, Action<Entity> callback, Action<Entity> undoCallback)
    {
        foreach (var entity in FindEntities(predicate)) undoCallback.Invoke(entity);
        RemoveEntityListener(predicate, callback);
    }

    public static List<Entity> GetEntitiesInRadius(Vector3 origin, float radius, params Entity[] ignoreEntities)
    {
        List<Entity> entitiesInRadius = new List<Entity>();

        // The Vector3 origin converts to a Vector2, dropping z; an entity with several colliders
        // inside the circle is added once per collider.
        var colliders = Physics2D.OverlapCircleAll(origin, radius);
        foreach (var collider in colliders)
        {
            // Searches the collider's own GameObject and its ancestors, so colliders on child
            // objects of a view still resolve to the entity.
            var entityReference = collider.GetComponentInParent<ViewEntityReference>();
            if (entityReference == null) continue;//no overlap of non entites

            if (entityReference.entity == null || entityReference.entity.Destroyed) continue;//no overlap of destroyed entities
            if (ignoreEntities.Contains(entityReference.entity)) continue;//no overlap of non interesting entities

            entitiesInRadius.Add(entityReference.entity);
        }

        return entitiesInRadius;
    }

    public Entity Parent
    {
        get { return parent; }
        set
        {
            var previousParent = parent;
            parent = value;

            // UNSET is posted only when a non-null parent is replaced, including by null.
            if (previousParent != parent && previousParent != null)
                Messager.PostMessage((MSGS.ENTITY_PARENT_UNSET msg) => { msg.previousParent = previousParent; });

            // SET is posted for every non-null assignment, even when the same parent is set again.
            if (value != null)
                Messager.PostMessage((MSGS.ENTITY_PARENT_SET msg) => { msg.newParent = parent; });
        }
    }

    private bool activated = false;
    /// <summary>
    /// Guarded by the activated flag, so children and listeners run only on the first call;
    /// children activate before this entity is marked activated.
    /// </summary>
    public void Activate() { 
        if (!activated)
        {
            //activate child entities
            foreach (var e in nestedEntities)
                e.Value.Activate();

            //activate entity
            activated = true;

            //activate predicate listeners
            List<Action<Entity>> tempListeners = new List<Action<Entity>>();
            foreach (var listener in listenPredicates)
            {
                if (!listener.Key.Invoke(this)) continue;
                tempListeners.AddRange(listener.Value);
            }
            foreach (var listener in tempListeners)
                listener.Invoke(this);
            // The list is reused to gather one-shot callbacks.
            tempListeners.Clear();

            List<Func<IEntity, bool>> tempPredicates = new List<Func<IEntity, bool>>();
            foreach (var listener in listenPredicatesOneShot)
            {
                if (!listener.Key.Invoke(this)) continue;
                tempListeners.AddRange(listener.Value);
                tempPredicates.Add(listener.Key);
                
            }
            foreach (var listener in tempListeners)
                listener.Invoke(this);

            // Each matched predicate's whole entry is removed only after all gathered callbacks
            // have run.
            foreach (var predicate in tempPredicates)
                listenPredicatesOneShot.Remove(predicate);
        }
    }
    /// <summary>
    /// Returns true if this entity has been disposed.
    /// </summary>
    public bool Destroyed
    {
        get; private set;
    }
    public void Destroy()
    {        
        if (!Destroyed)
        {
            //entity
            name = "Destroyed(" + name + ")";
            Destroyed = true;
            // From here FindEntities and later activation listeners no longer see this entity.
            entities.Remove(this);
          
            // Posted before ClearAll so local listeners still receive the destroy message.
            Messager.PostMessage((MSGS.ENTITY_DESTROY msg) => { });
         
            foreach (var a in relayUnsubscribers)
                a.Invoke();

            Messager.ClearAll();

            //nested entites
            foreach (var e in nestedEntities)
            {
                e.Value.Destroy();
            }
            nestedEntities.Clear();

            //behaviours
            foreach (var behaviour in behaviours)
            {
                // Behaviours get Stop and OnDestroy whether or not they were activated, unlike
                // RemoveBehaviour, which calls Stop only on activated ones and never OnDestroy.
                behaviour.Value.Stop();
                behaviour.Value.OnDestroy();
            }
            behaviours.Clear();

            //components
            if (HasComponent<ViewComponent>())
            {
                var viewComponent = GetComponent<ViewComponent>();
                // Nulling the reference makes GetEntitiesInRadius skip this view from now on.
                viewComponent.View.GetComponent<ViewEntityReference>().entity = null;
                if (viewComponent.View.GetComponent<ObjectPoolItem>())
                {
                    viewComponent.View.GetComponent<ViewEntityReference>().entity = null;
                    if (viewComponent.View.GetComponent<ObjectPoolItem>())
                        IXVELIX.ObjectPooling.ObjectPoolHandler.Release(viewComponent.View.gameObject);
                    viewComponent.View = null;

                }
            }
            components.Clear();
        }
        else {
            Debug.Log("Tried to destroy entity " + name.Brackets().Color(Color.red) + " but entity is already destroyed.");
            return;
        }
    }

    /// <summary>
    /// Registered on this entity's messenger, so Destroy's ClearAll removes it.
    /// </summary>
    public void AddRelayLocal<Tmsg>(Action<Tmsg> callback) where Tmsg : MSG, new()
    {
        Messager.AddListener<Tmsg>(callback);
    }
    /// <summary>
    /// Registered on the shared MSGer, so an unsubscribe closure is stored for Destroy to run;
    /// without it the callback would outlive the entity.
    /// </summary>
    public void AddRelayGlobal<Tmsg>(Action<Tmsg> callback) where Tmsg : MSG, new()
    {
        relayUnsubscribers.Add(() => { MSGer.RemoveListener<Tmsg>(callback); });
        MSGer.AddListener<Tmsg>(callback);
    }

    public void AddEntity(Entity entity)
    {
        // A duplicate name is logged and the existing child is kept; the new entity is neither
        // stored nor reparented.
        if (!nestedEntities.ContainsKey(entity.name))
        {
                nestedEntities.Add(entity.name, entity);
            // Posts ENTITY_PARENT_SET, and UNSET if it had another parent, on the child's
            // messenger; the old parent's nestedEntities still holds it.
            entity.Parent = this;
        }
        else
            Debug.Log("Tried to nest entity " + entity.name.Brackets().Bold() +
                " to parent entity " + name.Brackets().Bold() + " but one with that name is already nested.");
    }
    public void RemoveEntity(Entity entity)
    {
            // Looks up by the child's current name, which differs from its key if it has been
            // destroyed since nesting.
            RemoveEntity(entity.name);
    }
    public void RemoveEntity(string name)
    {
        if (nestedEntities.TryGetValue(name, out var child))
        {
            // Posts ENTITY_PARENT_UNSET on the child before it leaves the dictionary.
            child.Parent = null;
            nestedEntities.Remove(name);
        }
        else
            Debug.LogError("Tried to remove entity " + name.Brackets().Bold() + " from parent entity " + this.name.Brackets().Bold() + " but no such entity found.");
    }
    public Entity GetEntity(string name)
    {
        if (nestedEntities.TryGetValue(name, out var entity)) return entity;
        
        Debug.LogError("Tried to get entity " + name.Brackets().Bold() + " from parent entity " + this.name.Brackets().Bold() + " but no such entity found.");
        // Callers get null after the error log and must check it.
        return null;
    }

    /// <summary>
    /// Returns this so component and behaviour setup can be chained.
    /// </summary>
    public Entity AddComponents(params IComponent[] components)
    {
        foreach (var component in components)
        {
            AddComponent(component);
        }
        return this;        
    }
    public void AddComponent<T>(T component) where T : IComponent
    {
        Type type = component.GetType();
        // The first component of a given runtime type wins; later ones are dropped silently.
        if (components.ContainsKey(type))
        {
            return;
        }
        else
            components.Add(type, component);
    }
    public T GetComponent<T>() where T : IComponent
    {
        return (T)GetComponent(typeof(T));
    }
    public IComponent GetComponent(Type type)
    {
        if (components.TryGetValue(type, out var component)) return component;
        
        Debug.LogError("Component of type " + type.Name.Brackets().Bold() + " was requested of entity " + name.Brackets().Bold() + " but it does not have such a component.");
        // Logs an error and returns null, so HasComponent is the quiet way to test.
        return null;
    }
    public bool HasComponent<T>() where T : IComponent
    {
        return HasComponent(typeof(T));
    }
    public bool HasComponent(Type type)
    {
        return components.ContainsKey(type);
    }
    public bool HasComponents(params Type[] types)
    {
        // An empty request counts as satisfied.
        if (types.Length == 0) return true;
        int found = 0;
        foreach (var component in components)
        {
            // Counts component keys present in types, so duplicates in the request can never all
            // be met: asking for (A, A) finds one match against a length of 2 and returns false.
            if (types.Contains(component.Key))
            {
                found++;
                if (found == types.Length) return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Static cache of injectable properties per behaviour type, shared by all entities.
    /// </summary>
    private static Dictionary<Type, List<PropertyInfo>> propertyInfos = new Dictionary<Type, List<PropertyInfo>>();
    private void SetupBehaviour(EntityBehaviour behaviour) 
    {
        Type behaviourType = behaviour.GetType();

        //Check if property infos for this type already exist
        if (!propertyInfos.TryGetValue(behaviourType, out var infos))
        {
            //Generate property infos since no caching has been performed yet
            var properties = behaviourType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            infos = properties.Where(p => p.GetCustomAttributes(typeof(FillComponentAttribute), true).Length > 0).ToList();

            // Private properties declared on the listed base types are collected with
            // DeclaredOnly, which they need to be found at all.
            foreach (Type type in behaviour.BaseTypesForFillComponent())
            {
                infos.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetCustomAttributes(typeof(FillComponentAttribute), true).Length > 0));
            }            

            //cache property infos
            propertyInfos.Add(behaviourType, infos);
        }

        // A property is filled only when a component's runtime type equals its declared type
        // exactly; otherwise an error is logged and the property keeps its value.
        foreach (var property in infos)
        {
            //Set property value
            if (components.TryGetValue(property.PropertyType, out var component))
                property.SetValue(behaviour, component, null);
            else
            {
                Debug.LogError("Behaviour " + behaviourType.Name.Bold().Brackets() + " requested component " + property.PropertyType.Name.Bold().Brackets() +
                    " but no such component exists in entity " + name.Bold().Brackets() + ".");
            }
        }

    }

    

    private bool _flaggedForIncompatibility = false;
    /// <summary>
    /// Defers the check until EntityBehaviour.OnCheckForIncompatibility is invoked; the flag keeps
    /// the handler from subscribing twice.
    /// </summary>
    public void FlagForIncompatibilityCheck()
    {
        if (_flaggedForIncompatibility) return;
        _flaggedForIncompatibility = true;

        EntityBehaviour.OnCheckForIncompatibility += CheckForIncompatibility;
    }
    public void CheckForIncompatibility()
    {
        // Unsubscribing and clearing the flag make each flag produce one check and allow the
        // entity to be flagged again.
        EntityBehaviour.OnCheckForIncompatibility -= CheckForIncompatibility;
        _flaggedForIncompatibility = false;

        List<string> found = new List<string>();

        // Each ordered pair is tested among all attached behaviours, started or not, so A listing
        // B and B listing A logs both "A and B" and "B and A".
        foreach (var behaviour in behaviours.Values)
        {
            var incompatibleTypes = behaviour.GetIncompatibleBehaviours();
            if (incompatibleTypes == null) continue;
            foreach (var type in behaviours.Values)
            {
                if (incompatibleTypes.Contains(type.GetType()))
                {
                    found.Add(behaviour.GetType().Name + " and " + type.GetType().Name);
                }
            }
        }
        

        for (int i = 0; i < found.Count; i++)
        {
            Debug.LogError("Entity " + name.Bold().Brackets() + " started incompatible behaviours " + found[i].Bold().Brackets() + ".");
        }
    }

    public Entity AddBehaviours(params EntityBehaviour[] behaviours)
    {
        for (int i = 0; i < behaviours.Length; i++)
        {
            AddBehaviour(behaviours[i]);
        }
        return this;
    }
    /// <summary>
    /// Order matters: the entity is set and registered, properties are injected, then
    /// EntityAttached runs and can use them, then Start runs if StartOnAdd; a second behaviour of
    /// the same type is ignored and not attached.
    /// </summary>
    private void AddBehaviour(EntityBehaviour behaviour)
    {
        Type type = behaviour.GetType();
        if (!behaviours.ContainsKey(type))
        {
            behaviour.AttachedEntity = this;
            behaviours.Add(type, behaviour);

            SetupBehaviour(behaviour);

            behaviour.EntityAttached();

            if (behaviour.StartOnAdd)
                behaviour.Start();
        }
        else
            return;
    }

    public Entity RemoveBehaviour<T>() where T : EntityBehaviour
    {
        RemoveBehaviour(typeof(T));
        return this;
    }
    public void RemoveBehaviours(params Type[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            RemoveBehaviour(types[i]);
        }
    }
    private void RemoveBehaviour(Type type)
    {
        // An absent type is ignored; removal calls Stop only on activated behaviours, never
        // OnDestroy, and leaves injected properties set.
        if (behaviours.TryGetValue(type, out var behaviour))
        {
            //shut down at first
            if (behaviour.Activated)
                behaviour.Stop();

            behaviours.Remove(type);
            behaviour.AttachedEntity = null;
        }
        else
            return;
    }
    public T GetBehaviour<T>() where T : EntityBehaviour
    {
        return (T)GetBehaviour(typeof(T));
    }
    public EntityBehaviour GetBehaviour(Type type)
    {
        if (behaviours.TryGetValue(type, out var behaviour)) return behaviour;
        // Returns null quietly, unlike GetComponent, which logs.
        return null;
    }
    public bool HasBehaviour<T>() where T : EntityBehaviour
    {
        return HasBehaviour(typeof(T));
    }
    public bool HasBehaviour(Type type)
    {
        return behaviours.ContainsKey(type);
    }

    public bool HasBehaviours(params Type[] types)
    {
        // Same counting as HasComponents: empty means true, and duplicate types in the request can
        // never be satisfied.
        if (types.Length == 0) return true;

        int found = 0;
        foreach (var behaviour in behaviours)
        {
            if (types.Contains(behaviour.Key))
            {
                found++;
                if (found == types.Length) return true;
            }
        }
        return false;
    }

    public List<Entity> GetEntitiesInRadius(float radius)
    {
        // Needs a ViewComponent, since without one GetComponent returns null and reading View
        // throws; only this entity and its direct children are excluded, not deeper descendants.
        return GetEntitiesInRadius(GetComponent<ViewComponent>().View.position, radius, nestedEntities.Select(x => x.Value).Concat(new[] { this }).ToArray());
    }

    #region MISC
    public void DebugInfo()
    {
        string text = "Debugging " + name;
        // Size, Bold and Color wrap text in rich-text markup for the Unity console.
        text = text.Size(24).Bold();
        text += "\n\n";

        text += "[Components]:".Size(16).Bold();
        foreach (var component in components.Keys)
        {
            text += "\n" + component.Name.Bold();
        }

        text += "\n\n[Behaviours]:".Size(16).Bold();
        foreach (var behaviour in behaviours.Values)
        {
            text += "\n" + (behaviour.GetType().Name + ", activated: " + behaviour.Activated).Bold().Color(behaviour.Activated == false ? Color.red : Color.blue);
        }

        Debug.Log(text + "\n\n");
    }

    public override string ToString()
    {
        return name;
    }

    #endregion
}
