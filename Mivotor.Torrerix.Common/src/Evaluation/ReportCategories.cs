using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mivotor.Common.ReportFormula;
using Mivotor.Common.ReportFormula.Categories;
using Mivotor.Torrerix.Common.Properties;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Evaluation.ReportCategories.Utilities;

namespace Mivotor.Torrerix.Common.Properties
{
    /// <summary>
    /// The messages of the report categories.
    /// </summary>
    public static class EvaluationTexts
    {
        public const string UnknownVariable = "Unknown variable '{0}' of the category '{1}'.";
        public const string NoData = "There is no {0} data for this formula.";
        public const string NoCustomFormula = "The sequence defines no custom formula '{0}'.";
    }
}

namespace Mivotor.Torrerix.Data
{
    public static class InjectionEvaluationExtensions
    {
        /// <summary>
        /// The processing method the injection names, as its sequence holds it; null when the injection is in no
        /// sequence or the sequence holds no method of that name.
        /// </summary>
        public static IProcessingMethod TryGetProcessingMethod(this IInjection injection)
        {
            ISequence sequence = injection.Sequence;
            string name = injection.ProcessingMethodName == null ? null : injection.ProcessingMethodName.Value;
            IProcessingMethod method;
            if (sequence == null || string.IsNullOrEmpty(name) || !sequence.ProcessingMethods.TryGetValue(name, out method))
            {
                return null;
            }
            return method;
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.Utilities
{
    public static class ReportUtilities
    {
        public static ReportValue Error(string message)
        {
            return new ReportValue(new FormulaEvaluationException(message));
        }
    }

    /// <summary>
    /// A report category over an object of the data model: a variable is a public property of the object by
    /// name, ignoring case and '_' ("inject_time" reads InjectTime). Numbers, text, truth values and times are
    /// values; other objects are categories of their own; the object's own value is its Value or Name.
    /// </summary>
    public class PropertyReportObject : ReportObjectBase
    {
        private readonly string m_Category;
        private readonly object m_Source;

        public PropertyReportObject(string category, object source)
        {
            m_Category = category;
            m_Source = source;
        }

        public object Source
        {
            get { return m_Source; }
        }

        public override IReportObjectDescription Description
        {
            get
            {
                IEnumerable<string> names = m_Source == null ? Enumerable.Empty<string>() : Properties(m_Source).Select(property => property.Name);
                return new ReportObjectDescription(m_Category, names);
            }
        }

        public override ReportValue GetValue(string identifier, IReportVariableArguments arguments)
        {
            if (m_Source == null)
            {
                return ReportUtilities.Error(string.Format(EvaluationTexts.NoData, m_Category));
            }
            PropertyInfo property = Find(m_Source, identifier);
            if (property == null)
            {
                return ReportUtilities.Error(string.Format(EvaluationTexts.UnknownVariable, identifier, m_Category));
            }
            return ToReportValue(identifier, property.GetValue(m_Source, null));
        }

        public override ReportValue GetDefaultValue()
        {
            PropertyInfo property = m_Source == null ? null : Find(m_Source, "Value") ?? Find(m_Source, "Name");
            return property == null ? base.GetDefaultValue() : ToReportValue(m_Category, property.GetValue(m_Source, null));
        }

        /// <summary>
        /// A property value as a report value (other objects become categories named <paramref name="category"/>).
        /// </summary>
        public static ReportValue ToReportValue(string category, object value)
        {
            if (value == null || value is string || value is bool || value is DateTime || value is DateTimeOffset || value is Exception
                || value is Enum || value is Uri || value is Guid || (value is IConvertible && value.GetType().IsPrimitive))
            {
                return ReportValue.FromObject(value is Uri || value is Guid || value is Enum ? value.ToString() : value);
            }
            if (value is ReportObjectBase || value is ReportValue)
            {
                return ReportValue.FromObject(value);
            }
            if (value is IEnumerable)
            {
                return new ReportValue((double)((IEnumerable)value).Cast<object>().Count());
            }
            return new ReportValue(new PropertyReportObject(category, value));
        }

        /// <summary>
        /// The property of <paramref name="source"/> named <paramref name="identifier"/> (its own or one of its interfaces').
        /// </summary>
        public static PropertyInfo Find(object source, string identifier)
        {
            string wanted = Normalize(identifier);
            return Properties(source).FirstOrDefault(property => Normalize(property.Name) == wanted);
        }

        private static IEnumerable<PropertyInfo> Properties(object source)
        {
            Type type = source.GetType();
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Concat(type.GetInterfaces().SelectMany(face => face.GetProperties()))
                .Where(property => property.CanRead && property.GetIndexParameters().Length == 0);
        }

        private static string Normalize(string name)
        {
            return name.Replace("_", string.Empty).ToLowerInvariant();
        }
    }

    /// <summary>
    /// A category whose variables are those of named objects: "peak", "chm" ... each name gives its object.
    /// </summary>
    public class CompositeReportObject : ReportObjectBase
    {
        private readonly string m_Name;
        private readonly IDictionary<string, Func<object>> m_Parts;

        public CompositeReportObject(string name, IDictionary<string, Func<object>> parts)
        {
            m_Name = name;
            m_Parts = new Dictionary<string, Func<object>>(parts, StringComparer.OrdinalIgnoreCase);
        }

        public override IReportObjectDescription Description
        {
            get { return new ReportObjectDescription(m_Name, m_Parts.Keys); }
        }

        public override ReportValue GetValue(string identifier, IReportVariableArguments arguments)
        {
            Func<object> part;
            if (!m_Parts.TryGetValue(identifier, out part))
            {
                return ReportUtilities.Error(string.Format(EvaluationTexts.UnknownVariable, identifier, m_Name));
            }
            return new ReportValue(new PropertyReportObject(identifier, part()));
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext
{
    /// <summary>
    /// The categories of an injection: "smp"/"injection"/"gen" (the injection), "seq" (its sequence), "pgm"/"instmeth"
    /// (its instrument method), "qnt"/"procmeth" (its processing method), "precond".
    /// </summary>
    public class InjectionReportContext : CompositeReportObject
    {
        public InjectionReportContext(IInjection injection)
            : base("injection", new Dictionary<string, Func<object>>
            {
                { "smp", () => injection },
                { "injection", () => injection },
                { "gen", () => injection },
                { "seq", () => ParentOf(injection) as ISequence },
                { "pgm", () => Read(injection, "InstrumentMethod") },
                { "instmeth", () => Read(injection, "InstrumentMethod") },
                { "qnt", () => Read(injection, "ProcessingMethod") },
                { "procmeth", () => Read(injection, "ProcessingMethod") },
                { "precond", () => Read(injection, "Preconditioning") },
            })
        {
        }

        internal static object ParentOf(object item)
        {
            var dataItem = item as IDataItem;
            return dataItem == null ? Read(item, "Parent") : dataItem.Parent;
        }

        /// <summary>
        /// The property <paramref name="name"/> of <paramref name="item"/>, null when it has none.
        /// </summary>
        internal static object Read(object item, string name)
        {
            PropertyInfo property = item == null ? null : PropertyReportObject.Find(item, name);
            return property == null ? null : property.GetValue(item, null);
        }
    }

    /// <summary>
    /// The category of a sequence: "seq".
    /// </summary>
    public class SequenceReportContext : CompositeReportObject
    {
        public SequenceReportContext(ISequence sequence)
            : base("sequence", new Dictionary<string, Func<object>> { { "seq", () => sequence } })
        {
        }
    }

    /// <summary>
    /// The categories of a peak in its chromatogram: "peak" (the peak, or the component when there is no peak),
    /// "chm" (the chromatogram), "comp" (the component).
    /// </summary>
    public class PeakReportContext : CompositeReportObject
    {
        public PeakReportContext(IPeak peak, IChromatogram chromatogram)
            : this(peak, null, chromatogram)
        {
        }

        public PeakReportContext(IComponent component, IChromatogram chromatogram)
            : this(null, component, chromatogram)
        {
        }

        private PeakReportContext(IPeak peak, IComponent component, IChromatogram chromatogram)
            : base("peak", new Dictionary<string, Func<object>>
            {
                { "peak", () => (object)peak ?? component },
                { "chm", () => chromatogram },
                { "chromatogram", () => chromatogram },
                { "comp", () => component },
            })
        {
            Peak = peak;
            Component = component;
        }

        public IPeak Peak { get; private set; }

        public IComponent Component { get; private set; }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.CustomFormulas
{
    /// <summary>
    /// The custom formulas a sequence defines ("cf.name"): each is computed in the context that asks for it.
    /// </summary>
    public class CustomFormulasReportObject : ReportObjectBase
    {
        private readonly ISequence m_Sequence;
        private readonly IDictionary<string, string> m_Formulas;
        private readonly ReportObjectBase m_Context;

        public CustomFormulasReportObject(ISequence sequence, IDictionary<string, string> formulas, ReportObjectBase context)
        {
            m_Sequence = sequence;
            m_Formulas = formulas ?? new Dictionary<string, string>();
            m_Context = context;
        }

        public override IReportObjectDescription Description
        {
            get { return new ReportObjectDescription("cf", m_Formulas.Keys); }
        }

        public override ReportValue GetValue(string identifier, IReportVariableArguments arguments)
        {
            string formula;
            if (!m_Formulas.TryGetValue(identifier, out formula))
            {
                return ReportUtilities.Error(string.Format(EvaluationTexts.NoCustomFormula, identifier));
            }
            return new ReportFormula(ReportFormula.InvariantParserLocalization, formula).ComputeResult(m_Context);
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.DetectionParameter
{
    /// <summary>
    /// The detection parameters of the processing method for a channel ("det.name" reads the method's property).
    /// </summary>
    public class DetectionParameterReportObject : PropertyReportObject
    {
        public DetectionParameterReportObject(IProcessingMethod processingMethod, IComponent component, IChromatogram chromatogram, IPeak peak, string channelName, Enum sampleType)
            : base("det", processingMethod)
        {
            ChannelName = channelName;
            SampleType = sampleType;
        }

        public string ChannelName { get; private set; }

        public Enum SampleType { get; private set; }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.AuditTrail
{
    /// <summary>
    /// The audit trail of a peak, chromatogram or injection ("audit.x" reads its audit-trail record).
    /// </summary>
    public class AuditTrailReportObject : PropertyReportObject
    {
        public AuditTrailReportObject(object item)
            : base("audit", ReportContext.InjectionReportContext.Read(item, "AuditTrail"))
        {
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.MassSpectrometry
{
    using Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext;

    /// <summary>
    /// The MS data of an injection ("ms.x" reads the injection's MS raw item).
    /// </summary>
    public class MassSpectrometryReportObject : PropertyReportObject
    {
        public MassSpectrometryReportObject(IInjection injection, IChromatogram chromatogram, IPeak peak)
            : base("ms", MsRawItemOf(injection))
        {
        }

        internal static IMSRawItem MsRawItemOf(IInjection injection)
        {
            var parent = injection as IParentItem;
            return parent == null ? null : parent.Children.OfType<IMSRawItem>().FirstOrDefault();
        }
    }

    /// <summary>
    /// The MS detection parameters ("msdet"): those of the processing method when the injection holds MS data.
    /// </summary>
    public static class MsDetectionParameterReportObject
    {
        public static ReportValue CreateMsDetectionParameterReportObject(IReportVariableArguments arguments, IInjection injection,
            IProcessingMethod processingMethod, IComponent component, IChromatogram chromatogram, IPeak peak)
        {
            if (MassSpectrometryReportObject.MsRawItemOf(injection) == null || processingMethod == null)
            {
                return ReportUtilities.Error(string.Format(EvaluationTexts.NoData, "MS detection"));
            }
            return new ReportValue(new PropertyReportObject("msdet", processingMethod));
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.Imported
{
    /// <summary>
    /// The values imported with a peak from another data system.
    /// </summary>
    public class ImportedPeakReportObject : PropertyReportObject
    {
        public ImportedPeakReportObject(IPeak peak)
            : base("peak_imported", ReportContext.InjectionReportContext.Read(peak, "ImportedValues"))
        {
        }
    }

    /// <summary>
    /// The values imported with a chromatogram from another data system.
    /// </summary>
    public class ImportedChromatogramReportObject : PropertyReportObject
    {
        public ImportedChromatogramReportObject(IChromatogram chromatogram)
            : base("chm_imported", ReportContext.InjectionReportContext.Read(chromatogram, "ImportedValues"))
        {
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.Peptide
{
    /// <summary>
    /// The peptide of a component in a chromatogram.
    /// </summary>
    public class PeptideReportObject : PropertyReportObject
    {
        public PeptideReportObject(IChromatogram chromatogram, IComponent component)
            : base("peptide", ReportContext.InjectionReportContext.Read(component, "Peptide"))
        {
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.ReportCategories.NonTargetedMS
{
    /// <summary>
    /// The non-targeted MS results of an injection.
    /// </summary>
    public class NonTargetedMSReportObject : PropertyReportObject
    {
        public NonTargetedMSReportObject(IInjection injection)
            : base("nontargetedms", ReportContext.InjectionReportContext.Read(injection, "NonTargetedResults"))
        {
        }
    }
}
