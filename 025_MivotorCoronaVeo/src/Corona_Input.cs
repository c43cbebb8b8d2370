/*
 * Registers an input device under the driver's main device and gives it a State property with two
 * named values, Off (0) and On (1). Create must run before Device is read.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;

namespace Mivotor.CoronaVeo
{
    internal class Corona_Input
    {
        public Corona_Input(Driver driver)
        {
            m_driver = driver;
        } // Corona_Input

        public void Create(IDDK ddk, string deviceName)
        {
            m_dev = ddk.CreateDevice(deviceName, Resources.hidInput);
            m_dev.SetOwner(Driver.Main.Device);

            ITypeInt type_State = ddk.CreateInt(0, 1);
            type_State.AddNamedValue("Off", 0);
            type_State.AddNamedValue("On", 1);
            // Device returns m_dev, so this relies on the assignment at the top of Create.
            Device.CreateProperty("State", Resources.hidStateI, type_State);
        } // Create

        internal IDevice Device { get { return m_dev; } }
        internal Driver Driver { get { return m_driver; } }

        private IDevice m_dev;
        private readonly Driver m_driver;
    } // Corona_Input
}
