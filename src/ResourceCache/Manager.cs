/*
 * Process-wide cache of disposable resources keyed by string, with all table access under one
 * lock. SetValue stores a resource and disposes any entry it replaces. GetValue returns the stored
 * object cast to T, or default(T) when the key is absent. Clear and Remove flag entries for
 * disposal and drop them from the table, so their resources are not disposed here.
 */
using System;
using System.Collections.Generic;
using Ploverinfo.CommonLib.App;
using System.Collections;

namespace BaseLib.ResourceCache
{
    public static class Manager
    {
        static Hashtable htEntity = new Hashtable();

        //在图形操作中尽量少使用锁语句
        static object _lock = new object();

        public static bool Init()
        {
            return true;
        }

        /// <summary>
        /// combine_key("Brush", "Red") gives "Brush.Red". Remove matches by prefix, so
        /// Remove("Brush") hits that key and every other key starting with those characters.
        /// </summary>
        public static string combine_key(string type,string prefix) 
        {
            return type + "." + prefix;
        }
        //保证线程安全，每次生成一个，客户端仅调用一次
        #region 资源放置
        public static void SetValue(string key, IDisposable value)
        {
            // The wrapper is created outside the lock; only the table change is locked.
            Entity serv = Entity.CreateInstance(value);
            lock (_lock)
            {
                if (!htEntity.ContainsKey(key))
                {
                    htEntity.Add(key, serv);
                }
                else
                {
                    ((Entity)htEntity[key]).Dispose();
                    // The previous entry's resource has been disposed on the line above before the
                    // new wrapper takes its place.
                    htEntity[key] = serv;
                }
            }
        }
        public static T GetValue<T>(string key)
        {
            lock (_lock)
            {
                if (htEntity.ContainsKey(key))
                {
                    Entity serv = (Entity)htEntity[key];
                    // A flagged entry is disposed and default(T) is returned, but the entry stays
                    // in the table.
                    if (serv.IsShouldBeDispose)
                    {
                        serv.Dispose();
                    }
                    else
                    {
                        // The cast throws InvalidCastException when the stored object is not a T.
                        return (T)serv._Resource;
                    }
                }
            }
            return default(T);
        }
        #endregion 资源放置

        #region 资源回收管理
        public static void Clear()
        {
            lock (_lock)
            {
                foreach (DictionaryEntry de in htEntity)
                {
                    if (de.Value is Entity)
                        ((Entity)de.Value).DoShouldBeDispose();
                }
                // Entries are flagged and then removed in the same lock, so GetValue never sees
                // the flag and the resources are not disposed here.
                htEntity.Clear();
            }

        }
        #endregion 资源回收管理
        public static void Remove(string usage)
        {
            lock (_lock)
            {
                // Keys are collected first and removed after the loop, because a Hashtable cannot
                // be modified while it is being enumerated.
                List<string> keysRemove = new List<string>();
                foreach (DictionaryEntry de in htEntity)
                {
                    string key = de.Key.ToString();
                    if (key.StartsWith(usage))
                    {
                        Entity entity = de.Value as Entity;
                        if (entity != null)
                        {
                            entity.DoShouldBeDispose();
                            keysRemove.Add(key);
                        }
                    }
                }
                foreach (string key in keysRemove)
                {
                    htEntity.Remove(key);
                }
            }
        }
        /// <summary>
        /// Drops the entry without flagging or disposing its resource; an absent key is ignored.
        /// </summary>
        public static void RemoveOne(string key)
        {
            lock (_lock)
            {
                htEntity.Remove(key);
            }
        }
    }
}
