using System;

namespace RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PerformanceSentryEventService.IPerformanceSentryEvents")]
    public interface IPerformanceSentryEvents {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceSentryEvents/NewAlertEvents", ReplyAction="http://tempuri.org/IPerformanceSentryEvents/NewAlertEventsResponse")]
        bool NewAlertEvents(string MachineName, RALMEDEX.Common.DataCollectionSet.AlertEvent[] AlertEvents);
    }
}
