namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public enum RobotPart {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Head,
        
        /// <remarks/>
        Tool,
        
        /// <remarks/>
        ToolTip,
    }
}
