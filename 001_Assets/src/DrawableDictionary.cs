/*
 * Dictionary that Unity can serialize: the live data sits in a regular Dictionary that Unity
 * skips, and two parallel key and value arrays carry it through serialization. Before saving, the
 * dictionary is copied into the arrays; after loading, it is rebuilt from them and the arrays are
 * released. The inner dictionary is created lazily, so reads on an empty instance return empty
 * answers, while writes create it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gives every SerializableDictionary type a common non-generic base class.
/// </summary>
public abstract class DrawableDictionary
{}

[Serializable]
public class SerializableDictionary<TKey, TValue>
    : DrawableDictionary, IDictionary<TKey, TValue>, ISerializationCallbackReceiver {
    /// <summary>
    /// Null until the first write, a Keys or Values access, or a load with stored data; every
    /// member checks for that.
    /// </summary>
    [NonSerialized] private Dictionary<TKey, TValue> _dict;

    /// <summary>
    /// Filled by OnBeforeSerialize and cleared by OnAfterDeserialize; keys and values pair up by
    /// index.
    /// </summary>
    [SerializeField] private TKey[] _keys;

    [SerializeField] private TValue[] _values;

    public int Count {
        get { return _dict != null ? _dict.Count : 0; }
    }

    public void Add(TKey key, TValue value) {
        if(_dict == null)
            _dict = new Dictionary<TKey, TValue>();

        _dict.Add(key, value);
    }

    public bool ContainsKey(TKey key) {
        if(_dict == null)
            return false;

        return _dict.ContainsKey(key);
    }

    /// <summary>
    /// Creates the dictionary if needed, so the returned collection is a live view that follows
    /// later changes.
    /// </summary>
    public ICollection<TKey> Keys {
        get {
            if(_dict == null)
                _dict = new Dictionary<TKey, TValue>();

            return _dict.Keys;
        }
    }

    public bool Remove(TKey key) {
        if(_dict == null)
            return false;

        return _dict.Remove(key);
    }

    public bool TryGetValue(TKey key, out TValue value) {
        if(_dict == null) {
            value = default(TValue);
            return false;
        }

        return _dict.TryGetValue(key, out value);
    }

    public ICollection<TValue> Values {
        get {
            if(_dict == null)
                _dict = new Dictionary<TKey, TValue>();

            return _dict.Values;
        }
    }

    public TValue this[TKey key] {
        get {
            // As with a plain Dictionary, reading a missing key throws, including on an empty
            // instance.
            if(_dict == null)
                throw new KeyNotFoundException();

            return _dict[key];
        }
        set {
            if(_dict == null)
                _dict = new Dictionary<TKey, TValue>();

            _dict[key] = value;
        }
    }

    public void Clear() {
        if(_dict != null)
            _dict.Clear();
    }

    /// <summary>
    /// Adding a pair whose key already exists throws, as with Add(key, value).
    /// </summary>
    void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) {
        if(_dict == null)
            _dict = new Dictionary<TKey, TValue>();

        ((ICollection<KeyValuePair<TKey, TValue>>) _dict).Add(item);
    }

    /// <summary>
    /// Contains and the pair Remove below match only when both the key and the value are equal.
    /// </summary>
    bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) {
        if(_dict == null)
            return false;

        return ((ICollection<KeyValuePair<TKey, TValue>>) _dict).Contains(item);
    }

    void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
        if(_dict == null)
            return;

        ((ICollection<KeyValuePair<TKey, TValue>>) _dict).CopyTo(array, arrayIndex);
    }

    bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) {
        if(_dict == null)
            return false;

        return ((ICollection<KeyValuePair<TKey, TValue>>) _dict).Remove(item);
    }

    bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly {
        get { return false; }
    }

    /// <summary>
    /// Returns the struct enumerator of Dictionary so foreach over this type avoids boxing; an
    /// empty instance enumerates a throwaway empty dictionary.
    /// </summary>
    public Dictionary<TKey, TValue>.Enumerator GetEnumerator() {
        if(_dict == null)
            return (new Dictionary<TKey, TValue>()).GetEnumerator();

        return _dict.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
        if(_dict == null)
            return Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();

        return _dict.GetEnumerator();
    }

    IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() {
        if(_dict == null)
            return Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();

        return _dict.GetEnumerator();
    }

    /// <summary>
    /// If either array is missing, an existing dictionary is left as it is rather than cleared.
    /// </summary>
    void ISerializationCallbackReceiver.OnAfterDeserialize() {
        // after serialized we get deserialized, and so must recreate our `Dictionary`

        if(_keys != null && _values != null) {
            // Rebuilding reuses the dictionary after clearing it, so entries absent from the
            // arrays are dropped.
            if(_dict == null)
                _dict = new Dictionary<TKey, TValue>(_keys.Length);
            else
                _dict.Clear();

            // The key array sets the entry count: keys without a value get default(TValue), and
            // extra values are ignored.
            for(int i = 0; i < _keys.Length; i++) {
                if(i < _values.Length) {
                    // Indexer assignment means a repeated key keeps its last value instead of
                    // throwing; keys [a, a] with values [1, 2] give {a: 2}.
                    _dict[_keys[i]] = _values[i];
                }
                else {
                    _dict[_keys[i]] = default(TValue);
                }
            }
        }

        // Releasing the arrays leaves the dictionary as the only copy of the data until the next
        // save.
        _keys = null;
        _values = null;
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize() {
        // before serialized we must create our keys and values arrays

        if(_dict == null || _dict.Count == 0) {
            // An empty or never-created dictionary saves as no arrays, which a fresh load turns
            // back into an empty instance.
            _keys = null;
            _values = null;
        }
        else {
            // Arrays are sized to Count and filled in the dictionary's enumeration order, so {a:
            // 1, b: 2} becomes keys [a, b] and values [1, 2].
            int count = _dict.Count;
            _keys = new TKey[count];
            _values = new TValue[count];

            int index = 0;
            Dictionary<TKey, TValue>.Enumerator enumerator = _dict.GetEnumerator();
            while(enumerator.MoveNext()) {
                _keys[index] = enumerator.Current.Key;
                _values[index] = enumerator.Current.Value;
                index++;
            }
        }
    }
}
