namespace CollectEx.RALMEDEX {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RALMEDEX.IPerformanceDataMgmt")]
    public interface IPerformanceDataMgmt {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetPerformanceData", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetPerformanceDataResponse")]
        CollectEx.RALMEDEX.PerformanceData GetPerformanceData(CollectEx.RALMEDEX.PerformanceDataRequest Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetCounterNames", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetCounterNamesResponse")]
        string[] GetCounterNames(string Object);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetCollectionObjectNames", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetCollectionObjectNamesResponse")]
        string[] GetCollectionObjectNames();
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceCounterTestType", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum PerformanceCounterTestType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LT = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GT = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GTE = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LTE = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EQ = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PerformanceDataMgmtClient : System.ServiceModel.ClientBase<CollectEx.RALMEDEX.IPerformanceDataMgmt>, CollectEx.RALMEDEX.IPerformanceDataMgmt {
        
        public PerformanceDataMgmtClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CollectEx.RALMEDEX.PerformanceData GetPerformanceData(CollectEx.RALMEDEX.PerformanceDataRequest Request) {
            return base.Channel.GetPerformanceData(Request);
        }
        
        public string[] GetCounterNames(string Object) {
            return base.Channel.GetCounterNames(Object);
        }
        
        public string[] GetCollectionObjectNames() {
            return base.Channel.GetCollectionObjectNames();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceCounter", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceCounter : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceObject", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceObject : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceCounter[] Counters { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceObjectInstanceFilter", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceObjectInstanceFilter : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] InstanceNames { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceCounterTestFilter", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceCounterTestFilter : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ThresholdValue { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceCounterTestType Type { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceDataRequest", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceDataRequest : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceObjectInstanceFilter[] InstanceFilters { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceObject[] ObjectsRequested { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceCounterTestFilter[] PerformanceCounterTestFilters { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceData", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollectEx.RALMEDEX.PerformanceObjectData[][] ObjectData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ObjectNames { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceObjectData", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
    public partial class PerformanceObjectData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CollectionTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] InstanceNames { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double>[][] Values { get; set; }
    }
}
