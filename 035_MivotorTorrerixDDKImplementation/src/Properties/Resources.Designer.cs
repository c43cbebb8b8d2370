namespace Mivotor.Torrerix.DDK.Implementation.Properties {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources {
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.Implementation.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Acquisition finishing -&gt; Idle.
		/// </summary>
		internal static string AcquisitionFinishingIdle {
			get {
				return ResourceManager.GetString("AcquisitionFinishingIdle", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Acquisition not Running -&gt; Running.
		/// </summary>
		internal static string AcquisitionStartedRunning {
			get {
				return ResourceManager.GetString("AcquisitionStartedRunning", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ACTUALVALUE.
		/// </summary>
		internal static string ActualValue {
			get {
				return ResourceManager.GetString("ActualValue", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Key value is already present.
		/// </summary>
		internal static string AddNamedValueKeyNotUniqueErr {
			get {
				return ResourceManager.GetString("AddNamedValueKeyNotUniqueErr", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Value not set.
		/// </summary>
		internal static string Argument_Empty_Error {
			get {
				return ResourceManager.GetString("Argument_Empty_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The AssemblyCompanyAttribute of the .NET assembly is missing. Please review your source code.
		/// </summary>
		internal static string AssemblyCompanyAttributeMissing {
			get {
				return ResourceManager.GetString("AssemblyCompanyAttributeMissing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The AssemblyVersionAttribute of the .NET assembly is missing. Please review your source code.
		/// </summary>
		internal static string AssemblyVersionAttributeMissing {
			get {
				return ResourceManager.GetString("AssemblyVersionAttributeMissing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Audit Fifo failed. Driver Function was NOT called..
		/// </summary>
		internal static string AuditFifoCreationFailed {
			get {
				return ResourceManager.GetString("AuditFifoCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Critical Audit Fifo OVERFLOW End.
		/// </summary>
		internal static string AuditFifoOverflowEnd {
			get {
				return ResourceManager.GetString("AuditFifoOverflowEnd", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This Beta Version of {1} expired on {0}. Please contact {2}.
		/// </summary>
		internal static string Beta_Version_Expired_Error {
			get {
				return ResourceManager.GetString("Beta_Version_Expired_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The message {0} could not be broadcasted. Return code: {1}.
		/// </summary>
		internal static string Broadcast_Error {
			get {
				return ResourceManager.GetString("Broadcast_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The parameter &apos;channel&apos; has a value of {0}. It must lie in the range 1 .. {1}..
		/// </summary>
		internal static string ChannelArgumentError {
			get {
				return ResourceManager.GetString("ChannelArgumentError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Control timer blocked (Jamming) in state {0}.
		/// </summary>
		internal static string CmDriverTimerIsBlocked {
			get {
				return ResourceManager.GetString("CmDriverTimerIsBlocked", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Control timer is delayed (lack of memory?) in state of {0}.
		/// </summary>
		internal static string CmDriverTimerIsLate {
			get {
				return ResourceManager.GetString("CmDriverTimerIsLate", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Command Fifo failed..
		/// </summary>
		internal static string CommandFifoCreationFailed {
			get {
				return ResourceManager.GetString("CommandFifoCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error when trying to reply to the command &apos;{0}&apos; placed in the command fifo of module &apos;{1}&apos;. Please consult the trace file for more detailed information..
		/// </summary>
		internal static string CommandFifoReplyError {
			get {
				return ResourceManager.GetString("CommandFifoReplyError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CONNECTED.
		/// </summary>
		internal static string Connected {
			get {
				return ResourceManager.GetString("Connected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CONNECTING.
		/// </summary>
		internal static string Connecting {
			get {
				return ResourceManager.GetString("Connecting", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Create Inject Handler thread failed.
		/// </summary>
		internal static string CreateInjectHandlerError {
			get {
				return ResourceManager.GetString("CreateInjectHandlerError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Samples Collection finished..
		/// </summary>
		internal static string DataFinished_Error {
			get {
				return ResourceManager.GetString("DataFinished_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Host Event failed..
		/// </summary>
		internal static string DdkHostEventCreationFailed {
			get {
				return ResourceManager.GetString("DdkHostEventCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The module {0} is not connected to the SCL system. Request ignored..
		/// </summary>
		internal static string Device_Not_Connected_Error {
			get {
				return ResourceManager.GetString("Device_Not_Connected_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There is already an instrument channel named &apos;{0}&apos; in the symbol table..
		/// </summary>
		internal static string DeviceChannelNameExists_F {
			get {
				return ResourceManager.GetString("DeviceChannelNameExists_F", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The device &apos;{0}&apos; could not be connected. Connection Error {1}..
		/// </summary>
		internal static string DeviceCouldNotBeConnected {
			get {
				return ResourceManager.GetString("DeviceCouldNotBeConnected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Disconnecting the driver failed.
		/// </summary>
		internal static string DeviceFailedToDisconnect {
			get {
				return ResourceManager.GetString("DeviceFailedToDisconnect", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The CM device that corresponds to driver {0} has disconnected..
		/// </summary>
		internal static string DeviceHasDisconnected {
			get {
				return ResourceManager.GetString("DeviceHasDisconnected", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Please use the signature OnDiagnosticsStart(DiagnosticsElementArgs arg) if you do not need the additional string Name..
		/// </summary>
		internal static string Diagnostic_Start_Without_Name_Error {
			get {
				return ResourceManager.GetString("Diagnostic_Start_Without_Name_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The connection to a device cannot be cut during acquisition..
		/// </summary>
		internal static string Disconnect_While_Acq_Error {
			get {
				return ResourceManager.GetString("Disconnect_While_Acq_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver:  Connecting instrument failed. Error {0}.
		/// </summary>
		internal static string Driver_Connect_Error {
			get {
				return ResourceManager.GetString("Driver_Connect_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument firmware: error @{0}, Message &apos;{1}&apos;..
		/// </summary>
		internal static string Driver_Control_Error {
			get {
				return ResourceManager.GetString("Driver_Control_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The driver could not be exited with return code {0}.
		/// </summary>
		internal static string Driver_Exit_Error {
			get {
				return ResourceManager.GetString("Driver_Exit_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver:  Get Configuration failed. Error {0}.
		/// </summary>
		internal static string Driver_Get_Configuration_Error {
			get {
				return ResourceManager.GetString("Driver_Get_Configuration_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The driver could not be initialized.
		/// </summary>
		internal static string Driver_Init_Error {
			get {
				return ResourceManager.GetString("Driver_Init_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The driver could not be loaded. Return code: {0}.
		/// </summary>
		internal static string Driver_Load_Error {
			get {
				return ResourceManager.GetString("Driver_Load_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver:  Set Configuration failed. Error {0}.
		/// </summary>
		internal static string Driver_Set_Configuration_Error {
			get {
				return ResourceManager.GetString("Driver_Set_Configuration_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver Version {0}, built on {1}.
		/// </summary>
		internal static string Driver_Version {
			get {
				return ResourceManager.GetString("Driver_Version", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to DRIVERMANUFACTURER.
		/// </summary>
		internal static string DriverManufacturer {
			get {
				return ResourceManager.GetString("DriverManufacturer", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to DRIVERVERSION.
		/// </summary>
		internal static string DriverVersion {
			get {
				return ResourceManager.GetString("DriverVersion", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to EQUATEIDENTIFIER.
		/// </summary>
		internal static string EquateIdentifier {
			get {
				return ResourceManager.GetString("EquateIdentifier", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: {0} FIFO Elements could not be processed and are lost..
		/// </summary>
		internal static string ErrorLossDataEx {
			get {
				return ResourceManager.GetString("ErrorLossDataEx", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error when trying to call the &apos;{0}&apos; event handler of module &apos;{1}&apos;. Please consult the trace file for more detailed information..
		/// </summary>
		internal static string EventHandler_Error {
			get {
				return ResourceManager.GetString("EventHandler_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not execute command {0}.
		/// </summary>
		internal static string ExecCommand_Error {
			get {
				return ResourceManager.GetString("ExecCommand_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to More than 4 eluent components cannot not be specified..
		/// </summary>
		internal static string FlowHandlerEluentComponentsExceeded {
			get {
				return ResourceManager.GetString("FlowHandlerEluentComponentsExceeded", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The maximum length of the specified equate can not exceeds 10 characters..
		/// </summary>
		internal static string FlowHandlerEquateStringLengthExceeded {
			get {
				return ResourceManager.GetString("FlowHandlerEquateStringLengthExceeded", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Pump has no defined flow.
		/// </summary>
		internal static string FlowThruPump {
			get {
				return ResourceManager.GetString("FlowThruPump", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The process triggered {0} garbage collections since start of driver and {1} collections that are being forced on this process so far.
		/// </summary>
		internal static string GcCollectionCount {
			get {
				return ResourceManager.GetString("GcCollectionCount", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Dual temperature zone for GC. An optional second heating element gives enough heat to the 
		///top of the GC compartment to allow for a shorter cool down time and a longer life 
		///of the detector..
		/// </summary>
		internal static string GCDualTBDescription {
			get {
				return ResourceManager.GetString("GCDualTBDescription", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error when trying to handle an event delegate.  Please consult the trace file for more detailed information..
		/// </summary>
		internal static string Handled_By_Framework_Error {
			get {
				return ResourceManager.GetString("Handled_By_Framework_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to BANDWIDTH of the reference beam normally not needed if HID_DEV_3D_OPTIMIZED_FOR_SIGNAL_TO_NOISE is enabled.
		/// </summary>
		internal static string HID_DEV_3D_REFBANDWIDTH {
			get {
				return ResourceManager.GetString("HID_DEV_3D_REFBANDWIDTH", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  REFERENCE-WAVELENGTH value; normally not needed if HID_DEV_3D_OPTIMIZED_FOR_SIGNAL_TO_NOISE is enabled.
		/// </summary>
		internal static string HID_DEV_3D_REFWAVELENGTH {
			get {
				return ResourceManager.GetString("HID_DEV_3D_REFWAVELENGTH", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;IGenericPort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string IGenericPortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("IGenericPortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;IInputPort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string IInputPortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("IInputPortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Host Event failed..
		/// </summary>
		internal static string InjectResponseEventCreationFailed {
			get {
				return ResourceManager.GetString("InjectResponseEventCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The Parent instrument does not contain the same children..
		/// </summary>
		internal static string InstrumentsDontMatch {
			get {
				return ResourceManager.GetString("InstrumentsDontMatch", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Internal FIFO Buffer Blocked (Jamming)..
		/// </summary>
		internal static string InternalBufferBlocked {
			get {
				return ResourceManager.GetString("InternalBufferBlocked", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Internal FIFO Overflow (Back Pressure).
		/// </summary>
		internal static string InternalBufferOverload {
			get {
				return ResourceManager.GetString("InternalBufferOverload", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Is the contents of the ..\ACM, ..\Devices, ..\Modules, ..\Systems and ..\Programs subdirectories additive over the ..\Addins directory? A module requested a symbol which could not be found regardless of that the directory ..\Addins cannot be written to. Please start SCL Explorer which can sometimes correct the problem. If the error message keeps on showing, please contact your support representative..
		/// </summary>
		internal static string InvalidInstrumentMap {
			get {
				return ResourceManager.GetString("InvalidInstrumentMap", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;IPumpFlowPort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string IPumpFlowPortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("IPumpFlowPortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;IPumpStrokePort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string IPumpStrokePortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("IPumpStrokePortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to In order to use &apos;IRectTubeCollection&apos; the module XML needs to include the element &apos;IRectTubeCollection&apos; below to the element &apos;data-port/output-ports&apos;..
		/// </summary>
		internal static string IRectTubeCollectionNodeMissing {
			get {
				return ResourceManager.GetString("IRectTubeCollectionNodeMissing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;IRelayPort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string IRelayPortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("IRelayPortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution of Command &apos;ISamplerPurgePort.ExecuteCall&apos; has timed out..
		/// </summary>
		internal static string ISamplerPurgePortExecuteCallTimedOut {
			get {
				return ResourceManager.GetString("ISamplerPurgePortExecuteCallTimedOut", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to In order to use &apos;ITubeCollection&apos;, &apos;ITubeCollectionEventsEx&apos; and &apos;ITubeCollectionExecis&apos; the module XML needs to include the element &apos;ITubeCollection&apos; below to the element &apos;data-port/output-ports&apos;..
		/// </summary>
		internal static string ITubeCollectionNodeMissing {
			get {
				return ResourceManager.GetString("ITubeCollectionNodeMissing", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Internal Latch Error.
		/// </summary>
		internal static string Latch_Error {
			get {
				return ResourceManager.GetString("Latch_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to LinearityCalculator already exists..
		/// </summary>
		internal static string LinearityCalculatorExists {
			get {
				return ResourceManager.GetString("LinearityCalculatorExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to {0}: may not be null.
		/// </summary>
		internal static string MayNotBeNull {
			get {
				return ResourceManager.GetString("MayNotBeNull", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Mivotor.
		/// </summary>
		internal static string ModuleManufacturer {
			get {
				return ResourceManager.GetString("ModuleManufacturer", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to (Percent for EndTime and Shot Volume).
		/// </summary>
		internal static string MSG_FLOW_END_SUM_EXCEEDS_100 {
			get {
				return ResourceManager.GetString("MSG_FLOW_END_SUM_EXCEEDS_100", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to sum of A, B, C and D at start time of method should be 100!&lt;P&gt;An operation using a specified quantity that depends on the flow of liquids, eluents or shot volume requires that the sum of the specified eluent components is one hundred percent..
		/// </summary>
		internal static string MSG_FLOW_START_SUM_EXCEEDS_100 {
			get {
				return ResourceManager.GetString("MSG_FLOW_START_SUM_EXCEEDS_100", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sum of A, B, C and D should be 100%!.
		/// </summary>
		internal static string MSG_FLOW_SUM_EXCEEDS_100 {
			get {
				return ResourceManager.GetString("MSG_FLOW_SUM_EXCEEDS_100", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Symbol &apos;{0}&apos; not accessible..
		/// </summary>
		internal static string No_Server_Implementation {
			get {
				return ResourceManager.GetString("No_Server_Implementation", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There are modules which cannot connect to the SCL system..
		/// </summary>
		internal static string NoConnectionError {
			get {
				return ResourceManager.GetString("NoConnectionError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No instrument specified from which data should be received.
		/// </summary>
		internal static string NoInstrumentSpecified {
			get {
				return ResourceManager.GetString("NoInstrumentSpecified", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to NoiseDriftCalculator already exists..
		/// </summary>
		internal static string NoiseDriftCalculatorExists {
			get {
				return ResourceManager.GetString("NoiseDriftCalculatorExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to NOMINALVALUE.
		/// </summary>
		internal static string NominalValue {
			get {
				return ResourceManager.GetString("NominalValue", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Not existing for struct instruments.
		/// </summary>
		internal static string NotExistingForStructs {
			get {
				return ResourceManager.GetString("NotExistingForStructs", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver Not Yet Initialized.
		/// </summary>
		internal static string NotYetInitialized {
			get {
				return ResourceManager.GetString("NotYetInitialized", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Entries in Audit Message queue: {0}.
		/// </summary>
		internal static string NumberAuditQueueEntries {
			get {
				return ResourceManager.GetString("NumberAuditQueueEntries", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Entries in command queue: {0}.
		/// </summary>
		internal static string NumberCommandQueueEntries {
			get {
				return ResourceManager.GetString("NumberCommandQueueEntries", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Number of entries in Get Config queue: {0}.
		/// </summary>
		internal static string NumberGetConfigQueueEntries {
			get {
				return ResourceManager.GetString("NumberGetConfigQueueEntries", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  Entries in Port vector queue: {0}.
		/// </summary>
		internal static string NumberPortQueueEntries {
			get {
				return ResourceManager.GetString("NumberPortQueueEntries", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Entries in reply queue: {0}.
		/// </summary>
		internal static string NumberReplyQueueEntries {
			get {
				return ResourceManager.GetString("NumberReplyQueueEntries", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Only one callback function allowed..
		/// </summary>
		internal static string OnlyOneCallbackFunctionAllowed {
			get {
				return ResourceManager.GetString("OnlyOneCallbackFunctionAllowed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Only one instrument specified from which data should be received.
		/// </summary>
		internal static string OnlySingleInstrument {
			get {
				return ResourceManager.GetString("OnlySingleInstrument", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Loop in map list of module {0}.
		/// </summary>
		internal static string OwnerChainLoopFound {
			get {
				return ResourceManager.GetString("OwnerChainLoopFound", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Quantities PARTIALFLOW{X}START and PARTIALFLOW{X}END must be compliant to (0 &lt;= 100%)..
		/// </summary>
		internal static string PartialFlowInPercent {
			get {
				return ResourceManager.GetString("PartialFlowInPercent", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error when trying to call a &apos;RequestPFState&apos; event handler of module &apos;{0}&apos; for event item &apos;{1}&apos;. Please consult the trace file for more detailed information..
		/// </summary>
		internal static string PfEventHandler_Error {
			get {
				return ResourceManager.GetString("PfEventHandler_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Please contact {0}..
		/// </summary>
		internal static string Please_Contact {
			get {
				return ResourceManager.GetString("Please_Contact", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to  The polygon of the tray has more than one point with the same coordinates, and the dispenser might get stuck. Check the XML definition of the tray.
		/// </summary>
		internal static string PolygonEqualPoints {
			get {
				return ResourceManager.GetString("PolygonEqualPoints", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of PORT Fifo failed..
		/// </summary>
		internal static string PortFifoCreationFailed {
			get {
				return ResourceManager.GetString("PortFifoCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Symbol &apos;{0}&apos; is not supported by the driver {1}..
		/// </summary>
		internal static string PortNotAvailableInDriver {
			get {
				return ResourceManager.GetString("PortNotAvailableInDriver", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: PreFlightCheck may not alter the state (Warm Up).
		/// </summary>
		internal static string Preflight_Error {
			get {
				return ResourceManager.GetString("Preflight_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Preflight Fifo failed..
		/// </summary>
		internal static string PreflightFifoCreationFailed {
			get {
				return ResourceManager.GetString("PreflightFifoCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Average property latency.
		/// </summary>
		internal static string PropertyAssignmentAverageLatency {
			get {
				return ResourceManager.GetString("PropertyAssignmentAverageLatency", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Time delta between property allocation and release.
		/// </summary>
		internal static string PropertyAssignmentLatency {
			get {
				return ResourceManager.GetString("PropertyAssignmentLatency", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to <code>ToolType.{0}</code> already defined at toolType {1}..
		/// </summary>
		internal static string PropertyNameAlreadyExists {
			get {
				return ResourceManager.GetString("PropertyNameAlreadyExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Process ID.
		/// </summary>
		internal static string PropertyProcessID {
			get {
				return ResourceManager.GetString("PropertyProcessID", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The requested Property {0} can assigned to EACM streams outlet and ADC signals only..
		/// </summary>
		internal static string PropertyToChannelError {
			get {
				return ResourceManager.GetString("PropertyToChannelError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The requested Property {0} cannot be assigned to any of the requested EACM streams..
		/// </summary>
		internal static string PropertyToChannelExcludedError {
			get {
				return ResourceManager.GetString("PropertyToChannelExcludedError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Average latency time to update property.
		/// </summary>
		internal static string PropertyUpdateAverageLatency {
			get {
				return ResourceManager.GetString("PropertyUpdateAverageLatency", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Time elapsed between internal property update and the first update.
		/// </summary>
		internal static string PropertyUpdateLatency {
			get {
				return ResourceManager.GetString("PropertyUpdateLatency", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to PumpRippleCalculator already exists..
		/// </summary>
		internal static string PumpRippleCalculatorExists {
			get {
				return ResourceManager.GetString("PumpRippleCalculatorExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Provided Tray Description is empty.
		/// </summary>
		internal static string RackLayoutDescriptionEmpty {
			get {
				return ResourceManager.GetString("RackLayoutDescriptionEmpty", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Provided Tray Description can&apos;t have the size {0}. Minimum is 32 caracters..
		/// </summary>
		internal static string RackLayoutDescriptionSize {
			get {
				return ResourceManager.GetString("RackLayoutDescriptionSize", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to One or more instrument channel(s) are not compliant with your license..
		/// </summary>
		internal static string Register_License_Not_Supported {
			get {
				return ResourceManager.GetString("Register_License_Not_Supported", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not write value {1} to {0} in the registry..
		/// </summary>
		internal static string RegistryDwordError {
			get {
				return ResourceManager.GetString("RegistryDwordError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Could not write value {1} to {0} in the registry..
		/// </summary>
		internal static string RegistryStringError {
			get {
				return ResourceManager.GetString("RegistryStringError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Creation of Reply Fifo failed..
		/// </summary>
		internal static string ReplyFifoCreationFailed {
			get {
				return ResourceManager.GetString("ReplyFifoCreationFailed", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Internal REPLY FIFO Overflow (Back Pressure) x{0}..
		/// </summary>
		internal static string ReplyFifoOverflow {
			get {
				return ResourceManager.GetString("ReplyFifoOverflow", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Critical REPLY Fifo OVERFLOW End..
		/// </summary>
		internal static string ReplyFifoOverflowEnd {
			get {
				return ResourceManager.GetString("ReplyFifoOverflowEnd", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Command {0} is reserved for standard ...Ex commands..
		/// </summary>
		internal static string Reserved_For_Standard_Command_Error {
			get {
				return ResourceManager.GetString("Reserved_For_Standard_Command_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Property {0} is reserved for standard ...Ex properties..
		/// </summary>
		internal static string Reserved_For_Standard_Property_Error {
			get {
				return ResourceManager.GetString("Reserved_For_Standard_Property_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to In module &apos;{0}&apos;: Run Context must be &lt;RunContextTransferPreflightToRun&gt;..
		/// </summary>
		internal static string RunContextMustBeOnTransferPreflightToRun {
			get {
				return ResourceManager.GetString("RunContextMustBeOnTransferPreflightToRun", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to In module &apos;{0}&apos;: Run Context must be &lt;RunContextPreExecCheck&gt;..
		/// </summary>
		internal static string RunContextMustBePreExecCheck {
			get {
				return ResourceManager.GetString("RunContextMustBePreExecCheck", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to In module &apos;{0}&apos;: Run Context must be &lt;RunContextSample&gt;..
		/// </summary>
		internal static string RunContextMustBeSample {
			get {
				return ResourceManager.GetString("RunContextMustBeSample", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Creation of event SaveTuneResult failed..
		/// </summary>
		internal static string SaveTuneReport_Error {
			get {
				return ResourceManager.GetString("SaveTuneReport_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Opening named pipe for SaveTuneResult failed..
		/// </summary>
		internal static string SaveTuneReportPipe_Error {
			get {
				return ResourceManager.GetString("SaveTuneReportPipe_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Write Message to Diagnostic Data failed..
		/// </summary>
		internal static string SendDiagnosticsAddStartInformation_Error {
			get {
				return ResourceManager.GetString("SendDiagnosticsAddStartInformation_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Save Diagnostic data failed due to creation of HDR file..
		/// </summary>
		internal static string SendDiagnosticsStop_Error {
			get {
				return ResourceManager.GetString("SendDiagnosticsStop_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Server context may not be null to call this operation..
		/// </summary>
		internal static string ServerContextOperationNotAvailable {
			get {
				return ResourceManager.GetString("ServerContextOperationNotAvailable", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver:  Failed to assign value to member &apos;{0}&apos; inside STRUCTURE &apos;{1}&apos;..
		/// </summary>
		internal static string SetProperty_Error {
			get {
				return ResourceManager.GetString("SetProperty_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALFACTOR negative value.
		/// </summary>
		internal static string SignalFactorInvalid {
			get {
				return ResourceManager.GetString("SignalFactorInvalid", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALRANGENEGATIVE exceeds SIGNALRANGE in 32Bit value..
		/// </summary>
		internal static string SignalRangeNegativeExceeds32 {
			get {
				return ResourceManager.GetString("SignalRangeNegativeExceeds32", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALRANGENEGATIVE exceeds SIGNALRANGE in 64Bit value..
		/// </summary>
		internal static string SignalRangeNegativeExceeds64 {
			get {
				return ResourceManager.GetString("SignalRangeNegativeExceeds64", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALRANGEPOSITIVE exceeds SIGNALRANGE in 32Bit value..
		/// </summary>
		internal static string SignalRangePositiveExceeds32 {
			get {
				return ResourceManager.GetString("SignalRangePositiveExceeds32", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALRANGEPOSITIVE exceeds SIGNALRANGE in 64Bit value..
		/// </summary>
		internal static string SignalRangePositiveExceeds64 {
			get {
				return ResourceManager.GetString("SignalRangePositiveExceeds64", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALMINIMUM and SIGNALMAXIMUM invalid..
		/// </summary>
		internal static string SignalTypeMinimumMaximumInvalid {
			get {
				return ResourceManager.GetString("SignalTypeMinimumMaximumInvalid", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SIGNALMINIMUM or SIGNALMAXIMUM undefined..
		/// </summary>
		internal static string SignalTypeMinimumMaximumUndefined {
			get {
				return ResourceManager.GetString("SignalTypeMinimumMaximumUndefined", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriter already exists..
		/// </summary>
		internal static string SpectrumWriterExists {
			get {
				return ResourceManager.GetString("SpectrumWriterExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtended: no axis unit specified..
		/// </summary>
		internal static string SpectrumWriterExtNoAxisUnitSpecified {
			get {
				return ResourceManager.GetString("SpectrumWriterExtNoAxisUnitSpecified", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtendedException: &lt;Min&gt; and &lt;Max&gt; Getter and Setter must be used instead of Wavelength Wavenumber and Nanometer..
		/// </summary>
		internal static string SpectrumWriterExtNoMinMaxException {
			get {
				return ResourceManager.GetString("SpectrumWriterExtNoMinMaxException", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtended: no scan axis quantity specified..
		/// </summary>
		internal static string SpectrumWriterExtNoScanAxisQuantitySpecified {
			get {
				return ResourceManager.GetString("SpectrumWriterExtNoScanAxisQuantitySpecified", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtended: no scan axis unit specified..
		/// </summary>
		internal static string SpectrumWriterExtNoScanAxisUnitSpecified {
			get {
				return ResourceManager.GetString("SpectrumWriterExtNoScanAxisUnitSpecified", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtended: no signal quantity specified..
		/// </summary>
		internal static string SpectrumWriterExtNoSignalQuantitySpecified {
			get {
				return ResourceManager.GetString("SpectrumWriterExtNoSignalQuantitySpecified", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SpectrumWriterExtended: InvalidCastException: use SpectrumMaximumExtendedWavenumber or SpectrumMaximumExtendedNanometer or SpectrumMaximumExtendedWavelength..
		/// </summary>
		internal static string SpectrumWriterExtWavelengthException {
			get {
				return ResourceManager.GetString("SpectrumWriterExtWavelengthException", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Replace STRING types with {0} types!{1}Type defined in module manifest: {0}[255], required: {0}[{2}].
		/// </summary>
		internal static string String_Type_Length_Error {
			get {
				return ResourceManager.GetString("String_Type_Length_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Current sample aborted.
		/// </summary>
		internal static string StructAbortSampleError {
			get {
				return ResourceManager.GetString("StructAbortSampleError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No items in AUDITMESSAGE array.
		/// </summary>
		internal static string StructAuditMessageError {
			get {
				return ResourceManager.GetString("StructAuditMessageError", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Changed symbols may not be submitted..
		/// </summary>
		internal static string Submitted_Symbol_Change_Error {
			get {
				return ResourceManager.GetString("Submitted_Symbol_Change_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Invalid symbol name.
		/// </summary>
		internal static string Symbol_Name_Error {
			get {
				return ResourceManager.GetString("Symbol_Name_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There is already a symbol &apos;{0}&apos; in the symbol table..
		/// </summary>
		internal static string SymbolNameAlreadyExists {
			get {
				return ResourceManager.GetString("SymbolNameAlreadyExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Master device shall not be listed..
		/// </summary>
		internal static string SymbolTableExcludeMasterDevice {
			get {
				return ResourceManager.GetString("SymbolTableExcludeMasterDevice", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Synchronous execution of command &apos;{0}&apos; by module &apos;{1}&apos; on module &apos;{2}&apos; failed. Please consult the trace file for more detailed information. This is normally due to an instrument error or a wrong driver/firmware version combination..
		/// </summary>
		internal static string Sync_Error {
			get {
				return ResourceManager.GetString("Sync_Error", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Too many levels found in map information of parent module {0}.
		/// </summary>
		internal static string TooManyOwnerLevels {
			get {
				return ResourceManager.GetString("TooManyOwnerLevels", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Trace Level Configuration.
		/// </summary>
		internal static string TraceLevelConfiguration {
			get {
				return ResourceManager.GetString("TraceLevelConfiguration", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown.
		/// </summary>
		internal static string Unknown {
			get {
				return ResourceManager.GetString("Unknown", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown BatchPreflight context..
		/// </summary>
		internal static string UnknownBatchPreflightContext {
			get {
				return ResourceManager.GetString("UnknownBatchPreflightContext", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Unknown control command {0}..
		/// </summary>
		internal static string UnknownControlCommand {
			get {
				return ResourceManager.GetString("UnknownControlCommand", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Driver: Unknown FIFO Element Type {0}..
		/// </summary>
		internal static string UnknownFifoElementType {
			get {
				return ResourceManager.GetString("UnknownFifoElementType", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The value is of unknown runtime user interface context type {0}..
		/// </summary>
		internal static string UnknownRunContext {
			get {
				return ResourceManager.GetString("UnknownRunContext", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error when trying to update module &apos;{0}&apos;. Please consult the trace file for more detailed information..
		/// </summary>
		internal static string Update_Parameter_Error {
			get {
				return ResourceManager.GetString("Update_Parameter_Error", resourceCulture);
			}
		}
	}
}
