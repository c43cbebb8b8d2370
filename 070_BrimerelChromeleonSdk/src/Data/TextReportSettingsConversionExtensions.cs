/*
 * Copies SDK text-report settings into new settings objects of the underlying reporting layer. The
 * instrument-method variant also maps the component flags one by one through GetCmPrintComponents.
 * Each call builds a fresh object, and a null settings argument is dereferenced without a check.
 */
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports.InstrumentMethod;

using ISdkTextReportSettings = Brimerel.Torrerix.Sdk.Interfaces.Data.TextReportSettings;
using ISdkInstrumentMethodTextReportSettings = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodTextReportSettings;
using ISdkInstrumentMethodReportComponents = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodReportComponents;

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// To convert the settings from the SDK objects to the corresponding CM objects
  /// </summary>
  internal static class TextReportSettingsConversionExtensions
  {
    /// <summary>
    /// To convert the settings from the SDK objects to the corresponding CM objects
    /// </summary>
    public static InstrumentMethodTextReportSettings GetCmInstrumentMethodTextReportSettings(this ISdkInstrumentMethodTextReportSettings settings)
    {
      // Only these three values are copied; any other members of the new object keep their
      // defaults.
      return new InstrumentMethodTextReportSettings
      {
        Components = GetCmPrintComponents(settings.Components),
        ScriptCommentPrefix = settings.ScriptCommentPrefix,
        TimeColumnWidth = settings.TimeColumnWidth
      };
    }

    /// <summary>
    /// To convert the settings from the SDK objects to the corresponding CM objects
    /// </summary>
    public static TextReportSettings GetCmTextReportSettings(this ISdkTextReportSettings settings)
    {
      // The values are copied one to one, with no validation or conversion.
      return new TextReportSettings
      {
        IndentOffset = settings.IndentOffset,
        Localize = settings.Localize,
        NameValueSeparator = settings.NameValueSeparator,
        SectionPrefix = settings.SectionPrefix,
        SectionSuffix = settings.SectionSuffix
      };
    }

    private static InstrumentMethodReportComponents GetCmPrintComponents(
      ISdkInstrumentMethodReportComponents sdkComponents)
    {
      // Starts with no flags set and adds one flag for each matching SDK flag, so the numeric
      // values of the two enums never have to line up. For example, SDK Devices | Program becomes
      // Devices | Program here, with Properties and ProgramCommands clear. Any SDK flag outside
      // these four is dropped.
      InstrumentMethodReportComponents cmComponents = 0;

      if (sdkComponents.HasFlag(ISdkInstrumentMethodReportComponents.Devices))
        cmComponents |= InstrumentMethodReportComponents.Devices;

      if (sdkComponents.HasFlag(ISdkInstrumentMethodReportComponents.Properties))
        cmComponents |= InstrumentMethodReportComponents.Properties;

      if (sdkComponents.HasFlag(ISdkInstrumentMethodReportComponents.Program))
        cmComponents |= InstrumentMethodReportComponents.Program;

      if (sdkComponents.HasFlag(ISdkInstrumentMethodReportComponents.ProgramCommands))
        cmComponents |= InstrumentMethodReportComponents.ProgramCommands;

      return cmComponents;
    }
  }
}
