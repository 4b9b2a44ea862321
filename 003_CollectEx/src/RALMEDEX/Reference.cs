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
}
