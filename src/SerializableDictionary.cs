/*
 * Lets Dictionary subclasses be saved by Unity. Before serialization, entries are copied into
 * parallel key and value arrays. After deserialization, those arrays are read back into the
 * dictionary and released. Subclasses decide how a value sits in its array slot: the two-argument
 * form stores values directly, and the three-argument form wraps each value in a Storage object,
 * for values such as arrays that Unity cannot serialize as array elements.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using UnityEngine.Serialization;
using UnityEngine;

public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> :
             Dictionary<TKey, TValue>,	IDictionary<TKey, TValue>, IDictionary, IReadOnlyDictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    #region Fields

    /// <summary>
    /// Parallel arrays in which key i pairs with value i.
    /// </summary>
    [SerializeField]
    private TKey[] m_keys;
    [SerializeField]
    private TValueStorage[] m_values;

    #endregion

    #region Abstract

    protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);
    protected abstract TValue GetValue(TValueStorage[] storage, int i);

    #endregion

    #region Constructors

    public SerializableDictionaryBase() : base() { }
    public SerializableDictionaryBase(IDictionary<TKey, TValue> dict) : base(dict) { }

    protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion

    /// <summary>
    /// Clears first, then copies entries with indexer assignment, so afterward the contents equal
    /// dict.
    /// </summary>
    public void CopyFrom(IDictionary<TKey, TValue> dict)
    {
        this.Clear();
        foreach (var kvp in dict)
        {
            this[kvp.Key] = kvp.Value;
        }
    }

    #region ISerializationCallbackReceiver

    public void OnAfterDeserialize()
    {
        // If either array is null or the lengths differ, the current contents are kept. Indexer
        // assignment makes a repeated key keep its last value instead of throwing: keys [a, a]
        // with values [1, 2] give a→2.
        if (m_keys != null && m_values != null && m_keys.Length == m_values.Length)
        {
            this.Clear();
            var n = m_keys.Length;
            for (var i = 0; i < n; ++i)
            {
                this[m_keys[i]] = GetValue(m_values, i);
            }

            // The arrays are released here because OnBeforeSerialize rebuilds them from the
            // dictionary each time.
            m_keys = null;
            m_values = null;
        }
    }

    public void OnBeforeSerialize()
    {
        // Both arrays are sized to Count and filled in one enumeration pass, so keys and values
        // stay index-aligned.
        var n = this.Count;
        m_keys = new TKey[n];
        m_values = new TValueStorage[n];

        var i = 0;
        foreach (var kvp in this)
        {
            m_keys[i] = kvp.Key;
            SetValue(m_values, i, kvp.Value);
            ++i;
        }
    }

    #endregion
}

public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
{
    public SerializableDictionary() { }
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    protected override TValue GetValue(TValue[] storage, int i) { return storage[i]; }
    protected override void SetValue(TValue[] storage, int i, TValue value) { storage[i] = value; }
}

public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionaryBase<TKey, TValue, TValueStorage>, ISerializationCallbackReceiver where TValueStorage : SerializableDictionary.Storage<TValue>, new()
{
    public SerializableDictionary() { }
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    protected override TValue GetValue(TValueStorage[] storage, int i) { return storage[i].data; }
    /// <summary>
    /// A fresh Storage is created for each slot because the new array's elements start out null.
    /// </summary>
    protected override void SetValue(TValueStorage[] storage, int i, TValue value) { storage[i] = new TValueStorage(); storage[i].data = value; }
}

public static class SerializableDictionary
{
    /// <summary>
    /// Holds one value, so values Unity cannot serialize in an array are wrapped in an object.
    /// </summary>
    public class Storage<T>
    {
        public T data;
    }
}
