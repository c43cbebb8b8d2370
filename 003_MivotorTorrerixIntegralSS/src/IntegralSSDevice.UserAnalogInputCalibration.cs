/*
 * Declares the state of an analog-input calibration helper nested in the device class. It holds
 * two calibration commands and a set-voltage property. Slope and offset each get current, previous
 * and factory value/date property pairs. The constructor stores only the driver reference.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {

        internal partial class UserAnalogInputCalibration
        {
            #region Private variables

            private IDDK m_DDK;
            private IDevice m_Device;
            private readonly Driver m_Driver;
            private int m_AnaID;

            private ICommand m_CmdAnalogInputSlopeCal;
            private ICommand m_CmdAnalogInputOffsetCal;

            private IDoubleProperty m_SetVoltageProperty;

            /// <summary>
            /// Slope and offset are each kept as three value/date pairs: current, previous and
            /// factory, one double property and one string property per pair.
            /// </summary>
            private IDoubleProperty m_SlopeCurValue;
            private IStringProperty m_SlopeCurDate;
            private IDoubleProperty m_SlopePrevValue;
            private IStringProperty m_SlopePrevDate;
            private IDoubleProperty m_SlopeFacValue;
            private IStringProperty m_SlopeFacDate;

            private IDoubleProperty m_OffsetCurValue;
            private IStringProperty m_OffsetCurDate;
            private IDoubleProperty m_OffsetPrevValue;
            private IStringProperty m_OffsetPrevDate;
            private IDoubleProperty m_OffsetFacValue;
            private IStringProperty m_OffsetFacDate;
            #endregion



            #region Constructors
            /// <summary>
            /// Only m_Driver is assigned here, and it is readonly, so the driver cannot be swapped
            /// after construction.
            /// </summary>
            public UserAnalogInputCalibration(Driver driver)
            {
                m_Driver = driver;
            }

            #endregion


        }
    }
}
