/*
 * A typed publish/subscribe bus: listeners register per message class, and a post creates a fresh
 * message, lets the caller fill it, then calls only the listeners of exactly that class, not of
 * its base classes. MSGer wraps one shared instance for global messages. Listeners may be added or
 * removed during a post, because delivery walks a snapshot array and skips entries flagged
 * removed.
 */
using System;
using System.Collections.Generic;

namespace IXVELIX.Messages
{
    public abstract class MSG
    {
    }

    public class MessagingSystem
    {
        /// <summary>
        /// Wraps a callback so that its removed flag reaches a post already walking an older
        /// snapshot of the list.
        /// </summary>
        class Listener
        {
            public Delegate callback;
            public bool oneShot;
            public bool removed;
        }

        readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

        public void PostMessage<T>(Action<T> fill = null) where T : MSG, new()
        {
            T msg = new T();
            if (fill != null) fill(msg);

            List<Listener> list;
            if (!listeners.TryGetValue(typeof(T), out list)) return;
            // Newest listener first: the entities of a run, which listen after the world, go before it is set up anew.
            Listener[] current = list.ToArray();
            for (int i = current.Length - 1; i >= 0; i--)
            {
                Listener listener = current[i];
                // Skips a listener removed by an earlier callback of this same post, or by
                // ClearAll.
                if (listener.removed) continue;
                // A one-shot is removed before its callback runs, so a post made from inside that
                // callback cannot reach it again.
                if (listener.oneShot) Remove(list, listener);
                ((Action<T>)listener.callback)(msg);
            }
        }

        public void AddListener<T>(Action<T> callback) where T : MSG
        {
            Add(callback, false);
        }

        public void AddListenerOneShot<T>(Action<T> callback) where T : MSG
        {
            Add(callback, true);
        }

        public void RemoveListener<T>(Action<T> callback) where T : MSG
        {
            List<Listener> list;
            if (!listeners.TryGetValue(typeof(T), out list)) return;
            // Removes both the normal and the one-shot registration of the callback; delegates
            // compare by target and method, so a fresh method-group delegate still matches the
            // stored one.
            foreach (Listener listener in list.FindAll(l => l.callback.Equals(callback)))
                Remove(list, listener);
        }

        public void SetListener<T>(Action<T> callback, bool toState) where T : MSG
        {
            if (toState) AddListener(callback);
            else RemoveListener(callback);
        }

        public void ClearAll()
        {
            foreach (List<Listener> list in listeners.Values)
                list.ForEach(l => l.removed = true);
            listeners.Clear();
        }

        void Add<T>(Action<T> callback, bool oneShot)
        {
            if (callback == null) return;
            List<Listener> list;
            if (!listeners.TryGetValue(typeof(T), out list))
                listeners.Add(typeof(T), list = new List<Listener>());
            // The same callback may be registered once as normal and once as one-shot, but a
            // second identical registration is ignored, so calling AddListener twice still
            // delivers once.
            if (list.Exists(l => l.callback.Equals(callback) && l.oneShot == oneShot)) return;
            list.Add(new Listener { callback = callback, oneShot = oneShot });
        }

        static void Remove(List<Listener> list, Listener listener)
        {
            listener.removed = true;
            list.Remove(listener);
        }
    }

    public static class MSGer
    {
        static readonly MessagingSystem global = new MessagingSystem();

        public static void Post<T>(Action<T> fill = null) where T : MSG, new()
        {
            global.PostMessage(fill);
        }

        public static void AddListener<T>(Action<T> callback) where T : MSG
        {
            global.AddListener(callback);
        }

        public static void AddListenerOneShot<T>(Action<T> callback) where T : MSG
        {
            global.AddListenerOneShot(callback);
        }

        public static void RemoveListener<T>(Action<T> callback) where T : MSG
        {
            global.RemoveListener(callback);
        }

        public static void SetListener<T>(Action<T> callback, bool toState) where T : MSG
        {
            global.SetListener(callback, toState);
        }
    }
}
