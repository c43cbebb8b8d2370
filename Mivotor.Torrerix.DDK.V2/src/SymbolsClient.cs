namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System.Collections.Generic;

    /// <summary>What a symbol is in the driver's symbol table; the element names of the table's XML.</summary>
    public enum SymbolType
    {
        System = 0,
        Device = 1,
        Channel = 2,
        DeviceChannel = 3,
        DeviceController = 4,
        Block = 5,
        Structure = 6,
        Struct = Structure,
        Property = 7,
        Command = 8,
        Parameter = 9,
        SysController = System,
        /// <summary>A detector's spectrometer (UV/VIS) channel: a channel of the table.</summary>
        SpectrometerChannel = Channel,
        /// <summary>An analog (signal) channel of a device, e.g. a pressure signal.</summary>
        AnalogChannel = 10,
        /// <summary>A device of the GC-2010 (005) grouped in the driver's plug-in folders: a device of the table.</summary>
        PlugInFolder = Device,
        /// <summary>A detector that is its own data channel (a Detector element: a device and a channel).</summary>
        Detector = 11,
        /// <summary>A module of an instrument (a GC's oven, inlet, detector ...): a device below the device.</summary>
        Module = 12,
        /// <summary>Another part of an instrument (an aux heater, timed events ...): a device below the device.</summary>
        Other = 13,
        /// <summary>A GC's inlet (083): a module of the GC.</summary>
        GcSampleIntroductionDevice = Module,
        /// <summary>A GC's detector (083): a detector element.</summary>
        GcDetector = Detector,
    }

    /// <summary>The level from which a symbol is shown and audited; the scale of the driver's audit levels
    /// (the lower, the more expert).</summary>
    public enum AuditLevel
    {
        Debug = -64,
        Expert = -48,
        Advanced = -32,
        Normal = -16,
        Standard = Normal,
        SampleProcessing = Normal,
        Message = 0,
        Records = Normal,
        Readonly = Advanced,
        Application = Normal,
        System = Advanced,
        ComSystem = Expert,
        /// <summary>The level at which everything is shown and audited.</summary>
        Full = Debug,
        /// <summary>Below every level: nothing is left out.</summary>
        None = -128,
    }

    /// <summary>One symbol of the tree the editor reads from the driver's symbol table.</summary>
    public interface ISymbol
    {
        string Name { get; }
        /// <summary>The dotted path from the device, e.g. "Sampler.OvenTemp.Nominal".</summary>
        string Path { get; }
        ISymbol Parent { get; }
        SymbolType Type { get; }
        AuditLevel AuditLevel { get; }
        string HelpText { get; }
        IEnumerable<ISymbol> Children { get; }
        /// <summary>The child of that name, or the descendant of a dotted path; null when there is none.</summary>
        ISymbol Child(string name);
        IEnumerable<ISymbol> ChildrenOfType(SymbolType type);
        /// <summary>Whether the property may be programmed as a ramp in the method (the table's RampSyntax).</summary>
        bool IsRampSyntax { get; }
    }

    public interface IDevice : ISymbol
    {
    }

    public interface IStruct : ISymbol
    {
    }

    public interface ICommand : ISymbol
    {
    }

    public partial interface IProperty : ISymbol
    {
        bool Writeable { get; }
    }

    public interface IRange<T>
    {
        T Minimum { get; }
        T Maximum { get; }
    }

    public interface IDiscreteValue<T>
    {
        T Value { get; }
        string Name { get; }
    }

    public interface ITypeNumeric
    {
        IRange<double> Range { get; }
        string Unit { get; }
        IList<IDiscreteValue<double>> DiscreteValues { get; }
        string ToString(double value);
    }

    public partial interface INumericProperty : IProperty
    {
        /// <summary>The value the driver reported (or the table gives); null when none.</summary>
        double? Value { get; }
        ITypeNumeric DataType { get; }
    }

    public partial interface IStringProperty : IProperty
    {
        string Value { get; }
    }
}
