namespace Mivotor.DAD3000
{
    /// <summary>The values of the AcqState property (0 and 1 only).</summary>
    internal enum AcquisitionStates
    {
        Stopped = 0,
        Running = 1
    }

    /// <summary>The AcqState property's values under the names the diagnostics use.</summary>
    internal enum AcqState
    {
        AcqStateStopped = AcquisitionStates.Stopped,
        AcqStateAcquiring = AcquisitionStates.Running
    }

    /// <summary>The values of an SEB temperature calibration's progress property (its named values).</summary>
    internal enum CMD_CalibrationApplyState
    {
        None = 0,
        FirstValueBuffered = 1,
        SecondValueBuffered = 2,
        ThirdValueBuffered = 3,
        OK = 4,
        Failure = 5,
        Error = Failure
    }

    /// <summary>The filter of the 3D field's data (its FilterType values): the IIR stages applied.</summary>
    internal enum UvFilterType
    {
        kFilterOff = 0,
        kFilterLowpass = 1,
        kFilterBessel = 2,
        /// <summary>The cascaded 4th-order Bessel: two 2nd-order stages in series.</summary>
        kFilterBC_x2 = 3
    }

    /// <summary>The diagnostic mode the driver tests for "no test running".</summary>
    internal static class DAD3000_DiagnosticMode
    {
        internal const DAD3000_Diagnostics.DiagnosticModes kDiagnosticModeOff = DAD3000_Diagnostics.DiagnosticModes.NoTest;
    }

    /// <summary>The detector's ADC sample rates, the index of its ADCMode.</summary>
    internal enum ADCMode
    {
        ADCMODE_1000Hz = 0,
        ADCMODE_2000Hz = 1
    }

    /// <summary>An on/off property's values.</summary>
    internal enum Switch
    {
        Off = 0,
        On = 1
    }

    /// <summary>Error codes of the detector's answers ("=!class,severity,code,...") the driver tests.</summary>
    internal enum ErrorCodes
    {
        /// <summary>A service memory (Info.*) that cannot be written: the part was replaced.</summary>
        Service_MemoryWriteProtected = 2000
    }

    /// <summary>Where a message goes besides the audit trail (none: the flags keep the message's level).</summary>
    internal enum AuditOutputDevices
    {
        ApplicationEventLog = 0
    }

    /// <summary>The audit levels of instrument messages, as flags the driver combines.</summary>
    internal enum AuditFlags
    {
        InstrumentDebug = 0,
        InstrumentWarnings = (int)Mivotor.Torrerix.Symbols.AuditLevel.Warning
    }
}
