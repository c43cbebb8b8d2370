namespace Mivotor.DAD3000
{
    public sealed partial class Driver
    {
        /// <summary>The fields of the detector's 3DField answer, in their order: "min,max,ref,refbw,bunch".</summary>
        internal enum ThreeDSetting
        {
            MinWvl,
            MaxWvl,
            Reference,
            ReferenceBW,
            BunhcWidth,
            Count
        }

        /// <summary>The coefficients of the detector's wavelength calibration answer, in their order.</summary>
        internal enum CalibrationParameter
        {
            Param0,
            Param1,
            Param2
        }

        /// <summary>The coefficients of the alternate factory calibration answer, in their order.</summary>
        internal enum AlternateFactoryCalibrationParameter
        {
            Param0,
            Param1,
            Param2
        }

        /// <summary>The values of a channel's AcquisitionState property the driver sets and tests.</summary>
        internal enum AcquisitionState
        {
            Idle = Mivotor.Torrerix.Symbols.AcquisitionState.Idle,
            Analyzing = Mivotor.Torrerix.Symbols.AcquisitionState.Running,
            // inside Driver this enum stands for the DDK's one: its names as well
            kAcquisitionStopped = Mivotor.Torrerix.Symbols.AcquisitionState.Idle,
            kAcquisitionFinishing = Mivotor.Torrerix.Symbols.AcquisitionState.Finishing
        }

        /// <summary>The named values of the channels' FilterType property.</summary>
        internal enum FilterType
        {
            UserDefined = -1,
            Off = 0,
            Lowpass = 1,
            Second_Order_Bessel = 2,
            Fourth_Order_Bessel_Cascade = 3
        }
    }
}
