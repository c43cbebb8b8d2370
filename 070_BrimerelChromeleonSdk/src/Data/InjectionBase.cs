/*
 * Adapts an underlying injection object (the adaptee) to the SDK injection interface, exposing its
 * values through wrapper objects that each getter creates on first access and caches in a private
 * field. Numeric, string and custom-field wrappers are hooked for change notification when
 * created, so changes made through them surface as changes of this item's property. ResetAdapters
 * unhooks and drops every cache so that later reads rebuild wrappers over the current adaptee.
 * Lock and Unlock pass through InjectionLockWrapper, which needs the adaptee's sequence. The
 * Evaluate overloads resolve channel, signal, chromatogram, peak and component through
 * GetChannelInfo and GetComponent, then compute a report formula against them.
 */
using System;
using System.Linq;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Common.ReportFormula;
using JetBrains.Annotations;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using IStringValue = Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue;
using ReportDefinitionReportContext = Brimerel.Torrerix.Sdk.Utilities.ReportDefinitionReportContext;
using ParserLocalization = Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Abstract base for SDK injections: derived types bind the adaptee through the base Initialize
    /// call and supply GetFieldDefinition, while this class holds every cached wrapper.
    /// </summary>
    internal abstract class InjectionBase<TAdaptee> : ParentItem<TAdaptee>, IInjection, ISupportFormulaEvaluation, ISupportCustomFields
        where TAdaptee : class, Mivotor.Torrerix.Data.IInjection
    {
#pragma warning disable SA1401
        /// <summary>
        /// Audit trail and lock log wrappers are cached without change notification hooks, so
        /// ResetAdapters only drops them.
        /// </summary>
        private IAuditTrail m_AuditTrailAdapter;
        private ITransactionLogEntry m_SingleInjectionLockLogAdapter;
        /// <summary>
        /// Numeric wrappers are hooked through HookChildPropertyNotification when created and must
        /// be unhooked with the matching property selector before being dropped.
        /// </summary>
        private NumericValue m_InjectVolumeAdapter;
        private NumericValue m_DilutionFactorAdapter;
        private NumericValue m_IstdAmountAdapter;
        private NumericValue m_WeightAdapter;
        /// <summary>
        /// String wrappers follow the same hook and unhook rule as the numeric ones.
        /// </summary>
        private StringValue m_IdentificationAdapter;
        private StringValue m_ReplicateIdAdapter;
        private StringValue m_SpikeGroupAdapter;
        private StringValue m_CategoryAdapter;
        private StringValue m_CommentAdapter;
        private StringValue m_ConcentrationLevelAdapter;
        private StringValue m_PositionAdapter;
        private StringValue m_ProcessingMethodNameAdapter;
        private StringValue m_InstrumentMethodNameAdapter;
        /// <summary>
        /// The custom field wrapper is hooked as a list, so it is unhooked with
        /// UnHookChildListNotification rather than the property variant.
        /// </summary>
        private CustomFieldCollection m_CustomFieldCollectionAdapter;
        /// <summary>
        /// Read-only list wrappers are created without hooks and are only nulled on reset.
        /// </summary>
        private IReadOnlyList<ISignal> m_SignalListAdapter;
        private IReadOnlyList<ISpectralField> m_SpectralFieldListAdapter;
        private IReadOnlyList<IMsRawItem> m_MsRawItemListAdapter;
#pragma warning restore SA1401

        public abstract IFieldDefinition GetFieldDefinition(string shortName);

        public InjectionBase(TAdaptee adaptee)
        {
            this.Initialize(adaptee);
        }

        /// <summary>
        /// Clears every cached wrapper after base reset so each getter builds a new one on its next
        /// read; unhooking first keeps a discarded wrapper from still raising notifications as this
        /// item's property.
        /// </summary>
        protected override void ResetAdapters()
        {
            base.ResetAdapters();

            this.m_AuditTrailAdapter = null;
            this.m_SingleInjectionLockLogAdapter = null;

            // Each hooked wrapper is unhooked with the same selector it was hooked with; a field
            // that was never read is still null and is skipped.
            if (this.m_InjectVolumeAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_InjectVolumeAdapter, () => this.InjectionVolume);
                this.m_InjectVolumeAdapter = null;
            }

            if (this.m_DilutionFactorAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_DilutionFactorAdapter, () => this.DilutionFactor);
                this.m_DilutionFactorAdapter = null;
            }

            if (this.m_IstdAmountAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_IstdAmountAdapter, () => this.IstdAmount);
                this.m_IstdAmountAdapter = null;
            }

            if (this.m_WeightAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_WeightAdapter, () => this.Weight);
                this.m_WeightAdapter = null;
            }

            if (this.m_IdentificationAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_IdentificationAdapter, () => this.Identification);
                this.m_IdentificationAdapter = null;
            }

            if (this.m_ReplicateIdAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_ReplicateIdAdapter, () => this.ReplicateId);
                this.m_ReplicateIdAdapter = null;
            }

            if (this.m_SpikeGroupAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_SpikeGroupAdapter, () => this.SpikeGroup);
                this.m_SpikeGroupAdapter = null;
            }

            if (this.m_CategoryAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_CategoryAdapter, () => this.Category);
                this.m_CategoryAdapter = null;
            }

            if (this.m_CommentAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_CommentAdapter, () => this.Comment);
                this.m_CommentAdapter = null;
            }

            if (this.m_ConcentrationLevelAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_ConcentrationLevelAdapter, () => this.ConcentrationLevel);
                this.m_ConcentrationLevelAdapter = null;
            }

            if (this.m_PositionAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_PositionAdapter, () => this.Position);
                this.m_PositionAdapter = null;
            }

            if (this.m_ProcessingMethodNameAdapter != null)
            {
                this.UnHookChildPropertyNotification(
                    this.m_ProcessingMethodNameAdapter,
                    () => this.ProcessingMethodName);
                this.m_ProcessingMethodNameAdapter = null;
            }

            if (this.m_InstrumentMethodNameAdapter != null)
            {
                this.UnHookChildPropertyNotification(this.m_InstrumentMethodNameAdapter, () => this.InstrumentMethodName);
                this.m_InstrumentMethodNameAdapter = null;
            }

            if (this.m_CustomFieldCollectionAdapter != null)
            {
                this.UnHookChildListNotification(this.m_CustomFieldCollectionAdapter, () => this.CustomFields);
                this.m_CustomFieldCollectionAdapter = null;
            }

            // These lists were never hooked, so nulling them is enough for the getters to rebuild
            // them.
            this.m_SignalListAdapter = null;
            this.m_SpectralFieldListAdapter = null;
            this.m_MsRawItemListAdapter = null;
        }

        /// <summary>
        /// Clears acquired data on the adaptee: inject time, audit trail, signals, spectral fields
        /// and Guid. With no adaptee it does nothing, and it leaves the cached wrappers in place.
        /// </summary>
        protected void RemoveRawData()
        {
            if (this.Adaptee != null)
            {
                // An empty DateTimeOffset? is null, so InjectTime reads null afterwards.
                this.Adaptee.InjectTime.Value = new DateTimeOffset?();
                // An injection may have no audit trail, so Delete is only called when one exists.
                if (this.Adaptee.AuditTrail != null)
                {
                    this.Adaptee.AuditTrail.Delete();
                }

                this.Adaptee.Signals.Clear();
                this.Adaptee.SpectralFields.Clear();
                // Guid then reads as an empty string rather than null.
                this.Adaptee.Guid.Value = string.Empty;
            }
        }

        /// <summary>
        /// Runs a lock operation against the adaptee's sequence inside PerformAction and returns
        /// the operation's result. A null method fails at once; a missing sequence raises
        /// InvalidOperationException; a lock failure is rethrown as SdkException with the original
        /// as inner exception. Other exceptions are not caught here.
        /// </summary>
        internal virtual bool InjectionLockWrapper([NotNull]Func<Mivotor.Torrerix.Data.ISequence, bool> method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // Captured by the action and read after PerformAction returns, so the result stays
            // false unless method runs and returns true.
            var success = false;
            DataItemImplExtensions.PerformAction(
                () =>
                    {
                        if (this.Adaptee.Sequence == null)
                        {
                            throw new InvalidOperationException(Properties.ImplResources.InjectionLockErrorNoSequence);
                        }

                        // Only the lock failure type is translated, so callers see SdkException
                        // with the original message for failed locks.
                        try
                        {
                            success = method(this.Adaptee.Sequence);
                        }
                        catch (Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions.InjectionLockFailedException ex)
                        {
                            throw new SdkException(ex.Message, ex);
                        }
                    });
            return success;
        }

        /// <summary>
        /// Builds a flag set for the channel lookup: both arguments false gives AllChannels alone,
        /// and both true gives AllChannels | OnlyEvaluationChannels | OnlyMS.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> GetAvailableChannelNames(bool evaluationChannelsOnly, bool onlyMs)
        {
            var injection = this.Adaptee;
            if (injection == null)
            {
                throw new SdkException(Properties.ImplResources.InternalError);
            }

            var context = Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelContext.AllChannels;
            if (evaluationChannelsOnly)
            {
                context |= Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelContext.OnlyEvaluationChannels;
            }

            if (onlyMs)
            {
                context |= Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelContext.OnlyMS;
            }

            return Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelHelpers.GetAvailableChannelNames(injection, context);
        }

        /// <summary>
        /// Created once over the adaptee's custom field values with this item as owner, then hooked
        /// so list changes are raised as changes of CustomFields.
        /// </summary>
        public ICustomFieldCollection CustomFields
        {
            get
            {
                if (this.m_CustomFieldCollectionAdapter == null)
                {
                    this.m_CustomFieldCollectionAdapter =
                        new CustomFieldCollection(this, this.Adaptee.CustomFieldValues);
                    this.HookChildListNotification(this.m_CustomFieldCollectionAdapter, () => this.CustomFields);
                }

                return this.m_CustomFieldCollectionAdapter;
            }
        }

        /// <summary>
        /// Lazily wraps the adaptee's value and hooks the wrapper so its changes are raised as
        /// InjectionVolume changes; the same wrapper is returned until ResetAdapters clears it. The
        /// other numeric and string getters follow this pattern.
        /// </summary>
        public INumericValue InjectionVolume
        {
            get
            {
                if (this.m_InjectVolumeAdapter == null)
                {
                    this.m_InjectVolumeAdapter = new NumericValue(this.Adaptee.InjectVolume);
                    this.HookChildPropertyNotification(this.m_InjectVolumeAdapter, () => this.InjectionVolume);
                }

                return this.m_InjectVolumeAdapter;
            }
        }

        public INumericValue DilutionFactor
        {
            get
            {
                if (this.m_DilutionFactorAdapter == null)
                {
                    this.m_DilutionFactorAdapter = new NumericValue(this.Adaptee.DilutionFactor);
                    this.HookChildPropertyNotification(this.m_DilutionFactorAdapter, () => this.DilutionFactor);
                }

                return this.m_DilutionFactorAdapter;
            }
        }

        public INumericValue IstdAmount
        {
            get
            {
                if (this.m_IstdAmountAdapter == null)
                {
                    this.m_IstdAmountAdapter = new NumericValue(this.Adaptee.IstdAmount);
                    this.HookChildPropertyNotification(this.m_IstdAmountAdapter, () => this.IstdAmount);
                }

                return this.m_IstdAmountAdapter;
            }
        }

        public INumericValue Weight
        {
            get
            {
                if (this.m_WeightAdapter == null)
                {
                    this.m_WeightAdapter = new NumericValue(this.Adaptee.Weight);
                    this.HookChildPropertyNotification(this.m_WeightAdapter, () => this.Weight);
                }

                return this.m_WeightAdapter;
            }
        }

        /// <summary>
        /// Reads the stored sample type and maps it to the SDK enum. A null value, or a stored
        /// number that is not a defined member (for example an integer left by an unknown type),
        /// raises InvalidOperationException instead of returning an unmapped value.
        /// </summary>
        public InjectionType InjectionType
        {
            get
            {
                if (this.Adaptee.Type.Value == null)
                {
                    throw new InvalidOperationException();
                }

                if (!Enum.IsDefined(typeof(Mivotor.Torrerix.Data.SampleType), (int)this.Adaptee.Type.Value.Value))
                {
                    throw new InvalidOperationException();
                }

                // Safe to cast the nullable value here because both checks above have passed.
                return ((Mivotor.Torrerix.Data.SampleType)this.Adaptee.Type.Value).GetSdkWrapper();
            }

            // SetPropertyValue receives the new value, the property selector for notification and
            // an action that maps the SDK enum back to the adaptee enum and stores it as an
            // integer.
            set
            {
                this.SetPropertyValue(
                    value,
                    () => this.InjectionType,
                    newValue =>
                        {
                            var adapteeValue = newValue.GetAdaptee();
                            this.Adaptee.Type.Value = (int)adapteeValue;
                        });
            }
        }

        /// <summary>
        /// Follows the same rule as InjectionType: a null or undefined stored status raises
        /// InvalidOperationException.
        /// </summary>
        public InjectionStatus Status
        {
            get
            {
                if (this.Adaptee.Status.Value == null)
                {
                    throw new InvalidOperationException();
                }

                if (!Enum.IsDefined(
                    typeof(Mivotor.Torrerix.Data.InjectionStatus),
                    (int)this.Adaptee.Status.Value.Value))
                {
                    throw new InvalidOperationException();
                }

                return ((Mivotor.Torrerix.Data.InjectionStatus)this.Adaptee.Status.Value).GetSdkWrapper();
            }

            set
            {
                this.SetPropertyValue(
                    value,
                    () => this.Status,
                    newValue =>
                        {
                            var adapteeValue = newValue.GetAdaptee();
                            this.Adaptee.Status.Value = (int)adapteeValue;
                        });
            }
        }

        /// <summary>
        /// Read straight from the adaptee without a wrapper; RemoveRawData sets it to null.
        /// </summary>
        public DateTimeOffset? InjectTime
        {
            get
            {
                return this.Adaptee.InjectTime.Value;
            }
        }

        public string Guid
        {
            get
            {
                return this.Adaptee.Guid.Value;
            }
        }

        /// <summary>
        /// String getters like this one wrap the adaptee's field once and forward its changes as
        /// changes of this property.
        /// </summary>
        public IStringValue Identification
        {
            get
            {
                if (this.m_IdentificationAdapter == null)
                {
                    this.m_IdentificationAdapter = new StringValue(this.Adaptee.Identification);
                    this.HookChildPropertyNotification(this.m_IdentificationAdapter, () => this.Identification);
                }

                return this.m_IdentificationAdapter;
            }
        }

        public IStringValue ReplicateId
        {
            get
            {
                if (this.m_ReplicateIdAdapter == null)
                {
                    this.m_ReplicateIdAdapter = new StringValue(this.Adaptee.ReplicateId);
                    this.HookChildPropertyNotification(this.m_ReplicateIdAdapter, () => this.ReplicateId);
                }

                return this.m_ReplicateIdAdapter;
            }
        }

        public IStringValue SpikeGroup
        {
            get
            {
                if (this.m_SpikeGroupAdapter == null)
                {
                    this.m_SpikeGroupAdapter = new StringValue(this.Adaptee.SpikeGroup);
                    this.HookChildPropertyNotification(this.m_SpikeGroupAdapter, () => this.SpikeGroup);
                }

                return this.m_SpikeGroupAdapter;
            }
        }

        public IStringValue Category
        {
            get
            {
                if (this.m_CategoryAdapter == null)
                {
                    this.m_CategoryAdapter = new StringValue(this.Adaptee.Category);
                    this.HookChildPropertyNotification(this.m_CategoryAdapter, () => this.Category);
                }

                return this.m_CategoryAdapter;
            }
        }

        public IStringValue Comment
        {
            get
            {
                if (this.m_CommentAdapter == null)
                {
                    this.m_CommentAdapter = new StringValue(this.Adaptee.Comment);
                    this.HookChildPropertyNotification(this.m_CommentAdapter, () => this.Comment);
                }

                return this.m_CommentAdapter;
            }
        }

        public IStringValue ConcentrationLevel
        {
            get
            {
                if (this.m_ConcentrationLevelAdapter == null)
                {
                    this.m_ConcentrationLevelAdapter = new StringValue(this.Adaptee.ConcentrationLevel);
                    this.HookChildPropertyNotification(this.m_ConcentrationLevelAdapter, () => this.ConcentrationLevel);
                }

                return this.m_ConcentrationLevelAdapter;
            }
        }

        public IStringValue Position
        {
            get
            {
                if (this.m_PositionAdapter == null)
                {
                    this.m_PositionAdapter = new StringValue(this.Adaptee.Position);
                    this.HookChildPropertyNotification(this.m_PositionAdapter, () => this.Position);
                }

                return this.m_PositionAdapter;
            }

            set
            {
                // Writes the text of the given value into the adaptee's Position field; the cached
                // wrapper is kept, not replaced.
                this.SetPropertyValue(
                    value,
                    () => this.Position,
                    newValue => { this.Adaptee.Position.Value = newValue.ToString(); });
            }
        }

        /// <summary>
        /// Read from the adaptee on every call, so it shows the state after Lock or Unlock without
        /// any reset.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return this.Adaptee.SingleInjectionLocked;
            }
        }

        /// <summary>
        /// Rejects a null context before touching the sequence, then locks just this injection by
        /// passing a one-element array to the sequence-level lock call; the returned bool comes
        /// from that call.
        /// </summary>
        public bool Lock([NotNull]IInjectionLockContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            return
                this.InjectionLockWrapper(
                    seq => Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions.InjectionLockExtensions.LockInjections(
                        seq,
                        new[] { this.Adaptee },
                        context));
        }

        /// <summary>
        /// Mirrors Lock, passing the same one-element array to the sequence-level unlock call.
        /// </summary>
        public bool Unlock([NotNull]IInjectionLockContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            return
                this.InjectionLockWrapper(
                    seq => Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions.InjectionLockExtensions.UnlockInjections(
                        seq,
                        new[] { this.Adaptee },
                        context));
        }

        /// <summary>
        /// Returns null when the method name is empty, when the parent is not a sequence, or when
        /// the sequence has no instrument method under that name. Only then is the adaptee's own
        /// instrument method wrapped, and the wrapper may still be null if it is not an
        /// IInstrumentMethod.
        /// </summary>
        public IInstrumentMethod InstrumentMethod
        {
            get
            {
                if (string.IsNullOrEmpty(this.InstrumentMethodName.Value))
                {
                    return null;
                }

                var sequence = this.Adaptee.Parent as Mivotor.Torrerix.Data.ISequence;
                if (sequence != null && sequence.InstrumentMethods.ContainsKey(this.InstrumentMethodName.Value))
                {
                    return this.Adaptee.InstrumentMethod.GetSdkWrapper() as IInstrumentMethod;
                }

                return null;
            }
        }

        public IStringValue InstrumentMethodName
        {
            get
            {
                if (this.m_InstrumentMethodNameAdapter == null)
                {
                    this.m_InstrumentMethodNameAdapter = new StringValue(this.Adaptee.InstrumentMethodName);
                    this.HookChildPropertyNotification(
                        this.m_InstrumentMethodNameAdapter,
                        () => this.InstrumentMethodName);
                }

                return this.m_InstrumentMethodNameAdapter;
            }
        }

        /// <summary>
        /// The guarded lookup in AdapteeProcessingMethod decides whether anything is wrapped; the
        /// property is read twice, so the lookup runs twice.
        /// </summary>
        public IProcessingMethod ProcessingMethod
        {
            get
            {
                return this.AdapteeProcessingMethod != null ?
                    this.AdapteeProcessingMethod.GetSdkWrapper() as IProcessingMethod :
                    null;
            }
        }

        /// <summary>
        /// Returns the adaptee's processing method only when its name is set and the parent
        /// sequence lists a processing method under that name; GetChannelInfo and GetComponent rely
        /// on this null result to skip component lookups.
        /// </summary>
        private Mivotor.Torrerix.Data.IProcessingMethod AdapteeProcessingMethod
        {
            get
            {
                if (string.IsNullOrEmpty(this.ProcessingMethodName.Value))
                {
                    return null;
                }

                var sequence = this.Adaptee.Parent as Mivotor.Torrerix.Data.ISequence;
                if (sequence != null && sequence.ProcessingMethods.ContainsKey(this.ProcessingMethodName.Value))
                {
                    return this.Adaptee.ProcessingMethod;
                }

                return null;
            }
        }

        public IStringValue ProcessingMethodName
        {
            get
            {
                if (this.m_ProcessingMethodNameAdapter == null)
                {
                    this.m_ProcessingMethodNameAdapter = new StringValue(this.Adaptee.ProcessingMethodName);
                    this.HookChildPropertyNotification(
                        this.m_ProcessingMethodNameAdapter,
                        () => this.ProcessingMethodName);
                }

                return this.m_ProcessingMethodNameAdapter;
            }
        }

        /// <summary>
        /// Wraps the adaptee's signal list in a read-only list created on first access; it is not
        /// hooked and is replaced only after ResetAdapters.
        /// </summary>
        public IReadOnlyList<ISignal> Signals
        {
            get
            {
                if (this.m_SignalListAdapter == null)
                {
                    this.m_SignalListAdapter =
                        new Data.Collections.ReadOnlyItemList
                            <Mivotor.Torrerix.Data.ISignalList, Mivotor.Torrerix.Data.ISignal, ISignal>(
                            this.Adaptee.Signals);
                }

                return this.m_SignalListAdapter;
            }
        }

        public IReadOnlyList<ISpectralField> SpectralFields
        {
            get
            {
                if (this.m_SpectralFieldListAdapter == null)
                {
                    this.m_SpectralFieldListAdapter =
                        new Data.Collections.ReadOnlyItemList
                            <Mivotor.Torrerix.Data.ISpectralFieldList, Mivotor.Torrerix.Data.ISpectralField, ISpectralField>(
                            this.Adaptee.SpectralFields);
                }

                return this.m_SpectralFieldListAdapter;
            }
        }

        public IReadOnlyList<IMsRawItem> MsRawItems
        {
            get
            {
                if (this.m_MsRawItemListAdapter == null)
                {
                    this.m_MsRawItemListAdapter =
                        new Data.Collections.ReadOnlyItemList
                            <Mivotor.Torrerix.Data.IMSRawItemList, Mivotor.Torrerix.Data.IMSRawItem, IMsRawItem>(
                            this.Adaptee.MSRawItems);
                }

                return this.m_MsRawItemListAdapter;
            }
        }

        /// <summary>
        /// Returns null whenever the adaptee has no lock log entry. Otherwise the first wrapper
        /// built is kept and returned until ResetAdapters, even if the adaptee's entry is later
        /// replaced.
        /// </summary>
        public ITransactionLogEntry LockLogEntry
        {
            get
            {
                if (this.Adaptee.SingleInjectionLockLogEntry == null)
                {
                    return null;
                }

                if (this.m_SingleInjectionLockLogAdapter == null)
                {
                    this.m_SingleInjectionLockLogAdapter = new TransactionLogEntry(
                        this.Adaptee.SingleInjectionLockLogEntry);
                }

                return this.m_SingleInjectionLockLogAdapter;
            }
        }

        /// <summary>
        /// Returns null when the adaptee has no audit trail. If the wrapper cast yields null,
        /// nothing is cached and the next call tries again.
        /// </summary>
        public IAuditTrail AuditTrail
        {
            get
            {
                if (this.Adaptee.AuditTrail == null)
                {
                    return null;
                }

                if (this.m_AuditTrailAdapter == null)
                {
                    this.m_AuditTrailAdapter = this.Adaptee.AuditTrail.GetSdkWrapper() as IAuditTrail;
                }

                return this.m_AuditTrailAdapter;
            }
        }

        /// <summary>
        /// Applies defaults without adjusting values, that is, with adjustValue false.
        /// </summary>
        public void ApplySequenceDefaults(ISequence seq)
        {
            this.ApplySequenceDefaults(seq, false);
        }

        /// <summary>
        /// All checks run inside PerformAction, so their exceptions are raised from within it. The
        /// injection must be detached or already belong to seq, where the comparison is by
        /// reference. The sequence's adaptee must be a sample parent and this adaptee the concrete
        /// injection type, or SdkException is thrown; the defaults are then applied by the adaptee.
        /// </summary>
        public void ApplySequenceDefaults(ISequence seq, bool adjustValue)
        {
            DataItemImplExtensions.PerformAction(
                () =>
                    {
                        if (seq == null)
                        {
                            throw new ArgumentNullException("seq");
                        }

                        if (this.Parent != null && this.Parent != seq)
                        {
                            throw new InvalidOperationException();
                        }

                        Mivotor.Torrerix.Data.ISampleParent sampleParent =
                            seq.GetAdaptee() as Mivotor.Torrerix.Data.ISampleParent;
                        if (sampleParent == null)
                        {
                            throw new SdkException(Properties.ImplResources.InternalError);
                        }

                        Mivotor.Torrerix.Data.Injection inj = this.Adaptee as Mivotor.Torrerix.Data.Injection;
                        if (inj == null)
                        {
                            throw new SdkException(Properties.ImplResources.InternalError);
                        }

                        inj.ApplySampleParentDefaults(sampleParent, adjustValue);
                    });
        }

        /// <summary>
        /// Uses system parser localization; the three-argument overload does the work.
        /// </summary>
        public IReportValue Evaluate(string formula, IEvaluationContext context)
        {
            return this.Evaluate(formula, context, ParserLocalization.SystemProperties);
        }

        public IReportValue Evaluate(string formula)
        {
            return this.Evaluate(formula, ParserLocalization.SystemProperties);
        }

        /// <summary>
        /// Evaluates with only the injection as context: channel, chromatogram, peak and component
        /// are null, so the formula can only see injection-level data. All formula work runs inside
        /// the activation scope, which is disposed when the method returns.
        /// </summary>
        public IReportValue Evaluate(string formula, ParserLocalization parserLocalization)
        {
            using (new Mivotor.Common.Controls.SpreadsheetControl.FormulaOneSideBySideActivationContextScope())
            {
                ReportFormula reportFormula = new ReportFormula(
                    parserLocalization.CreateLocalizationContext(),
                    formula);

                var context = new ReportDefinitionReportContext(this.Adaptee, null, null, null, null);

                var result = reportFormula.ComputeResult(context);
                // A result that is a report object is replaced by its default value, so callers
                // always get a plain value wrapped in ReportValue.
                if (result.IsReportObject)
                {
                    result = result.ReportObjectValue.GetDefaultValue();
                }

                return new Evaluation.ReportValue(result);
            }
        }

        /// <summary>
        /// Resolves the channel by name and the component by peak name within that channel. For an
        /// MS quantitation channel on an injection with MS data, the component is looked up again
        /// among the MS peaks of the processing method. Example: an MS channel name with a peak
        /// missing from the MS method gives a null component, and the result is (channel, null).
        /// The method always returns a tuple.
        /// </summary>
        private System.Tuple<Mivotor.Torrerix.Data.IChannel, Mivotor.Torrerix.Data.IComponent> GetChannelInfo(string channelName, string peakName)
        {
            Mivotor.Torrerix.Data.IChannel channel = Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelHelpers.TryGetChannel(this.Adaptee, channelName);
            Mivotor.Torrerix.Data.IComponent component = this.GetComponent(channel, peakName);

            if (this.Adaptee.HasMsData() && Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelHelpers.IsMsQuantitationChannelName(channelName))
            {
                var msProcessingMethod = this.AdapteeProcessingMethod;
                // Overwrites the earlier component, so in the MS case the regular component lookup
                // is discarded even when the MS lookup finds nothing.
                component = msProcessingMethod != null ? msProcessingMethod.TryGetMSPeakComponent(peakName) : null;
                if (component != null)
                {
                    // The MS channel is taken from the component's mass traces; when it is null,
                    // the name-based channel is returned with the MS component.
                    Mivotor.Torrerix.Data.IChannel msChannel = Mivotor.Torrerix.Data.ComponentTraces.CreateComponentMassTraces(component).QuantificationChannel;
                    if (msChannel != null)
                    {
                        return new System.Tuple<Mivotor.Torrerix.Data.IChannel, Mivotor.Torrerix.Data.IComponent>(msChannel, component);
                    }
                }
            }

            return new System.Tuple<Mivotor.Torrerix.Data.IChannel, Mivotor.Torrerix.Data.IComponent>(channel, component);
        }

        /// <summary>
        /// Returns null when there is no channel, no peak name or no valid processing method.
        /// </summary>
        private Mivotor.Torrerix.Data.IComponent GetComponent(Mivotor.Torrerix.Data.IChannel channel, string peakName)
        {
            if (channel == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(peakName))
            {
                return null;
            }

            var processingMethod = this.AdapteeProcessingMethod;
            if (processingMethod == null)
            {
                return null;
            }

            // Matches component names case-insensitively under the invariant culture, so
            // "caffeine" and "Caffeine" both match.
            var peaks =
                processingMethod.Components.Where(
                    p => string.Equals(
                        p.Name.Value,
                        peakName,
                        StringComparison.InvariantCultureIgnoreCase))
                .ToList();

            // Prefers a matching component that belongs to the given channel and falls back to the
            // first name match. Example: two components named "X" for channels A and B with
            // channel B given returns B's; with channel C given it returns the first one in method
            // order.
            return
                 peaks.GetComponentsOfChannel(channel).FirstOrDefault()
                ?? peaks.FirstOrDefault();
        }

        /// <summary>
        /// Full evaluation: resolves channel and component, then signal, chromatogram and peak,
        /// from the context, and computes the formula against all of them.
        /// </summary>
        public IReportValue Evaluate(string formula, IEvaluationContext context, ParserLocalization parserLocalization)
        {
            using (new Mivotor.Common.Controls.SpreadsheetControl.FormulaOneSideBySideActivationContextScope())
            {
                ReportFormula reportFormula = new ReportFormula(
                    parserLocalization.CreateLocalizationContext(),
                    formula);

                // Check if we need to simply fail - MS formula w/o Peak
                if (this.Adaptee.HasMsData() && Mivotor.Torrerix.Functionality.DataItemUtilities.ChannelHelpers.IsMsQuantitationChannelName(context.ChannelName) && string.IsNullOrEmpty(context.PeakName))
                {
                    // Returns an error value rather than throwing, so callers get a result object
                    // even for this invalid request.
                    return new Evaluation.ReportValue(Mivotor.Torrerix.Evaluation.ReportCategories.Utilities.ReportUtilities.Error(Properties.ImplResources.MSFormulaMissingPeakName));
                }

                var reportObjectTuple = this.GetChannelInfo(context.ChannelName, context.PeakName);
                Mivotor.Torrerix.Data.IChannel reportChannel = reportObjectTuple != null ? reportObjectTuple.Item1 : null;
                Mivotor.Torrerix.Data.IComponent reportComponent = reportObjectTuple != null ? reportObjectTuple.Item2 : null;

                // A resolved channel finds its signal through the adaptee; otherwise the signal is
                // the first one whose name matches the context channel name case-insensitively, or
                // null.
                Mivotor.Torrerix.Data.ISignal signal = null;
                if (reportChannel != null)
                {
                    signal = this.Adaptee.TryGetSignal(reportChannel);
                }
                else
                {
                    signal = this.Adaptee.Signals.FirstOrDefault(sig => string.Equals(sig.Name, context.ChannelName, StringComparison.InvariantCultureIgnoreCase));
                }

                Mivotor.Torrerix.Data.IChromatogram chromatogram = signal != null ? signal.Chromatogram : null;

                // PeakIndex wins over PeakName: when an index is set, the name is ignored. An
                // index out of range, for example 5 on a chromatogram with 3 peaks, leaves peak
                // null without throwing.
                Mivotor.Torrerix.Data.IPeak peak = null;
                if (context.PeakIndex != null)
                {
                    if (chromatogram != null && context.PeakIndex >= 0 && context.PeakIndex < chromatogram.Peaks.Count)
                    {
                        peak = chromatogram.Peaks[context.PeakIndex.Value];
                    }
                }
                else if (!string.IsNullOrEmpty(context.PeakName) && chromatogram != null)
                {
                    // Takes the first chromatogram peak whose name matches case-insensitively;
                    // duplicate names resolve to the earliest peak.
                    peak =
                        chromatogram.Peaks.FirstOrDefault(
                            cp => string.Equals(
                                cp.Name,
                                context.PeakName,
                                StringComparison.InvariantCultureIgnoreCase));
                }

                // Any of channel, chromatogram, peak or component may be null here, and the
                // formula is still computed with whatever was resolved.
                var refContext = new ReportDefinitionReportContext(
                    this.Adaptee,
                    reportChannel,
                    chromatogram,
                    peak,
                    reportComponent);
                var result = reportFormula.ComputeResult(refContext);
                // Report objects are unwrapped to their default value, as in the formula-only
                // overload.
                if (result.IsReportObject)
                {
                    result = result.ReportObjectValue.GetDefaultValue();
                }

                return new Evaluation.ReportValue(result);
            }
        }
    }
}
