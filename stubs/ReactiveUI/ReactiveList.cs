// Stands for ReactiveUI 6's ReactiveList/IReactiveList (not served): a list that reports added and
// removed items, collection changes and, with ChangeTrackingEnabled, property changes of its items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Subjects;

namespace ReactiveUI
{
    public interface IReactiveList<T> : IList<T>, INotifyCollectionChanged
    {
        bool ChangeTrackingEnabled { get; set; }
        IObservable<T> ItemsAdded { get; }
        IObservable<T> ItemsRemoved { get; }
        IObservable<IReactivePropertyChangedEventArgs<T>> ItemChanged { get; }
        IObservable<NotifyCollectionChangedEventArgs> Changed { get; }
    }

    /// <summary>
    /// Raises no PropertyChanged for Count, unlike ReactiveUI's ReactiveList, and lacks its
    /// AddRange, Reset and SuppressChangeNotifications.
    /// </summary>
    public class ReactiveList<T> : IReactiveList<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly object _gate = new object();
        private readonly Subject<T> _itemsAdded = new Subject<T>();
        private readonly Subject<T> _itemsRemoved = new Subject<T>();
        private readonly Subject<IReactivePropertyChangedEventArgs<T>> _itemChanged = new Subject<IReactivePropertyChangedEventArgs<T>>();
        private readonly Subject<NotifyCollectionChangedEventArgs> _changed = new Subject<NotifyCollectionChangedEventArgs>();
        private bool _changeTrackingEnabled;

        public ReactiveList()
        {
        }

        public ReactiveList(IEnumerable<T> initialContents)
        {
            _items.AddRange(initialContents);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IObservable<T> ItemsAdded { get { return _itemsAdded; } }
        public IObservable<T> ItemsRemoved { get { return _itemsRemoved; } }
        public IObservable<IReactivePropertyChangedEventArgs<T>> ItemChanged { get { return _itemChanged; } }
        public IObservable<NotifyCollectionChangedEventArgs> Changed { get { return _changed; } }

        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set
            {
                if (_changeTrackingEnabled == value) return;
                _changeTrackingEnabled = value;
                foreach (var item in Snapshot())
                {
                    if (value) Track(item); else Untrack(item);
                }
            }
        }

        private List<T> Snapshot()
        {
            lock (_gate) { return new List<T>(_items); }
        }

        private void Track(T item)
        {
            var npc = item as INotifyPropertyChanged;
            // An item held twice is subscribed twice here, so its changes reach ItemChanged twice;
            // ReactiveUI counts references and subscribes once.
            if (npc != null) npc.PropertyChanged += OnItemPropertyChanged;
        }

        private void Untrack(T item)
        {
            var npc = item as INotifyPropertyChanged;
            if (npc != null) npc.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _itemChanged.OnNext(new ReactivePropertyChangedEventArgs<T>((T)sender, e.PropertyName));
        }

        private void Added(T item, int index)
        {
            if (_changeTrackingEnabled) Track(item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            _itemsAdded.OnNext(item);
        }

        private void Removed(T item, int index)
        {
            if (_changeTrackingEnabled) Untrack(item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            _itemsRemoved.OnNext(item);
        }

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(this, args);
            _changed.OnNext(args);
        }

        public T this[int index]
        {
            get { lock (_gate) return _items[index]; }
            set
            {
                T old;
                lock (_gate) { old = _items[index]; _items[index] = value; }
                // A replaced item is reported as a Remove then an Add here; ReactiveUI reports one
                // Replace change.
                Removed(old, index);
                Added(value, index);
            }
        }

        public int Count { get { lock (_gate) return _items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(T item)
        {
            int index;
            lock (_gate) { _items.Add(item); index = _items.Count - 1; }
            Added(item, index);
        }

        public void Insert(int index, T item)
        {
            lock (_gate) { _items.Insert(index, item); }
            Added(item, index);
        }

        public bool Remove(T item)
        {
            int index;
            lock (_gate)
            {
                index = _items.IndexOf(item);
                if (index < 0) return false;
                _items.RemoveAt(index);
            }
            Removed(item, index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item;
            lock (_gate) { item = _items[index]; _items.RemoveAt(index); }
            Removed(item, index);
        }

        public void Clear()
        {
            List<T> old;
            lock (_gate) { old = new List<T>(_items); _items.Clear(); }
            foreach (var item in old)
            {
                if (_changeTrackingEnabled) Untrack(item);
            }
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            foreach (var item in old)
            {
                _itemsRemoved.OnNext(item);
            }
        }

        public bool Contains(T item) { lock (_gate) return _items.Contains(item); }
        public int IndexOf(T item) { lock (_gate) return _items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { lock (_gate) _items.CopyTo(array, arrayIndex); }

        /// <summary>
        /// Enumerates a copy, so changing the list meanwhile does not throw, unlike ReactiveUI's
        /// list, whose enumerator does.
        /// </summary>
        public IEnumerator<T> GetEnumerator() { return Snapshot().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
