/*
 * An observable list of AlertTemplate objects, with a copy constructor and a lookup by name.
 */
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertTemplates : ObservableTransactionCollection<AlertTemplate>
    {
        public ObservableAlertTemplates()
        {
        }

        /// <summary>
        /// Wraps each source item in a new AlertTemplate, so the copy does not share template
        /// objects with the source list.
        /// </summary>
        public ObservableAlertTemplates(ObservableAlertTemplates TemplatesToCopy)
        {
            for (int x = 0; x < TemplatesToCopy.Count; x++)
            {
                this.Add(new AlertTemplate(TemplatesToCopy[x]));
            }
        }

        /// <summary>
        /// Returns the first template whose Name equals the argument under ordinal, case-sensitive
        /// string equality. It returns null when no template matches or the list is empty.
        /// </summary>
        static public AlertTemplate FindByName(string AlertTemplateName, ObservableAlertTemplates AlertTemplates)
        {
            AlertTemplate   foundTemplate = null;

            for (int x = 0; x < AlertTemplates.Count; x++)
            {
                if (AlertTemplates[x].Name == AlertTemplateName)
                {
                    foundTemplate = AlertTemplates[x];
                    break;
                }
            }
            return foundTemplate;
        }
    }
}
