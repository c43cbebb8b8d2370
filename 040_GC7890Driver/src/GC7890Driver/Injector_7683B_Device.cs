/*
 * Runs the shared injector symbol creation, then attaches resource help text to the device
 * pointer, turning any failure into a false return.
 */
using System;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;

namespace GC7890Driver
{
    internal class Injector_7683B_Device : InjectorDevice
    {
        public Injector_7683B_Device(IDDK ddk, InjectorConfig InjectorCfg, DeviceManager DeviceMgr) : base(ddk, InjectorCfg, DeviceMgr)
        {

        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // If base symbol creation fails, the method returns false and never assigns help text.
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                m_DdkDevicePointer.HelpText = Properties.InjectorResources.HID_INJECTOR7632B;              
            }
            catch (Exception e)
            {
                // Any exception from the assignment is written to trace output and reported as
                // false instead of being rethrown.
                Trace.WriteLine(e.Message);
                return false;
            }

            return true;
        }
    }
}
