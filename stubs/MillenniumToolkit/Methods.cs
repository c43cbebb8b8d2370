// Stand-in for the data-system toolkit's method objects, read from the methods of the project store: Method
// (any kind, by name or id), MethodSet with its derived channels and lines, SampleSetMethod with its plate
// layouts and lines, LCProcMethod (processing method) with its groups, components and integration parameters.
using System;
using System.Linq;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    /// <summary>What the methods share: the name to fetch by, date, version, lock, author and revisions.</summary>
    public abstract class MethodRecord : ToolkitRecord
    {
        private string _name;

        public string Name
        {
            get { return Element != null ? (string)Get("Name") : _name; }
            set { _name = value; }
        }

        public DateTime Date
        {
            get { return Get("Date"); }
        }

        public int Version
        {
            get { return Get("Version"); }
        }

        public bool IsLocked
        {
            get { return Get("IsLocked"); }
        }

        public string ModifiedBy
        {
            get { return (string)Optional("ModifiedBy"); }
        }

        public string RevisionComment
        {
            get { return (string)Optional("RevisionComment"); }
        }

        public object RevisionHistory
        {
            get { return Revisions; }
        }

        internal void FetchByName(string kind)
        {
            XElement method = ToolkitStore.Records(kind).FirstOrDefault(m => (string)new ToolkitRecord(m).Optional("Name") == _name);
            if (method == null)
            {
                throw ToolkitStore.Error(532, "No " + kind + " named " + _name);
            }
            Bind(method);
        }

        internal void FetchById(int id, params string[] kinds)
        {
            XElement method = kinds.SelectMany(ToolkitStore.Records).FirstOrDefault(m => ToolkitStore.Id(m) == id);
            if (method == null)
            {
                throw ToolkitStore.Error(532, "No method with ID " + id);
            }
            Bind(method);
        }

        internal static string Kind(mtkMethodType type)
        {
            switch (type)
            {
                case mtkMethodType.mtkMethodSetMethod: return "MethodSet";
                case mtkMethodType.mtkReportMethod: return "ReportMethod";
                default: return "SampleSetMethod";
            }
        }
    }

    public class Method : MethodRecord
    {
        private static readonly string[] Kinds = { "ProcessingMethod", "ReportMethod", "MethodSet", "SampleSetMethod", "InstrumentMethod" };

        /// <summary>The names of the methods of one kind (a string array), or DBNull when there are none.</summary>
        public object Names(mtkMethodType type)
        {
            string[] names = ToolkitStore.Records(Kind(type)).Select(m => (string)new ToolkitRecord(m).Optional("Name")).ToArray();
            return names.Length == 0 ? (object)DBNull.Value : names;
        }

        public void Fetch(mtkMethodType type)
        {
            FetchByName(Kind(type));
        }

        public void FetchById(int id)
        {
            FetchById(id, Kinds);
        }

        public int ID
        {
            get { return Get("ID"); }
        }

        public mtkProcessingMethodType ProcessingType
        {
            get { return (mtkProcessingMethodType)(int)Get("ProcessingType"); }
        }

        public int ReportingMethodType
        {
            get { return Get("ReportingMethodType"); }
        }

        public string Comments
        {
            get { return (string)Optional("Comments"); }
        }
    }

    public class MethodSet : MethodRecord
    {
        public void Fetch()
        {
            FetchByName("MethodSet");
        }

        public ToolkitCollection<DerivedChannel> DerivedChannels
        {
            get { return Children<DerivedChannel>("DerivedChannel"); }
        }

        public ToolkitCollection<MethodSetLine> MethodSetLines
        {
            get { return Children<MethodSetLine>("MethodSetLine"); }
        }

        public string DefaultProcessMethod
        {
            get { return (string)Optional("DefaultProcessMethod"); }
        }

        public string DefaultReportMethod
        {
            get { return (string)Optional("DefaultReportMethod"); }
        }

        public bool Delete3DChannel
        {
            get { return Get("Delete3DChannel"); }
        }

        public string ExportMethod
        {
            get { return (string)Optional("ExportMethod"); }
        }

        public string InstrumentMethod
        {
            get { return (string)Optional("InstrumentMethod"); }
        }

        public object PDA3DBlankSubtraction
        {
            get { return Optional("PDA3DBlankSubtraction"); }
        }
    }

    public interface IDerivedChannel
    {
        dynamic Get(string fieldName, object index = null);
    }

    public class DerivedChannel : ToolkitRecord, IDerivedChannel
    {
        public ToolkitCollection<PDATimedWavelength> PDATimedWavelengths
        {
            get { return Children<PDATimedWavelength>("PDATimedWavelength"); }
        }
    }

    public class PDATimedWavelength : ToolkitRecord
    {
    }

    public class MethodSetLine : ToolkitRecord
    {
        public string ChannelName
        {
            get { return (string)Optional("ChannelName"); }
        }

        public string ProcessingMethod
        {
            get { return (string)Optional("ProcessingMethod"); }
        }

        public string ReportMethod
        {
            get { return (string)Optional("ReportMethod"); }
        }
    }

    public class SampleSetMethod : MethodRecord
    {
        public void Fetch()
        {
            FetchByName("SampleSetMethod");
        }

        public ToolkitCollection<PlateLayout> PlateLayouts
        {
            get { return Children<PlateLayout>("PlateLayout"); }
        }

        public ToolkitCollection<SampleSetLine> SampleSetLines
        {
            get { return Children<SampleSetLine>("SampleSetLine"); }
        }
    }

    public class PlateLayout : ToolkitRecord
    {
        public string Name
        {
            get { return (string)Optional("Name"); }
        }
    }

    public class SampleSetLine : ToolkitRecord
    {
        public Moments Moments
        {
            get { return new Moments(Children<Moment>("Moment"), Children<CumPercent>("CumPercent")); }
        }

        public ToolkitCollection<KAlpha> KAlphas
        {
            get { return Children<KAlpha>("KAlpha"); }
        }

        public ToolkitCollection<MoleWeight> MoleWeights
        {
            get { return Children<MoleWeight>("MoleWeight"); }
        }
    }

    public class Moments : ToolkitCollection<Moment>
    {
        internal Moments(ToolkitCollection<Moment> moments, ToolkitCollection<CumPercent> cumPercents) : base(moments)
        {
            CumPercents = cumPercents;
        }

        public ToolkitCollection<CumPercent> CumPercents { get; }
    }

    public class Moment : ToolkitRecord
    {
    }

    public class CumPercent : ToolkitRecord
    {
    }

    public class KAlpha : ToolkitRecord
    {
    }

    public class MoleWeight : ToolkitRecord
    {
    }

    /// <summary>A processing method (LC): groups, components, suitability and integration.</summary>
    public class LCProcMethod : MethodRecord
    {
        public void FetchById(int id)
        {
            FetchById(id, "ProcessingMethod");
        }

        public ToolkitCollection<TimeGroup> TimeGroups
        {
            get { return Children<TimeGroup>("TimeGroup"); }
        }

        public ToolkitCollection<NameGroup> NameGroups
        {
            get { return Children<NameGroup>("NameGroup"); }
        }

        public SysSuitParameters SysSuitParameters
        {
            get { return Children<SysSuitParameters>("SysSuitParameters").FirstOrDefault() ?? new SysSuitParameters(); }
        }

        public ToolkitCollection<ProcMthComponent> Components
        {
            get { return Children<ProcMthComponent>("ProcMthComponent"); }
        }

        public IntegrationParameters IntegrationParameters
        {
            get { return Children<IntegrationParameters>("IntegrationParameters").FirstOrDefault() ?? new IntegrationParameters(); }
        }

        public dynamic RTWindowPct
        {
            get { return Get("RTWindowPct"); }
        }

        public dynamic AverageBy
        {
            get { return Get("AverageBy"); }
        }

        public string CCalRef1
        {
            get { return (string)Optional("CCalRef1"); }
        }

        public string Comments
        {
            get { return (string)Optional("Comments"); }
        }

        public dynamic IncludeIntStdAmounts
        {
            get { return Get("IncludeIntStdAmounts"); }
        }

        public dynamic UpdateRetType
        {
            get { return Get("UpdateRetType"); }
        }
    }

    public class TimeGroup : ToolkitRecord
    {
    }

    public class NameGroup : ToolkitRecord
    {
        public ToolkitCollection<Component> Components
        {
            get { return Children<Component>("Component"); }
        }
    }

    public class Component : ToolkitRecord
    {
        public dynamic ComponentValue
        {
            get { return Value; }
        }
    }

    public class SysSuitParameters : ToolkitRecord
    {
        public SysSuitParameters()
        {
            Bind(new XElement("SysSuitParameters"));
        }
    }

    public class ProcMthComponent : ToolkitRecord
    {
        public ToolkitCollection<SuitabilityLimit> SuitabilityLimits
        {
            get { return Children<SuitabilityLimit>("SuitabilityLimit"); }
        }

        public ToolkitCollection<DefaultAmount> DefaultAmounts
        {
            get { return Children<DefaultAmount>("DefaultAmount"); }
        }
    }

    public class SuitabilityLimit : ToolkitRecord
    {
    }

    public class DefaultAmount : ToolkitRecord
    {
    }

    public class IntegrationParameters : ToolkitRecord
    {
        public IntegrationParameters()
        {
            Bind(new XElement("IntegrationParameters"));
        }

        public ToolkitCollection<IntegrationEvent> IntegrationEvents
        {
            get { return Children<IntegrationEvent>("IntegrationEvent"); }
        }
    }

    public class IntegrationEvent : ToolkitRecord
    {
    }
}
