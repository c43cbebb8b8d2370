namespace ModuleCommunication.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ModuleCommunication.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Encoding_Exception_Occurred
        {
            get { return ResourceManager.GetString("Encoding_Exception_Occurred", resourceCulture); }
        }

        internal static string eos_send_couldNotWriteAllBytes
        {
            get { return ResourceManager.GetString("eos_send_couldNotWriteAllBytes", resourceCulture); }
        }

        internal static string Exception_occurred
        {
            get { return ResourceManager.GetString("Exception_occurred", resourceCulture); }
        }

        internal static string Exception_SimulationThread
        {
            get { return ResourceManager.GetString("Exception_SimulationThread", resourceCulture); }
        }

        internal static string Failure_Communication_not_initialized
        {
            get { return ResourceManager.GetString("Failure_Communication_not_initialized", resourceCulture); }
        }

        internal static string Failure_datapackage
        {
            get { return ResourceManager.GetString("Failure_datapackage", resourceCulture); }
        }

        internal static string failure_during_connecting_to_external_device
        {
            get { return ResourceManager.GetString("failure_during_connecting_to_external_device", resourceCulture); }
        }

        internal static string failure_during_disconnecting_from_external_device
        {
            get { return ResourceManager.GetString("failure_during_disconnecting_from_external_device", resourceCulture); }
        }

        internal static string Failure_empty_message_received
        {
            get { return ResourceManager.GetString("Failure_empty_message_received", resourceCulture); }
        }

        internal static string Failure_invalid_escape_sequence
        {
            get { return ResourceManager.GetString("Failure_invalid_escape_sequence", resourceCulture); }
        }

        internal static string Failure_message_format
        {
            get { return ResourceManager.GetString("Failure_message_format", resourceCulture); }
        }

        internal static string ModuleStatusAssignmentError
        {
            get { return ResourceManager.GetString("ModuleStatusAssignmentError", resourceCulture); }
        }

        internal static string SEHException_reader_thread
        {
            get { return ResourceManager.GetString("SEHException_reader_thread", resourceCulture); }
        }

        internal static string Simulation_file_close_error
        {
            get { return ResourceManager.GetString("Simulation_file_close_error", resourceCulture); }
        }

        internal static string Simulation_file_created
        {
            get { return ResourceManager.GetString("Simulation_file_created", resourceCulture); }
        }

        internal static string Simulation_file_creation_error
        {
            get { return ResourceManager.GetString("Simulation_file_creation_error", resourceCulture); }
        }

        internal static string Simulation_file_opened
        {
            get { return ResourceManager.GetString("Simulation_file_opened", resourceCulture); }
        }

        internal static string Simulation_file_opening_error
        {
            get { return ResourceManager.GetString("Simulation_file_opening_error", resourceCulture); }
        }

        internal static string Simulation_file_write_error
        {
            get { return ResourceManager.GetString("Simulation_file_write_error", resourceCulture); }
        }

        internal static string SimulationRecordingStopped
        {
            get { return ResourceManager.GetString("SimulationRecordingStopped", resourceCulture); }
        }

        internal static string successfully_connected_to_external_device
        {
            get { return ResourceManager.GetString("successfully_connected_to_external_device", resourceCulture); }
        }

        internal static string transaction_failure_not_connected
        {
            get { return ResourceManager.GetString("transaction_failure_not_connected", resourceCulture); }
        }

        internal static string UnexpectedNullChar
        {
            get { return ResourceManager.GetString("UnexpectedNullChar", resourceCulture); }
        }

        internal static string unsolicited_unknown_error_with_list
        {
            get { return ResourceManager.GetString("unsolicited_unknown_error_with_list", resourceCulture); }
        }

        internal static string unsolicited_unknown_error_without_list
        {
            get { return ResourceManager.GetString("unsolicited_unknown_error_without_list", resourceCulture); }
        }
    }
}
