/*
 * Represents one installed 7890 GC column as a Chromeleon device whose pressure, flow, flow-mode,
 * geometry and connection symbols reflect paths in the GC status, method and configuration trees.
 * CreateCmSymbols builds the symbols in a fixed order and ties the pressure and flow setpoints to
 * the on/off and flow-mode symbols. OnConnectionEstablished then reads the column's configuration
 * and calls RefreshInletProperty, which points the pressure and flow paths at the inlet, aux EPC
 * or PCM channel feeding the column and stores that device in m_connectedInlet. Changing the Inlet
 * or Detector symbol re-runs this mapping or notifies the matching detector. The preflight
 * overrides check ramps, setpoint exclusivity, connection, manual-mode and column-protection
 * rules, combining this column's setpoints with those of m_connectedInlet.
 */
using System;
using System.Diagnostics;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using Mivotor.Torrerix.DDK;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using GC7890ConfigHelper;

namespace GC7890Driver
{

	/// <summary>
	/// This is a representation of a column of the 7890 GC in Chromeleon.
	/// </summary>
	internal class ColumnDevice : CmDevice
	{

		#region members

		/// <summary>
		/// Groups the pressure Value and Nominal symbols; CreatePress sets its default get property
		/// to the actual value and its default set property to the setpoint.
		/// </summary>
		private Mivotor.Torrerix.Symbols.IStruct m_PressStruct = null;
		/// <summary>
		/// Actual pressure, read from the status path of whichever pneumatic source currently feeds
		/// the column; RefreshInletProperty rewrites this path whenever the source changes.
		/// </summary>
		private CmDoubleSymbol m_PressVal = null;
		/// <summary>
		/// Pressure setpoint with ramp support; assigning it also triggers m_PressCtrl and
		/// m_FlowMode through the callbacks attached in CreateCmSymbols.
		/// </summary>
		private CmDoubleSymbol m_PressNom = null;
		/// <summary>
		/// Pressure on/off state; in every branch of RefreshInletProperty it reflects the same
		/// method path as m_FlowCtrl.
		/// </summary>
		private CmOnOffSymbol m_PressCtrl = null;
		private Mivotor.Torrerix.Symbols.IStruct m_FlowStruct = null;
		/// <summary>
		/// Actual column flow, reflected from this column's own ColumnFlow status entry rather than
		/// from the source device.
		/// </summary>
		private CmDoubleSymbol m_FlowVal = null;
		/// <summary>
		/// Column flow setpoint with ramp support; its method paths depend only on the column
		/// index, not on the connected source.
		/// </summary>
		private CmDoubleSymbol m_FlowNom = null;
		private CmOnOffSymbol m_FlowCtrl = null;
		/// <summary>
		/// Control mode of the column, limited to the two values 0 and 1 of
		/// CmColumnFlowModeSymbol.ControlMode.
		/// </summary>
		private CmColumnFlowModeSymbol m_FlowMode = null;
		/// <summary>
		/// Column geometry reflected from the column's configuration; IsColumnDefinded needs both
		/// diameter and length to be nonzero.
		/// </summary>
		private CmDoubleSymbol m_Diameter = null;
		private CmDoubleSymbol m_Length = null;
		private CmDoubleSymbol m_FilmThickness = null;
		/// <summary>
		/// Connection selectors: a change of m_Inlet remaps pressure and flow through OnSetInlet, a
		/// change of m_Detector informs a detector device through OnSetDetector.
		/// </summary>
		private CmPneumaticConnectionSymbol m_Inlet = null;
		private CmPneumaticConnectionSymbol m_Detector = null;

		/// <summary>
		/// Zero-based column index taken from the configuration; it selects the entry in the GC
		/// configuration's Column array and, as m_StrColumnPos, is written into every column path.
		/// </summary>
		internal int m_ColumnIndex;
		/// <summary>
		/// Zero-based GC inlet index as text, used in the inlet paths; it stays "0" until a GC
		/// inlet is selected and is only changed by the first branch of RefreshInletProperty.
		/// </summary>
		private string m_StrInletPos;
		private string m_StrColumnPos;

		/// <summary>
		/// Pneumatic device currently feeding the column, or null when none is connected;
		/// m_PressureAttached and m_FlowAttached are hooked to its setpoints while it is set.
		/// </summary>
		protected IControlDevice m_connectedInlet;
		/// <summary>
		/// Created once in CreateCmSymbols and kept, so that the same instance can be attached to a
		/// source's PressNom and later detached again; it carries the flow-mode callback with the
		/// PressureCtrl value.
		/// </summary>
		protected AttachedSymbolParameter m_PressureAttached;
		/// <summary>
		/// Flow counterpart of m_PressureAttached, carrying the flow-mode callback with the
		/// FlowCtrl value for the source's FlowNom.
		/// </summary>
		protected AttachedSymbolParameter m_FlowAttached;

		#endregion

		#region constructors

		/// <summary>
		/// Returns and creates a ColumnDevice instance.
		/// </summary>
		/// <returns>ColumnDevice instance</returns>
		/// <remarks> <see cref="CmDevice.CreateDevice"/></remarks>
		public static ColumnDevice CreateDevice(IDDK ddk, ColumnConfig ColumnCfg, DeviceManager DeviceMgr)
		{
			// if this device is not installed on the instrument than do not create it
			if (!((ExtendedConfig)ColumnCfg.ExtendedConfiguration).Installed)
			{
				// A column that is not installed yields null and gets no symbols, so callers must
				// test the result before using it.
				return (null);
			}
			return (new ColumnDevice(ddk, ColumnCfg, DeviceMgr));
		}

		#endregion

