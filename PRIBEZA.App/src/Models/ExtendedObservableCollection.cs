using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// An observable collection that can add many items with a single change notification.
    /// </summary>
    public class ExtendedObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        public ExtendedObservableCollection()
        {
        }

        /// <summary>
        /// Creates a collection holding the items.
        /// </summary>
        public ExtendedObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Adds the items, then raises one reset notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
