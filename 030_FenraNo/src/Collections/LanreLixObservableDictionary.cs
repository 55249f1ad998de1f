/*
 * Keeps each entry in three stores that change together: a Dictionary for lookup by key, a List of
 * keys for order, and an ObservableCollection whose values sit at the same indexes as their keys.
 * Every change (indexer set, Add, Remove, Clear) updates all three and then goes through
 * OnCollectionChanged, which raises this dictionary's own CollectionChanged with key-value pairs,
 * plus PropertyChanged for Count and the indexer. Values raises its own events separately, and
 * those carry plain values. Enumeration and CopyTo follow key order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FenraNo.Collections
{
    /// <summary>
    /// A dictionary whose Values collection reports its changes, so that views can be bound to it.
    /// Keys keep the order in which they were added.
    /// </summary>
    public class LanreLixObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the lookup store, and it decides whether a key exists, so a duplicate Add throws
        /// here before keys or values change.
        /// </summary>
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        private readonly List<TKey> keys = new List<TKey>();
        /// <summary>
        /// values[i] always belongs to keys[i]. Remove and the indexer find that index with
        /// keys.IndexOf, which is a linear search.
        /// </summary>
        private readonly ObservableCollection<TValue> values = new ObservableCollection<TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The values in key order; it raises its own change events.</summary>
        public ObservableCollection<TValue> Values => values;

        ICollection<TValue> IDictionary<TKey, TValue>.Values => values;

        public ICollection<TKey> Keys => keys.AsReadOnly();

        public int Count => keys.Count;

        public bool IsReadOnly => false;

        public TValue this[TKey key]
        {
            get => dictionary[key];
            set
            {
                // Setting a missing key adds it at the end, so the event is Add, not Replace.
                if (!dictionary.TryGetValue(key, out var old))
                {
                    Add(key, value);
                    return;
                }
                // The index comes from keys before anything changes. With keys a, b, c, setting b
                // replaces values[1] and reports Replace at index 1 with the new and old pairs.
                var index = keys.IndexOf(key);
                dictionary[key] = value;
                values[index] = value;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                    new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old), index));
            }
        }

        public void Add(TKey key, TValue value)
        {
            // dictionary.Add runs first, so a duplicate key throws and leaves keys and values
            // untouched.
            dictionary.Add(key, value);
            keys.Add(key);
            values.Add(value);
            // The index is Count - 1 after the add, so the third key reports index 2.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value), keys.Count - 1));
        }

        public bool Remove(TKey key)
        {
            if (!dictionary.TryGetValue(key, out var value))
                return false;
            // The index is read before removal, so the event reports the position the pair had.
            var index = keys.IndexOf(key);
            dictionary.Remove(key);
            keys.RemoveAt(index);
            values.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                new KeyValuePair<TKey, TValue>(key, value), index));
            return true;
        }

        public void Clear()
        {
            dictionary.Clear();
            keys.Clear();
            values.Clear();
            // Reset carries no items; listeners must reread the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => dictionary.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => dictionary.TryGetValue(key, out value);

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Contains(KeyValuePair<TKey, TValue> item) =>
            dictionary.TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);

        /// <summary>
        /// Removes only when both key and value match; values are compared with the default
        /// equality comparer.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Writes in key order with no bounds check of its own, so an array that is too short
            // fails partway through, at the array access.
            foreach (var pair in this)
                array[arrayIndex++] = pair;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var key in keys)
                yield return new KeyValuePair<TKey, TValue>(key, dictionary[key]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            // "Item[]" is the name WPF bindings use for indexers, so bindings to this dictionary's
            // indexer refresh after every change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