		#region Helper
		/// <summary>
		/// Timebase the column belongs to, read from the extended configuration; the same value is
		/// passed when the DDK device is created.
		/// </summary>
		internal override TimebaseLocation InstalledOnTimebase
		{
			get
			{
				return ((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument;
			}
		}

		/// <summary>
		/// Returns the pneumatic device the column is connected to.
		/// </summary>
		internal IControlDevice ConnectedInlet
		{
			get
			{
				// Null before OnConnectionEstablished has mapped a source, and again after
				// ResetPressureAndFlowReflection.
				return m_connectedInlet;
			}
		}
		#endregion

		#region protected

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		protected ColumnDevice(IDDK ddk, ColumnConfig ColumnCfg, DeviceManager DeviceMgr)
			: base(ddk, ColumnCfg, DeviceMgr)
		{

		}

		#endregion

		/// <summary>
		/// Returns true if creating the device and its symbols succeeded.
		/// </summary>
		/// <param name="ParentDevice"></param>
		/// <returns>true if success</returns>
		/// <remarks><see cref="CmDevice.CreateCmSymbols"/></remarks>
		public override bool CreateCmSymbols(Mivotor.Torrerix.Symbols.IDevice ParentDevice)
		{

			// call parent class to actually create the symbols
			if (!base.CreateCmSymbols(ParentDevice))
			{
				// If the base class fails, no DDK device pointer is created and none of the
				// symbols below exist.
				return (false);
			}

			try
			{

				// Every symbol below is created under this device pointer, so it has to exist
				// before any Create call.
				m_DdkDevicePointer = base.CreateDevice(((ExtendedConfig)Config.ExtendedConfiguration).DeviceName, Properties.ColumnResources.HID_COLUMN, ((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument);

				// Must be read before m_StrColumnPos is built and before any Create call, since
				// all column paths embed it.
				m_ColumnIndex = Config.ExtendedConfiguration.Index;

				IAttributeDefinition ContextInfo = m_DdkDevicePointer as IAttributeDefinition;

				ContextInfo.AddVoid(1024);
				ContextInfo.AddSmall(1045, '\u0001');

				// The path strings are built before the symbols; for column index 2 the column
				// paths read "GC_Method.GC.Column[2]..." and "GC_Status.ColumnFlow[2]".
				m_StrColumnPos = m_ColumnIndex.ToString();
				m_StrInletPos = "0"; // assume inlet 1
				// create the symbols
				CreateFlowMode();
				// m_FlowMode is created first because the callbacks attached below point at it;
				// m_PressNom must exist before m_PressCtrl's callback can be attached to it.
				CreatePress();
				CreatePressCtrl();
				// Hooks m_PressCtrl's on/off callback onto the pressure setpoint with the On state
				// as its argument, so a pressure setpoint is paired with pressure control on.
				m_PressNom.Attach(m_PressCtrl.OnPropertyCallback_OnOff, Agilent.Analytical.WS7890.Client.OnOffState.On);
				m_PressNom.Attach(m_FlowMode.OnPropertyCallback_SwitchToFlowOrPressureCtrl, CmColumnFlowModeSymbol.ControlMode.PressureCtrl); // switch property Flow mode control if user manually modifies pressure setpoint 

				// create attached symbol for inlet pressure control
				m_PressureAttached = new AttachedSymbolParameter(m_FlowMode.OnPropertyCallback_SwitchToFlowOrPressureCtrl, CmColumnFlowModeSymbol.ControlMode.PressureCtrl);


				// Flow symbols follow the pressure symbols and are wired the same way, with the
				// flow-mode callback receiving FlowCtrl instead of PressureCtrl.
				CreateFlow();
				CreateFlowCtrl();
				// Assigning a flow setpoint is paired with m_FlowCtrl switched On, mirroring the
				// pressure wiring above.
				m_FlowNom.Attach(m_FlowCtrl.OnPropertyCallback_OnOff, Agilent.Analytical.WS7890.Client.OnOffState.On);
				m_FlowNom.Attach(m_FlowMode.OnPropertyCallback_SwitchToFlowOrPressureCtrl, CmColumnFlowModeSymbol.ControlMode.FlowCtrl); // switch property Flow mode control if user manually modifies flow setpoint 

				// create attached symbol for inlet flow control
				m_FlowAttached = new AttachedSymbolParameter(m_FlowMode.OnPropertyCallback_SwitchToFlowOrPressureCtrl, CmColumnFlowModeSymbol.ControlMode.FlowCtrl);

				// Geometry and connection symbols come last; CreateInlet registers OnSetInlet,
				// whose refresh rewrites the pressure and flow symbols, so those must already
				// exist.
				CreateDiameter();
				CreateLength();
				CreateFilmThickness();
				CreateInlet();
				// CreateDetector registers OnSetDetector, which only needs m_ColumnIndex and the
				// device manager's detector list.
				CreateDetector();
				// Set owner
				SetOwner();
			}
			catch (Exception e)
			{
				// Any exception ends the setup and is reported as false; symbols created before it
				// are not removed here.
				Trace.WriteLine(e.Message);
				return false;
			}
			// Only reached when every symbol was created and the owner was set.
			return true;
		}

		/// <summary>
		/// Gets called if the connection to the GC is established.
		/// </summary>
		internal override bool OnConnectionEstablished()
		{
			//read static session information
			GC_ColumnInfo colInfo = m_DeviceManager.StatusManager.GetGCConfig().Variable.Column[m_ColumnIndex];


			// Maps the pressure and flow symbols to the source configured on the GC and attaches
			// the column's parameters to that source's setpoints.
			RefreshInletProperty(colInfo.InletConnection);

			// Only outlet values within the JET..MSD range of the enum are passed on, so an
			// undefined or unused outlet informs no detector.
			PneumaticConnectionEnum DetConnection = m_DeviceManager.StatusManager.GetGCConfig().Variable.Column[m_ColumnIndex].OutletConnection;
			if (DetConnection >= PneumaticConnectionEnum.JET && DetConnection <= PneumaticConnectionEnum.MSD)
			{
				UpdateDetectorConnection(DetConnection);
			}

			// Zero geometry does not stop the connection; it is only reported, while CheckFlow
			// later rejects a flow setpoint on such a column.
			if (colInfo.NominalDiameter == 0)
			{
				m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, Properties.ColumnResources.WARN_DIAMETER_NOT_SET);
			}

			if (colInfo.NominalLength == 0)
			{
				m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, Properties.ColumnResources.WARN_LENGTH_NOT_SET);
			}

			// Both UNDEFINED and UNUSED count as not connected; RefreshInletProperty has already
			// cleared the pressure and flow reflection for them through its default branch.
			if (colInfo.InletConnection == PneumaticConnectionEnum.UNDEFINED || colInfo.InletConnection == PneumaticConnectionEnum.UNUSED)
			{
				m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, Properties.ColumnResources.WARN_INLET_NOT_CONNECTED);
			}

			if (colInfo.OutletConnection == PneumaticConnectionEnum.UNDEFINED || colInfo.OutletConnection == PneumaticConnectionEnum.UNUSED)
			{
				m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, Properties.ColumnResources.WARN_OUTLET_NOT_CONNECTED);
			}
			// Always returns true; problems found here are only reported as audit warnings.
			return (true);
		}

