/*
 * Wraps an internal procedure object (the Adaptee) as the SDK IWorkflow. Property getters read
 * from the adaptee, and setters write to it through the base SetPropertyValue. TryCreateSequence
 * checks privileges, fills in missing rack positions from the instrument, and converts the SDK
 * context with TryCreateInternalContext. It then runs the internal creation inside
 * PerformSideBySideAction and copies the outcome with ApplyCreationResult. GetAvailablePositions
 * and GetInjectionListPreview share the rack position conversion and query the adaptee without
 * creating a sequence. OnGetPrivilegeIds adds workflow-specific privilege ids to those of the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mivotor.Torrerix.Common.Symbols.Helper;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.VisualComponents.Procedures;
using Mivotor.Torrerix.VisualComponents.Procedures.PreparedSample;
using Mivotor.Common.LogicUtil.TrayLayout;

using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

using Enumerable = System.Linq.Enumerable;
using ProcessingMethod = Brimerel.Torrerix.Sdk.Data.ProcessingMethod;
using RackPosition = Mivotor.Common.LogicUtil.TrayLayout.RackPosition;

namespace Brimerel.Torrerix.Sdk.Data
{
	/// <summary>
	/// All workflow data lives in the adaptee passed to Initialize; the wrapper itself holds only
	/// the lazily resolved instrument access helper.
	/// </summary>
	internal class Workflow : ParentItem<Mivotor.Torrerix.Data.IProcedure>, IWorkflow
	{
		/// <summary>
		/// Stays null until the InstrumentAccess property first resolves it.
		/// </summary>
		private IInstrumentAccessHelper m_InstrumentCreation = null;

		public Workflow(Mivotor.Torrerix.Data.IProcedure adaptee)
		{
			Initialize(adaptee);
		}

		public IEnumerable<IInstrument> AssociatedInstruments
		{
			get
			{
				// Evaluated lazily, so each enumeration reads the sequence definition again. For
				// each associated instrument it builds an InstrumentUri from server and instrument
				// name, then asks the access helper for the SDK instrument at its application URI.
				foreach (var instrument in Adaptee.SequenceDefinition.AssociatedInstruments)
				{
					var instrumentLocation = new Mivotor.Torrerix.Instruments.Client.InstrumentUri(instrument.InstrumentServerName, instrument.InstrumentName);
					yield return InstrumentAccess.GetOrCreateInstrument(instrumentLocation.ApplicationUri);
				}
			}
		}		

		public string Description
		{
			get
			{
				return Adaptee.Description;
			}
			set
			{
				// The value is stored on the adaptee only through the delegate handed to
				// SetPropertyValue, together with an expression naming the property.
				SetPropertyValue(value, () => Description, newValue => Adaptee.Description = newValue);
			}
		}
		
		public bool ShowDescriptionAtLaunch
		{
			get
			{
				return Adaptee.ShowDescriptionAtLaunch;
			}
			set
			{
				SetPropertyValue(value, () => ShowDescriptionAtLaunch, newValue => Adaptee.ShowDescriptionAtLaunch = newValue);
			}
		}

		public ProcedureState State
		{
			get
			{
				// Converted in both directions between the internal and SDK ProcedureState enums,
				// with GetSdkWrapper on read and GetAdaptee on write.
				return Adaptee.State.GetSdkWrapper();
			}
			set
			{
				SetPropertyValue(value, () => State, newValue => Adaptee.State = newValue.GetAdaptee());
			}
		}
		
		public string Type
		{
			get
			{
				// Reads and writes the Value of the adaptee's Type object, not the Type object
				// itself.
				return Adaptee.Type.Value;
			}
			set
			{
				SetPropertyValue(value, () => Type, newValue => Adaptee.Type.Value = newValue);
			}
		}
		
		public IList<string> Tags
		{
			get
			{
				return Adaptee.Tags;
			}
		}
		
		public string SequenceLocation
		{
			get
			{
				return Adaptee.SequenceDefinition.SequenceLocation;
			}
		}

		public string SequenceName
		{
			get
			{
				return Adaptee.SequenceDefinition.SequenceName;
			}
		}
		
		/// <summary>
		/// Returns the SDK result and outputs the new SDK sequence, which stays null if creation
		/// fails at any stage.
		/// </summary>
		public Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceCreationResult TryCreateSequence(ISequenceCreationContext creationContext, out ISequence sequence)
		{
			var sdkCreationResult = new SequenceCreationResult();
			ISequence sequenceToCreate = null;
			// Two privilege checks run before anything else: the general creation privilege first,
			// then one chosen by the workflow state.
			CheckPrivilege("CreateSequenceViaEWorkflow");

			// The in-development privilege is the default, so a state not listed in the switch is
			// still checked against it.
			var privilege = "RunEWorkflowInDevelopment";
			switch (Adaptee.State)
			{
				case Mivotor.Torrerix.Data.ProcedureState.InDevelopment:
					privilege = "RunEWorkflowInDevelopment";
					break;
				case Mivotor.Torrerix.Data.ProcedureState.ReadyForUse:
					privilege = "RunEWorkflowReadyForUse";
					break;
				case Mivotor.Torrerix.Data.ProcedureState.Approved:
					privilege = "ExecuteEWorkflow";
					break;
				case Mivotor.Torrerix.Data.ProcedureState.Retired:
					privilege = "RunEWorkflowRetired";
					break;
			}
			CheckPrivilege(privilege);

			// If the caller gave no rack positions, an empty list is written back onto the
			// caller's context. When an instrument is set, that list is replaced by the sampler
			// positions it reports; a failed query leaves the list empty.
			if (creationContext.RackPositions == null)
			{
				creationContext.RackPositions = new List<IRackPosition>();
				if (creationContext.Instrument != null)
				{
					var rackPositionsResult = creationContext.Instrument.GetSamplerPositions(creationContext.InjectDeviceName);
					if (rackPositionsResult.Successful)
					{
						creationContext.RackPositions = rackPositionsResult.Positions.ToList();
					}
				}
			}

			// The lambda passes its outcome out only through the captured sdkCreationResult and
			// sequenceToCreate.
			ReportingExtensions.PerformSideBySideAction(() =>
				{
					// Create the procedure context
					Mivotor.Torrerix.VisualComponents.Procedures.SequenceCreationContext internalContext;
					// On this path TryCreateInternalContext has already added an error log item,
					// so only the success flag is set.
					if (!TryCreateInternalContext(sdkCreationResult, creationContext, out internalContext))
					{
						sdkCreationResult.Successful = false;
						return;
					}

					// create the sequence
					Mivotor.Torrerix.Data.ISequence internalSequence = null;
					// Zero prepared-sample injections are requested, and the count passed by ref
					// starts at zero.
					var numberOfPreparedSampleInjections = 0;
					var preCreatedSamplesFailed = 0;

					var internalCreationResult = Adaptee.TryCreateSequence(internalContext, ref internalSequence, numberOfPreparedSampleInjections, ref preCreatedSamplesFailed);

					// Fill the creation result
					ApplyCreationResult(sdkCreationResult, internalCreationResult);

					// Return the sequence implementation
					if (internalCreationResult.Successful)
					{
						// The sequence is wrapped only on success; otherwise sequenceToCreate
						// stays null.
						sequenceToCreate = internalSequence.GetSdkWrapper() as ISequence;
					}
				});

			sequence = sequenceToCreate;
			return sdkCreationResult;
		}

		public IList<string> GetAvailablePositions(IInstrument instrument)
		{
			return GetAvailablePositions(instrument, null, null);
		}

		public IList<string> GetAvailablePositions(IInstrument instrument, ISequence sequence)
		{
			return GetAvailablePositions(instrument, null, sequence);
		}

		public IList<string> GetAvailablePositions(IInstrument instrument, string injectDeviceName)
		{
			return GetAvailablePositions(instrument, injectDeviceName, null);
		}

		/// <summary>
		/// The three shorter overloads forward here with null for the omitted device name or
		/// sequence. An empty list is returned when the instrument has no symbol table, no inject
		/// device, or no device of the given name.
		/// </summary>
		public IList<string> GetAvailablePositions(IInstrument instrument, string injectDeviceName, ISequence sequence)
		{
			string injectDevice = injectDeviceName;
			// The instrument must be the SDK Instrument class, since `as` gives null for any other
			// type and the member access then throws.
			var instrumentSymbolTable = ((instrument as Instrument).ClientSymbols).CmSymbolTable;
			var positionResult = new PositionResult();
			if (instrumentSymbolTable != null)
			{
				IDevice device = null;
				// Create a copy to not modify any of the symboltable of the instrument.
				var symbolTable = instrumentSymbolTable.XmlSymbolTable.CreateOfflineSymbolTable(true);
				var injectDevices = DeviceHelper.GetInjectDevices(symbolTable.RootSymbol).ToList();
				if (injectDevices.Any())
				{
					// Without a device name the first inject device is taken. With a name,
					// matching ignores case, so "sampler" selects a device named "Sampler".
					if (string.IsNullOrEmpty(injectDevice))
					{
						device = injectDevices.FirstOrDefault();
					}
					else
					{
						device = injectDevices.FirstOrDefault(dev => string.Equals(dev.Name, injectDevice, StringComparison.InvariantCultureIgnoreCase));

						if (device == null)
						{
							positionResult.Successful = false;
							positionResult.ErrorMessage = ImplResources.NoInjectDeviceName;
						}
					}
				}
				else
				{
					positionResult.Successful = false;
					positionResult.ErrorMessage = ImplResources.NoInjectDeviceAvailable;
				}
				if (device != null)
				{
					var rackPositions = device.GetSamplerPositions();
					Mivotor.Torrerix.Data.ISequence internalSequence = null;
					if (sequence != null)
					{
						internalSequence = sequence.GetAdaptee();
					}
					// The optional SDK sequence is unwrapped to its internal sequence, and null is
					// passed when none was given.
					return Adaptee.GetAvailableStartPositions(rackPositions, internalSequence, null);
				}
			}
			return new List<string>();
		}
		
		public ISequenceDefinition SequenceDefinition
		{
			get
			{
				return Adaptee.SequenceDefinition.GetSdkWrapper() as ISequenceDefinition;
			}
		}

		/// <summary>
		/// Builds the list against a newly constructed internal Sequence rather than an existing
		/// one, and wraps each internal injection in an SDK Injection.
		/// </summary>
		public IList<IInjection> GetInjectionListPreview(int numberOfSamples, ISequenceCreationContext context, string startingPosition, bool ignoreAppendMode)
		{
			// Unlike TryCreateSequence, positions looked up here when the context has none are not
			// stored back onto the context.
			var institutePositions = MakeInternalRackPositionList(context.RackPositions);
			if (institutePositions == null)
			{
				institutePositions = new List<RackPosition>();
				if (context.Instrument != null)
				{
					var rackPositionsResult = context.Instrument.GetSamplerPositions(context.InjectDeviceName);
					if (rackPositionsResult.Successful)
					{
						institutePositions = MakeInternalRackPositionList(rackPositionsResult.Positions.ToList());
					}
				}
			}

			var availablePositions = MakeInternalRackPositionList(context.AvailableRackPositions);

			// Prepared-sample defaults apply only when an instrument is set. The first
			// AssignDefaultValues entry whose instrument URI item name equals the instrument's
			// name is used, and a null AssignDefaultValues yields null.
			var preparedSamplePattern = context.Instrument == null ? null : Adaptee.AssignDefaultValues?.FirstOrDefault(x => x.InstrumentUri.ItemName() == context.Instrument.Name);

			InjectionListBuilder builder;

			// Calculate a preview list
			return Adaptee.CreateInjectionList(new Mivotor.Torrerix.Data.Sequence(), null, numberOfSamples, institutePositions, startingPosition,
				ignoreAppendMode, preparedSamplePattern, null, false, false, out builder, availablePositions)
				.Select(i => new Injection(i)).Cast<IInjection>().ToList();
		}

		private IInstrumentAccessHelper InstrumentAccess
		{
			get
			{
				// If the cast to IInstrumentAccessHelper fails, the field stays null and the
				// lookup runs again on the next access.
				if (m_InstrumentCreation == null)
				{
					m_InstrumentCreation = CmSdk.GetInstrumentAccess() as IInstrumentAccessHelper;
				}
				return m_InstrumentCreation;
			}
		}

		/// <summary>
		/// Returns false with an error log item when the instrument is missing or not connected;
		/// both cases use the same message. Throws SdkException when an SDK object is not the
		/// concrete class whose Adaptee is needed.
		/// </summary>
		private static bool TryCreateInternalContext(SequenceCreationResult sdkCreationResult, ISequenceCreationContext context, out Mivotor.Torrerix.VisualComponents.Procedures.SequenceCreationContext internalContext)
		{
			internalContext = new Mivotor.Torrerix.VisualComponents.Procedures.SequenceCreationContext();

			if (context.Instrument == null)
			{
				sdkCreationResult.AddCreationInfo(new LogItem(LogLevel.Error, ImplResources.WorkflowSequenceCreationNoInstrument));
				return false;
			}

			if (context.Instrument.Connection != Progress.Connected)
			{
				sdkCreationResult.AddCreationInfo(new LogItem(LogLevel.Error, ImplResources.WorkflowSequenceCreationNoInstrument));
				return false;
			}

			var instrument = context.Instrument as Instrument;
			if (instrument == null)
			{
				throw new SdkException(ImplResources.InternalError);
			}

			var devices = DeviceHelper.GetInjectDevices(instrument.Adaptee.SymbolTable);
			IDevice device = null;
			// A missing or unmatched device name is not an error here, unlike in
			// GetAvailablePositions: InjectDevice is then simply null.
			if (string.IsNullOrEmpty(context.InjectDeviceName))
			{
				device = devices.FirstOrDefault();
			}
			else
			{
				device = devices.FirstOrDefault(dev => string.Equals(dev.Name, context.InjectDeviceName, StringComparison.InvariantCultureIgnoreCase));
			}

			internalContext.InjectDevice = device;
			internalContext.Instrument = instrument.Adaptee;

			if (context.InstrumentMethod != null)
			{
				var instrMethod = context.InstrumentMethod as InstrumentMethod;
				if (instrMethod == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}
				internalContext.InstrumentMethod = instrMethod.Adaptee;
			}

			if (context.ProcessingMethod != null)
			{
				var processingMethod = context.ProcessingMethod as ProcessingMethod;
				if (processingMethod == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}
				internalContext.ProcessingMethod = processingMethod.Adaptee;
			}

			if (context.ReportTemplate != null)
			{
				var reportTemplate = context.ReportTemplate as ReportTemplate;
				if (reportTemplate == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}
				internalContext.ReportDefinition = reportTemplate.Adaptee;
			}

			if (context.DataPresentationLayout != null)
			{
				var dataPresentationLayout = context.DataPresentationLayout as DataPresentationLayout;
				if (dataPresentationLayout == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}
				internalContext.DataPresentationLayout = dataPresentationLayout.Adaptee;
			}

			internalContext.NumberOfSamples = context.NumberOfSamples;
			internalContext.StartPosition = context.StartPosition;
			internalContext.RackPositions = MakeInternalRackPositionList(context.RackPositions);
			// Without available positions from the caller, the internal context keeps its own
			// default for AvailableRackPositions.
			if (context.AvailableRackPositions != null)
			{
				internalContext.AvailableRackPositions = MakeInternalRackPositionList(context.AvailableRackPositions);
			}
			// A null name, description or location becomes an empty string, and a location is
			// stored through its ToString.
			internalContext.SequenceName = context.SequenceName ?? string.Empty;
			internalContext.SequenceDescription = context.SequenceDescription ?? string.Empty;
			internalContext.SequenceLocation = context.SequenceLocation != null ? context.SequenceLocation.ToString() : string.Empty;

			return true;
		}

		/// <summary>
		/// Maps each SDK position to an internal RackPosition from tray, tube and prefix. Null in
		/// gives null out, which GetInjectionListPreview uses to detect that no positions were
		/// supplied.
		/// </summary>
		private static IList<RackPosition> MakeInternalRackPositionList(IList<IRackPosition> rackPositions)
		{
			if (rackPositions == null)
			{
				return null;
			}

			return rackPositions.Select((r) =>
			{
				return new RackPosition(r.TrayName, r.TubeName, r.PositionPrefix);
			}).ToList();
		}

		private static void ApplyCreationResult(SequenceCreationResult sdkCreationResult, Mivotor.Torrerix.VisualComponents.Procedures.ISequenceCreationResult internalCreationResult)
		{
			// Copies the success flag, then converts each internal log item's level with
			// GetSdkLogLevel.
			sdkCreationResult.Successful = internalCreationResult.Successful;
			foreach (var info in internalCreationResult.CreationInfo)
			{
				sdkCreationResult.AddCreationInfo(new LogItem(info.Level.GetSdkLogLevel(), info.CreationInfo));
			}
		}

		protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
		{
			// The base ids are copied into a new list, so adding here leaves the base sequence
			// unchanged. Delete, rename and modify each gain one id, and other operations keep
			// only the base ids.
			var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
			switch (operation)
			{
				case PrivilegedOperation.Delete:
					{
						privilegeIds.Add("DeleteEWorkflow");
						break;
					}
				case PrivilegedOperation.Rename:
					{
						privilegeIds.Add("RenameEWorkflow");
						break;
					}
				case PrivilegedOperation.Modify:
					{
						privilegeIds.Add("ModifyEWorkflow");
						break;
					}
				default:
					{
						break;
					}
			}
			return privilegeIds;
		}
	}
}
