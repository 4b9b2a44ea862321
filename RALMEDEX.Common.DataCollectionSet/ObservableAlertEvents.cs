/*
 * Holds the current alert events for a machine and builds a one-line summary of them. Description
 * counts the events by severity. The OnPropertyChanged override also raises a Description change
 * whenever another property changes, so anything bound to the summary refreshes.
 */
using System.ComponentModel;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertEvents : ObservableTransactionCollection<AlertEvent>
    {
        public ObservableAlertEvents()
        {
        }

        /// <summary>
        /// Changes to "Description" and "IsDirty" are skipped so that Description is not announced
        /// twice, and so that a dirty-flag change alone does not refresh it.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName != "Description" && e.PropertyName != "IsDirty")
            { base.OnPropertyChanged(new PropertyChangedEventArgs("Description")); }
        }
        public string Description
        {
            get
            {
                // An empty collection returns this sentence and skips the counting.
                string desc = "This machine has no new alerts.";
                if (this.Count > 0)
                {
                    desc = "This machine has " + this.Count + " alert(s). ";
                    string critTypes = "";
                    // Indexes 1 to 5 line up with the SeverityType values, so index 0 stays unused
                    // for those severities.
                    int[] counts = new int[6] { 0, 0, 0, 0, 0, 0 };

                    for (int x = 0; x < this.Count; x++)
                    {
                        AlertEvent a = this[x];
                        int y = (int)(a.Severity);
                        counts[y]++;
                    }
                    // Error is listed before Fatal. Example: three events, two Error and one
                    // Warning, give "This machine has 3 alert(s). (2 error,1 warning)". Commas
                    // carry no following space.
                    if (counts[(int)Alert.SeverityType.Error] > 0) { critTypes = critTypes + counts[(int)Alert.SeverityType.Error] + " error"; }
                    if (counts[(int)Alert.SeverityType.Fatal] > 0) { if (critTypes.Length > 0) { critTypes = critTypes + ","; } critTypes = critTypes + counts[(int)Alert.SeverityType.Fatal] + " fatal"; }
                    if (counts[(int)Alert.SeverityType.Warning] > 0) { if (critTypes.Length > 0) { critTypes = critTypes + ","; } critTypes = critTypes + counts[(int)Alert.SeverityType.Warning] + " warning"; }
                    if (counts[(int)Alert.SeverityType.Information] > 0) { if (critTypes.Length > 0) { critTypes = critTypes + ","; } critTypes = critTypes + counts[(int)Alert.SeverityType.Information] + " information"; }
                    if (counts[(int)Alert.SeverityType.Verbose] > 0) { if (critTypes.Length > 0) { critTypes = critTypes + ","; } critTypes = critTypes + counts[(int)Alert.SeverityType.Verbose] + " verbose"; }
                    desc = desc + "(" + critTypes + ")";
                }
                return desc;
            }
        }
    }
}
