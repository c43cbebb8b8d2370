namespace Brimerel.TriPlusII.DataObjects
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using Brimerel.TriPlusII.Utilities;

    /// <summary>The sampler model: the TriPlus II or the TriPlus 100 (LS).</summary>
    public enum eTriPlusType
    {
        TriPlus,
        TriPlus100,
    }

    /// <summary>What a method makes the sampler do.</summary>
    public enum eWorkingMode
    {
        Standard,
        Deactivate,
        Ready,
        PreCondition,
        Baseline,
        PeripheralAnalysis,
        GCQ,
        LS100_1Drawer,
    }

    public enum eInjectorType
    {
        None,
        Liquid,
        Headspace,
        SPME,
        ARROW,
        ITEX,
    }

    public enum eSyringeType
    {
        NoHardware,
        Liquid,
        Headspace,
        ITEX,
    }

    /// <summary>A wash station: none, fixed (built into the injector), a liquid or a gas station.</summary>
    public enum eModuleWashStationType
    {
        None,
        NONE = None,
        FIXED,
        Liquid,
        Gas,
    }

    public enum eModuleWaterRemovalStationType
    {
        None,
        Standard,
    }

    /// <summary>A solvent vial of a wash station.</summary>
    public enum eSolventSeqNumber
    {
        None,
        NONE = None,
        Solvent1,
        Solvent2,
        Solvent3,
        Solvent4,
    }

    /// <summary>Where the internal standard comes from: a wash station of the injector or a tray.</summary>
    public enum TrayType
    {
        Internal,
        External,
    }

    /// <summary>A module of the sampler (injector, syringe, station, tray ...); the empty module stands for none.</summary>
    [Serializable]
    [XmlInclude(typeof(InjectorModule)), XmlInclude(typeof(SyringeModule)), XmlInclude(typeof(WashStationModule)), XmlInclude(typeof(WaterRemovalModule)),
     XmlInclude(typeof(AgitatorModule)), XmlInclude(typeof(CooledTrayModule)), XmlInclude(typeof(RackModule)), XmlInclude(typeof(HeatexStirrerModule))]
    public class Module
    {
        /// <summary>The module's address on the sampler's bus.</summary>
        public string Address;
        public string Name;

        /// <summary>The name the pages list the module under; the text for none for the empty module.</summary>
        public string ModuleID()
        {
            return string.IsNullOrEmpty(Name) ? ResourceUtility.GetString("General_None") : Name;
        }
    }

    [Serializable]
    public class InjectorModule : Module
    {
        public eInjectorType Type;
    }

    [Serializable]
    public class SyringeModule : Module
    {
        public eSyringeType Type;
        /// <summary>µl</summary>
        public double Volume;
        /// <summary>Needle length, mm.</summary>
        public double Length;
    }

    [Serializable]
    public class WashStationModule : Module
    {
        public eModuleWashStationType Type;
    }

    [Serializable]
    public class WaterRemovalModule : Module
    {
        public eModuleWaterRemovalStationType Type;
    }

    [Serializable]
    public class AgitatorModule : Module
    {
    }

    [Serializable]
    public class CooledTrayModule : Module
    {
    }

    [Serializable]
    public class RackModule : Module
    {
    }

    [Serializable]
    public class HeatexStirrerModule : Module
    {
    }

    /// <summary>The modules a method uses.</summary>
    [Serializable]
    public class MethodObjectData
    {
        public InjectorModule InjectorPortA_Module = new InjectorModule();
        public InjectorModule InjectorPortB_Module = new InjectorModule();
        public InjectorModule InjectorPortC_Module = new InjectorModule();
        public InjectorModule InjectorPortD_Module = new InjectorModule();
        public SyringeModule Syringe_Module = new SyringeModule();
        public WashStationModule PreWashStation_Module = new WashStationModule();
        public WashStationModule SolventStation_Module = new WashStationModule();
        public WashStationModule IntStandardStation_Module = new WashStationModule();
        public AgitatorModule Agitator_Module = new AgitatorModule();
        public InjectorModule FiberConditioningPort_Module = new InjectorModule();
        public WaterRemovalModule WaterRemoval_Module = new WaterRemovalModule();
        public CooledTrayModule PrimaryCooledTray_Module = new CooledTrayModule();
        public CooledTrayModule SecondaryCooledTray_Module = new CooledTrayModule();
        public RackModule Rack_Module = new RackModule();
        public HeatexStirrerModule HeatexStirrer_Module = new HeatexStirrerModule();
    }

    /// <summary>The modules the connected (or configured) sampler has.</summary>
    [Serializable]
    public class InstrumentObjectData
    {
        public List<InjectorModule> Injectors = new List<InjectorModule>();
        public List<SyringeModule> Syringes = new List<SyringeModule>();
        public List<WashStationModule> WashStations = new List<WashStationModule>();
        public List<AgitatorModule> Agitators = new List<AgitatorModule>();
        public List<CooledTrayModule> CooledTrays = new List<CooledTrayModule>();
        public List<RackModule> Trays = new List<RackModule>();
        public List<WaterRemovalModule> WaterRemovalStations = new List<WaterRemovalModule>();
        public List<HeatexStirrerModule> HeatexStirrers = new List<HeatexStirrerModule>();
        public List<InjectorModule> ConditioningStations = new List<InjectorModule>();
        public List<InjectorModule> ArrowConditioningStations = new List<InjectorModule>();
    }

    /// <summary>The parameters of the method's first injector.</summary>
    [Serializable]
    public class InjectorData
    {
        public double SyringeVolume;
        public double SyringeNeedleLength;
        public double SMPEIntStandardAdjTime;
        public eSolventSeqNumber SMPEIntStandardVial;
        public StationData SMPEIntStandardStation = new StationData();
        public double SPMEConditioningDesorbTime;
        public double SPMEPreConditioningDesorbTime;
        public bool ItexEnableWaterRemoval;
    }

    /// <summary>The wash station a method step uses (by its module's name).</summary>
    [Serializable]
    public class StationData
    {
        public string Name;
    }

    [Serializable]
    public class WashData
    {
        public bool IsWash;
        public StationData WashStation = new StationData();
    }

    [Serializable]
    public class ConfigurationData
    {
        public eTriPlusType TriPlusType;
    }

    /// <summary>The instrument and view of the editor that shows the method.</summary>
    [Serializable]
    public class AppEnvironmentData
    {
        public int InstID;
        public int ViewID;
    }

    /// <summary>A value with the values it may take (the entries a page lists).</summary>
    [Serializable]
    public class ItemValue
    {
        public string Data;
        public ItemValueList Children;
    }

    [Serializable]
    public class ItemValueList
    {
        public List<ItemValue> Items = new List<ItemValue>();
    }

    /// <summary>A method of the TriPlus II sampler as its pages edit it, with the sampler it is edited for.</summary>
    [Serializable]
    public class TriPlusIIMethodData : ICloneable
    {
        public eWorkingMode WorkingMode;
        public string InjectionMode;
        public TrayType TrayType;
        public MethodObjectData MethodObjects = new MethodObjectData();
        public InjectorData FirstInjectorData = new InjectorData();
        public WashData PreWashData = new WashData();
        public WashData PostWashData = new WashData();
        public StationData SolventStation = new StationData();

        [XmlIgnore]
        public ConfigurationData Configuration = new ConfigurationData();
        [XmlIgnore]
        public InstrumentObjectData InstrumentObjects = new InstrumentObjectData();
        [XmlIgnore]
        public AppEnvironmentData AppEnvironment = new AppEnvironmentData();
        [XmlIgnore]
        public bool IsConnected;

        /// <summary>A method of a custom working mode (not one of the modes the pages edit): its pages are read-only.</summary>
        public bool IsCustomMethod()
        {
            return WorkingMode == eWorkingMode.PeripheralAnalysis;
        }

        /// <summary>The name of the fiber-conditioning port the method uses; empty for none.</summary>
        public string GetConditioningPortObject()
        {
            return MethodObjects.FiberConditioningPort_Module.Name ?? string.Empty;
        }

        public object Clone()
        {
            var copy = (TriPlusIIMethodData)Read(Write(this));
            copy.Configuration = Configuration;
            copy.InstrumentObjects = InstrumentObjects;
            copy.AppEnvironment = AppEnvironment;
            copy.IsConnected = IsConnected;
            return copy;
        }

        /// <summary>Takes the stations the method's modules name over into the method's parameters.</summary>
        public static void UpdateObjectData(MethodObjectData objects, ref TriPlusIIMethodData data)
        {
            data.MethodObjects = objects;
            data.PreWashData.WashStation.Name = objects.PreWashStation_Module.Name;
            data.SolventStation.Name = objects.SolventStation_Module.Name;
            data.FirstInjectorData.SMPEIntStandardStation.Name = objects.IntStandardStation_Module.Name;
            data.FirstInjectorData.SyringeVolume = Math.Round(objects.Syringe_Module.Volume, 2);
            data.FirstInjectorData.SyringeNeedleLength = Math.Round(objects.Syringe_Module.Length, 2);
        }

        /// <summary>Reads the template <paramref name="name"/> (a file name without extension) from <paramref name="folder"/>,
        /// or from the system templates of the standard working mode when <paramref name="folder"/> is null; a new method
        /// when there is no such file.</summary>
        public static void LoadTemplate(string name, string folder, ref TriPlusIIMethodData data)
        {
            string file = Path.Combine(folder ?? GenericUtilities.GetSystemTemplatePath(eWorkingMode.Standard.ToString()), name + GenericUtilities.TemplateExt);
            data = File.Exists(file) ? Read(File.ReadAllText(file)) : new TriPlusIIMethodData();
        }

        private static string Write(TriPlusIIMethodData data)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(TriPlusIIMethodData)).Serialize(writer, data);
                return writer.ToString();
            }
        }

        private static TriPlusIIMethodData Read(string xml)
        {
            using (var reader = new StringReader(xml))
                return (TriPlusIIMethodData)new XmlSerializer(typeof(TriPlusIIMethodData)).Deserialize(reader);
        }
    }
}
