/*
 * Mutable property bag of objects keyed by string. It offers an indexer, Get, TryGetValue and Set.
 * Remove reports success as a Boolean, and Clear empties the bag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Foundation.Collections;
using Foundation.Reflection;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    public interface IClientProperties : IEnumerable<KeyValuePair<String, Object>>
    {
        Object this[String key] { get; set; }

        Boolean ContainsKey(String key);

        Object Get(String key);
        Boolean TryGetValue(String key, out Object value);
        void Set(String key, Object value);

        Boolean Remove(String key);
        void Clear();
    }
}
