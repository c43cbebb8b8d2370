/*
 * Holds the state of the vial cooler calibration: the DDK handle, its device, the slope
 * calibration command, four input properties, and twelve slope and offset value and date
 * properties. The constructor only stores the driver, and every other field here starts null.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.DDK.Symbols;
    using Mivotor.Torrerix.IntegralSS.Properties;





    internal partial class IntegralSSDevice
    {
        internal partial class VialCoolerCalibration
        {
            IDDK m_DDK;
            IDevice m_Device;

            readonly Driver m_Driver;

            ICommand m_CmdVialCoolerSlopeCal;

            IDoubleProperty m_SetPoint1Property;
            IDoubleProperty m_SetTemperature1Property;
            IDoubleProperty m_SetPoint2Property;
            IDoubleProperty m_SetTemperature2Property;


            /// <summary>
            /// Cur, Prev and Fac each get a value and a date for both offset and slope. These four
            /// lines group the fields by type, not by meaning.
            /// </summary>
            IDoubleProperty m_VialCoolerOffsetCurValue, m_VialCoolerSlopeCurValue, m_VialCoolerOffsetPrevValue;
            IStringProperty m_VialCoolerOffsetCurDate, m_VialCoolerOffsetPrevDate, m_VialCoolerOffsetFacDate;
            IDoubleProperty m_VialCoolerSlopePrevValue, m_VialCoolerOffsetFacValue, m_VialCoolerSlopeFacValue;
            IStringProperty m_VialCoolerSlopeCurDate, m_VialCoolerSlopePrevDate, m_VialCoolerSlopeFacDate;
            

            /// <summary>
            /// The driver is kept in the readonly field that the Driver member defined in another
            /// part of this class returns.
            /// </summary>
            public VialCoolerCalibration(Driver driver)
            {
                m_Driver = driver;
            }
        }
    }
}
