using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace RALMEDEX.Common.Collections
{
    /// <summary>
    /// Collection that forwards item property changes to its own listeners and sets IsDirty on any
    /// add, remove, replace, clear or item edit. Only items deriving from ObservableDomain are
    /// watched.
    /// </summary>
    public class ObservableTransactionCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableTransactionCollection{T}"/> class.
        /// </summary>
        public ObservableTransactionCollection()
        {
            _IsDirty = false;
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which
        /// item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, T item)
        {
            // The base insert raises CollectionChanged, which sets IsDirty, before the new item is
            // subscribed to.
            base.InsertItem(index, item);
            ObservableDomain itemAsDomainObj = item as ObservableDomain;
            if (itemAsDomainObj != null)
            {
                itemAsDomainObj.PropertyChanged += CollectionItemPropertyChanged;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler CollectionItemPropertyChangedHandler;

        /// <summary>
        /// Raises the <see cref="E:System.Collections.ObjectModel.ObservableCollection`1.PropertyChanged"/>
        /// event with the provided arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Any property change other than IsDirty marks the collection dirty. Without this
            // check, setting IsDirty would raise OnPropertyChanged, which would set IsDirty again
            // and never stop.
            if (e.PropertyName != "IsDirty")
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// Handles the CollectionItemPropertyChanged event of the T control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void CollectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copy the delegate to a local so a listener removed between the null test and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler collectionItemPropertyChangeEventHandler = CollectionItemPropertyChangedHandler;

            if (collectionItemPropertyChangeEventHandler != null)
            {
                // Execute the subscribed event passing the originally bound handlers
                collectionItemPropertyChangeEventHandler(this, e);
            }

            // Runs whether or not anyone listens, so an item edit always marks the collection
            // dirty.
            IsDirty = true;
        }

        /// <summary>
        /// Removes the item at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            ObservableDomain itemAtIndexAsDomainObj = this[index] as ObservableDomain;
            if (itemAtIndexAsDomainObj != null)
            {
                // Unsubscribe before removal so a removed item no longer marks this collection
                // dirty or reaches its listeners.
                itemAtIndexAsDomainObj.PropertyChanged -= CollectionItemPropertyChanged;
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, T item)
        {
            // Detach the outgoing item first; base.SetItem overwrites the slot, after which the
            // old reference cannot be read back by index.
            ObservableDomain oldItemAtIndexAsDomainObj = this[index] as ObservableDomain;
            if (oldItemAtIndexAsDomainObj != null)
            {
                oldItemAtIndexAsDomainObj.PropertyChanged -= CollectionItemPropertyChanged;
            }

            base.SetItem(index, item);

            ObservableDomain newItemAtIndexAsDomainObj = item as ObservableDomain;
            if (newItemAtIndexAsDomainObj != null)
            {
                newItemAtIndexAsDomainObj.PropertyChanged += CollectionItemPropertyChanged;
            }
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        protected override void ClearItems()
        {
            // Handlers must be detached before base.ClearItems empties the list; afterwards the
            // items are gone from the collection.
            for (int i = 0; i < this.Count; i++)
            {
                ObservableDomain itemAtIndexAsDomainObj = this[i] as ObservableDomain;
                if (itemAtIndexAsDomainObj != null)
                {
                    itemAtIndexAsDomainObj.PropertyChanged -= CollectionItemPropertyChanged;
                }
            }
            base.ClearItems();
        }

        private bool _IsDirty;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            get
            {
                return this._IsDirty;
            }
            set
            {
                this._IsDirty = value;
                // Routed through the override above, which ignores the "IsDirty" name, so this
                // does not recurse.
                OnPropertyChanged(new PropertyChangedEventArgs("IsDirty"));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Collections.ObjectModel.ObservableCollection`1.CollectionChanged"/> event with the provided arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Setting IsDirty to false only lasts until the next collection change; any add,
            // remove, move, replace or reset sets it back to true.
            this.IsDirty = true;
        }    
    }
}
