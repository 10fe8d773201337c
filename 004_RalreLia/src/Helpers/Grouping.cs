/*
 * Observable collection tagged with a key, built once from a sequence of items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RalreLia.Helpers
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        private K _key;
        public K Key
        {
            get => _key;
            private set
            {
                if (object.Equals(_key, value))
                    return;
                _key = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Key)));
            }
        }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Items go straight into the wrapped list, so filling the group raises no
            // CollectionChanged events; a null items argument throws when enumerated.
            foreach (var item in items)
                Items.Add(item);
        }
    }
}
