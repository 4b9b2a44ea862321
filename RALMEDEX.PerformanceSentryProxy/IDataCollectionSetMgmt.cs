/*
 * Declares a WCF service contract to read the active data collection set and to assign one.
 */
namespace RALMEDEX.PerformanceSentryProxy
{
using System.ServiceModel;
using RALMEDEX.Common.DataCollectionSet;


    [ServiceContract]
    interface IDataCollectionSetMgmt
    {
        [OperationContract]
        DataCollectionSet GetActiveDataCollectionSet();

        [OperationContract]
        bool AssignDataCollectionSet(DataCollectionSet Set);
    }

}
