/*
 * Read-only wrapper over an underlying single-injection item. Each property returns the adaptee's
 * flag with no conversion or caching, and nothing is written back. The flags cover appending to an
 * existing sequence, including header, footer and bracket blocks, and preserving layout.
 */
using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Functionality.Exporting;
using Mivotor.Torrerix.UserInterface.VisualComponents;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports.InstrumentMethod;
using InstrumentMethodReportComponents = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodReportComponents;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class SingleInjection : AdapterItem<Mivotor.Torrerix.Data.ISingleInjection>, Interfaces.ISingleInjection
  {
    /// <summary>
    /// The adaptee goes straight to the AdapterItem base, unlike the DataItem-derived wrappers,
    /// which call Initialize.
    /// </summary>
    public SingleInjection(Mivotor.Torrerix.Data.ISingleInjection adaptee) :
      base(adaptee) {}

    #region ISingleInjection Members

    /// <summary>
    /// Read on every access, so the value follows later changes in the adaptee.
    /// </summary>
    public bool AppendToExistingSequence
    {
      get { return Adaptee.AppendToExistingSequence; }
    }

    public bool IncludeBracketBlock
    {
      get { return Adaptee.IncludeBracketBlock; }
    }

    public bool IncludeFooterBlock
    {
      get { return Adaptee.IncludeFooterBlock; }
    }

    public bool IncludeHeaderBlock
    {
      get { return Adaptee.IncludeHeaderBlock; }
    }

    public bool PreserveLayout
    {
      get { return Adaptee.PreserveLayout; }
    }

    #endregion
  }
}
