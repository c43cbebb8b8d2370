namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://telbezo.ch/pal3/api/v1/")]
    public enum StateDescriptionTypeMachineOperationState {
        
        /// <remarks/>
        ActivityExecution,
        
        /// <remarks/>
        OperationSetup,
        
        /// <remarks/>
        BackupRestore,
    }
}
