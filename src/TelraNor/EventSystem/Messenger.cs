/*
 * Global event bus. Listeners are kept by event name and by their argument types, so a broadcast
 * reaches the listeners that were added under the same name with the same type arguments (in the
 * same order) and no others. Broadcasting an event nobody listens to does nothing; removing a
 * listener that was never added does nothing. Listeners added or removed while a broadcast runs
 * take effect from the next broadcast.
 */
using System;
using System.Collections.Generic;

namespace TelraNor.EventSystem
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg1);
    public delegate void Callback<T, U>(T arg1, U arg2);
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
    public delegate void Callback<T, U, V, X>(T arg1, U arg2, V arg3, X arg4);

    public static class Messenger
    {
        // event name -> (callback type -> combined listeners)
        private static readonly Dictionary<string, Dictionary<Type, Delegate>> _eventTable =
            new Dictionary<string, Dictionary<Type, Delegate>>();

        #region AddListener
        public static void AddListener(string eventType, Callback handler)
        {
            Add(eventType, handler);
        }

        public static void AddListener<T>(string eventType, Callback<T> handler)
        {
            Add(eventType, handler);
        }

        public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
        {
            Add(eventType, handler);
        }

        public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
        {
            Add(eventType, handler);
        }

        public static void AddListener<T, U, V, X>(string eventType, Callback<T, U, V, X> handler)
        {
            Add(eventType, handler);
        }
        #endregion

        #region RemoveListener
        public static void RemoveListener(string eventType, Callback handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveListener<T>(string eventType, Callback<T> handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler)
        {
            Remove(eventType, handler);
        }

        public static void RemoveListener<T, U, V, X>(string eventType, Callback<T, U, V, X> handler)
        {
            Remove(eventType, handler);
        }
        #endregion

        #region Broadcast
        public static void Broadcast(string eventType)
        {
            Callback callback = Find(eventType, typeof(Callback)) as Callback;
            if (callback != null)
            {
                callback();
            }
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            Callback<T> callback = Find(eventType, typeof(Callback<T>)) as Callback<T>;
            if (callback != null)
            {
                callback(arg1);
            }
        }

        public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            Callback<T, U> callback = Find(eventType, typeof(Callback<T, U>)) as Callback<T, U>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }

        public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            Callback<T, U, V> callback = Find(eventType, typeof(Callback<T, U, V>)) as Callback<T, U, V>;
            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
        }

        public static void Broadcast<T, U, V, X>(string eventType, T arg1, U arg2, V arg3, X arg4)
        {
            Callback<T, U, V, X> callback = Find(eventType, typeof(Callback<T, U, V, X>)) as Callback<T, U, V, X>;
            if (callback != null)
            {
                callback(arg1, arg2, arg3, arg4);
            }
        }
        #endregion

        #region Table
        private static void Add(string eventType, Delegate handler)
        {
            if (eventType == null || handler == null)
            {
                return;
            }

            Dictionary<Type, Delegate> byType;
            if (!_eventTable.TryGetValue(eventType, out byType))
            {
                byType = new Dictionary<Type, Delegate>();
                _eventTable.Add(eventType, byType);
            }

            Type type = handler.GetType();
            Delegate current;
            byType.TryGetValue(type, out current);
            byType[type] = Delegate.Combine(current, handler);
        }

        private static void Remove(string eventType, Delegate handler)
        {
            if (eventType == null || handler == null)
            {
                return;
            }

            Dictionary<Type, Delegate> byType;
            if (!_eventTable.TryGetValue(eventType, out byType))
            {
                return;
            }

            Type type = handler.GetType();
            Delegate current;
            if (!byType.TryGetValue(type, out current))
            {
                return;
            }

            // Removes the last added matching listener, so a handler added twice needs two removals.
            Delegate rest = Delegate.Remove(current, handler);
            if (rest == null)
            {
                byType.Remove(type);
                if (byType.Count == 0)
                {
                    _eventTable.Remove(eventType);
                }
            }
            else
            {
                byType[type] = rest;
            }
        }

        private static Delegate Find(string eventType, Type callbackType)
        {
            if (eventType == null)
            {
                return null;
            }

            Dictionary<Type, Delegate> byType;
            if (!_eventTable.TryGetValue(eventType, out byType))
            {
                return null;
            }

            Delegate listeners;
            byType.TryGetValue(callbackType, out listeners);
            return listeners;
        }
        #endregion
    }
}
