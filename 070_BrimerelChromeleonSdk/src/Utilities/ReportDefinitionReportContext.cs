/*
 * Resolves report-formula identifiers for one injection, with an optional channel, chromatogram,
 * peak or component. GetValue compares identifiers case-insensitively and routes category names to
 * injection-level lookups or to category report objects built from the held objects. Every other
 * identifier goes to a PeakReportContext created in the constructor. The Description property also
 * comes from that context.
 */
using System;
using Mivotor.Torrerix.Common.Properties;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Evaluation.ReportCategories.AuditTrail;
using Mivotor.Torrerix.Evaluation.ReportCategories.CustomFormulas;
using Mivotor.Torrerix.Evaluation.ReportCategories.DetectionParameter;
using Mivotor.Torrerix.Evaluation.ReportCategories.Imported;
using Mivotor.Torrerix.Evaluation.ReportCategories.MassSpectrometry;
using Mivotor.Torrerix.Evaluation.ReportCategories.NonTargetedMS;
using Mivotor.Torrerix.Evaluation.ReportCategories.Peptide;
using Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext;
using Mivotor.Torrerix.Evaluation.ReportCategories.Utilities;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Common.ReportFormula;
using Mivotor.Common.ReportFormula.Categories;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  internal class ReportDefinitionReportContext : ReportObjectBase
  {
    private readonly IInjection m_Injection;
    private readonly IComponent m_Component;
    private readonly IChromatogram m_Chromatogram;
    private readonly IChannel m_Channel;
    private PeakReportContext m_BaseContext;

    public ReportDefinitionReportContext(IInjection injection, IChannel channel, IChromatogram chromatogram, IPeak peak, IComponent component)
    {
      m_Injection = injection;
      m_Component = component;
      m_Chromatogram = chromatogram;
      m_Channel = channel;
      // The base context must exist before GetValue or Description is used, because both fall back
      // to it.
      CreateBaseContext(chromatogram, peak, component);
    }

    private void CreateBaseContext(IChromatogram chromatogram, IPeak peak, IComponent component)
    {
      // A non-null peak takes precedence, and the component is used only when the peak is null.
      // The chromatogram is passed in both cases.
      if (peak != null)
      {
        m_BaseContext = new PeakReportContext(peak, chromatogram);
        return;
      }

      m_BaseContext = new PeakReportContext(component, chromatogram);
    }

    #region ReportObjectBase Members
    public override ReportValue GetValue(string identifier, IReportVariableArguments arguments)
    {
      // Only the lowered copy is used for routing. For example, "SEQ" takes the injection branch,
      // but the original "SEQ" string is what gets forwarded to the next context.
      var id = identifier.ToLowerInvariant();

      switch (id)
      {
        case "gen":
        case "seq":
        case "smp":
        case "injection":
        case "pgm":
        case "instmeth":
        case "qnt":
        case "procmeth":
        case "precond":
          return new InjectionReportContext(m_Injection).GetValue(identifier, arguments);
        case "cf":
          // The custom-formula object is built from the injection's sequence and receives this
          // context as its third argument.
          return new ReportValue(new CustomFormulasReportObject(m_Injection.Sequence, null, this));
        case "det":
          var procMeth = GetProcessingMethod();
          // A missing processing method is returned as a ReportValue that wraps the error, not as
          // a thrown exception. A null channel gives an empty channel name, and the injection type
          // is cast to SampleType.
          if (procMeth == null)
          {
            return new ReportValue(new FormulaEvaluationException(ImplResources.ReportNoProcessingMethod));
          }
          return new ReportValue(new DetectionParameterReportObject(procMeth, m_Component, m_Chromatogram, m_BaseContext.Peak, m_Channel == null ? string.Empty : m_Channel.ChannelName, (SampleType)m_Injection.Type.Value));
        case "audit":
          // The audit trail targets the most specific object available: the peak, then the
          // chromatogram, then the injection.
          if (m_BaseContext.Peak != null)
          {
            return new ReportValue(new AuditTrailReportObject(m_BaseContext.Peak));
          }
          else if (m_Chromatogram != null)
          {
            return new ReportValue(new AuditTrailReportObject(m_Chromatogram));
          }
          return new ReportValue(new AuditTrailReportObject(m_Injection));
        case "ms":
          return new ReportValue(new MassSpectrometryReportObject(m_Injection, m_Chromatogram, m_BaseContext.Peak));
        case "msdet":
          // Unlike "det", this branch passes the processing method on even when it is null, along
          // with the caller's arguments.
          return MsDetectionParameterReportObject.CreateMsDetectionParameterReportObject(arguments, m_Injection, GetProcessingMethod(), m_Component, m_Chromatogram, m_BaseContext.Peak);
        case "peak_imported":
          return new ReportValue(new ImportedPeakReportObject(m_BaseContext.Peak));
        case "chm_imported":
          return new ReportValue(new ImportedChromatogramReportObject(m_Chromatogram));
        case "peptide":
          return new ReportValue(new PeptideReportObject(m_Chromatogram, m_Component));
        case "nontargetedms":
          return new ReportValue(new NonTargetedMSReportObject(m_Injection));
      }
      // Every identifier not matched above, including unknown ones, is handed to the peak or
      // component base context.
      return m_BaseContext.GetValue(identifier, arguments);
    }

    public override IReportObjectDescription Description
    {
      get
      {
        return m_BaseContext.Description;
      }
    }
    #endregion

    private IProcessingMethod GetProcessingMethod()
    {
      // The direct ProcessingMethod property is read only when the try-lookup yields null and the
      // injection's parent is not a sequence. Under a sequence, a null result stays null.
      var procMeth = m_Injection.TryGetProcessingMethod();
      if (procMeth == null && !(m_Injection.Parent is ISequence))
      {
        procMeth = m_Injection.ProcessingMethod;
      }

      return procMeth;
    }
  }
}
