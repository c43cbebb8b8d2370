namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://telbezo.ch/pal3/api/v1/")]
    [System.FlagsAttribute()]
    public enum ParameterFragment {
        /// <remarks/>
        None = 1,

        /// <remarks/>
        MemoryRead = 2,
        
        /// <remarks/>
        HardwareRead = 4,
        
        /// <remarks/>
        AvoidCache = 8,

        /// <remarks/>
        All = 16,
    }
}
