/*
 * Base for domain objects that raise PropertyChanged and keep an IsDirty flag. Handlers live in
 * one delegate field that is updated without locks. OnPropertyChanged reads that field once,
 * invokes it, and then sets IsDirty for any property other than IsDirty, which raises a second
 * notification. Dirty marking happens only when at least one handler is attached.
 */
using System.ComponentModel;
using System;

namespace RALMEDEX.Common.Collections
{
    public abstract class ObservableDomain : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the combined handler list; it is swapped for a new delegate rather than changed in
        /// place, so readers can take a snapshot of it.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEventHandlers;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandlerRef = PropertyChangedEventHandlers;
                PropertyChangedEventHandler propertyChangedEventHandlerRefBeingSet;

                // CompareExchange stores the combined delegate only if the field still equals the
                // value it was built from; if another thread changed it meanwhile, the returned
                // current value seeds the next attempt.
                do
                {
                    propertyChangedEventHandlerRefBeingSet = propertyChangedEventHandlerRef;

                    PropertyChangedEventHandler propertyChangedEventHandlerCombination = (PropertyChangedEventHandler)Delegate.Combine(
                        propertyChangedEventHandlerRefBeingSet,
                        value);

                    propertyChangedEventHandlerRef = System.Threading.Interlocked.CompareExchange(
                                                                 ref PropertyChangedEventHandlers, 
                                                                 propertyChangedEventHandlerCombination, 
                                                                 propertyChangedEventHandlerRefBeingSet);
                    
                } while (propertyChangedEventHandlerRef != propertyChangedEventHandlerRefBeingSet);           
            }

            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandlerRef = PropertyChangedEventHandlers;
                PropertyChangedEventHandler propertyChangedEventHandlerRefBeingSet;

                // Same compare-and-retry pattern as add, using Delegate.Remove; removing a handler
                // that was never attached leaves the list unchanged.
                do
                {
                    propertyChangedEventHandlerRefBeingSet = propertyChangedEventHandlerRef;

                    PropertyChangedEventHandler propertyChangedEventHandlerRemove = (PropertyChangedEventHandler) Delegate.Remove(
                        propertyChangedEventHandlerRefBeingSet,
                        value);

                    propertyChangedEventHandlerRef = System.Threading.Interlocked.CompareExchange(
                                                                 ref PropertyChangedEventHandlers, 
                                                                 propertyChangedEventHandlerRemove, 
                                                                 propertyChangedEventHandlerRefBeingSet);

                } while (propertyChangedEventHandlerRef != propertyChangedEventHandlerRefBeingSet);
            }
        }

        /// <summary>
        /// Returns false so components following the ShouldSerialize naming pattern skip IsDirty.
        /// </summary>
        public bool ShouldSerializeIsDirty()
        {
            return false;
        }

        /// <summary>
        /// Getter/Setter for IsDirty Flag
        /// </summary>
        protected bool _IsDirty = false;
        public virtual bool IsDirty
        {
            get
            {
                return this._IsDirty;
            }
            set
            {
                this._IsDirty = value;
                // Does not recurse, because OnPropertyChanged skips the dirty step for the name
                // IsDirty.
                OnPropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="name">The name.</param>
        protected void OnPropertyChanged(string name)
        {
            // Reading the field once means a concurrent remove between the null check and the call
            // cannot leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChangedHandler = PropertyChangedEventHandlers;
            if (propertyChangedHandler != null)
            {
                propertyChangedHandler(this, new PropertyChangedEventArgs(name));

                // Example: with one handler attached, raising Name calls the handler, then sets
                // IsDirty to true, which raises IsDirty; with no handlers, nothing is raised and
                // IsDirty stays as it was.
                if (name != "IsDirty")
                {
                    IsDirty = true;
                }
            }
        }
    }
}
