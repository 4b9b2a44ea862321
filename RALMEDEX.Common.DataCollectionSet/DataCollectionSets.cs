/*
 * An observable list of DataCollectionSet objects that adds nothing to ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class DataCollectionSets : ObservableCollection<DataCollectionSet>
    {
        public DataCollectionSets()
        {
        }
    }
}
