/*
 * Typed observable list of alert recipients, whose copy constructor builds a new recipient from
 * each source item so the copy can change independently.
 */
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertRecipients : ObservableTransactionCollection<AlertRecipient>
    {
        #region Constructors and Definitions

        public ObservableAlertRecipients()
            : base()
        {
        }

        public ObservableAlertRecipients(ObservableAlertRecipients RecipientsToCopy)
            : base()
        {
            for (int i = 0; i < RecipientsToCopy.Count; i++)
            {
                Add(new AlertRecipient(RecipientsToCopy[i]));
            }
        }
        #endregion
    }
}
