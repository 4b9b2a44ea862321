namespace CollectAll.RALMEDEX {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RALMEDEX.IPerformanceDataMgmt")]
    public interface IPerformanceDataMgmt {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetPerformanceData", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetPerformanceDataResponse")]
        global::RALMEDEX.Common.PerformanceData.PerformanceData GetPerformanceData(global::RALMEDEX.Common.PerformanceData.PerformanceDataRequest Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetCounterNames", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetCounterNamesResponse")]
        string[] GetCounterNames(string Object);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPerformanceDataMgmt/GetCollectionObjectNames", ReplyAction="http://tempuri.org/IPerformanceDataMgmt/GetCollectionObjectNamesResponse")]
        string[] GetCollectionObjectNames();
    }
}