		/// <summary>
		/// OnSetProperty for the Inlet CmPneumaticConnectionSymbol
		/// Refresh inlet property list to match to selected pneumatic connection
		/// </summary>
		/// <param name="args"></param>
		private void OnSetInlet(SetPropertyEventArgs args)
		{
			// The Inlet symbol is an integer property, so its arguments are read as
			// SetIntPropertyEventArgs.
			SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;

			// A set without a value leaves the current mapping and the dependent devices
			// unchanged.
			if (intArgs.NewValue.HasValue)
			{
				PneumaticConnectionEnum inletSource = (PneumaticConnectionEnum)intArgs.NewValue.Value;
				// The column's own mapping is refreshed first, so m_connectedInlet already holds
				// the new source when the other pneumatic devices are refreshed.
				RefreshInletProperty(inletSource);
				RefreshDependentInlets();
			}
		}

		/// <summary>
		/// Refresh inlet property list to match to selected pneumatic connection
		/// </summary>
		/// <param name="inletSource"></param>
		private void RefreshInletProperty(PneumaticConnectionEnum inletSource)
		{
			// Four groups of sources are handled: GC inlets, aux EPC channels, PCM channel A and
			// PCM channel B; any other value clears the reflection.
			switch (inletSource)
			{
				case (PneumaticConnectionEnum)1: // NOTE: Value must INVERT because GC_COL indices are 0 based not 1. eg. GC_INLET_A has value 1 but index 0
				case (PneumaticConnectionEnum)2:
					// Turns the enum value into the zero-based inlet index: value 1 gives "0" and
					// value 2 gives "1", which then appear in paths such as
					// "GC_Status.Inlet[1].EPC.PressureActual".
					m_StrInletPos = ((int)(inletSource) - 1).ToString();
					// Each CustomizeSymbol is followed by InvalidateOldValue so that the value
					// held for the previous source is not kept as current.
					m_PressVal.CustomizeSymbol("GC_Status.Inlet[" + m_StrInletPos + "].EPC.PressureActual");
					m_PressVal.InvalidateOldValue();
					// Setpoint and ramp both come from the inlet's method pressure entry, so a
					// pressure set on the column is a pressure set on that inlet.
					m_PressNom.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.Pressure.InitialValue", "GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.Pressure.InitialValue");
					m_PressNom.CustomizeRamp("GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.Pressure");
					m_PressNom.InvalidateOldValue();
					// For a GC inlet both the pressure and the flow on/off symbols reflect the
					// inlet's TotalFlowState.
					m_PressCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.TotalFlowState", "GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.TotalFlowState");
					m_PressCtrl.InvalidateOldValue();
					// The column flow paths are written again in every branch because
					// ResetPressureAndFlowReflection clears them when a previous selection had no
					// source.
					m_FlowNom.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue");
					m_FlowNom.InvalidateOldValue();
					m_FlowVal.CustomizeSymbol("GC_Status.ColumnFlow[" + m_StrColumnPos + "]");
					m_FlowVal.InvalidateOldValue();
					m_FlowCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.TotalFlowState", "GC_Method.GC.Inlet[" + m_StrInletPos + "].Setpoints.TotalFlowState");
					m_FlowCtrl.InvalidateOldValue();
					m_FlowMode.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode");
					m_FlowMode.InvalidateOldValue();

					// The GC inlet device is found by name: the first inlet whose lowercased
					// Location occurs in the lowercased enum name is taken.
					foreach (var device in DeviceManager.InletDeviceList)
					{
						if (inletSource.ToString().ToLower().Contains(device.Config.ExtendedConfiguration.Location.ToLower()))
						{
							// The parameters are detached from the old source before
							// m_connectedInlet is replaced, otherwise the old source's setpoints
							// would keep switching this column's flow mode; if no inlet matches,
							// m_connectedInlet is left as it was.
							DetachConnectedInlet();
							m_connectedInlet = device;
							AttachConnectedInlet();
							break;
						}
					}
					break;
				case PneumaticConnectionEnum.AUXEPC1:
				case PneumaticConnectionEnum.AUXEPC2:
				case PneumaticConnectionEnum.AUXEPC3:
				case PneumaticConnectionEnum.AUXEPC4:
				case PneumaticConnectionEnum.AUXEPC5:
				case PneumaticConnectionEnum.AUXEPC6:
				case PneumaticConnectionEnum.AUXEPC7:
				case PneumaticConnectionEnum.AUXEPC8:
				case PneumaticConnectionEnum.AUXEPC9:
					// The enum value minus 12 must equal the Index configured on one AuxEPCDevice
					// for that device to be connected.
					int auxEPCIndex = (int)(inletSource) - 12; // 0 based index
					AuxEPCDevice auxEPCDevice = null;
					foreach (var device in DeviceManager.AuxEPCDeviceList)
					{
						if (device.Config.ExtendedConfiguration.Index == auxEPCIndex) // 0 based index
						{
							DetachConnectedInlet();
							m_connectedInlet = device;
							AttachConnectedInlet();
							auxEPCDevice = device;
							break;
						}
					}
					// update symbols with respective auxEPC device
					if (auxEPCDevice != null)
					{
						// Status paths use the device's APCIndex and ChannelIndex, while method
						// paths use its MethodIndex.
						m_PressVal.CustomizeSymbol("GC_Status.APC[" + auxEPCDevice.APCIndex.ToString() + "].Channel[" + auxEPCDevice.ChannelIndex.ToString() + "].Actual");
						m_PressVal.InvalidateOldValue();
						m_PressNom.CustomizeSymbol("GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.InitialValue", "GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.InitialValue");
						m_PressNom.CustomizeRamp("GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure");
						m_PressNom.InvalidateOldValue();
						m_PressCtrl.CustomizeSymbol("GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.State", "GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.State");
						m_PressCtrl.InvalidateOldValue();

						m_FlowNom.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue");
						m_FlowNom.InvalidateOldValue();
						m_FlowVal.CustomizeSymbol("GC_Status.ColumnFlow[" + m_StrColumnPos + "]");
						m_FlowVal.InvalidateOldValue();
						m_FlowCtrl.CustomizeSymbol("GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.State", "GC_Method.GC.AuxPressure[" + auxEPCDevice.MethodIndex.ToString() + "].Pressure.State");
						m_FlowCtrl.InvalidateOldValue();
						m_FlowMode.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode");
						m_FlowMode.InvalidateOldValue();
					}
					else // auxEPC not configured
					{
						// A selected aux EPC channel with no configured device leaves the column
						// without pressure or flow reflection and without a connected source.
						ResetPressureAndFlowReflection();
					}
					break;
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC1:
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC2:
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC3:
					// The enum value minus 6 must equal the Index configured on one
					// AuxPCMChannelADevice.
					int PCMChannelAIndex = (int)(inletSource) - 6; // 0 based index
					AuxPCMChannelADevice tempPCMChannelADevice = null;
					foreach (var device in DeviceManager.AuxPCMChannelADeviceList)
					{
						if (device.Config.ExtendedConfiguration.Index == PCMChannelAIndex) // 0 based index
						{
							DetachConnectedInlet();
							m_connectedInlet = device;
							AttachConnectedInlet();
							tempPCMChannelADevice = device;
							break;
						}
					}
					// update symbols with respective PCM ChannelA device
					if (tempPCMChannelADevice != null)
					{
						// For PCM channel A the actual pressure is read from the PCM's
						// PressureActual status, and the on/off symbols reflect the channel's
						// Pneumatics.State.
						m_PressVal.CustomizeSymbol("GC_Status.PCM[" + tempPCMChannelADevice.Index.ToString() + "].PressureActual");
						m_PressVal.InvalidateOldValue();
						m_PressNom.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pressure", "GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pressure");
						m_PressNom.CustomizeRamp("GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pressure");
						m_PressNom.InvalidateOldValue();
						m_PressCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pneumatics.State", "GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pneumatics.State");
						m_PressCtrl.InvalidateOldValue();

						m_FlowNom.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue");
						m_FlowNom.InvalidateOldValue();
						m_FlowVal.CustomizeSymbol("GC_Status.ColumnFlow[" + m_StrColumnPos + "]");
						m_FlowVal.InvalidateOldValue();
						m_FlowCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pneumatics.State", "GC_Method.GC.PCM[" + tempPCMChannelADevice.Index.ToString() + "].ChannelA.Setpoints.Pneumatics.State");
						m_FlowCtrl.InvalidateOldValue();
						m_FlowMode.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode");
						m_FlowMode.InvalidateOldValue();
					}
					else // PCMChannelA device not configured
					{
						// A PCM channel A that is not configured clears the reflection just like
						// an unmatched aux EPC.
						ResetPressureAndFlowReflection();
					}
					break;
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC1_AUX:
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC2_AUX:
				case PneumaticConnectionEnum.EPC_INT_FILTER_PNEUMATIC3_AUX:
					// The enum value minus 6 is compared with the Index configured on each
					// AuxPCMChannelBDevice.
					int PCMChannelBIndex = (int)(inletSource) - 6; // 0 based index
					AuxPCMChannelBDevice tempPCMChannelBDevice = null;
					foreach (var device in DeviceManager.AuxPCMChannelBDeviceList)
					{
						if (device.Config.ExtendedConfiguration.Index == PCMChannelBIndex) // 0 based index
						{
							DetachConnectedInlet();
							m_connectedInlet = device;
							AttachConnectedInlet();
							tempPCMChannelBDevice = device;
							break;
						}
					}
					// update symbols with respective PCM ChannelB device
					if (tempPCMChannelBDevice != null)
					{
						// For PCM channel B the status path is the PCM's APC_Channel_Actual and
						// the method paths lie under ChannelB.Pressure.
						m_PressVal.CustomizeSymbol("GC_Status.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].APC_Channel_Actual");
						m_PressVal.InvalidateOldValue();
						m_PressNom.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.InitialValue", "GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.InitialValue");
						m_PressNom.CustomizeRamp("GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure");
						m_PressNom.InvalidateOldValue();
						m_PressCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.State", "GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.State");
						m_PressCtrl.InvalidateOldValue();

						m_FlowNom.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue");
						m_FlowNom.InvalidateOldValue();
						m_FlowVal.CustomizeSymbol("GC_Status.ColumnFlow[" + m_StrColumnPos + "]");
						m_FlowVal.InvalidateOldValue();
						m_FlowCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.State", "GC_Method.GC.PCM[" + tempPCMChannelBDevice.Index.ToString() + "].ChannelB.Pressure.State");
						m_FlowCtrl.InvalidateOldValue();
						m_FlowMode.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode");
						m_FlowMode.InvalidateOldValue();
					}
					else // PCMChannelB device not configured
					{
						// A PCM channel B that is not configured clears the reflection and the
						// connected source.
						ResetPressureAndFlowReflection();
					}
					break;
				// UNUSED, UNDEFINED and detector values all end here, so the column has no
				// pressure or flow reflection and m_connectedInlet becomes null.
				default: // Any other setting disconnect flow and pressure control reflection. Can't have both Inlet and Column connected to Detector. Only one inlet connects to a column.
					ResetPressureAndFlowReflection();
					break;
			}
		}

