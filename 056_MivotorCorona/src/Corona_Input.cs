namespace Mivotor.Corona
{
    using table = Mivotor.Torrerix.DDK;
    using columns = Mivotor.Torrerix.Symbols;

    /// <summary>
    /// The drivers' contact closure input device management.
    /// The driver represents the individually selectable contact inputs
    /// on the rear of the device as separate Input objects.
    /// The counter is always enabled.
    /// </summary>
    internal class Corona_Input
    {
        private columns::IDevice m_dev = null;
        private readonly Driver m_driver;
        
        private columns::IIntProperty m_prop_State = null;

         /// <summary>
        /// Constructor for driver created devices
        /// </summary>
        /// <param name="driver"></param>
        public Corona_Input(Driver driver)
        {
            m_driver = driver;
        }

        /// <summary>
        /// Creation of the driver hardware device representation 
        /// </summary>
        /// <param name="ddk"></param>
        /// <param name="deviceName"></param>
        public void Create(table::IDDK ddk, string deviceName)
        {
            // device creation
            m_dev = ddk.CreateDevice(deviceName, Mivotor.Corona.Properties.Resources.hidInput);
            // The input is owned by the main device, so Driver.Main must already exist.
            m_dev.SetOwner(Driver.Main.Device);
            // integer property State of enumeration type
            columns::ITypeInt stateType = ddk.CreateInt(0, 1);
            stateType.AddNamedValue("Off", 0);
            stateType.AddNamedValue("On", 1);
            // State has no set handler, so it is read-only to the user and changes only through
            // the State setter.
            m_prop_State = m_dev.CreateProperty(
                "State", Mivotor.Corona.Properties.Resources.hidStateI, stateType);
        }

        internal columns::IDevice Device
        {
            get { return m_dev; }
        }

        internal Driver Driver
        {
            get { return m_driver; }
        }

        /// <summary>
        /// This is updated by the driver from device reports; it does nothing before Create has
        /// built the property.
        /// </summary>
        internal System.Nullable<int> State
        {
            set
            {
                if (m_prop_State != null)
                    m_prop_State.Update(value);
            }
        }
   }

}
