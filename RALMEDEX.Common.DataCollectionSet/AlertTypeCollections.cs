/*
 * Declares typed observable collections for alert files, alert notifications and registry key
 * paths. Their copy constructors build a new object from each source item. The notification
 * collection can also tell whether an entry named "ALL" applies, and for which severity.
 */
using System.Collections.ObjectModel;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertFiles : ObservableCollection<AlertFile>
    {
        public ObservableAlertFiles()
            : base()
        {
        }
    }

    public class ObservableAlertNotifications : ObservableTransactionCollection<AlertNotification>
    {
        public ObservableAlertNotifications()
            : base()
        {
        }

        public ObservableAlertNotifications(ObservableAlertNotifications AlertNotificationsToCopy)
            : base()
        {
            for (int i = 0; i < AlertNotificationsToCopy.Count; i++)
            {
                Add(new AlertNotification(AlertNotificationsToCopy[i]));
            }
        }

        /// <summary>
        /// True as soon as any entry's Name equals "ALL". The comparison is case-sensitive, so
        /// "All" does not match, and an empty collection gives false.
        /// </summary>
        public bool IsForAllAlerts()
        {
            bool b = false;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == "ALL")
                {
                    b = true;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// Only the first entry named "ALL" is examined: if it lacks Severity, the loop stops and
        /// returns false even when a later "ALL" entry has it. A collection with no "ALL" entry
        /// also gives false.
        /// </summary>
        public bool IsForAllSeverityType(Alert.SeverityType Severity)
        {
            bool b = false;

            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == "ALL")
                {
                    if (this[i].AlertSeverities.Contains(Severity))
                    {
                        b = true;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return b;
        }
    }

    public class RegistryStrings : ObservableTransactionCollection<RegistryConfigurationKeyValue>
    {
        public RegistryStrings()
            : base()
        {
        }

        /// <summary>
        /// Each key path is copied into a new object, so the copy can be edited without changing
        /// the source.
        /// </summary>
        public RegistryStrings(RegistryStrings ObjectsToCopy)
            : base()
        {
            for (int i = 0; i < ObjectsToCopy.Count; i++)
            {
                Add(new RegistryConfigurationKeyValue(ObjectsToCopy[i]));
            }
        }
    }
}