		/// <summary>
		/// Refresh the devices that depend on the inlet connection of the columns
		/// </summary>
		private void RefreshDependentInlets()
		{
			// Every inlet, aux EPC and PCM channel device re-evaluates its own link to the
			// columns, since any of them may have gained or lost this column.
			foreach (InletDevice InletDevice in m_DeviceManager.InletDeviceList)
			{
				InletDevice.RefreshFlowProperty();
			}

			foreach (AuxEPCDevice auxEPCDevice in m_DeviceManager.AuxEPCDeviceList)
			{
				auxEPCDevice.RefreshConnectedColumn();
			}

			foreach (AuxPCMChannelADevice AuxPCMChannelADevice in m_DeviceManager.AuxPCMChannelADeviceList)
			{
				AuxPCMChannelADevice.RefreshConnectedColumn();
			}

			foreach (AuxPCMChannelBDevice AuxPCMChannelBDevice in m_DeviceManager.AuxPCMChannelBDeviceList)
			{
				AuxPCMChannelBDevice.RefreshConnectedColumn();
			}
		}

		/// <summary>
		/// Disconnects the column from any source: every pressure, flow and mode symbol loses its
		/// paths and shows no value.
		/// </summary>
		private void ResetPressureAndFlowReflection()
		{
			m_PressVal.ClearAllReflectionStrings();
			// Pushing null reports the value as unknown instead of leaving the last value of the
			// old source on display.
			m_PressVal.DoubleProperty.Update(null);
			m_PressVal.InvalidateOldValue();

			m_PressNom.ClearAllReflectionStrings();
			m_PressNom.DoubleProperty.Update(null);
			m_PressNom.InvalidateOldValue();

			m_PressCtrl.ClearAllReflectionStrings();
			m_PressCtrl.IntProperty.Update(null);
			m_PressCtrl.InvalidateOldValue();

			m_FlowNom.ClearAllReflectionStrings();
			m_FlowNom.DoubleProperty.Update(null);
			m_FlowNom.InvalidateOldValue();

			m_FlowVal.ClearAllReflectionStrings();
			m_FlowVal.DoubleProperty.Update(null);
			m_FlowVal.InvalidateOldValue();

			m_FlowCtrl.ClearAllReflectionStrings();
			m_FlowCtrl.IntProperty.Update(null);
			m_FlowCtrl.InvalidateOldValue();

			m_FlowMode.ClearAllReflectionStrings();
			m_FlowMode.IntProperty.Update(null);
			m_FlowMode.InvalidateOldValue();

			// Detaching before the reference is dropped keeps the old source's setpoints from
			// still driving this column's flow mode; with m_connectedInlet null, ActualFlowIsOff
			// returns true and preflight skips the source's setpoints.
			DetachConnectedInlet();
			m_connectedInlet = null;
		}

