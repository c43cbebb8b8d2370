namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // Enum members differ from part to part for one meaning: each value carries every name the plug-ins use.

    /// <summary>What the editor does with the method.</summary>
    public enum EditMode
    {
        /// <summary>The method wizard creates a new method.</summary>
        Wizard = 0,
        /// <summary>A new method gets its default values (the wizard's mode).</summary>
        Default = Wizard,
        /// <summary>A method is edited in the device views.</summary>
        Edit = 1,
        /// <summary>The pages show the instrument's current state.</summary>
        Status = 2,
        /// <summary>The pages only show the method; nothing is changed.</summary>
        QueryOnly = 3,
        New = Wizard,
        Create = Wizard,
        Modify = Edit,
        Method = Edit,
        View = Status,
        /// <summary>The instrument's setup is edited (the pages of deselected devices hide).</summary>
        Setup = 4,
        /// <summary>One device's method is edited alone (a custom module).</summary>
        Single = 5,
        /// <summary>A method template is edited.</summary>
        EditTemplate = 6,
        /// <summary>The name the fraction collector's page (092) gives the wizard's building of a new method.</summary>
        Construction = Wizard,
        // the GC plug-ins' names: a new method, steps added to one, a method edited, viewed, or the device maintained
        CreateMethod = Wizard,
        SetupWizard = Wizard,
        Type = Wizard,
        SequenceEntry = Wizard,
        MethodEdit = Edit,
        EditMethod = Edit,
        Editing = Edit,
        WriteAllowed = Edit,
        Data = Edit,
        Device = Edit,
        SingleInjection = Edit,
        Simple = Edit,
        DeviceViewer = Status,
        ViewMethod = Status,
        ReadOnly = Status,
        AddMethod = 7,
        Maintenance = 8,
        // the ion-chromatography plug-ins' names (084, 105): a method being run-edited, the configuration wizard,
        // an existing method opened, the instrument's setup
        Run = Edit,
        Config = Wizard,
        Establish = Edit,
        Hardware = Setup,
        // the autosampler plug-in's names (066): methods edited for a batch, a method only viewed
        BatchMode = Edit,
        ViewMode = Status,
    }

    /// <summary>The stages of a method, in the order the method runs them.</summary>
    public enum SeparationMethodStage
    {
        /// <summary>The settings made before the run (the default steps).</summary>
        Default = 0,
        Setup = Default,
        /// <summary>The run's time table.</summary>
        Method = 1,
        Gradient = Method,
        Wash = 2,
        Custom = 3,
        Run = Method,
        /// <summary>Steps made before the injection (sample preparation).</summary>
        SamplePreparation = -50,
        PreTable = Default,
        StartupSetup = Default,
        Autozero = Default,
        Component = Default,
        AllStages = Default,
        Start = Default,
        StartRun = Method,
        RunTimeTable = Method,
        CommandTableBody = Method,
        Configuration = -40,
        PreRun = -30,
        /// <summary>The equilibration before the run, as the fraction collector's page (092) names it.</summary>
        EquilibrationMain = Default,
        Startup = Default,
        PostEquilibration = Default,
        // the GC and autosampler plug-ins (016, 066): the system's start steps, the sampler's analytical cycle (the run)
        System = Default,
        SamplerAnalyticalCycle = Method,
        /// <summary>The first stage, before every other (the GC-2010 detector page, 005, puts its autozero there).</summary>
        Initial = -10000,
        /// <summary>The (re)injection: loading and injecting the sample, after the setup and before the run (105);
        /// the method orders it between <see cref="Setup"/> and <see cref="Method"/>.</summary>
        Reinjection = 4,
    }

    public enum WizardPageOrder
    {
        First = 0,
        Sampler = 100,
        CreateOtherDevice = 200,
        Options = 300,
        Current = 250,
        GeneralPumpPage = 50,
        FlowPath = Sampler,
        Early = 20,
        InstrumentSetting = 150,
        OvenPage = 160,
        Channel = 170,
        // the pages of a gas chromatograph: oven, fluidic setup, injector, inlets, columns, detectors, valves
        Oven = 400,
        OverlapTrays = Oven,
        A180 = 410,
        FluidicSetup = A180,
        ZALVELORInjector = 415,
        PostSolventPump = 420,
        ZALVELORInlet = PostSolventPump,
        ZALVELORColumn_Simple = 430,
        PostOven = 440,
        ZALVELORDetector = PostOven,
        A256 = 450,
        // the ion-chromatography plug-ins (097, 105)
        Devices = 180,
        Suppressors = 190,
        Device = 175,
        // the autosampler plug-in (066)
        _2a_Normal = Sampler,
    }

    public enum EditorViewOrder
    {
        First = 0,
        Sampler = 100,
        InstrumentMethodView = 200,
        Options = 300,
        EditPumpMethod = 50,
        Device = 20,
        BeginInstrumentAuxiliary = 150,
        Channel = 170,
        // the pages of a gas chromatograph: oven, fluidic setup, injector, inlets, columns, detectors, valves
        Oven = 400,
        OverlapTrays = Oven,
        A180 = 410,
        FluidicSetup = A180,
        ZALVELORInjector = 415,
        PostSolventPump = 420,
        ZALVELORInlet = PostSolventPump,
        ZALVELORColumn_Simple = 430,
        PostOven = 440,
        ZALVELORDetector = PostOven,
        A256 = 450,
        ZALVELORValve = A256,
        // the ion-chromatography plug-ins (097, 105)
        Devices = 180,
        Suppressors = 190,
        DeviceEdit = Device,
        // the autosampler plug-in (066)
        _2d_Normal = Sampler,
    }

    public enum DeviceIcon
    {
        GenericDetector = 0,
        UvDetector = 1,
        Sampler = 2,
        Pump = 3,
        LcSystem = 10,
    }

    /// <summary>Why the editor raises a page event.</summary>
    public enum PageEventContext
    {
        /// <summary>The user moves between pages.</summary>
        User = 0,
        /// <summary>The method is taken over (the wizard finishes or the method is saved).</summary>
        Apply = 1,
        Validate = Apply,
        Submit = Apply,
        OK = Apply,
        EntireMethodValidation = Apply,
        Cancel = 10,
        Close = 11,
        Invalid = 12,
        Parameter = 13,
        MethodCreatedMerged = 14,
    }

    /// <summary>The plug-in class of a driver ID (with [DriverID]); the editor creates it and calls Initialize
    /// once per device of that driver.</summary>
    public interface IInitEditorPlugIn
    {
        void Initialize(IEditorPlugIn plugIn);
    }

    /// <summary>A page control; the editor calls Initialize after it has bound the page's symbol controls.</summary>
    public interface IInitPage
    {
        void Initialize(IPage page, IEditMethod editMethod);
    }

    public partial interface IEditorPlugIn
    {
        /// <summary>The device's symbol.</summary>
        ISymbol Symbol { get; }
        string DriverID { get; }
        ISystemComponent System { get; }
        IDeviceModelCollection DeviceModels { get; }
    }

    public interface IDeviceModelCollection : IEnumerable<IDeviceModel>
    {
        IDeviceModel Add(ISymbol symbol, DeviceIcon icon);
        IDeviceModel Add(ISymbol symbol, Icon icon);
    }

    public interface IDeviceModel
    {
        string DeviceName { get; set; }
        /// <summary>The kind of device the model shows (e.g. "Autosampler: AS").</summary>
        string DeviceType { get; set; }
        ISymbol Symbol { get; }
        IEditorComponent Component { get; }
        IWizardPageCollection WizardPages { get; }
        IEditorDeviceViewCollection EditorDeviceViews { get; }
        /// <summary>A page showing <paramref name="control"/>; its component's symbol is <paramref name="symbol"/>,
        /// to which the SymbolPath of the control's symbol controls is relative.</summary>
        IPage CreatePage(Control control, string caption, ISymbol symbol);
    }

    public interface IWizardPageCollection : IEnumerable<IPage>
    {
        void Add(IPage page, WizardPageOrder order);
    }

    public interface IEditorDeviceViewCollection : IEnumerable<IEditorDeviceView>
    {
        IEditorDeviceView Add(EditorViewOrder order);
    }

    public interface IEditorDeviceView
    {
        IPageCollection Pages { get; }
        IPage DefaultPage { get; set; }
    }

    public interface IPageCollection : IEnumerable<IPage>
    {
        void Add(IPage page);
    }

    public interface IPage
    {
        string Caption { get; set; }
        /// <summary>The page's title line above its controls.</summary>
        string Description { get; set; }
        Control Control { get; }
        IEditorComponent Component { get; }
        /// <summary>The device model that created the page (an <see cref="IDeviceModel"/>).</summary>
        object DeviceModel { get; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
    }

    /// <summary>Binds symbols to a page's controls, validates them and raises the page's events.</summary>
    public partial interface IEditorComponent
    {
        ISymbol Symbol { get; }
        IEditMethod EditMethod { get; }
        ISystemComponent SystemComponent { get; }
        bool Enabled { get; set; }
        event EventHandler<PageEnterArgs> PageEnterEvent;
        event EventHandler<PageLeaveArgs> PageLeaveEvent;
        event EventHandler<PageValidationArgs> PageValidationEvent;
        event EventHandler<EventArgs> WizardFinishEvent;
    }

    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(PageEventContext context)
        {
            Context = context;
        }

        public PageEventContext Context { get; private set; }
    }

    public class PageEnterArgs : PageEventArgs
    {
        public PageEnterArgs(PageEventContext context)
            : base(context)
        {
        }
    }

    public class PageLeaveArgs : PageEventArgs
    {
        public PageLeaveArgs(PageEventContext context)
            : base(context)
        {
        }
    }

    /// <summary>A page refuses to be left (or the method to be taken over) by <see cref="Fail(string)"/>.</summary>
    public class PageValidationArgs : PageEventArgs
    {
        public PageValidationArgs(PageEventContext context)
            : base(context)
        {
        }

        public bool Failed { get; private set; }
        public string Message { get; private set; }
        public Control Control { get; private set; }

        public void Fail(string message)
        {
            Fail(message, null);
        }

        public void Fail(string message, Control control)
        {
            Failed = true;
            Message = message;
            Control = control;
        }
    }

    /// <summary>The method being edited: stages of time steps holding symbol steps.</summary>
    public partial interface IEditMethod
    {
        EditMode Mode { get; }
        bool Modified { get; }
        /// <summary>True while the method is open in the device views (after the wizard, or when editing).</summary>
        bool IsDeviceViewSessionOpen { get; }
        IStageCollection Stages { get; }
        /// <summary>A step for a symbol (a command step, or a property step for a property), not yet in the method.</summary>
        ISymbolStep CreateStep(ISymbol symbol, IEditorComponent component);
    }

    public partial interface IStageCollection
    {
        /// <summary>The stage; null when it has no steps and <paramref name="createIfMissing"/> is false.</summary>
        IStage GetStage(SeparationMethodStage stage, bool createIfMissing = true);
        ITimeStep GetFirstTimeStepOfStage(SeparationMethodStage stage, bool createIfMissing = true);
    }

    public partial interface IStage
    {
        SeparationMethodStage Stage { get; }
        ITimeStepCollection TimeSteps { get; }
        /// <summary>How long the stage lasts: the time of its last step.</summary>
        Symbols.MethodTime Duration { get; }
    }

    public interface ITimeStepCollection : IEnumerable<ITimeStep>
    {
        int Count { get; }
        ITimeStep this[int index] { get; }
    }

    public interface ITimeStep
    {
        /// <summary>Minutes from the start of the stage.</summary>
        double Time { get; }
        ISymbolStepCollection SymbolSteps { get; }
    }

    public interface ISymbolStepCollection : IEnumerable<ISymbolStep>
    {
        int Count { get; }
        void Add(ISymbolStep step);
        void Insert(int index, ISymbolStep step);
    }

    public interface ISymbolStep
    {
        ISymbol Symbol { get; }
        bool Removed { get; }
        void Remove();
    }

    public partial interface IPropertyStep : ISymbolStep
    {
        ISymbolValue SymbolValue { get; }
    }

    /// <summary>The shared parts of the instrument the plug-ins register with.</summary>
    public partial interface ISystemComponent
    {
        IDataAcquisition DataAcquisition { get; }
        IInjectorSubsystem InjectorSubsystem { get; }
    }

    public interface IDataAcquisition
    {
        IDataAcquisitionChannelCollection Channels { get; }
        IDetectorCollection Detectors { get; }
    }

    public interface IDataAcquisitionChannelCollection : IEnumerable<ISymbol>
    {
        void Add(ISymbol channel);
        void AddChannelsOfDevice(ISymbol device);
    }

    public interface IDetectorCollection : IEnumerable<IDetector>
    {
        IDetector Add(ISymbol device, bool selected);
    }

    public interface IDetector
    {
        ISymbol Symbol { get; }
        IDetectorChannelCollection Channels { get; }
        /// <summary>Whether the detector is used by the method.</summary>
        bool Selected { get; set; }
        event EventHandler SelectedChanged;
    }

    public interface IDetectorChannelCollection : IEnumerable<IChannelDescription>
    {
        int Count { get; }
        IChannelDescription this[int index] { get; }
        IChannelDescription Add(ISymbol channel);
        /// <summary>Adds every channel of the device (its Channel and DeviceChannel children).</summary>
        void AddChannelsOfDevice(ISymbol device);
    }

    public interface IChannelDescription
    {
        ISymbol Symbol { get; }
        string Name { get; }
        /// <summary>Whether a new method acquires on this channel.</summary>
        bool InitiallyActivated { get; set; }
    }

    /// <summary>A channel's row in a channel grid.</summary>
    public partial interface IChannelEditor
    {
        IChannelDescription ChannelDescription { get; }
        string Name { get; }
        bool Activated { get; set; }
        event EventHandler ActivatedChanged;
    }

    public partial interface IInjectorSubsystem
    {
        IInjectorDeviceCollection InjectorDevices { get; }
    }

    public partial interface IInjectorDeviceCollection : IEnumerable<IInjectorDevice>
    {
        int Count { get; }
        IInjectorDevice Add(ISymbol symbol);
    }

    public partial interface IInjectorDevice
    {
        ISymbol Symbol { get; }
        bool Selected { get; set; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions
{
    using Mivotor.Torrerix.Help;

    /// <summary>The help topic a page shows on F1 (a page from CreatePage implements it).</summary>
    public interface IPageHelpSupport
    {
        HelpTopicId TopicId { get; set; }
    }
}
