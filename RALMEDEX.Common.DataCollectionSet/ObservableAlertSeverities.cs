/*
 * Typed observable list of severity values. The copy constructor adds each value in order, keeping
 * duplicates, and since these are enum values nothing is shared with the source.
 */
using RALMEDEX.Common.Collections;
using RALMEDEX.Common.Utils;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertSeverities : ObservableTransactionCollection<Alert.SeverityType>
    {
        public ObservableAlertSeverities()
            : base()
        {
        }

        public ObservableAlertSeverities(ObservableAlertSeverities AlertSeveritiesToCopy)
            : base()
        {
            for (int i = 0; i < AlertSeveritiesToCopy.Count; i++)
            {
                Add(AlertSeveritiesToCopy[i]);
            }
        }
    }
}