		/// <summary>
		/// Removes m_PressureAttached and m_FlowAttached from the current source's setpoints; a
		/// null source, or one without the interface or setpoint, is skipped for that part.
		/// </summary>
		private void DetachConnectedInlet()
		{
			if (m_connectedInlet is IPressureControlDevice && (m_connectedInlet as IPressureControlDevice).PressNom != null)
			{
				(m_connectedInlet as IPressureControlDevice).PressNom.Detach(m_PressureAttached);
			}
			if (m_connectedInlet is IFlowControlDevice && (m_connectedInlet as IFlowControlDevice).FlowNom != null)
			{
				(m_connectedInlet as IFlowControlDevice).FlowNom.Detach(m_FlowAttached);
			}
		}

		/// <summary>
		/// Hooks the column's parameters onto the new source's setpoints, so setting that source's
		/// pressure or flow switches the column's flow mode.
		/// </summary>
		private void AttachConnectedInlet()
		{
			if (m_connectedInlet is IPressureControlDevice && (m_connectedInlet as IPressureControlDevice).PressNom != null)
			{
				(m_connectedInlet as IPressureControlDevice).PressNom.Attach(m_PressureAttached);
			}
			if (m_connectedInlet is IFlowControlDevice && (m_connectedInlet as IFlowControlDevice).FlowNom != null)
			{
				(m_connectedInlet as IFlowControlDevice).FlowNom.Attach(m_FlowAttached);
			}
		}


		/// <summary>
		/// OnSetProperty for the Detector CmPneumaticConnectionSymbol
		/// Inform detector about which column is attached.
		/// </summary>
		/// <param name="args"></param>
		private void OnSetDetector(SetPropertyEventArgs args)
		{
			// The Detector symbol is an integer property, so its arguments are read as
			// SetIntPropertyEventArgs.
			SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;

			if (intArgs.NewValue.HasValue)
			{
				if ((int)intArgs.NewValue >= (int)PneumaticConnectionEnum.JET || (int)intArgs.NewValue <= (int)PneumaticConnectionEnum.MSD)
				{
					// The raw value is cast back to the enum and handed on so the matching
					// detector learns which column feeds it.
					UpdateDetectorConnection((PneumaticConnectionEnum)intArgs.NewValue.Value);
				}
			}
		}

		/// <summary>
		/// Inform detector about which column is attached.
		/// </summary>
		/// <param name="newDetConnectionIdx"></param>
		private void UpdateDetectorConnection(PneumaticConnectionEnum newDetConnectionIdx)
		{
			// Only the first detector whose PneumaticDetectorIndex equals the connection is
			// updated; if none matches, no detector is told.
			foreach (DetectorDevice detectorDevice in m_DeviceManager.DetectorDeviceList)
			{
				if (detectorDevice.PneumaticDetectorIndex == newDetConnectionIdx)
				{
					detectorDevice.UpdateColumnConnectionInformation(m_ColumnIndex);
					break;
				}
			}
		}

