/*
 * Gives the general injector the injector help text on top of the base injector symbols. The base
 * class builds its symbols first, and any exception while setting the text is traced and reported
 * as false.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using GC7890Driver.Properties;
using System.Diagnostics;

namespace GC7890Driver
{
    internal class Injector_General_Device : InjectorDevice
    {
        public Injector_General_Device(IDDK ddk, GC7890ConfigHelper.InjectorConfig InjectorCfg, DeviceManager DeviceMgr)
            : base(ddk, InjectorCfg, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            #region Create Body of Symbols
            // A false result from the base stops here, so the help text is never set on a
            // half-built device.
            if (!base.CreateCmSymbols(ParentDevice))
                return false;
            #endregion

            #region Customize Body of Symbols
            try
            {
                m_DdkDevicePointer.HelpText = InjectorResources.HID_INJECTOR;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            #endregion

            return true;
        }
    }
}
