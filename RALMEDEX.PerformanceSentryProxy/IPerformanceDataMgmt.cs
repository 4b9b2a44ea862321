/*
 * Declares a WCF service contract for requesting performance data and listing the collection
 * object names and the counter names under an object.
 */
namespace RALMEDEX.PerformanceSentryProxy
{
using System;
using System.ServiceModel;
using RALMEDEX.Common.PerformanceData;


    [ServiceContract]
    public interface IPerformanceDataMgmt
    {
        [OperationContract]
        PerformanceData GetPerformanceData(PerformanceDataRequest Request);

        [OperationContract]
        string[] GetCounterNames(string Object);

        [OperationContract]
        string[] GetCollectionObjectNames();
    }
}
