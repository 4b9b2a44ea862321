namespace RALMEDEX.PerformanceSentryProxy.PerformanceSentryEventService {
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PerformanceSentryEventsClient : System.ServiceModel.ClientBase<IPerformanceSentryEvents>, IPerformanceSentryEvents {
        
        /// <remarks/>
        public PerformanceSentryEventsClient() {
        }
        
        /// <remarks/>
        public PerformanceSentryEventsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public PerformanceSentryEventsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public PerformanceSentryEventsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public PerformanceSentryEventsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public bool NewAlertEvents(string MachineName, RALMEDEX.Common.DataCollectionSet.AlertEvent[] AlertEvents) {
            return base.Channel.NewAlertEvents(MachineName, AlertEvents);
        }
    }
}
