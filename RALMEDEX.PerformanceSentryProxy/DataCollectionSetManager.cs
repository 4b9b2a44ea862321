/*
 * Reads and replaces the data collection set that PerformanceSentry is running. Getting the set
 * loads the current one. Assigning saves the given set under the install path and then activates
 * that saved file. Both methods log failures and return null or false instead of throwing.
 */
using System;
using RALMEDEX.PerfSentry.Admin.Data;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;
using System.IO;

namespace RALMEDEX.PerformanceSentryProxy
{
    class DataCollectionSetManager : IDataCollectionSetMgmt
    {
        #region IDataCollectionSetMgmt Members

        /// <summary>
        /// A null load is thrown and caught inside the method, so it is logged the same way as a
        /// load failure, and null is returned in both cases.
        /// </summary>
        public DataCollectionSet GetActiveDataCollectionSet()
        {
            DataCollectionSet dcs = null;
            try
            {
                dcs = PerformanceSentry.LoadCurrentDataCollectionSet();   
                if (null == dcs)
                {
                    throw new Exception("GetActiveDataCollectionSet : Could not load current data collection set.");
                }
            }
            catch (Exception exc)
            {
                Logger.LogLine("Error attempting to get the active data collection set " + exc.Message);
            }
            return dcs;
        }

        /// <summary>
        /// SetFullPath must run first because both Save and the activation call use dcs.FullPath.
        /// Activation is tried only after the save succeeds. Returns true only when both steps
        /// succeed; a null dcs or any failure is logged and gives false.
        /// </summary>
        public bool AssignDataCollectionSet(DataCollectionSet dcs)
        {
            bool success = false;
            try
            {
                string installPath = PerformanceSentry.GetInstallPath();
                dcs.SetFullPath(installPath, "DCSX");
                if (false == DataCollectionSetXMLDataSource.Save(dcs.FullPath, dcs, true))
                {
                    throw new Exception("Could not save the changes to the DCS to the path " + dcs.FullPath);                    
                }
                FileInfo fileInfo = new FileInfo(dcs.FullPath);
                if (false == PerformanceSentry.ActivateDCS(fileInfo.FullName, fileInfo.Name, "", true, true))
                {
                    throw new Exception("Could not activate the new data collection set.");
                }
                success = true;
            }
            catch (Exception exc)
            {
                Logger.LogLine("Error attempting to assign the data collection set " + exc.Message);
            }
            return success;
        }
        #endregion
    }
}
