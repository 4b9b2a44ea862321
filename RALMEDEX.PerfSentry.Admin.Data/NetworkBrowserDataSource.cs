/*
 * Builds a list of network nodes from a CompEnum enumeration. The constructor calls
 * InitializeDataSource, which stores the result of GetNetworkNodes(0x80000000, null) in
 * NetworkNodes. Any exception during that call is logged, and NetworkNodes then stays null.
 * RetiredObject only holds a name.
 */
using System;

using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class RetiredObject
    {
        private string _Name;

        public RetiredObject()
        {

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
            }
        }
    }


    public class NetworkBrowserDataSource
    {
        private Nodes _NetworkNodes;


        public NetworkBrowserDataSource()
        {
            try
            {
                this.InitializeDataSource();
            }
            catch (Exception exc)
            {
                Logger.LogLine(exc.Message);
            }
        }

        public Nodes NetworkNodes
        {
            get {
                return _NetworkNodes;
            }
            set
            {
                _NetworkNodes = value;
            }
        }


        public void InitializeDataSource()
        {
            this.NetworkNodes = this.GetNetworkNodes(0x80000000, null);
        }


        /// <summary>
        /// Builds one node per CompEnum entry, from the entry's Name and
        /// Node.UnknownCollectorVersion. Entries become ParentNode objects only when ServerType is
        /// 0x80000000, the value InitializeDataSource passes. Any other value produces plain Node
        /// objects.
        /// </summary>
        public Nodes GetNetworkNodes(uint ServerType, string DomainName)
        {
            Nodes NetworkNodeCollection = new Nodes();


            CompEnum ce = new CompEnum(ServerType, DomainName);
            if (ce != null)
            {
                for (int ServerID = 0; ServerID < ce.Length; ServerID++)
                {
                    if (ServerType == 0x80000000)  // Add all domains as parents
                    {
                        Logger.LogLine("GetNetworkNodes added parent " + ce[ServerID].Name);
                        NetworkNodeCollection.Add(new ParentNode(ce[ServerID].Name, Node.UnknownCollectorVersion));
                    }
                    else
                    {
                        NetworkNodeCollection.Add(new Node(ce[ServerID].Name, Node.UnknownCollectorVersion));
                    }
                }
            }

            return NetworkNodeCollection;
        }
    }
}
