// STAND-IN for the collector's management interface (PerformanceSentry), which runs only beside
// the Windows collector service. It keeps the active data collection set and the requests for a
// new collection cycle in files of the install path (the folder this program runs from):
// ActiveDCS.txt holds the full path of the active DCSX, CollectNow.txt gets a line for each
// request. Only the local machine ("") is managed.
using System;
using System.IO;
using RALMEDEX.Common.DataCollectionSet;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public static class PerformanceSentry
    {
        public static string GetInstallPath()
        {
            return Path.GetDirectoryName(typeof(PerformanceSentry).Assembly.Location);
        }

        private static string StateFile(string name)
        {
            return Path.Combine(GetInstallPath(), name);
        }

        /// <summary>
        /// The DCSX last activated, or null when none is.
        /// </summary>
        public static DataCollectionSet LoadCurrentDataCollectionSet()
        {
            string active = StateFile("ActiveDCS.txt");
            if (!File.Exists(active))
            {
                return null;
            }
            string path = File.ReadAllText(active).Trim();
            return File.Exists(path) ? DataCollectionSetXMLDataSource.Load(path) : null;
        }

        /// <summary>
        /// Makes the DCSX at FullName the active set of the machine, and asks for a new collection
        /// cycle when CycleNow is set.
        /// </summary>
        public static bool ActivateDCS(string FullName, string Name, string MachineName, bool ActivateNow, bool CycleNow)
        {
            if (MachineName != "" || !File.Exists(FullName))
            {
                return false;
            }
            File.WriteAllText(StateFile("ActiveDCS.txt"), FullName);
            return !CycleNow || CollectNow(MachineName);
        }

        /// <summary>
        /// Records a request for a new collection cycle.
        /// </summary>
        public static bool CollectNow(string MachineName)
        {
            if (MachineName != "")
            {
                return false;
            }
            File.AppendAllText(StateFile("CollectNow.txt"), DateTime.Now.ToString("s") + Environment.NewLine);
            return true;
        }

        /// <summary>
        /// The DataPath of the active set, or "" when none is active.
        /// </summary>
        public static string GetActiveDataPath()
        {
            DataCollectionSet dcs = LoadCurrentDataCollectionSet();
            return dcs == null ? "" : dcs.DataPath;
        }
    }
}
