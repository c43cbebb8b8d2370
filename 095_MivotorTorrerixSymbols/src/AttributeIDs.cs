namespace Mivotor.Torrerix.Symbols
{
    /// <summary>The two programs of a program comparison: From is the first (index 1), To the second (index 2).</summary>
    public enum FromToRange
    {
        From = 1,
        To = 2
    }

    /// <summary>Attribute categories (IAttributeDefinition) the host reads from devices and properties.</summary>
    public static class AttributeID
    {
        /// <summary>The device's ramps may be edited with the smart-ramp function.</summary>
        public const short SmartRampsFunctionActive = 1030;
    }

    /// <summary>Attribute categories of GC modules.</summary>
    public static class AttributeIDGC
    {
        /// <summary>What a module may be connected as (ConnectionTypeFlags).</summary>
        public const short CANCONNECT = 1040;
        /// <summary>The number of the module's connection.</summary>
        public const short CONNECTION_NO = 1041;
    }

    /// <summary>Attribute categories of LC-style ramps.</summary>
    public static class AttributeIDLC
    {
        /// <summary>The property may be ramped in a sequence.</summary>
        public const short ALLOW_RAMP_IN_SEQUENCE = 1050;
    }

    /// <summary>Attribute categories of GC devices.</summary>
    public static class ATV
    {
        /// <summary>The GC side (0 front, 1 back) a device sits on.</summary>
        public const short GCSide = 1055;
    }

    /// <summary>Audit levels for symbols that are not shown.</summary>
    public static class AVAL
    {
        /// <summary>A symbol that is not shown is not written to the audit trail either.</summary>
        public const AuditLevel INVISIBLE = AuditLevel.None;
    }

    /// <summary>What a GC module may be connected as.</summary>
    [System.Flags]
    public enum ConnectionTypeFlags
    {
        INLET = 1,
        OUTLET = 2
    }

    /// <summary>Icons the host shows for devices.</summary>
    public enum StandardIconID
    {
        Instrument = 1060
    }

    /// <summary>Attribute categories for integer properties.</summary>
    public static class CmSymbolUtils
    {
        public enum INT_PropertyID
        {
            /// <summary>A property without a value (a marker).</summary>
            VoidID = 1024,
            /// <summary>The position number of a module.</summary>
            PositionID = 1045
        }
    }

    /// <summary>The injection command of the host's inject handler.</summary>
    public static class BibusInject
    {
        /// <summary>The parameters of the inject command, by position.</summary>
        public enum InjectPar
        {
            Position = 0,
            Volume = 1
        }
    }
}

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>An off/on choice shown as named values.</summary>
    public enum BoolOnOff
    {
        False = 0,
        True = 1
    }
}
