namespace CollectAll.RALMEDEX {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PerformanceCounterTestType", Namespace="http://schemas.datacontract.org/2004/07/RALMEDEX.Common.PerformanceData")]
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