		/// <summary>
		/// Returns true if the flow of this column is off.
		/// </summary>
		internal bool ActualFlowIsOff()
		{
			// With no source the column cannot carry flow, whatever its setpoints say.
			if (m_connectedInlet == null) // column is not connected to any pneumatic device
				return true;
			
			// Null values count as 0. With pressure control off the flow is off; with it on and a
			// nonzero pressure setpoint it is not. Only on with pressure 0.0 decides by the flow
			// setpoint: flow 0.0 gives true, flow 1.2 gives false.
			if (m_PressCtrl.IntProperty.Value.GetValueOrDefault() != 0)
			{
				if (m_PressCtrl.IntProperty.Value.GetValueOrDefault() != 0 && m_PressNom.DoubleProperty.Value.GetValueOrDefault() == 0.0)
				{
					return m_FlowNom.DoubleProperty.Value.GetValueOrDefault() == 0.0;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true if either the flow or the pressure has been set for 
		/// this column.
		/// </summary>
		/// <param name="pgmContext"></param>
		internal bool FlowOrPressureAreSet(PreflightEventArgs pgmContext)
		{
			// Any one of the column's control or setpoint properties used in the run is enough;
			// the source is asked only when it exists.
			return Preflighting.IsUsed(pgmContext.RunContext, (m_PressCtrl.IntProperty))
			|| Preflighting.IsUsed(pgmContext.RunContext, (m_PressNom.DoubleProperty))
			|| Preflighting.IsUsed(pgmContext.RunContext, (m_FlowCtrl.IntProperty))
			|| Preflighting.IsUsed(pgmContext.RunContext, (m_FlowNom.DoubleProperty))
			|| (m_connectedInlet != null && m_connectedInlet.FlowOrPressureAreSet(pgmContext)); // if column is not connected to any pneumatic device then no check required
		}

		/// <summary>
		/// Create the property
		/// </summary>
		private void CreatePress()
		{
			// The pressure range of both pressure symbols comes from the column's extended
			// configuration.
			double Min = Config.ExtendedConfiguration.MinPressure;
			double Max = Config.ExtendedConfiguration.MaxPressure;

			// Creates the "Pressure" struct that holds the pressure Value and Nominal symbols.
			m_PressStruct = m_DdkDevicePointer.CreateStruct("Pressure", Properties.InletResources.HID_PRESS);

			m_PressVal = new CmDoubleSymbol(m_DDK, m_PressStruct, StandardPropertyID.Value, "Value", Properties.InletResources.HID_PRESSVAL,
				Min, Max, 4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			// Reads inlet 0 until RefreshInletProperty points the symbol at the real source.
			m_PressVal.CustomizeSymbol("GC_Status.Inlet[" + m_StrInletPos + "].EPC.PressureActual");

			m_PressNom = new CmDoubleSymbol(m_DDK, m_PressStruct, StandardPropertyID.Nominal, "Nominal", Properties.InletResources.HID_PRESSNOM,
				Min, Max, 4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			// The setpoint gets no path here; its paths and ramp are only assigned in
			// RefreshInletProperty.
			m_PressNom.CustomizeSymbol(true);
			m_PressNom.DoubleProperty.RampSyntax = true;
			IAttributeDefinition Cont_4 = m_PressStruct as IAttributeDefinition;

			Cont_4.AddVoid(1024);
			Cont_4.AddString(1025, "Flow");

			// The ramp rate limit comes from MaxPressureRate in the extended configuration.
			m_PressNom.InitializeRampHandling(m_PressNom.DoubleProperty, Config.ExtendedConfiguration.MaxPressureRate, 3, 4, 3);

			// Reading the struct itself gives the actual pressure and writing it sets the
			// setpoint.
			m_PressStruct.DefaultGetProperty = m_PressVal.DoubleProperty;
			m_PressStruct.DefaultSetProperty = m_PressNom.DoubleProperty;
			m_PressNom.DebugBreak(false, false, false);

			// Both pressure values start at 0.0 until the GC reports real values.
			m_PressVal.InitialUpdate(0.0);
			m_PressNom.InitialUpdate(0.0);

		}

		/// <summary>
		/// Create the property
		/// </summary>
		private void CreatePressCtrl()
		{
			// create
			m_PressCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "PressCtrl", Properties.InletResources.HID_PRESSCTRL);
			m_PressCtrl.CustomizeSymbol(true);
			// initial update
			m_PressCtrl.InitialUpdate(0);
		}

		/// <summary>
		/// Create the property
		/// </summary>
		private void CreateFlow()
		{
			// Creates the "Flow" struct that holds the flow Value and Nominal symbols.
			m_FlowStruct = m_DdkDevicePointer.CreateStruct("Flow", Properties.InletResources.HID_FLOW);

			m_FlowVal = new CmDoubleSymbol(m_DDK, m_FlowStruct, StandardPropertyID.Value, "Value", Properties.InletResources.HID_FLOWVAL,
				Config.ExtendedConfiguration.MinFlow, Config.ExtendedConfiguration.MaxFlow, 3, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			// Unlike pressure, flow is reflected from the column's own entries at creation,
			// because these paths do not depend on the source.
			m_FlowVal.CustomizeSymbol("GC_Status.ColumnFlow[" + m_StrColumnPos + "]");

			m_FlowNom = new CmDoubleSymbol(m_DDK, m_FlowStruct, StandardPropertyID.Nominal, "Nominal", Properties.InletResources.HID_FLOWNOM,
				Config.ExtendedConfiguration.MinFlow, Config.ExtendedConfiguration.MaxFlow, 3, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			// Setpoint and ramp both live under this column's method setpoints; the ramp rate
			// limit comes from MaxFlowRate.
			m_FlowNom.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow.InitialValue");
			m_FlowNom.CustomizeSymbol(true);
			m_FlowNom.DoubleProperty.RampSyntax = true;
			IAttributeDefinition Cont_3 = m_FlowStruct as IAttributeDefinition;

			Cont_3.AddVoid(1024);
			Cont_3.AddString(1025, "Pressure");

			m_FlowNom.InitializeRampHandling(m_FlowNom.DoubleProperty, Config.ExtendedConfiguration.MaxFlowRate, 3, 3, 3);
			m_FlowNom.CustomizeRamp("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Flow");

			// As for pressure, reading the struct gives the actual flow and writing it sets the
			// setpoint.
			m_FlowStruct.DefaultGetProperty = m_FlowVal.DoubleProperty;
			m_FlowStruct.DefaultSetProperty = m_FlowNom.DoubleProperty;

			m_FlowVal.InitialUpdate(0.0);
			m_FlowNom.InitialUpdate(0.0);
		}

		/// <summary>
		/// Create the property
		/// </summary>
		private void CreateFlowCtrl()
		{
			// create
			m_FlowCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "FlowCtrl", Properties.InletResources.HID_FLOWCTRL);
			m_FlowCtrl.CustomizeSymbol(true);
			// initial update
			m_FlowCtrl.InitialUpdate(0);
		}


		private void CreateFlowMode()
		{
			// Flow mode uses the ControlMode enum with values 0 and 1 and reflects this column's
			// method Mode setpoint.
			m_FlowMode = new CmColumnFlowModeSymbol(m_DDK, m_DdkDevicePointer, null, "FlowMode", Properties.ColumnResources.HID_FLOWMODE, 0, 1, "", typeof(CmColumnFlowModeSymbol.ControlMode));
			m_FlowMode.CustomizeSymbol("GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode", "GC_Method.GC.Column[" + m_StrColumnPos + "].Setpoints.Mode");
			m_FlowMode.CustomizeSymbol(true);
			m_FlowMode.InitialUpdate(0);
		}

		/// <summary>
		/// Create the symbol
		/// </summary>
		private void CreateDiameter()
		{

			m_Diameter = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "Diameter", Properties.ColumnResources.HID_DIAMETER,
				Config.ExtendedConfiguration.MinDiameter, Config.ExtendedConfiguration.MaxDiameter, 2, SymbolUnitDistance, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			// Diameter is reflected from the column's NominalDiameter configuration entry within
			// the configured Min/Max range.
			m_Diameter.CustomizeSymbol("EffectiveConfiguration.Variable.Column[" + m_StrColumnPos + "].NominalDiameter", "GC_Config.Variable.Column[" + m_StrColumnPos + "].NominalDiameter");
			m_Diameter.CustomizeSymbol(true);
			// Diameter and length start at 10.0 until the GC's configuration replaces them.
			m_Diameter.InitialUpdate(10.0);
		}

		/// <summary>
		/// Create the symbol
		/// </summary>
		private void CreateLength()
		{

			// Length uses "m" as its unit and reflects NominalLength of this column's
			// configuration entry.
			m_Length = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "Length", Properties.ColumnResources.HID_LENGTH,
				Config.ExtendedConfiguration.MinLength, Config.ExtendedConfiguration.MaxLength, 2, "m", null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			m_Length.CustomizeSymbol("EffectiveConfiguration.Variable.Column[" + m_StrColumnPos + "].NominalLength", "GC_Config.Variable.Column[" + m_StrColumnPos + "].NominalLength");
			m_Length.CustomizeSymbol(true);
			m_Length.InitialUpdate(10.0);
		}

		private void CreateFilmThickness()
		{
			m_FilmThickness = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "FilmThickness", Properties.ColumnResources.HID_FILMTHICKNESS,
				Config.ExtendedConfiguration.MinFilmThickness, Config.ExtendedConfiguration.MaxFilmThickness, 2, SymbolUnitDistance, null, null, m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
			m_FilmThickness.CustomizeSymbol("EffectiveConfiguration.Variable.Column[" + m_StrColumnPos + "].FilmThickness", "GC_Config.Variable.Column[" + m_StrColumnPos + "].FilmThickness");
			m_FilmThickness.CustomizeSymbol(true);
			// Film thickness starts at 1.0 until the configuration replaces it.
			m_FilmThickness.InitialUpdate(1.0);
		}


		/// <summary>
		/// Create the inlet property
		/// </summary>
		private void CreateInlet()
		{
			// Names, values and range are all derived from the device manager's available inlet
			// connections, so the selector offers only those.
			string[] FriendlyNames = GC7890PneumaticConnectionEnumHelper.GetFriendlyNames(m_DeviceManager.AvailableInletConnections, GC7890PneumaticConnectionEnumHelper.ConnectionType.Inlet);
			int[] Values = GC7890PneumaticConnectionEnumHelper.GetValues(m_DeviceManager.AvailableInletConnections);
			int MinValue = GC7890PneumaticConnectionEnumHelper.GetMinValue(m_DeviceManager.AvailableInletConnections);
			int MaxValue = GC7890PneumaticConnectionEnumHelper.GetMaxValue(m_DeviceManager.AvailableInletConnections);

			m_Inlet = new CmPneumaticConnectionSymbol(m_DDK, m_DdkDevicePointer, null, "Inlet", Properties.ColumnResources.HID_INLET,
				MinValue, MaxValue, FriendlyNames, Values);
			m_Inlet.CustomizeSymbol("EffectiveConfiguration.Variable.Column[" + m_StrColumnPos + "].InletConnection", "GC_Config.Variable.Column[" + m_StrColumnPos + "].InletConnection");
			m_Inlet.CustomizeSymbol(true);
			// Registering OnSetInlet makes every later inlet change remap pressure and flow and
			// refresh the dependent devices.
			m_Inlet.IntProperty.OnSetProperty += OnSetInlet;
			// Starts as UNUSED until the GC configuration provides the real connection.
			m_Inlet.InitialUpdate((int)PneumaticConnectionEnum.UNUSED);
		}

		/// <summary>
		/// Create the detector property
		/// </summary>
		private void CreateDetector()
		{
			// The detector choices are taken from the available outlet connections in the same
			// way.
			string[] FriendlyNames = GC7890PneumaticConnectionEnumHelper.GetFriendlyNames(m_DeviceManager.AvailableOutletConnections, GC7890PneumaticConnectionEnumHelper.ConnectionType.Outlet);
			int[] Values = GC7890PneumaticConnectionEnumHelper.GetValues(m_DeviceManager.AvailableOutletConnections);
			int MinValue = GC7890PneumaticConnectionEnumHelper.GetMinValue(m_DeviceManager.AvailableOutletConnections);
			int MaxValue = GC7890PneumaticConnectionEnumHelper.GetMaxValue(m_DeviceManager.AvailableOutletConnections);


			m_Detector = new CmPneumaticConnectionSymbol(m_DDK, m_DdkDevicePointer, null, "Detector", Properties.ColumnResources.HID_DETECTOR,
				MinValue, MaxValue, FriendlyNames, Values);
			m_Detector.CustomizeSymbol("EffectiveConfiguration.Variable.Column[" + m_StrColumnPos + "].OutletConnection", "GC_Config.Variable.Column[" + m_StrColumnPos + "].OutletConnection");
			m_Detector.CustomizeSymbol(true);
			// Registering OnSetDetector makes every later outlet change inform the matching
			// detector.
			m_Detector.IntProperty.OnSetProperty += OnSetDetector;
			m_Detector.InitialUpdate((int)PneumaticConnectionEnum.UNUSED);
		}

		#region helper

		/// <summary>
		/// Returns the clientdevice member as a typed value.
		/// </summary>
		internal ColumnConfig Config
		{
			get
			{
				// Null if m_Config holds something other than a ColumnConfig.
				return m_Config as ColumnConfig;
			}
		}

		#endregion

		#region preflighting

		/// <summary>
		/// Adds checks for ramps and for control/setpoint pairs on top of the base semantic check.
		/// </summary>
		public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
		{
			//PGM-MROS131:	Preflighting: Semantic Check at the end of the Run preparation
			//PGM-MROS251:	Semantics: Cross-range checking of ramp setpoints
			//PGM-MROS136:	Preflighting: No change in Control Type and Setpoint while ramping

			base.PreflightEndSemanticCheck(pgmContext);

			// Both - pressure and flow - can ramp at the same time.
			Preflighting.RampConstraints(m_DdkDevicePointer, pgmContext, m_PressNom);
			// Pressure and flow ramps are checked separately because both may ramp at the same
			// time.
			Preflighting.RampConstraints(m_DdkDevicePointer, pgmContext, m_FlowNom);

			// setpoints must be set when control type is /On or /Setpoint
			Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty, m_PressNom.DoubleProperty);
			// A control type of On or Setpoint needs a matching setpoint, checked for pressure and
			// flow separately.
			Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_FlowCtrl.IntProperty, m_FlowNom.DoubleProperty);
		}

		public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
		{
			//PGM-MROS263:	Preflighting: Offline checks for manual control devices
			//PGM-MROS264:	Preflighting: Ready checks for manual control devices
			//PGM-MROS083:	Semantics: No seperate change of valve position and gas type
			//PGM-MROS083:	Semantics: No seperate change of valve position and gas type
			//PGM-MROS181:	Semantics: Columns must have diameter or length
			//PGM-MROS154:	Semantic checks: Exclusive Flow and Pressure Control
			//PGM-MROS265:	Semantics: Protect columns
			//PGM-MROS190:	Semantics: Pressure setpoint Range

			base.PreflightEndReadyCheck(pgmContext);

			// Connection and geometry properties may only be set in manual mode.
			Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_Inlet.IntProperty);
			Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_Detector.IntProperty);
			Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_Length.DoubleProperty);
			Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_Diameter.DoubleProperty);
			Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_FilmThickness.DoubleProperty);
			// The inlet and detector selectors may not hold the same connection.
			Preflighting.CheckNotTheSameValue(m_DdkDevicePointer, pgmContext, m_Inlet.IntProperty, m_Detector.IntProperty);

