/*
 * Represents a named machine with its machine information and its alert events, identified by Name
 * alone: equality and hashing look only at the name. A node built with a name and a version writes
 * the version into its status; without a version it keeps "Unknown".
 */
using System;
using RALMEDEX.Common.Collections;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class Node : ObservableDomain
    {
        private string _Name;
        /// <summary>
        /// Same text that CollectionServiceStatus.SetUnknown writes, so a node made without a
        /// version matches one whose status was never filled.
        /// </summary>
        public const string UnknownCollectorVersion = "Unknown";

        public Node()
            : base()
        {
            MachineInfo = new MachineInfo();
            AlertEvents = new ObservableAlertEvents();
        }

        public Node(string Name, string Version = UnknownCollectorVersion)
            : base()
        {
            _Name = Name;
            MachineInfo = new MachineInfo() ;
            MachineInfo.Status.ServiceVersion = Version;
            AlertEvents = new ObservableAlertEvents();
        }


        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }


        public override string ToString()
        {
            return _Name;
        }

        /// <summary>
        /// The hash uses Name, the field that Equals compares, so equal Nodes hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.GetHashCodeFromFields(this, _Name);
        }

        /// <summary>
        /// Equal only to an object of exactly type Node, so a subclass instance never matches.
        /// Names compare ordinally and case-sensitively, and two unnamed nodes are equal. Renaming
        /// a node while it sits in a hash-based collection changes its hash there, so rename it
        /// only outside such collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || (obj.GetType() != typeof(Node)))
            {
                return false;
            }
            Node n = (Node)obj;
            return (n._Name == Name);
        }

        /// <summary>
        /// Tells XmlSerializer to leave MachineInfo out of the XML.
        /// </summary>
        public bool ShouldSerializeMachineInfo()
        {
            return false;
        }

        public MachineInfo MachineInfo { get; set; }
        public ObservableAlertEvents AlertEvents { get; set; }

    }
}
