using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml; 
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.InstrumentMethodData;
using Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Common.Serialization;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports.InstrumentMethod;
using log4net;

/* Suppress warning for...: "Missing XML documentation." */
#pragma warning disable 612,618
#pragma warning disable 1591

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// SDK implementation of the <see cref="IInstrumentMethod"/> interface.
  /// </summary>
  /// <seealso cref="Brimerel.Torrerix.Sdk.Data.DataItem&lt;Mivotor.Torrerix.Data.IInstrumentMethod&gt;" />
  /// <seealso cref="Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod" />
  internal class InstrumentMethod : DataItem<Mivotor.Torrerix.Data.IInstrumentMethod>, IInstrumentMethod
  {
    #region private members

      /// <summary>
      /// ThrowSdkException logs through this logger, so errors raised by this class are logged
      /// before they are thrown.
      /// </summary>
      private static readonly ILog s_Logger = LogManager.GetLogger(typeof(InstrumentMethod));

    /// <summary>
    /// The serialization member name used when writing to an XML stream.
    /// </summary>
    internal const string SerializationMemberName = "InstrumentMethod";

    /// <summary>
    /// The script and plug-in data are built lazily from Adaptee.Method and then cached. The
    /// connected instrument is set only after a connection attempt succeeds.
    /// </summary>
    private IScript m_Script;
    private IPlugInData m_PlugInData;
    private IInstrument m_ConnectedInstrument;

    #endregion private members

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InstrumentMethod"/> class.
    /// </summary>
    /// <param name="adaptee">The adaptee.</param>
    public InstrumentMethod(Mivotor.Torrerix.Data.IInstrumentMethod adaptee)
    {
      Initialize(adaptee);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InstrumentMethod"/> class.
    /// </summary>
    /// <param name="name">Name for the new instrument method</param>
    /// <param name="instrument">Instrument for which the instrument method will be created.</param>
    /// <param name="scriptType">Type of the new method script.</param>
    /// <exception cref="Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException">
    /// If the instrument is not connected.</exception>
    public InstrumentMethod(string name, IInstrument instrument, ScriptType scriptType)
    {
      // Use the client symbol table of the instrument to create the script and check if the instrument is connected
      var impl = instrument as Instruments.Instrument;
      // A null client symbol table means the instrument is not connected. The new script needs
      // those live symbols.
      if (impl.ClientSymbols == null)
        throw new SdkException("Instrument is not connected. Cannot obtain symbols.");

      // Every script modification calls back into DoScriptModificationPrivilegeCheck, which throws
      // without ModifyInstrumentMethodScript.
      var script = new Script(new ScriptContext(scriptType, impl.ClientSymbols, DoScriptModificationPrivilegeCheck));

      // The description starts empty. The script's adaptee becomes the method of the new item.
      Mivotor.Torrerix.Data.InstrumentMethod adaptee = new Mivotor.Torrerix.Data.InstrumentMethod(
        name, string.Empty, instrument.ApplicationUri, script.Adaptee as Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethod);

      // This is set before Initialize so the Script getter returns this script and does not build
      // another one from Adaptee.Method.
      m_Script = script;

      Initialize(adaptee);
    }

    #endregion constructors

    #region protected overrides
    
    /// <summary>
    /// Gets the privilege identifiers used to check if the user has the privilege for a privileged operation on this item.
    /// </summary>
    /// <param name="operation">The privileged operation.</param>
    protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
    {
      // The base ids come first; the operation-specific id is appended.
      var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
      switch (operation)
      {
        case PrivilegedOperation.Create:
          privilegeIds.Add("CreateInstrumentMethod");
          break;
        case PrivilegedOperation.Copy:
          privilegeIds.Add("CopyInstrumentMethod");
          break;
        case PrivilegedOperation.Move:
          privilegeIds.Add("MoveInstrumentMethod");
          break;
        case PrivilegedOperation.Delete:
          privilegeIds.Add("DeleteInstrumentMethod");
          break;
        case PrivilegedOperation.Rename:
          privilegeIds.Add("RenameInstrumentMethod");
          break;
        case PrivilegedOperation.Modify:
          privilegeIds.Add("ModifyInstrumentMethod");
          break;
      }

      return privilegeIds;
    }

    #endregion protected overrides

    #region IInstrumentMethod Members

    /// <summary>
    /// The description of the instrument method.
    /// </summary>
    public string Description
    {
      get
      {
        return Adaptee.Title;
      }
      set
      {
        // Description is stored in the adaptee's Title. Going through SetPropertyValue gives the
        // usual change notification.
        SetPropertyValue(value, () => this.Description,
          (newValue) => Adaptee.Title = newValue);
      }
    }

    /// <summary>
    /// Gets or sets the name of the instrument.
    /// </summary>
    /// <value>The name of the instrument.</value>
    public string Instrument
    {
      get
      {
        return Adaptee.Instrument;
      }
      set
      {
        SetPropertyValue(value, () => this.Instrument,
          (newValue) => Adaptee.Instrument = newValue);
      }
    }

    /// <summary>
    /// Gets or sets the server of the instrument.
    /// </summary>
    /// <value>The server of the instrument.</value>
    public string Server
    {
      get
      {
        return Adaptee.Server;
      }
      set
      {
        SetPropertyValue(value, () => this.Server,
          (newValue) => Adaptee.Server = newValue);
      }
    }

    /// <summary>
    /// Gets or sets the instrument's uri.
    /// </summary>
    /// <value>
    /// The instrument's uri.
    /// </value>
    public Uri InstrumentUri
    {
      get
      {
        return Adaptee.InstrumentUri;
      }
      set
      {
        SetPropertyValue(value, () => this.InstrumentUri,
          (newValue) => Adaptee.InstrumentUri = newValue);
      }
    }

    /// <summary>
    /// Gets the script.
    /// </summary>
    /// <value>The script.</value>
    public IScript Script
    {
      get
      {
        // For a CM6 method no script is built, so Script is null unless the creating constructor
        // set one. Otherwise it is built once on first access and cached.
        if ((m_Script == null) && !this.Adaptee.IsCm6Method)
        {
          ScriptContext context = new ScriptContext(Adaptee.Method, DoScriptModificationPrivilegeCheck);
          this.m_Script = context.RootElement;
        }

        return m_Script;
      }
    }

    /// <summary>
    /// Gets the plug in data.
    /// </summary>
    /// <value>The plug in data.</value>
    public IPlugInData PlugInData
    {
      get
      {
        // This is created on first access and reused afterwards.
        if (m_PlugInData == null)
        {
          m_PlugInData = new PlugInData(this.Adaptee.Method);
        }

        return m_PlugInData;
      }
    }



    /// <summary>
    /// Begins updating the instrument symbols.
    /// </summary>
    /// <param name="callback">The callback.</param>
    /// <param name="state">The state.</param>
    /// <returns>Async result object.</returns>
    public IAsyncResult BeginUpdateInstrumentSymbols(AsyncCallback callback, object state)
    {
      // Without a URI there is nothing to look up, so this throws synchronously, before any
      // asynchronous work starts.
      if (InstrumentUri == null)
        throw new SdkException(ImplResources.InstrumentConnectNoInstrumentUri);

      var access = CmSdk.GetInstrumentAccess();

      IInstrument instrument = null;
      // The result of the lookup is not checked here. A missing instrument is reported from
      // ConnectToInstrumentInternal, so the error surfaces in EndUpdateInstrumentSymbols.
      access.TryFindInstrument(this.InstrumentUri, out instrument);

      return BeginConnectToInstrumentInternal(instrument, callback, state);
    }

    /// <summary>
    /// Ends the asynchronous operation of updating the instrument symbols.
    /// </summary>
    /// <param name="asyncResult">The async result object.</param>
    /// <returns> <c>True</c> if the table has changed otherwise <c>false.</c></returns>
    public bool EndUpdateInstrumentSymbols(IAsyncResult asyncResult)
    {
      // Returns true only when the symbols were applied again.
      return EndConnectToInstrumentInternal(asyncResult);
    }

    /// <summary>
    /// Gets the connected instrument.
    /// </summary>
    /// <value>The connected instrument.</value>
    public IInstrument ConnectedInstrument
    {
      get
      {
        return m_ConnectedInstrument;
      }
      private set
      {
        // Only the field changes; no property notification is raised.
        if (m_ConnectedInstrument != value)
        {
          m_ConnectedInstrument = value;
        }
      }
    }

    /// <summary>
    /// Writes the instrument method XML data to the given <paramref name="stream" />.
    /// </summary>
    /// <param name="stream">The stream to write.</param>
    /// <exception cref="System.ArgumentNullException">The stream is null.</exception>
    public void WriteTo(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      // The writer is not disposed, so the stream stays open for the caller. The flush is needed,
      // or buffered XML may never reach the stream.
      var xmlWriter = XmlWriter.Create(stream);
      this.WriteTo(xmlWriter);
      xmlWriter.Flush();
    }

    /// <summary>
    /// Writes the instrument method XML data to the given <paramref name="xmlWriter" />.
    /// </summary>
    /// <param name="xmlWriter">The stream to write.</param>
    /// <exception cref="System.ArgumentNullException">The xml writer is null.</exception>
    /// <exception cref="Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException"></exception>
    public void WriteTo(XmlWriter xmlWriter)
    {
      try
      {
        var adaptee = this.Adaptee as Mivotor.Torrerix.Data.InstrumentMethod;

        // Create a CmDataWriter and use it to write the adaptee
        var cmDataWriter = new CmDataWriter();
        // The item is serialized into an in-memory document under SerializationMemberName and then
        // copied to the caller's writer. Changing the member name changes the exported XML.
        cmDataWriter.Target.WriteObject(SerializationMemberName, adaptee);
        cmDataWriter.XmlDocument.WriteTo(xmlWriter);
      }
      catch (CmSerializationException ex)
      {
        // Only CmSerializationException is wrapped and logged here. Other exceptions pass through
        // unchanged.
        ThrowSdkException(
          string.Format(ImplResources.FailedToExportInstrumentMethod, this.Url.ToString(), ex.ToString()), ex);
      }
    }

    /// <summary>
    /// Writes the instrument method text report.
    /// </summary>
    /// <param name="writer">The text writer.</param>
    /// <param name="reportSettings">The report settings.</param>
    /// <param name="instrumentMethodReportSettings">The instrument method report settings.</param>
    /// <exception cref="System.ArgumentNullException">Some arguments are null.</exception>
    public void WriteTextReportTo(TextWriter writer, Interfaces.Data.TextReportSettings reportSettings, Interfaces.Data.InstrumentMethodTextReportSettings instrumentMethodReportSettings)
    {
      // One check covers all three arguments, so the exception names no parameter.
      if ((writer == null) || (reportSettings == null) || (instrumentMethodReportSettings == null))
      {
        throw new ArgumentNullException();
      }

      var instrumentMethodReport = new InstrumentMethodReport(this.Adaptee, instrumentMethodReportSettings.GetCmInstrumentMethodTextReportSettings());

      TextReportWriter.WriteReport(writer, reportSettings.GetCmTextReportSettings(), instrumentMethodReport);
    }
    #endregion IInstrumentMethod Members

    #region private methods

    /// <summary>
    /// Callback method for changes to the script
    /// </summary>
    private void DoScriptModificationPrivilegeCheck()
    {
      // The script context calls this before script changes; it throws when the user lacks the
      // privilege.
      this.CheckPrivilege("ModifyInstrumentMethodScript");
    }


    private IAsyncResult BeginConnectToInstrumentInternal(IInstrument instrument, AsyncCallback callback, object state)
    {
      // Delegate BeginInvoke runs the connection on a thread-pool thread and passes the callback
      // and state through. This pattern works on .NET Framework only.
      Func<IInstrument, bool> action = ConnectToInstrumentInternal;
      return action.BeginInvoke(instrument, callback, state);
    }

    private bool EndConnectToInstrumentInternal(IAsyncResult result)
    {
      // EndInvoke must be called on the delegate that started the call, so it is recovered from
      // the AsyncResult. The asyncResult must come from BeginUpdateInstrumentSymbols. Exceptions
      // thrown by the worker are rethrown here.
      var connectAction = (result as System.Runtime.Remoting.Messaging.AsyncResult).AsyncDelegate as Func<IInstrument, bool>;
      return connectAction.EndInvoke(result);
    }

    private bool ConnectToInstrumentInternal(IInstrument instrument)
    {
      // Check if we have an instrument or we have a reference

      if (instrument == null)
      {
        string message;
        if (this.InstrumentUri == null)
        {
          // Message for instrument items which have no instrument uri yet.
          message = ImplResources.InvalidInstrumentReference;
        }
        else
        {
          // Message for instrument items which have an instrument uri already.
          message = string.Format(ImplResources.InstrumentNotAvailable, this.InstrumentUri.ToString());
        }

        // Throw an exception in all cases, because the instument has not been found and will not be connected
        ThrowSdkException(message);
      }

      // Symbols are reapplied when the instrument is not fully connected or differs from the last
      // connected one. Asking again for the same connected instrument returns false and leaves the
      // method's symbol table untouched.
      bool symbolsChanged = instrument.Connection != Progress.Completed || instrument != this.ConnectedInstrument;
      if (symbolsChanged)
      {
        // Connect to the instrument asynchronously, but wait for completion
        var asyncResult = instrument.BeginConnect(null, null);
        instrument.EndConnect(asyncResult);
        ApplySymbols(instrument);
      }

      // This is reached only after ApplySymbols succeeded. On failure, the previous connected
      // instrument stays.
      ConnectedInstrument = instrument;
      return symbolsChanged;
    }

    private void ThrowSdkException(string message)
    {
      s_Logger.Error(message);
      throw new SdkException(message);
    }

    private void ThrowSdkException(string message, Exception inner)
    {
      SdkException sdkException = new SdkException(message, inner);
      s_Logger.Error(sdkException);
      throw sdkException;
    }

    private void ApplySymbols(IInstrument instrument)
    {
      // Get the client symbol table of the instrument
      var clientSymbolTable = (instrument as IAdapterItem<Mivotor.Torrerix.Instruments.Client.IInstrument>).Adaptee.SymbolTable;
      if (clientSymbolTable == null)
      {
        ThrowSdkException(string.Format(ImplResources.InstrumentConnectNoSymbols, this.InstrumentUri.ToString()));
      }

      // An offline table is created with the current values copied, and its root replaces the
      // method's symbol table.
      IXmlSymbolTable methodSymbolTable = clientSymbolTable.XmlSymbolTable.CreateOfflineSymbolTable(copyValues: true);
      this.Adaptee.Method.SymbolTable = methodSymbolTable.RootSymbol;
    }
    #endregion private methods
  }
}