			CheckFlow(pgmContext);
			CheckExclusiveFlowAndPressureUse(pgmContext);
			CheckExclusiveFlowCtrlAndPressureUseCtrl(pgmContext);
			// All four pressure and flow properties require a source with pressure control; a
			// missing source or one without pressure control rejects them.
			bool hasInlet = (m_connectedInlet != null && m_connectedInlet.hasPressureControl);
			Preflighting.CheckOnlySettableIfConnected(m_DdkDevicePointer, pgmContext, m_FlowNom.DoubleProperty, hasInlet);
			Preflighting.CheckOnlySettableIfConnected(m_DdkDevicePointer, pgmContext, m_PressNom.DoubleProperty, hasInlet);
			Preflighting.CheckOnlySettableIfConnected(m_DdkDevicePointer, pgmContext, m_FlowCtrl.IntProperty, hasInlet);
			Preflighting.CheckOnlySettableIfConnected(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty, hasInlet);
			CheckPressureRange(pgmContext);

			// prevent setting on when temperature control if off (for packed columns)
			Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
			// Each pressure and flow property is checked against the oven's temperature control
			// and setpoint to protect the column.
			Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressNom.DoubleProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
			Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_FlowCtrl.IntProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
			Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_FlowNom.DoubleProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
		}

		/// <summary>
		/// A flow setpoint used in the run needs a defined column; otherwise an error naming the
		/// flow symbol and the device is reported.
		/// </summary>
		private void CheckFlow(PreflightEventArgs pgmContext)
		{
			// PGM-MROS181:	Semantics: Columns must have diameter or length
			if (Preflighting.IsUsed(pgmContext.RunContext, m_FlowNom.DoubleProperty) && !IsColumnDefinded())
			{
				AuditMessage(AuditLevel.Error, string.Format(Properties.Resources.ERR_UNDEFINED_COLUMN,
					Preflighting.BuildQualifiedSymbolName(m_FlowNom.DoubleProperty, DdkDevicePointer), DdkDevicePointer.Name));
			}
		}

		/// <summary>
		/// Only one of the collected column and source setpoints may be used in a run; violations
		/// are reported on the main device.
		/// </summary>
		private void CheckExclusiveFlowAndPressureUse(PreflightEventArgs pgmContext)
		{
			// PGM-MROS154:	Semantic checks: Exclusive Flow and Pressure Control

			System.Collections.Generic.List<IProperty> ctrlProperties = new System.Collections.Generic.List<IProperty>();

			// Flow and Pressure properties of Inlet
			ctrlProperties.Add(m_FlowNom.DoubleProperty);
			// The column's own flow and pressure setpoints always take part, with or without a
			// connected source.
			ctrlProperties.Add(m_PressNom.DoubleProperty);

			// The source's flow setpoint is added only when the source reports flow control and
			// exposes a FlowNom.
			if (m_connectedInlet != null && m_connectedInlet.hasFlowControl)
			{
				IFlowControlDevice tempIFlowControlDevice = m_connectedInlet as IFlowControlDevice;
				if (tempIFlowControlDevice.FlowNom != null)
					ctrlProperties.Add(tempIFlowControlDevice.FlowNom.DoubleProperty);
			}

			// Column has no pressure setpoint so only look into inlet
			if (m_connectedInlet != null && m_connectedInlet.hasPressureControl)
			{
				IPressureControlDevice tempIPressureControlDevice = m_connectedInlet as IPressureControlDevice;
				if (tempIPressureControlDevice.PressNom != null)
					ctrlProperties.Add(tempIPressureControlDevice.PressNom.DoubleProperty);
			}

			// The whole list is checked together, so a column flow setpoint conflicts with a
			// source pressure setpoint as well.
			Preflighting.ExclusiveSetpointConstraint(m_DeviceManager.MainDevice.DdkDevicePointer, pgmContext, ctrlProperties);
		}

		/// <summary>
		/// Same exclusivity rule as CheckExclusiveFlowAndPressureUse, applied to the on/off control
		/// properties instead of the setpoints.
		/// </summary>
		private void CheckExclusiveFlowCtrlAndPressureUseCtrl(PreflightEventArgs pgmContext)
		{
			//PGM-MROS154:	Semantic checks: Exclusive Flow and Pressure Control
			System.Collections.Generic.List<IProperty> ctrlProperties = new System.Collections.Generic.List<IProperty>();

			// Flow and Pressure ctrl of Inlet
			ctrlProperties.Add(m_FlowCtrl.IntProperty);
			ctrlProperties.Add(m_PressCtrl.IntProperty);

			if (m_connectedInlet != null && m_connectedInlet.hasFlowControl)
			{
				IFlowControlDevice tempIFlowControlDevice = m_connectedInlet as IFlowControlDevice;
				if (tempIFlowControlDevice.FlowCtrl != null)
					ctrlProperties.Add(tempIFlowControlDevice.FlowCtrl.IntProperty);
			}

			// Column has no pressure ctrl so only look into inlet
			if (m_connectedInlet != null && m_connectedInlet.hasPressureControl)
			{
				IPressureControlDevice tempIPressureControlDevice = m_connectedInlet as IPressureControlDevice;
				if (tempIPressureControlDevice.PressCtrl != null)
					ctrlProperties.Add(tempIPressureControlDevice.PressCtrl.IntProperty);
			}

			// Violations are reported on the main device, as for the setpoint exclusivity check.
			Preflighting.ExclusiveSetpointConstraint(m_DeviceManager.MainDevice.DdkDevicePointer, pgmContext, ctrlProperties);
		}

		/// <summary>
		/// Checks the column's pressure setpoint against the source's pressure setpoint; without a
		/// source with pressure control there is nothing to check.
		/// </summary>
		private void CheckPressureRange(PreflightEventArgs pgmContext)
		{
			//PGM-MROS190:	Semantics: Pressure setpoint Range
			if (m_connectedInlet != null && m_connectedInlet.hasPressureControl)
			{
				IPressureControlDevice tempIPressureControlDevice = m_connectedInlet as IPressureControlDevice;
				if (tempIPressureControlDevice.PressNom != null)
				{
					// The column's pressure setpoint is checked against the source's own pressure
					// setpoint, with the main device given as the last argument.
					Preflighting.CheckDependentRange(m_DdkDevicePointer, pgmContext, m_PressNom.DoubleProperty, tempIPressureControlDevice.PressNom.DoubleProperty, m_DeviceManager.MainDevice.DdkDevicePointer);
				}
			}
		}

		internal bool IsColumnDefinded()
		{
			// Null counts as 0.0, so a diameter of 0.25 with an unset length gives false; both
			// values must be nonzero.
			return m_Diameter.DoubleProperty.Value.GetValueOrDefault() != 0.0 && m_Length.DoubleProperty.Value.GetValueOrDefault() != 0.0;
		}

		#endregion
	}

}
