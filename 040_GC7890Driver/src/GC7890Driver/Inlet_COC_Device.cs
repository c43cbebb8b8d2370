/*
 * Adds a mode symbol to the inlet symbols built by the InletDevice base, choosing between a ramped
 * temperature and tracking the oven, and uses that mode during preflight. CreateCmSymbols must run
 * before the ready check, which reads m_Mode alongside the nominal temperature. The semantic check
 * applies ramp constraints to the nominal temperature.
 */
namespace GC7890Driver
{
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using GC7890ConfigHelper;
    using GC7890Driver.Properties;
    using System;

    internal class Inlet_COC_Device : InletDevice
    {
        private CmBoolSymbol m_Mode;

        public Inlet_COC_Device(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr) : base(ddk, InletCfg, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            bool created = base.CreateCmSymbols(ParentDevice);
            try
            {
                if (created)
                {
                    this.CreateMode();
                    // Runs only after the base reports success and the mode symbol exists; the
                    // type identifier gets 2 here, where the SS inlet uses 3.
                    base.m_TypeID.InitialUpdate(2);
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                created = false;
            }
            return created;
        }

        private void CreateMode()
        {
            this.m_Mode = new CmBoolSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "Mode", InletResources.HID_COC_MODE, typeof(COC_Temperature_Mode));
            this.m_Mode.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.COCTrackOven", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.COCTrackOven");
            this.m_Mode.CustomizeSymbol(true);
            // 1 is the ordinal of TrackOven in the enum below, so a new symbol starts in
            // oven-tracking mode.
            this.m_Mode.InitialUpdate(1);
        }

        protected override int NumberOfSupportedTemperatureRamps()
        {
            return 3;
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            // new int[1] holds a single 0, so mode 0 (RampedTemperature) is the only mode passed
            // for the nominal temperature.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_TempNom.DoubleProperty, this.m_Mode.IntProperty, new int[1]);
        }

        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            Preflighting.RampConstraints(this.m_DdkDevicePointer, pgmContext, this.m_TempNom);
        }

        private enum COC_Temperature_Mode
        {
            RampedTemperature,
            TrackOven
        }
    }
}
