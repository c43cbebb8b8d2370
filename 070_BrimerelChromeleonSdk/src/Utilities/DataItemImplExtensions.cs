/*
 * Translates between the internal Mivotor.Torrerix data layer and the public SDK layer. Enum
 * values are mapped case by case in both directions, SDK adapters are unwrapped to reach their
 * internal adaptee, and internal items are wrapped in new or cached SDK adapters. PerformAction
 * runs a delegate and rethrows selected internal exceptions as their SDK counterparts after
 * logging them; the data item wrapper does all of its cache and type lookups inside it. Further
 * helpers read versioning settings, enforce the compliance license, detect raw data, and pull
 * property names out of lambda expressions. Every switch-based enum mapping throws
 * ArgumentOutOfRangeException for a value it does not list.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Mivotor.Torrerix.Data.Common;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Torrerix.License.Core;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Properties;
using Collections = Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using ItemTypeId = Mivotor.Torrerix.Data.ItemTypeId;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  /// <summary>
  /// Data item implementation extension utilities
  /// </summary>
  public static class DataItemImplExtensions
  {
    /// <summary>
    /// Shared logger for the whole class; PerformAction logs every exception it sees here, and
    /// GetTorrerixInterfaceType logs failed or unmapped type lookups.
    /// </summary>
    static readonly log4net.ILog s_Logger =
      log4net.LogManager.GetLogger(typeof(DataItemImplExtensions));

    /// <summary>
    /// Returns the runtime type of the wrapped internal object, not the SDK interface type. Any
    /// item that is not an IDataItemAdapter, including null, is rejected with an SdkException
    /// carrying the internal error text.
    /// </summary>
    internal static Type GetAdapteeType(this IDataItem item)
    {
      // The cast with as yields null for both null input and foreign implementations, so one check
      // covers both.
      var wrapper = item as Data.IDataItemAdapter;
      if (wrapper == null)
        throw new SdkException(ImplResources.InternalError);
      return wrapper.Adaptee.GetType();
    }

    /// <summary>
    /// Extracts the member name from a selector lambda such as x =&gt; x.Name. The result is the
    /// name of the outermost member only, so x =&gt; x.Parent.Name yields "Name". Bodies that are
    /// neither a member access nor a conversion wrapping one, such as a method call or a constant,
    /// raise SdkException.
    /// </summary>
    internal static string GetPropertyName<TSource>(
      Expression<Func<TSource, object>> expression)
    {
      if (expression == null) throw new ArgumentNullException("expression");

      // Because the lambda returns object, a value-typed member such as x => x.Count (an int)
      // arrives boxed as Convert(x.Count), a UnaryExpression. The member access is then its
      // Operand; reference-typed members arrive directly as a MemberExpression.
      var unaryExpression = expression.Body as UnaryExpression;
      var expr = unaryExpression != null
                   ? unaryExpression.Operand as MemberExpression
                   : expression.Body as MemberExpression;
      // Reached when the body, or the operand of the conversion, is not a member access.
      if (expr == null)
        throw new SdkException(ImplResources.InternalError);

      return expr.Member.Name;
    }

    /// <summary>
    /// Parameterless counterpart of the generic overload, for selectors such as () =&gt; obj.Name.
    /// It applies the same unwrapping of a boxing conversion and the same SdkException on
    /// non-member bodies; keep the two in step when changing either.
    /// </summary>
    internal static string GetPropertyName(Expression<Func<object>> expression)
    {
      if (expression == null) throw new ArgumentNullException("expression");

      var unaryExpression = expression.Body as UnaryExpression;
      var expr = unaryExpression != null
                   ? unaryExpression.Operand as MemberExpression
                   : expression.Body as MemberExpression;
      if (expr == null)
        throw new SdkException(ImplResources.InternalError);

      return expr.Member.Name;
    }

    /// <summary>
    /// Maps the public copy option onto the internal add operation. Only the two copy variants are
    /// reachable from here, so this mapping never yields AddOperation.Move.
    /// </summary>
    internal static Collections.AddOperation Transform(
      this CopyOptions options)
    {
      switch (options)
      {
        case CopyOptions.DoNotOverwrite:
          return Collections.AddOperation.None;
        case CopyOptions.Overwrite:
          return Collections.AddOperation.Overwrite;
        default:
          throw new ArgumentOutOfRangeException("options");
      }
    }

    /// <summary>
    /// Runs the delegate and converts four internal exception types into SDK exceptions with the
    /// same message, keeping the original as the inner exception. Any other exception is logged by
    /// message only and rethrown unchanged with throw, which preserves its stack trace. The general
    /// Exception clause must stay last: C# rejects a more specific catch after it, and the specific
    /// ones would never run.
    /// </summary>
    internal static void PerformAction(this Action invoker)
    {
      try
      {
        invoker();
      }
      catch (Mivotor.Torrerix.Data.DataException cmsdkEx)
      {
        // Each translated exception is logged with its full exception object before the SDK
        // replacement is thrown, so the internal stack trace still reaches the log.
        s_Logger.Error(cmsdkEx.Message, cmsdkEx);
        throw new Sdk.Interfaces.Data.DataException(cmsdkEx.Message, cmsdkEx);
      }
      catch (Mivotor.Torrerix.Common.UserManagement.Core.MissingPrivilegeException cmsdkEx)
      {
        s_Logger.Error(cmsdkEx.Message, cmsdkEx);
        throw new Interfaces.UserManagement.MissingPrivilegeException(cmsdkEx.Message, cmsdkEx);
      }
      catch (Mivotor.Torrerix.Common.UserManagement.Core.NotInAnyAccessGroupException cmsdkEx)
      {
        s_Logger.Error(cmsdkEx.Message, cmsdkEx);
        throw new Interfaces.UserManagement.NotInAnyAccessGroupException(cmsdkEx.Message, cmsdkEx);
      }
      catch (Mivotor.Torrerix.Common.UserManagement.Core.NotLoggedOnException cmsdkEx)
      {
        s_Logger.Error(cmsdkEx.Message, cmsdkEx);
        throw new Interfaces.UserManagement.NotLoggedOnException(cmsdkEx.Message, cmsdkEx);
      }
      catch (Exception ex)
      {
        // Only the message is logged here, not the exception object, because the caller still
        // receives the original exception.
        s_Logger.Error(ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Maps an add operation to the privilege it requires. Both None and Overwrite count as Copy,
    /// so overwriting needs no separate privilege, while Move requires the Move privilege.
    /// </summary>
    internal static PrivilegedOperation GetPrivilegedOperation(
      this Collections.AddOperation operation)
    {
      switch (operation)
      {
        case Collections.AddOperation.None:
          return PrivilegedOperation.Copy;
        case Collections.AddOperation.Overwrite:
          return PrivilegedOperation.Copy;
        case Collections.AddOperation.Move:
          return PrivilegedOperation.Move;
        default:
          throw new ArgumentOutOfRangeException("operation");
      }
    }

    /// <summary>
    /// This function checks if the specified dataitem is versioned.
    /// </summary>
    /// <param name="dataItem">A data item that is being checked.</param>
    /// <returns>Returns true if the dataitem is versioned, otherwise false.</returns>
    internal static bool IsVersioned(this Mivotor.Torrerix.Data.IDataItem dataItem)
    {
      // Items without a data source, for example servers or detached items, are treated as
      // unversioned rather than failing.
      if (dataItem.DataSource == null)
        return false;

      // Versioning is read only from Torrerix 7 data vault settings. Any other kind of settings
      // means unversioned.
      var dv7Settings =
        dataItem.DataSource.ConfiguredSettings as Mivotor.Torrerix.Data.Configuration.Torrerix7DataVaultSettings;
      // Settings of any other type, or null settings, also end up here and count as unversioned.
      if (dv7Settings == null)
        return false;

      return dv7Settings.VersioningEnabled;
    }

    /// <summary>
    /// Checks if the license info has the Compliance (CFR) license.
    /// If not it throws an exception.
    /// </summary>
    /// <param name="info">License Info.</param>
    /// <exception cref="Brimerel.Torrerix.Sdk.Interfaces.Common.LicenseViolationException">Missing license.</exception>
    internal static void CheckComplianceLicense(this ILicenseInfo info)
    {
      // Only interactive logged-on users are checked; non-interactive sessions pass without any
      // license lookup. A granted count of zero or below for ComplianceTools counts as missing.
      if (Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.LoggedOnUser.IsInteractive
          && info.GrantedLicense["ComplianceTools"] <= 0)
      {
        // An interactive user without ComplianceTools is still allowed through when the
        // StandardInstrumentIntegration license is granted and the logon carries an SII context;
        // both conditions are required.
        bool siiLicStdUser = info.GrantedLicense["StandardInstrumentIntegration"] > 0
                   && Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.LogonUserData.SiiContext != null;

        if (!siiLicStdUser)
        {
          // The message is built from the localized feature display name, not the raw feature key.
          throw new LicenseViolationException(
            string.Format(
              ImplResources.MissingLicenseException,
              LicenseFeatures.GetDisplayName(
                "ComplianceTools")));
        }
      }
    }

    /// <summary>
    /// Checks, if the sequence has rawdata.
    /// </summary>
    /// <param name="sequence">Sequence instance.</param>
    /// <returns><para>True, if audittrail or signals or spectralFields are present in the injection.</para>
    /// <para>False otherwise.</para>
    /// </returns>
    internal static bool HasRawData(this ISequence sequence)
    {
      // Any stops at the first injection with raw data, and a sequence with no injections yields
      // false. Each injection passes through the injection overload below, so a single non-adapter
      // injection raises SdkException unless an earlier injection already returned true.
      return sequence.Injections.Any(HasRawData);
    }

    /// <summary>
    /// Checks, if the injection instance has rawdata.
    /// </summary>
    /// <param name="injection">Injection instance.</param>
    /// <returns><para>True, if audittrail or signals or spectralFields are present in the injection.</para>
    ///   <para>False otherwise.</para>
    /// </returns>
    internal static bool HasRawData(this IInjection injection)
    {
      // Unlike the GetAdaptee helpers further down, which return null, this check treats an
      // unwrappable injection as an internal error and throws.
      var wrapper = injection as Data.IDataItemAdapter;
      if (wrapper == null)
        throw new SdkException(ImplResources.InternalError);
      var item = wrapper.Adaptee as Mivotor.Torrerix.Data.IInjection;
      if (item == null)
        throw new SdkException(ImplResources.InternalError);

      // An audit trail object counts as raw data whenever it is present, however empty it is;
      // signals and spectral fields count only when at least one exists.
      return item.AuditTrail != null || item.Signals.Count > 0 || item.SpectralFields.Count > 0;
    }

    /// <summary>
    /// One-to-one mapping of every signature status listed; GetAdaptee below is its exact inverse,
    /// so a status added on one side needs a matching case in both.
    /// </summary>
    internal static SignatureStatus GetSdkWrapper(
      this Mivotor.Torrerix.Data.SignatureStatus status)
    {
      switch (status)
      {
        case Mivotor.Torrerix.Data.SignatureStatus.None:
          return SignatureStatus.None;
        case Mivotor.Torrerix.Data.SignatureStatus.AllSignaturesValid:
          return SignatureStatus.AllSignaturesValid;
        case Mivotor.Torrerix.Data.SignatureStatus.ItemIntegrityViolated:
          return SignatureStatus.ItemIntegrityViolated;
        case Mivotor.Torrerix.Data.SignatureStatus.SignatureIntegrityViolated:
          return SignatureStatus.SignatureIntegrityViolated;
        case Mivotor.Torrerix.Data.SignatureStatus.RevokedSignatureFound:
          return SignatureStatus.RevokedSignatureFound;
        case Mivotor.Torrerix.Data.SignatureStatus.ExpiredSignatureFound:
          return SignatureStatus.ExpiredSignatureFound;
        case Mivotor.Torrerix.Data.SignatureStatus.InvalidUserFound:
          return SignatureStatus.InvalidUserFound;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }

    /// <summary>
    /// Inverse of the signature status mapping above; a value without a case throws instead of
    /// defaulting to None.
    /// </summary>
    internal static Mivotor.Torrerix.Data.SignatureStatus GetAdaptee(
      this SignatureStatus status)
    {
      switch (status)
      {
        case SignatureStatus.None:
          return Mivotor.Torrerix.Data.SignatureStatus.None;
        case SignatureStatus.AllSignaturesValid:
          return Mivotor.Torrerix.Data.SignatureStatus.AllSignaturesValid;
        case SignatureStatus.ItemIntegrityViolated:
          return Mivotor.Torrerix.Data.SignatureStatus.ItemIntegrityViolated;
        case SignatureStatus.SignatureIntegrityViolated:
          return Mivotor.Torrerix.Data.SignatureStatus.SignatureIntegrityViolated;
        case SignatureStatus.RevokedSignatureFound:
          return Mivotor.Torrerix.Data.SignatureStatus.RevokedSignatureFound;
        case SignatureStatus.ExpiredSignatureFound:
          return Mivotor.Torrerix.Data.SignatureStatus.ExpiredSignatureFound;
        case SignatureStatus.InvalidUserFound:
          return Mivotor.Torrerix.Data.SignatureStatus.InvalidUserFound;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }

    /// <summary>
    /// Map Torrerix type to Framework.
    /// </summary>
    /// <param name="t">Torrerix type</param>
    /// <returns>Framework type</returns>
    internal static Type GetTorrerixInterfaceType(this Type t)
    {
      // Looks up the item type descriptor for an internal .NET type and returns the matching SDK
      // interface. Failures never propagate: a failed lookup is logged as an error and an id
      // without a case, such as ElectronicReport or SequenceDefinition, is logged as a warning,
      // and both fall back to IDataItem.
      try
      {
        var itemType = ItemTypeCollection.KnownTypes[t];
        switch (itemType.ItemTypeId)
        {
          case ItemTypeId.Folder:
            return typeof(IFolder);
          case ItemTypeId.DataSource:
            return typeof(IDataVault);
          case ItemTypeId.Sequence:
            return typeof(ISequence);
          case ItemTypeId.Injection:
            return typeof(IInjection);
          case ItemTypeId.DataVaultServer:
            return typeof(IDataVaultServer);
          case ItemTypeId.ProcessingMethod:
            return typeof(IProcessingMethod);
          case ItemTypeId.Component:
            return typeof(IComponent);
          case ItemTypeId.InstrumentMethod:
            return typeof(IInstrumentMethod);
          // Internal report definitions surface as report templates in the SDK.
          case ItemTypeId.ReportDefinition:
            return typeof(IReportTemplate);
          case ItemTypeId.SpectraLibrary:
            return typeof(ISpectraLibrary);
          case ItemTypeId.LibrarySpectrum:
            return typeof(ILibrarySpectrum);
          case ItemTypeId.Signal:
            return typeof(ISignal);
          case ItemTypeId.Chromatogram:
            return typeof(IChromatogram);
          case ItemTypeId.ReferenceSpectrum:
            return typeof(IReferenceSpectrum);
          // Internal procedures surface as workflows in the SDK.
          case ItemTypeId.Procedure:
            return typeof(IWorkflow);
          case ItemTypeId.AssociatedFile:
            return typeof(IAssociatedFile);
          case ItemTypeId.DataPresentationLayout:
            return typeof(IDataPresentationLayout);
          case ItemTypeId.SpectralField:
            return typeof(ISpectralField);
          case ItemTypeId.AuditTrail:
            return typeof(IAuditTrail);
          case ItemTypeId.InjectionQuery:
            return typeof(IInjectionQuery);
          case ItemTypeId.MsRawItem:
            return typeof(IMsRawItem);
          default:
            s_Logger.WarnFormat("Failed to map: {0}", itemType);
            return typeof(IDataItem);
        }
      }
      catch (Exception ex)
      {
        s_Logger.Error("Failed to map torrerix type", ex);
        return typeof(IDataItem);
      }
    }

    /// <summary>
    /// Get Framework wrapper instance for the Torrerix data item.
    /// </summary>
    /// <param name="item">IDataItem from torrerix</param>
    /// <returns>Framework wrapper object</returns>
    internal static IDataItem GetSdkWrapper(this Mivotor.Torrerix.Data.IDataItem item)
    {
      // Returns the SDK adapter for an internal item, reusing a cached adapter when one exists and
      // otherwise building one by type id. The result can be null: when the type id is Unknown,
      // when the item does not match the class expected for its id, or when the fallback below
      // does not apply.
      if (item == null)
        throw new ArgumentNullException("item");

      // The cache lives on the concrete ItemFactory, so any other factory implementation is
      // treated as an internal error.
      var factory = CmSdk.GetItemFactory() as ItemFactory;
      if (factory == null)
        throw new SdkException(ImplResources.InternalError);
      IDataItem adapter = null;

      // Running the lookup inside PerformAction turns internal data and user management exceptions
      // raised by the cache or the type lookup into SDK exceptions.
      PerformAction(
        delegate
        {
          // Let's try the object cache first. It is MUCH faster than
          // mapping by old type IDs.
          var key = new ItemKey(item.Id, item.VersionTransactionNumber);

          // The boolean result is not needed; a non-null adapter alone decides whether the cache
          // hit.
          factory.ItemCache.TryGetCachedItem(key, out adapter); //// ignoring the return value
          if (adapter != null)
            return;

          // The lookup uses the runtime type of the item, so the id reflects the concrete internal
          // class rather than the declared interface.
          switch (Mivotor.Torrerix.Data.Common.ItemTypeCollection.KnownTypes[item.GetType()].ItemTypeId)
          {
            // Unknown returns straight away with a null adapter and skips the generic fallback at
            // the end.
            case ItemTypeId.Unknown:
              return;
            // In every case that returns, a failed cast leaves adapter null and returns without
            // trying the generic fallback.
            case ItemTypeId.Folder:
              var folder = item as Mivotor.Torrerix.Data.IFolder;
              if (folder != null)
                adapter = new Folder(folder);
              return;
            case ItemTypeId.DataSource:
              var dataSource = item as Mivotor.Torrerix.Data.DataSource;
              if (dataSource != null)
                adapter = new DataVault(dataSource);
              return;
            case ItemTypeId.Sequence:
              var sequence = item as Mivotor.Torrerix.Data.Sequence;
              if (sequence != null)
                adapter = new Sequence(sequence);
              return;
            case ItemTypeId.Injection:
              var injection = item as Mivotor.Torrerix.Data.Injection;
              if (injection != null)
                adapter = new Injection(injection);
              return;
            case ItemTypeId.SpectralField:
              var spectralField = item as Mivotor.Torrerix.Data.ISpectralField;
              if (spectralField != null)
                adapter = new SpectralField(spectralField);
              return;
            // Components, like samples further down, have no dedicated adapter here; break leaves
            // the switch so that the generic fallback below can wrap them.
            case ItemTypeId.Component:
              break;
            case ItemTypeId.DataVaultServer:
              var dataSourceHost = item as Mivotor.Torrerix.Data.DataSourceHost;
              if (dataSourceHost != null)
                adapter = new DataVaultServer(dataSourceHost);
              return;
            case ItemTypeId.ProcessingMethod:
              var processingMethod = item as Mivotor.Torrerix.Data.ProcessingMethod;
              if (processingMethod != null)
                adapter = new Sdk.Data.ProcessingMethod(processingMethod);
              return;
            case ItemTypeId.InstrumentMethod:
              var instrumentMethod = item as Mivotor.Torrerix.Data.InstrumentMethod;
              if (instrumentMethod != null)
                adapter = new Sdk.Data.InstrumentMethod(instrumentMethod);
              return;
            case ItemTypeId.ReportDefinition:
              var reportTemplate = item as Mivotor.Torrerix.Data.ReportDefinition;
              if (reportTemplate != null)
                adapter = new ReportTemplate(reportTemplate);
              return;
            case ItemTypeId.ElectronicReport:
              var electronicReport = item as Mivotor.Torrerix.Data.ElectronicReport;
              if (electronicReport != null)
                adapter = new Sdk.Data.ElectronicReport(electronicReport);
              return;
            case ItemTypeId.SpectraLibrary:
              var library = item as Mivotor.Torrerix.Data.SpectraLibrary;
              if (library != null)
                adapter = new Sdk.Data.SpectraLibrary(library);
              return;
            case ItemTypeId.LibrarySpectrum:
              var librarySpectrum = item as Mivotor.Torrerix.Data.LibrarySpectrum;
              if (librarySpectrum != null)
                adapter = new Sdk.Data.LibrarySpectrum(librarySpectrum);
              return;
            case ItemTypeId.Signal:
              var signal = item as Mivotor.Torrerix.Data.Signal;
              if (signal != null)
                adapter = new Sdk.Data.Signal(signal);
              return;
            case ItemTypeId.Chromatogram:
              var chromatogram = item as Mivotor.Torrerix.Data.IChromatogram;
              if (chromatogram != null)
                adapter = new Sdk.Data.Chromatogram(chromatogram);
              return;
            case ItemTypeId.ReferenceSpectrum:
              var refSpectrum = item as Mivotor.Torrerix.Data.ReferenceSpectrum;
              if (refSpectrum != null)
                adapter = new Sdk.Data.ReferenceSpectrum(refSpectrum);
              return;
            case ItemTypeId.Procedure:
              var process = item as Mivotor.Torrerix.Data.Procedure;
              if (process != null)
                adapter = new Workflow(process);
              return;
            case ItemTypeId.SequenceDefinition:
              var sequenceDefinition = item as Mivotor.Torrerix.Data.SequenceDefinition;
              if (sequenceDefinition != null)
                adapter = new Sdk.Data.SequenceDefinition(sequenceDefinition);
              return;
            case ItemTypeId.Sample:
              break;
            case ItemTypeId.SequenceLayout:
              var layoutDefinition = item as Mivotor.Torrerix.Data.SequenceLayout;
              if (layoutDefinition != null)
                adapter = new Sdk.Data.SequenceLayout(layoutDefinition);
              return;
            // Procedure samples become workflow injections, matching the procedure to workflow
            // mapping.
            case ItemTypeId.ProcedureSample:
              var sample = item as Mivotor.Torrerix.Data.ProcedureSample;
              if (sample != null)
                adapter = new WorkflowInjection(sample);
              return;
            case ItemTypeId.AssociatedFile:
              var assocFile = item as Mivotor.Torrerix.Data.AssociatedFile;
              if (assocFile != null)
                adapter = new Sdk.Data.AssociatedFile(assocFile);
              return;
            case ItemTypeId.DataPresentationLayout:
              var layout = item as Mivotor.Torrerix.Data.DataPresentationLayout;
              if (layout != null)
                adapter = new Sdk.Data.DataPresentationLayout(layout);
              return;
            case ItemTypeId.AuditTrail:
              var auditTrail = item as Mivotor.Torrerix.Data.AuditTrail;
              if (auditTrail != null)
                adapter = new Sdk.Data.AuditTrail(auditTrail);
              return;
            case ItemTypeId.InjectionQuery:
              var iQueryDataItem = item as Mivotor.Torrerix.Data.InjectionQueryDataItem;
              if (iQueryDataItem != null)
                adapter = new Sdk.Data.InjectionQuery(iQueryDataItem);
              return;
            case ItemTypeId.MsRawItem:
              var msRawItem = item as Mivotor.Torrerix.Data.IMSRawItem;
              if (msRawItem != null)
                adapter = new MsRawItem(msRawItem);
              return;
          }

          // Reached for Component and Sample, and for any id without a case in the switch. Only
          // items deriving from the internal DataItem class are wrapped generically; anything else
          // leaves the result null.
          if ((item as Mivotor.Torrerix.Data.DataItem) != null)
            adapter = new GenericDataItem(item);
        });
      // The adapter is assigned inside the delegate, so it reflects whatever the delegate set
      // before it returned.
      return adapter;
    }

    /// <summary>
    /// UnknownUserName maps to the public Unknown, while UnknownAutoName keeps its own public
    /// value. Zero and Cal surface as Autozero and Calibration.
    /// </summary>
    internal static Sdk.Interfaces.Data.InjectionType GetSdkWrapper(
      this Mivotor.Torrerix.Data.SampleType sampleType)
    {
      switch (sampleType)
      {
        case Mivotor.Torrerix.Data.SampleType.Sample:
          return Sdk.Interfaces.Data.InjectionType.Sample;
        case Mivotor.Torrerix.Data.SampleType.UnknownAutoName:
          return Sdk.Interfaces.Data.InjectionType.UnknownAutoName;
        case Mivotor.Torrerix.Data.SampleType.UnknownUserName:
          return Sdk.Interfaces.Data.InjectionType.Unknown;
        case Mivotor.Torrerix.Data.SampleType.Standard:
          return Sdk.Interfaces.Data.InjectionType.Standard;
        case Mivotor.Torrerix.Data.SampleType.System:
          return Sdk.Interfaces.Data.InjectionType.System;
        case Mivotor.Torrerix.Data.SampleType.Zero:
          return Sdk.Interfaces.Data.InjectionType.Autozero;
        case Mivotor.Torrerix.Data.SampleType.Cal:
          return Sdk.Interfaces.Data.InjectionType.Calibration;
        case Mivotor.Torrerix.Data.SampleType.ShutOff:
          return Sdk.Interfaces.Data.InjectionType.ShutOff;
        default:
          throw new ArgumentOutOfRangeException("sampleType");
      }
    }

    /// <summary>
    /// Progress becomes InProgress; the other statuses keep their names. GetAdaptee for
    /// InjectionStatus below is the exact inverse.
    /// </summary>
    internal static Sdk.Interfaces.Data.InjectionStatus GetSdkWrapper(
      this Mivotor.Torrerix.Data.InjectionStatus status)
    {
      switch (status)
      {
        case Mivotor.Torrerix.Data.InjectionStatus.Progress:
          return Sdk.Interfaces.Data.InjectionStatus.InProgress;
        case Mivotor.Torrerix.Data.InjectionStatus.Success:
          return Sdk.Interfaces.Data.InjectionStatus.Success;
        case Mivotor.Torrerix.Data.InjectionStatus.Error:
          return Sdk.Interfaces.Data.InjectionStatus.Error;
        case Mivotor.Torrerix.Data.InjectionStatus.Unknown:
          return Sdk.Interfaces.Data.InjectionStatus.Unknown;
        case Mivotor.Torrerix.Data.InjectionStatus.Paused:
          return Sdk.Interfaces.Data.InjectionStatus.Paused;
        case Mivotor.Torrerix.Data.InjectionStatus.Canceled:
          return Sdk.Interfaces.Data.InjectionStatus.Canceled;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }

    /// <summary>
    /// OperationFailed surfaces as Failed; the other values keep their names. No reverse mapping
    /// for this status exists in this class.
    /// </summary>
    internal static Sdk.Interfaces.Data.AcquisitionApprovalStatus GetSdkWrapper(
      this Mivotor.Torrerix.Data.AcquisitionApprovalStatus status)
    {
      switch (status)
      {
        case Mivotor.Torrerix.Data.AcquisitionApprovalStatus.NoRequestPending:
          return Sdk.Interfaces.Data.AcquisitionApprovalStatus.NoRequestPending;
        case Mivotor.Torrerix.Data.AcquisitionApprovalStatus.NotApproved:
          return Sdk.Interfaces.Data.AcquisitionApprovalStatus.NotApproved;
        case Mivotor.Torrerix.Data.AcquisitionApprovalStatus.Approved:
          return Sdk.Interfaces.Data.AcquisitionApprovalStatus.Approved;
        case Mivotor.Torrerix.Data.AcquisitionApprovalStatus.DefaultApproved:
          return Sdk.Interfaces.Data.AcquisitionApprovalStatus.DefaultApproved;
        case Mivotor.Torrerix.Data.AcquisitionApprovalStatus.OperationFailed:
          return Sdk.Interfaces.Data.AcquisitionApprovalStatus.Failed;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }

    /// <summary>
    /// Public Unknown maps back to UnknownUserName. Public UnknownAutoName has no case here and
    /// throws, so converting an internal UnknownAutoName to the SDK value and back does not return
    /// the original.
    /// </summary>
    internal static Mivotor.Torrerix.Data.SampleType GetAdaptee(
      this Sdk.Interfaces.Data.InjectionType injectionType)
    {
      switch (injectionType)
      {
        case Sdk.Interfaces.Data.InjectionType.Sample:
          return Mivotor.Torrerix.Data.SampleType.Sample;
        case Sdk.Interfaces.Data.InjectionType.Standard:
          return Mivotor.Torrerix.Data.SampleType.Standard;
        case Sdk.Interfaces.Data.InjectionType.Unknown:
          return Mivotor.Torrerix.Data.SampleType.UnknownUserName;
        case Sdk.Interfaces.Data.InjectionType.System:
          return Mivotor.Torrerix.Data.SampleType.System;
        case Sdk.Interfaces.Data.InjectionType.Autozero:
          return Mivotor.Torrerix.Data.SampleType.Zero;
        case Sdk.Interfaces.Data.InjectionType.Calibration:
          return Mivotor.Torrerix.Data.SampleType.Cal;
        case Sdk.Interfaces.Data.InjectionType.ShutOff:
          return Mivotor.Torrerix.Data.SampleType.ShutOff;
        default:
          throw new ArgumentOutOfRangeException("injectionType");
      }
    }

    /// <summary>
    /// Inverse of the internal to public injection status mapping; InProgress returns to Progress.
    /// </summary>
    internal static Mivotor.Torrerix.Data.InjectionStatus GetAdaptee(
      this Sdk.Interfaces.Data.InjectionStatus status)
    {
      switch (status)
      {
        case Sdk.Interfaces.Data.InjectionStatus.InProgress:
          return Mivotor.Torrerix.Data.InjectionStatus.Progress;
        case Sdk.Interfaces.Data.InjectionStatus.Success:
          return Mivotor.Torrerix.Data.InjectionStatus.Success;
        case Sdk.Interfaces.Data.InjectionStatus.Error:
          return Mivotor.Torrerix.Data.InjectionStatus.Error;
        case Sdk.Interfaces.Data.InjectionStatus.Unknown:
          return Mivotor.Torrerix.Data.InjectionStatus.Unknown;
        case Sdk.Interfaces.Data.InjectionStatus.Paused:
          return Mivotor.Torrerix.Data.InjectionStatus.Paused;
        case Sdk.Interfaces.Data.InjectionStatus.Canceled:
          return Mivotor.Torrerix.Data.InjectionStatus.Canceled;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }

    /// <summary>
    /// Returns null for a null argument, for a non-adapter implementation, or for an adaptee that
    /// is not an internal sequence. Callers must handle null; this differs from HasRawData, which
    /// throws in the same situation.
    /// </summary>
    internal static Mivotor.Torrerix.Data.ISequence GetAdaptee(this Sdk.Interfaces.Data.ISequence adapter)
    {
      var wrapper = adapter as Sdk.Data.IDataItemAdapter;
      if (wrapper != null)
        return wrapper.Adaptee as Mivotor.Torrerix.Data.ISequence;
      return null;
    }

    /// <summary>
    /// Same null-returning contract as the sequence overload, for injections.
    /// </summary>
    internal static Mivotor.Torrerix.Data.IInjection GetAdaptee(
      this Sdk.Interfaces.Data.IInjection adapter)
    {
      var wrapper = adapter as Sdk.Data.IDataItemAdapter;
      if (wrapper != null)
        return wrapper.Adaptee as Mivotor.Torrerix.Data.IInjection;
      return null;
    }

    /// <summary>
    /// Same null-returning contract, for instrument methods.
    /// </summary>
    internal static Mivotor.Torrerix.Data.IInstrumentMethod GetAdaptee(
      this Sdk.Interfaces.Data.IInstrumentMethod adapter)
    {
      var wrapper = adapter as Sdk.Data.IDataItemAdapter;
      if (wrapper != null)
        return wrapper.Adaptee as Mivotor.Torrerix.Data.IInstrumentMethod;
      return null;
    }

    /// <summary>
    /// Same null-returning contract, for processing methods.
    /// </summary>
    internal static Mivotor.Torrerix.Data.IProcessingMethod GetAdaptee(
      this Sdk.Interfaces.Data.IProcessingMethod adapter)
    {
      var wrapper = adapter as Sdk.Data.IDataItemAdapter;
      if (wrapper != null)
        return wrapper.Adaptee as Mivotor.Torrerix.Data.IProcessingMethod;
      return null;
    }

    /// <summary>
    /// Public injection queries unwrap to the internal query data item type, matching the adapter
    /// built for the InjectionQuery id in GetSdkWrapper.
    /// </summary>
    internal static Mivotor.Torrerix.Data.IInjectionQueryDataItem GetAdaptee(
      this Sdk.Interfaces.Data.IInjectionQuery adapter)
    {
      var wrapper = adapter as Sdk.Data.IDataItemAdapter;
      if (wrapper != null)
        return wrapper.Adaptee as Mivotor.Torrerix.Data.IInjectionQueryDataItem;
      return null;
    }

    /// <summary>
    /// Maps an SDK interface or adapter type to an internal type id by the first assignable
    /// interface in the order below. A type implementing several of them gets the earliest match,
    /// so reordering the checks can change results. Types matching none, including IComponent,
    /// ISpectralField and IMsRawItem, get None, not Unknown.
    /// </summary>
    internal static ItemTypeId GetInternalTypeId(this Type type)
    {
      if (typeof(Sdk.Interfaces.Data.ISequence).IsAssignableFrom(type))
        return ItemTypeId.Sequence;

      if (typeof(Sdk.Interfaces.Data.IInjection).IsAssignableFrom(type))
        return ItemTypeId.Injection;

      if (typeof(Sdk.Interfaces.Data.IFolder).IsAssignableFrom(type))
        return ItemTypeId.Folder;

      if (typeof(Sdk.Interfaces.Data.IReportTemplate).IsAssignableFrom(type))
        return ItemTypeId.ReportDefinition;

      if (typeof(Sdk.Interfaces.Data.IProcessingMethod).IsAssignableFrom(type))
        return ItemTypeId.ProcessingMethod;

      if (typeof(Sdk.Interfaces.Data.IInstrumentMethod).IsAssignableFrom(type))
        return ItemTypeId.InstrumentMethod;

      if (typeof(Sdk.Interfaces.Data.IDataVault).IsAssignableFrom(type))
        return ItemTypeId.DataSource;

      if (typeof(Sdk.Interfaces.Data.IDataVaultServer).IsAssignableFrom(type))
        return ItemTypeId.DataVaultServer;

      if (typeof(Sdk.Interfaces.Data.IElectronicReport).IsAssignableFrom(type))
        return ItemTypeId.ElectronicReport;

      if (typeof(Sdk.Interfaces.Data.IReferenceSpectrum).IsAssignableFrom(type))
        return ItemTypeId.ReferenceSpectrum;

      if (typeof(Sdk.Interfaces.Data.IWorkflow).IsAssignableFrom(type))
        return ItemTypeId.Procedure;

      if (typeof(Sdk.Interfaces.Data.ISignal).IsAssignableFrom(type))
        return ItemTypeId.Signal;

      if (typeof(Sdk.Interfaces.Data.ISpectraLibrary).IsAssignableFrom(type))
        return ItemTypeId.SpectraLibrary;

      if (typeof(Sdk.Interfaces.Data.IInjectionQuery).IsAssignableFrom(type))
        return ItemTypeId.InjectionQuery;

      if (typeof(Sdk.Interfaces.Data.ILibrarySpectrum).IsAssignableFrom(type))
        return ItemTypeId.LibrarySpectrum;

      if (typeof(Sdk.Interfaces.Data.IDataPresentationLayout).IsAssignableFrom(type))
        return ItemTypeId.DataPresentationLayout;

      if (typeof(Sdk.Interfaces.Data.IAuditTrail).IsAssignableFrom(type))
        return ItemTypeId.AuditTrail;

      if (typeof(Sdk.Interfaces.Data.IAssociatedFile).IsAssignableFrom(type))
        return ItemTypeId.AssociatedFile;

      if (typeof(Sdk.Interfaces.Data.IChromatogram).IsAssignableFrom(type))
        return ItemTypeId.Chromatogram;

      return ItemTypeId.None;
    }

    /// <summary>
    /// Wraps the raw data point in a new SDK object on every call; no cache is consulted.
    /// </summary>
    internal static Sdk.Interfaces.RawData.IDataPoint GetSdkWrapper(this Mivotor.Torrerix.RawData.DataPoint dataPoint)
    {
      return new Sdk.RawData.DataPoint(dataPoint);
    }

    /// <summary>
    /// Only the Legacy and Torrerix7 data source types have public counterparts. Any other value
    /// throws.
    /// </summary>
    internal static Sdk.Interfaces.Data.DataVaultType GetSdkWrapper(
      this Mivotor.Torrerix.Data.DataSourceType dataSourceType)
    {
      switch (dataSourceType)
      {
        case Mivotor.Torrerix.Data.DataSourceType.Legacy:
          return Sdk.Interfaces.Data.DataVaultType.Legacy;
        case Mivotor.Torrerix.Data.DataSourceType.Torrerix7:
          return Sdk.Interfaces.Data.DataVaultType.Torrerix7;
        default:
          throw new ArgumentOutOfRangeException("dataSourceType");
      }
    }

    /// <summary>
    /// Gets the localized text for the enum.
    /// </summary>
    /// <param name="operation">The requested <see cref="Collections.AddOperation" />.</param>
    /// <returns>Localized text for the specified operation.</returns>
    /// <exception cref="ArgumentOutOfRangeException">The requested enum is not defined.</exception>
    internal static string GetLocalizedText(this Collections.AddOperation operation)
    {
      // None and Overwrite share the copy text, matching GetPrivilegedOperation, which treats both
      // as a copy.
      switch (operation)
      {
        case Collections.AddOperation.Overwrite:
          return ImplResources.ItemCopy;
        case Collections.AddOperation.None:
          return ImplResources.ItemCopy;
        case Collections.AddOperation.Move:
          return ImplResources.ItemMove;
        default:
          throw new ArgumentOutOfRangeException("operation");
      }
    }

    /// <summary>
    /// One-to-one mapping by name; a dispose reason added on the internal side throws here until it
    /// gets a case.
    /// </summary>
    internal static DisposeReason GetSdkWrapper(
      this Mivotor.Torrerix.Data.DisposeReason disposeReason)
    {
      switch (disposeReason)
      {
        case Mivotor.Torrerix.Data.DisposeReason.AppDomainUnload:
          return DisposeReason.AppDomainUnload;
        case Mivotor.Torrerix.Data.DisposeReason.Unloaded:
          return DisposeReason.Unloaded;
        case Mivotor.Torrerix.Data.DisposeReason.Disposed:
          return DisposeReason.Disposed;
        case Mivotor.Torrerix.Data.DisposeReason.Timeout:
          return DisposeReason.Timeout;
        default:
          throw new ArgumentOutOfRangeException("disposeReason");
      }
    }

    /// <summary>
    /// Each internal item operation maps to the public value with the same name. The list is
    /// exhaustive only for the values shown, and any other value throws, so new internal operations
    /// need a case here.
    /// </summary>
    internal static ItemOperation GetSdkWrapper(
      this Mivotor.Torrerix.Data.ItemOperation itemOperation)
    {
      switch (itemOperation)
      {
        case Mivotor.Torrerix.Data.ItemOperation.ImportCdData:
          return ItemOperation.ImportCdData;
        case Mivotor.Torrerix.Data.ItemOperation.ImportSpectralField:
          return ItemOperation.ImportSpectralField;
        case Mivotor.Torrerix.Data.ItemOperation.Approve:
          return ItemOperation.Approve;
        case Mivotor.Torrerix.Data.ItemOperation.CopyMove:
          return ItemOperation.CopyMove;
        case Mivotor.Torrerix.Data.ItemOperation.DoNotOverwrite:
          return ItemOperation.DoNotOverwrite;
        case Mivotor.Torrerix.Data.ItemOperation.Overwrite:
          return ItemOperation.Overwrite;
        case Mivotor.Torrerix.Data.ItemOperation.GetFile:
          return ItemOperation.GetFile;
        case Mivotor.Torrerix.Data.ItemOperation.PutFile:
          return ItemOperation.PutFile;
        case Mivotor.Torrerix.Data.ItemOperation.SubmitForApproval:
          return ItemOperation.SubmitForApproval;
        case Mivotor.Torrerix.Data.ItemOperation.DenyApproval:
          return ItemOperation.DenyApproval;
        case Mivotor.Torrerix.Data.ItemOperation.WithdrawRequest:
          return ItemOperation.WithdrawRequest;
        case Mivotor.Torrerix.Data.ItemOperation.ClearAllRequests:
          return ItemOperation.ClearAllRequests;
        case Mivotor.Torrerix.Data.ItemOperation.SetDefaultApproval:
          return ItemOperation.SetDefaultApproval;
        case Mivotor.Torrerix.Data.ItemOperation.RegenerateLibrary:
          return ItemOperation.RegenerateLibrary;
        case Mivotor.Torrerix.Data.ItemOperation.Sign:
          return ItemOperation.Sign;
        case Mivotor.Torrerix.Data.ItemOperation.RemoveSignature:
          return ItemOperation.RemoveSignature;
        case Mivotor.Torrerix.Data.ItemOperation.Checkout:
          return ItemOperation.Checkout;
        case Mivotor.Torrerix.Data.ItemOperation.CheckIn:
          return ItemOperation.CheckIn;
        case Mivotor.Torrerix.Data.ItemOperation.Revert:
          return ItemOperation.Revert;
        case Mivotor.Torrerix.Data.ItemOperation.ForcedSign:
          return ItemOperation.ForcedSign;
        case Mivotor.Torrerix.Data.ItemOperation.GetWorkflow:
          return ItemOperation.GetWorkflow;
        case Mivotor.Torrerix.Data.ItemOperation.LibSearch:
          return ItemOperation.LibSearch;
        case Mivotor.Torrerix.Data.ItemOperation.WriteProtect:
          return ItemOperation.WriteProtect;
        case Mivotor.Torrerix.Data.ItemOperation.Assimilate:
          return ItemOperation.Assimilate;
        case Mivotor.Torrerix.Data.ItemOperation.Disassimilate:
          return ItemOperation.Disassimilate;
        case Mivotor.Torrerix.Data.ItemOperation.Review:
          return ItemOperation.Review;
        case Mivotor.Torrerix.Data.ItemOperation.Lock:
          return ItemOperation.Lock;
        case Mivotor.Torrerix.Data.ItemOperation.Unlock:
          return ItemOperation.Unlock;
        case Mivotor.Torrerix.Data.ItemOperation.UndoCheckout:
          return ItemOperation.UndoCheckout;
        case Mivotor.Torrerix.Data.ItemOperation.Restore:
          return ItemOperation.Restore;
        case Mivotor.Torrerix.Data.ItemOperation.Rename:
          return ItemOperation.Rename;
        case Mivotor.Torrerix.Data.ItemOperation.Delete:
          return ItemOperation.Delete;
        case Mivotor.Torrerix.Data.ItemOperation.Export:
          return ItemOperation.Export;
        default:
          throw new ArgumentOutOfRangeException("itemOperation");
      }
    }

    /// <summary>
    /// The internal unit mmu surfaces as millimass; ppm and Da keep their names.
    /// </summary>
    internal static MsToleranceUnits GetSdkWrapper(
      this Mivotor.Torrerix.Data.Interfaces.MSToleranceUnits toleranceUnits)
    {
      switch (toleranceUnits)
      {
        case Mivotor.Torrerix.Data.Interfaces.MSToleranceUnits.mmu:
          return MsToleranceUnits.millimass;
        case Mivotor.Torrerix.Data.Interfaces.MSToleranceUnits.ppm:
          return MsToleranceUnits.ppm;
        case Mivotor.Torrerix.Data.Interfaces.MSToleranceUnits.Da:
          return MsToleranceUnits.Da;
        default:
          throw new ArgumentOutOfRangeException("toleranceUnits");
      }
    }

    /// <summary>
    /// ProcedureState is mapped one-to-one by name, and GetAdaptee below is its exact inverse.
    /// </summary>
    internal static ProcedureState GetSdkWrapper(this Mivotor.Torrerix.Data.ProcedureState procedureState)
    {
      switch (procedureState)
      {
        case Mivotor.Torrerix.Data.ProcedureState.Completed:
          return ProcedureState.Completed;
        case Mivotor.Torrerix.Data.ProcedureState.None:
          return ProcedureState.None;
        case Mivotor.Torrerix.Data.ProcedureState.Processing:
          return ProcedureState.Processing;
        case Mivotor.Torrerix.Data.ProcedureState.Aborted:
          return ProcedureState.Aborted;
        default:
          throw new ArgumentOutOfRangeException("procedureState");
      }
    }

    /// <summary>
    /// Inverse of the procedure state mapping above; keep both in step when states are added.
    /// </summary>
    internal static Mivotor.Torrerix.Data.ProcedureState GetAdaptee(this ProcedureState adapterState)
    {
      switch (adapterState)
      {
        case ProcedureState.Completed:
          return Mivotor.Torrerix.Data.ProcedureState.Completed;
        case ProcedureState.None:
          return Mivotor.Torrerix.Data.ProcedureState.None;
        case ProcedureState.Processing:
          return Mivotor.Torrerix.Data.ProcedureState.Processing;
        case ProcedureState.Aborted:
          return Mivotor.Torrerix.Data.ProcedureState.Aborted;
        default:
          throw new ArgumentOutOfRangeException("adapterState");
      }
    }
  }
}
