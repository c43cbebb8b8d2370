/*
 * Handles an inlet of unrecognised type. After the base symbols are built, it posts a warning
 * audit message and sets the type symbol to 0; it returns false if the base step or either call
 * fails.
 */
using System;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;

namespace GC7890Driver
{
    internal class Inlet_General_Device : InletDevice
    {
        #region Constructors

        public Inlet_General_Device(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
        {
        }

        #endregion

        #region Methods

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }

            try
            {
                String auditMsg = Properties.InletResources.ERR_UNKNOWN_INLET;

                // Posted on every successful pass through this method, so each creation of this
                // inlet's symbols records the warning.
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, auditMsg);
                m_TypeID.InitialUpdate(0);
            }

            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        #endregion
    }
}
