/*
 * Serves alert operations on the current data collection set: every call reloads the set from
 * PerformanceSentry, looks up an alert or alert template by name, and returns it or changes it.
 * DisableAlert and UpdateAlert then write the whole set back through
 * DataCollectionSetXMLDataSource.Save and call PerformanceSentry.CollectNow so the change is
 * applied. No state is kept between calls. Every failure is raised as an exception inside the same
 * method, logged through Logger by its message only, and turned into a false or null result.
 */
namespace RALMEDEX.PerformanceSentryProxy
{
#region *** IMPORTS ***
using System;
using System.Xml.Serialization;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.Utils;
using RALMEDEX.PerfSentry.Admin.Data;
#endregion //*** IMPORTS ***

    #region *** CLASS: AlertManagementService ***
    public class AlertManagementService : IAlertManagement
    {
        #region *** M: DisableAlert ***
        /// <summary>
        /// Returns true only after all three steps succeed: the alert is found, the set is saved
        /// and collection is started; a false result can therefore still mean the alert was saved
        /// as disabled, when only CollectNow failed.
        /// </summary>
        public bool DisableAlert(string AlertName, bool CycleOnly)
        {
            bool Success = false;

            try
            {
                DataCollectionSet Set = PerformanceSentry.LoadCurrentDataCollectionSet();
                if (Set == null)
                    throw new Exception("Disable Alert:  Could not load current data collection set.");
                Alert alert = ObservableAlerts.FindByName(AlertName, Set.Alerts);
                if (alert == null)
                    throw new Exception("Could not find alert " + AlertName + " to disable. ");
                // This changes only the loaded object; nothing is persisted until the Save below.
                alert.Enabled = false;
                if (DataCollectionSetXMLDataSource.Save(Set.FullPath, Set, true) == false)
                    throw new Exception("Could not save the changes to the DCS to the path " + Set.FullPath);
                if (PerformanceSentry.CollectNow("") == false)
                    throw new Exception("Could not start data collection.  Change will take effect next time cycle starts.");
                Success = true;
            }
            catch (Exception ex)
            {
                // Failures reach the caller only as false; the log line carries the reason, such
                // as a missing alert name.
                Logger.LogLine(ex.Message);
            }

            return Success;

        }//*** END M: DisableAlert
        #endregion //*** M: DisableAlert


        #region *** M: GetAlertTemplates ***
        /// <summary>
        /// Returns null when the set cannot be loaded; otherwise the set's AlertTemplates value is
        /// returned as it stands.
        /// </summary>
        public ObservableAlertTemplates GetAlertTemplates()
        {
            ObservableAlertTemplates Templates = null;
            try
            {
                DataCollectionSet Set = PerformanceSentry.LoadCurrentDataCollectionSet();
                if (Set == null)
                    throw new Exception("GetAlertTemplates: Could not load current data collection set.");
                Templates = Set.AlertTemplates;
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }

            return Templates;

        }//*** END M: GetAlertTemplates
        #endregion //*** M: GetAlertTemplates


        #region *** M: GetAlert ***
        public Alert GetAlert(string AlertName)
        {
            Alert alert = null;
            try
            {
                DataCollectionSet Set = PerformanceSentry.LoadCurrentDataCollectionSet();
                if (Set == null)
                    throw new Exception("Get Alert:  Could not load current data collection set.");

                alert = ObservableAlerts.FindByName(AlertName, Set.Alerts);
                // The exception only routes a missing name to the log; the caller still receives
                // null, the same as for a failed load.
                if (alert == null)
                    throw new Exception("Could not find alert " + AlertName);
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }

            return alert;

        }//*** END M: GetAlert
        #endregion //*** M: GetAlert


        #region *** M: GetAlertTemplate ***
        public AlertTemplate GetAlertTemplate(string AlertTemplate)
        {
            AlertTemplate template = null;
            try
            {
                DataCollectionSet Set = PerformanceSentry.LoadCurrentDataCollectionSet();
                if (Set == null)
                    throw new Exception("GetAlertTemplate:  Could not load current data collection set.");

                // Templates are looked up with ObservableAlertTemplates.FindByName in the same way
                // GetAlert looks up alerts.
                template = ObservableAlertTemplates.FindByName(AlertTemplate, Set.AlertTemplates);
                if (template == null)
                    throw new Exception("Could not find alert " + AlertTemplate);
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }

            return template;

        }//*** END M: GetAlertTemplate
        #endregion //*** M: GetAlertTemplate


        #region *** M: UpdateAlert ***
        /// <summary>
        /// Replaces the alert found under AlertName with newAlert; newAlert's own name is not
        /// compared with AlertName, so the replacement may carry a different name.
        /// </summary>
        public bool UpdateAlert(string AlertName, Alert newAlert, bool CycleOnly)
        {
            bool Success = false;

            try
            {
                DataCollectionSet Set = PerformanceSentry.LoadCurrentDataCollectionSet();
                if (Set == null)
                    throw new Exception("UpdateAlert:  Could not load the current data collection set.");
                Alert alert = ObservableAlerts.FindByName(AlertName, Set.Alerts);
                if(alert == null)
                    throw new Exception("Could not find alert " + AlertName + " to disable. ");
                
                //  Delete existing alert.
                Set.Alerts.Remove(alert);
                
                //  Add the new alert.
                Set.Alerts.Add(newAlert);

                // If Save fails, the remove and add above are not persisted by this call and false
                // is returned.
                if (DataCollectionSetXMLDataSource.Save(Set.FullPath, Set, true) == false)
                    throw new Exception("Could not save the changes to the DCS to the path " + Set.FullPath);

                // As in DisableAlert, a CollectNow failure returns false after the update has
                // already been saved.
                if (PerformanceSentry.CollectNow("") == false)
                    throw new Exception("Could not start data collection.  Change will take effect next time cycle starts.");

                Success = true;
            }
            catch (Exception ex)
            {
                Logger.LogLine(ex.Message);
            }

            return Success;

        }//*** END M: UpdateAlert
        #endregion //*** M: UpdateAlert


    }//*** CLASS: AlertManagementService
    #endregion //*** CLASS: AlertManagementService

}//*** END NAMESPACE: RALMEDEX.PerformanceSentryProxy
