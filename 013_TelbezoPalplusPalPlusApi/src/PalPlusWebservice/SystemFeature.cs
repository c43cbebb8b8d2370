namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    [System.FlagsAttribute()]
    public enum SystemFeature {
        
        /// <remarks/>
        None = 1,
        
        /// <remarks/>
        SystemIndicatorMovementWarning = 2,
        
        /// <remarks/>
        UserAbortActivity = 4,
        
        /// <remarks/>
        AsyncMachineObjectExceptionNotification = 8,
    }
}
