// STAND-IN for the Windows network browser (NetServerEnum). It answers from this machine alone:
// the domain list holds this machine's domain, and the server list of that domain holds this
// machine's name.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class CompEnum
    {
        /// <summary>
        /// The server type that asks for the domains rather than the servers.
        /// </summary>
        public const uint DomainEnum = 0x80000000;

        private readonly List<NetworkComputer> entries = new List<NetworkComputer>();

        public CompEnum(uint ServerType, string DomainName)
        {
            string domain = LocalDomainName();
            if (ServerType == DomainEnum && string.IsNullOrEmpty(DomainName))
            {
                entries.Add(new NetworkComputer(domain));
            }
            else if (string.IsNullOrEmpty(DomainName) || string.Equals(DomainName, domain, StringComparison.OrdinalIgnoreCase))
            {
                entries.Add(new NetworkComputer(Environment.MachineName));
            }
        }

        public int Length
        {
            get { return entries.Count; }
        }

        public NetworkComputer this[int index]
        {
            get { return entries[index]; }
        }

        private static string LocalDomainName()
        {
            string domain = "";
            try
            {
                domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (Exception)
            {
            }
            return string.IsNullOrEmpty(domain) || domain == "(none)" ? "WORKGROUP" : domain.ToUpperInvariant();
        }
    }

    public class NetworkComputer
    {
        public NetworkComputer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
