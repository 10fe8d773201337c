/*
 * Keyed observable group like the two-parameter version, with an extra value of type V exposed as
 * IsVisible.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RalreLia.Helpers
{
    public class Grouping<K,V, T> : ObservableCollection<T>
    {
        private K _key;
        private V _isvisible;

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

        public V IsVisible
        {
            get => _isvisible;
            // V is unconstrained, so IsVisible need not be a bool. Like Key, it is set only in the
            // constructor and raises PropertyChanged only when the value actually differs.
            private set
            {
                if (object.Equals(_isvisible, value))
                    return;
                _isvisible = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsVisible)));
            }
        }


        public Grouping(K key, V isvisible, IEnumerable<T> items)
        {
            Key = key;
            IsVisible = isvisible;
            // Adding to the wrapped list directly means no CollectionChanged events fire during
            // construction.
            foreach (var item in items)
                Items.Add(item);
        }
    }


}
