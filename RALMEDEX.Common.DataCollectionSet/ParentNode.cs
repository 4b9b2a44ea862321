/*
 * A Node that owns a Nodes collection of children. The constructor subscribes to the collection's
 * membership and item-property events. Adding or removing a child raises a ChildNodes change and
 * marks the node dirty, while a property change on a child only marks it dirty.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ParentNode : Node
    {
        public Nodes _ChildNodes;

        public ParentNode(string name, string version = UnknownCollectorVersion)
            : base(name, version)
        {
            _ChildNodes = new Nodes();
            // Both subscriptions go on the collection created just above.
            ChildNodes.CollectionChanged += CollectionChanged;
            ChildNodes.CollectionItemPropertyChangedHandler +=
                CollectionItemPropertyChanged;
        }

        public Nodes ChildNodes
        {
            get { return _ChildNodes; }
            set
            {
                _ChildNodes = value;
                OnPropertyChanged("ChildNodes"); 
            }
        }

        /// <summary>
        /// A membership change raises the notification first and then sets IsDirty.
        /// </summary>
        protected void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ChildNodes");
            IsDirty = true;
        }

        /// <summary>
        /// A property change on a child sets IsDirty without raising a ChildNodes notification.
        /// </summary>
        private void CollectionItemPropertyChanged(object sender,
                PropertyChangedEventArgs e)
        {
            IsDirty = true;
        }
    }
}
