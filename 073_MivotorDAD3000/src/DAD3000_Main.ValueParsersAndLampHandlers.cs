using System;
using System.Globalization;
using System.Collections.Generic;
using Mivotor.Torrerix.CmHelpers;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.DAD3000.Properties;
using System.Resources;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.DAD3000
{
    #region DAD3000_Main Class
    /// <summary>
    /// This is a Chromeleon instrument Definition C#.NET example.
    /// The driver 'class' (also referred to as the engine) type.
    /// Handles command and property events on behalf of drivers
    /// of this type.
    /// </summary>
    internal partial class DAD3000_Main
    {
        #region Actions for Device Type Properties

        #region versions older than 1.7
        /// <summary>
        /// Parse holmium FL values
        /// </summary>
        internal void Parse_Wavelengths_Holmium( string response )
        {
            // The reply must hold at least seven comma-separated fields, or indexing throws.
            // Fields beyond the seventh are ignored.
            string[] parsed = response.Split( ',' );
            // "-" and "*" mark a field without a value, which clears the property to undefined.
            if (( parsed[0] == "-" ) || ( parsed[0] == "*" ))
            {
                m_prop_WavelengthPeak1Theoretical.Update( null );
            }
            else
            {
                // If HolmToNm is integral, the division is an integer division and drops the
                // remainder.
                m_prop_WavelengthPeak1Theoretical.Update( ParseInt32( parsed[0] ) / HolmToNm );
            }

            if (( parsed[1] == "-" ) || ( parsed[1] == "*" ))
            {
                m_prop_WavelengthPeak2Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak2Theoretical.Update( ParseInt32( parsed[1] ) / HolmToNm );
            }

            if (( parsed[2] == "-" ) || ( parsed[2] == "*" ))
            {
                m_prop_WavelengthPeak3Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak3Theoretical.Update( ParseInt32( parsed[2] ) / HolmToNm );
            }

            if (( parsed[3] == "-" ) || ( parsed[3] == "*" ))
            {
                m_prop_WavelengthPeak4Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak4Theoretical.Update( ParseInt32( parsed[3] ) / HolmToNm );
            }

            if (( parsed[4] == "-" ) || ( parsed[4] == "*" ))
            {
                m_prop_WavelengthPeak5Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak5Theoretical.Update( ParseInt32( parsed[4] ) / HolmToNm );
            }

            if (( parsed[5] == "-" ) || ( parsed[5] == "*" ))
            {
                m_prop_WavelengthPeak6Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak6Theoretical.Update( ParseInt32( parsed[5] ) / HolmToNm );
            }

            if (( parsed[6] == "-" ) || ( parsed[6] == "*" ))
            {
                m_prop_WavelengthPeak7Theoretical.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak7Theoretical.Update( ParseInt32( parsed[6] ) / HolmToNm );
            }
        }

        /// <summary>
        /// Parse holmium welelength quality values
        /// </summary>
        internal void Parse_Validate_Result( string response )
        {
            // The same seven-field layout as the holmium reply applies here, with the same scaling
            // by HolmToNm.
            string[] parsed = response.Split( ',' );
            if (( parsed[0] == "-" ) || ( parsed[0] == "*" ))
            {
                m_prop_WavelengthPeak1Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak1Measured.Update( ParseInt32( parsed[0] ) / HolmToNm );
            }

            if (( parsed[1] == "-" ) || ( parsed[1] == "*" ))
            {
                m_prop_WavelengthPeak2Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak2Measured.Update( ParseInt32( parsed[1] ) / HolmToNm );
            }

            if (( parsed[2] == "-" ) || ( parsed[2] == "*" ))
            {
                m_prop_WavelengthPeak3Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak3Measured.Update( ParseInt32( parsed[2] ) / HolmToNm );
            }

            if (( parsed[3] == "-" ) || ( parsed[3] == "*" ))
            {
                m_prop_WavelengthPeak4Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak4Measured.Update( ParseInt32( parsed[3] ) / HolmToNm );
            }

            if (( parsed[4] == "-" ) || ( parsed[4] == "*" ))
            {
                m_prop_WavelengthPeak5Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak5Measured.Update( ParseInt32( parsed[4] ) / HolmToNm );
            }

            if (( parsed[5] == "-" ) || ( parsed[5] == "*" ))
            {
                m_prop_WavelengthPeak6Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak6Measured.Update( ParseInt32( parsed[5] ) / HolmToNm );
            }

            if (( parsed[6] == "-" ) || ( parsed[6] == "*" ))
            {
                m_prop_WavelengthPeak7Measured.Update( null );
            }
            else
            {
                m_prop_WavelengthPeak7Measured.Update( ParseInt32( parsed[6] ) / HolmToNm );
            }
        }

        /// <summary>
        /// Parse holmium default methode
        /// </summary>
        internal void Parse_Wavelengths_HolmiumDefault( string newValue )
        {
        }

        /// <summary>
        /// Parse holmium narrow slit correction methode
        /// </summary>
        internal void Parse_Wavelengths_HolmiumWideCorrection( string newValue )
        {
        }

        /// <summary>
        /// Parse DAC offset A
        /// </summary>
        internal void Parse_DacOffsetA( string newValue )
        {
            if (( newValue == "-" ) || ( newValue == "*" ))
            {
                m_prop_DacOffsetA.Update( null );
            }
            else
            {
                m_prop_DacOffsetA.Update( ParseInt32( newValue ) );
            }
        }

        /// <summary>
        /// Parse DAC offset B
        /// </summary>
        internal void Parse_DacOffsetB( string newValue )
        {
            if (( newValue == "-" ) || ( newValue == "*" ))
            {
                m_prop_DacOffsetB.Update( null );
            }
            else
            {
                m_prop_DacOffsetB.Update( ParseInt32( newValue ) );
            }
        }

        /// <summary>
        /// Parse DAC range A
        /// </summary>
        internal void Parse_DacRangeA( string newValue )
        {
            // "*" maps to the sentinel -1 rather than null. Any code other than "0", "1" or "*"
            // throws.
            switch (newValue)
            {
                case "*":
                    {
                        m_prop_DacRangeA.Update( -1 );
                        break;
                    }
                case "0":
                    {
                        m_prop_DacRangeA.Update( 0/*10V*/ );
                        break;
                    }
                case "1":
                    {
                        m_prop_DacRangeA.Update( 1/*5V*/ );
                        break;
                    }
                default:
                    {
                        throw new FormatException();
                    }
            }
        }

        /// <summary>
        /// Parse DAC range B
        /// </summary>
        internal void Parse_DacRangeB( string newValue )
        {
            switch (newValue)
            {
                case "*":
                    {
                        m_prop_DacRangeB.Update( -1 );
                        break;
                    }
                case "0":
                    {
                        m_prop_DacRangeB.Update( 0/*10V*/ );
                        break;
                    }
                case "1":
                    {
                        m_prop_DacRangeB.Update( 1/*5V*/ );
                        break;
                    }
                default:
                    {
                        throw new FormatException();
                    }
            }
        }

        /// <summary>
        /// Parse DAC resolution A
        /// </summary>
        internal void Parse_DacResolutionA( string newValue )
        {
            // Codes 0 to 5 map to fixed resolution steps, and "*" clears the value. An unknown
            // code throws FormatException.
            switch (newValue)
            {
                case "*":
                    {
                        m_prop_DacResolutionA.Update( null );
                        break;
                    }
                case "0":
                    {
                        m_prop_DacResolutionA.Update( .01 );
                        break;
                    }
                case "1":
                    {
                        m_prop_DacResolutionA.Update( .05 );
                        break;
                    }
                case "2":
                    {
                        m_prop_DacResolutionA.Update( .1 );
                        break;
                    }
                case "3":
                    {
                        m_prop_DacResolutionA.Update( .5 );
                        break;
                    }
                case "4":
                    {
                        m_prop_DacResolutionA.Update( 1 );
                        break;
                    }
                case "5":
                    {
                        m_prop_DacResolutionA.Update( 5 );
                        break;
                    }
                default:
                    {
                        throw new FormatException();
                    }
            }
        }

        /// <summary>
        /// Parse DAC resolution B
        /// </summary>
        internal void Parse_DacResolutionB( string newValue )
        {
            switch (newValue)
            {
                case "*":
                    {
                        m_prop_DacResolutionB.Update( null );
                        break;
                    }
                case "0":
                    {
                        m_prop_DacResolutionB.Update( .01 );
                        break;
                    }
                case "1":
                    {
                        m_prop_DacResolutionB.Update( .05 );
                        break;
                    }
                case "2":
                    {
                        m_prop_DacResolutionB.Update( .1 );
                        break;
                    }
                case "3":
                    {
                        m_prop_DacResolutionB.Update( .5 );
                        break;
                    }
                case "4":
                    {
                        m_prop_DacResolutionB.Update( 1 );
                        break;
                    }
                case "5":
                    {
                        m_prop_DacResolutionB.Update( 5 );
                        break;
                    }
                default:
                    {
                        throw new FormatException();
                    }
            }
        }

        /// <summary>
        /// Converts a string into an Int32
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <returns>
        /// A nullable Int32. The result is null if the parameter is
        /// null or an undefined value indicator is found, 
        /// otherwise the actual value.
        /// </returns>
        internal static Int32? ParseInt32( string newValue )
        {
            Int32? result = null;
            // Null, empty, "*" and "." all mean undefined and return null without parsing.
            if (String.IsNullOrEmpty( newValue ))
            {
            }
            else if (newValue == "*")
            {
            }
            else if (newValue == ".")
            {
            }
            else
            {
                // Only a lowercase "0x" prefix selects hexadecimal parsing. "0X" falls into the
                // decimal branch and fails there.
                if (newValue.StartsWith( "0x" ))
                {
                    result = Int32.Parse( newValue.Remove( 0, 2 ), NumberStyles.HexNumber,
                                          CultureInfo.InvariantCulture );
                }
                else
                {
                    // Only a leading sign is allowed, with no surrounding whitespace and no
                    // thousands separators. Any other text throws FormatException rather than
                    // returning null.
                    result = Int32.Parse( newValue, NumberStyles.AllowLeadingSign,
                                          CultureInfo.InvariantCulture );
                }
            }
            return result;
        }

        internal static Int64? ParseInt64( string newValue )
        {
            Int64? result = null;
            if (String.IsNullOrEmpty( newValue ))
            {
            }
            else if (newValue == "*")
            {
            }
            else if (newValue == ".")
            {
            }
            else
            {
                if (newValue.StartsWith( "0x" ))
                {
                    result = Int64.Parse( newValue.Remove( 0, 2 ), NumberStyles.HexNumber,
                                          CultureInfo.InvariantCulture );
                }
                else
                {
                    result = Int64.Parse( newValue, NumberStyles.AllowLeadingSign,
                                          CultureInfo.InvariantCulture );
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a string HH:MM:SS to minutes
        /// </summary>
        /// <param name="response">The response string with time in HH:MI:SS</param>
        /// <returns>
        /// A nullable double. The result is null if the parameter is
        /// null or an undefined value indicator is found, 
        /// otherwise the actual value in minutes.
        /// </returns>
        internal static double? ParseTime( string response )
        {
            if (String.IsNullOrEmpty( response ))
                return null;
            if (response == "*")
                return null;

            // A string without ':' makes time[1] out of range and throws.
            string[] time = response.Split( ':' );
            // The hours and minutes fields are required, and seconds are optional. For example,
            // "01:30:36" gives 1 + 30/60 + 36/3600 = 1.51 min per this code. If any field is "*"
            // or empty, the whole result is null.
            double? hrs = ParseInt32( time[0] ) / 1.0;
            double? mins = ParseInt32( time[1] ) / 60.0;
            double? secd = 0.0;
            if (time.GetLength( 0 ) > 2)
                secd = ParseInt32( time[2] ) / 3600.0;

            mins = mins + secd;
            return hrs + mins;
        }

        /// <summary>
        /// Converts a string of seconds since 1970-01-01 to a date yyyy-MM-dd
        /// </summary>
        /// <param name="response">The response string with seconds since 1970-01-01</param>
        /// <returns>
        /// A string. The result is empty if the parameter is
        /// null or an undefined value indicator is found, 
        /// otherwise the converted value yyyy-MM-dd.
        /// </returns>
        internal static string ParseDate( string response )
        {
            if (String.IsNullOrEmpty( response ))
                return "";
            // The epoch DateTime has Kind Unspecified, so the date is formatted without any time
            // zone conversion.
            var t0 = new DateTime( 1970, 1, 1 );
            var val = ParseInt64( response );
            if (!val.HasValue)
                return "";
            return t0.AddSeconds( val.Value ).ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// Converts a string of seconds since 1970-01-01 to a date yyyy-MM-dd
        /// </summary>
        /// <param name="response">The response string with seconds since 1970-01-01</param>
        /// <returns>
        /// A string. The result is empty if the parameter is
        /// null or an undefined value indicator is found, 
        /// otherwise the converted value yyyy-MM-dd.
        /// </returns>
        internal static string ParseTimeT( string response )
        {
            if (String.IsNullOrEmpty( response ))
                return "";
            var t0 = new DateTime( 1970, 1, 1 );
            var val = ParseInt32( response );
            if (!val.HasValue)
                return "";
            // Parsing as Int32 limits the input to seconds within the Int32 range. Larger values
            // throw OverflowException, so use ParseDate for them.
            return t0.AddSeconds( val.Value ).ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture );
        }
        #endregion versions older than 1.7
        #endregion Actions for Device Type Properties

        #region Properties

        internal IDDK DDK
        {
            get
            {
                return m_ddk;
            }
        }

        internal IDevice Device
        {
            get
            {
                return m_dev;
            }
        }

        internal ISpectrumWriter SpecWriter
        {
            get
            {
                return m_specWriter;
            }
        }

        internal Driver Driver
        {
            get
            {
                return m_driver;
            }
        }

        internal string DemoFileName
        {
            get
            {
                // "%d" is replaced with the running sample number only when a sample is running.
                // Otherwise the pattern is returned unchanged, with "%d" still in it.
                if (( !String.IsNullOrEmpty( m_prop_demoFileName.Value ) ) &&
                    ( m_prop_demoFileName.Value.Contains( "%d" ) ) &&
                    ( m_sequencePreflight != null ) &&
                    ( m_sequencePreflight.RunningSample != null ))
                {
                    return m_prop_demoFileName.Value.Replace( "%d", m_sequencePreflight.RunningSample.Number.ToString( CultureInfo.InvariantCulture ) );
                }
                return m_prop_demoFileName.Value;
            }
        }

        /// <summary>
        /// Return the value of the Data collection rate property
        /// </summary>
        /// <param name="rc">The context of the running device.</param>
        /// <returns>The value of the Data collection rate property</returns>
        internal double? Preflight_DCR( IRunContext rc )
        {
            double? DataCollectionRate_Hz;
            PreflightTracker tracker = new PreflightTracker( rc );
            DataCollectionRate_Hz = tracker.CurrentValue( m_prop_DataRate );
            return DataCollectionRate_Hz;
        }

        /// <summary>
        /// Return the value of the Response time property
        /// </summary>
        /// <returns>The value of the Response time property</returns>
        internal double? ResponseTimeS
        {
            get
            {
                return m_prop_responseTime.Value;
            }
        }

        internal double? DataCollectionRateHz
        {
            get
            {
                return m_prop_DataRate.Value;
            }
        }

        internal string FirmwareVersionModule
        {
            get
            {
                // A missing property or value is returned as an empty string, so version
                // comparisons never receive null.
                if ((m_prop_FWVersion == null) ||
                    (m_prop_FWVersion.Value == null))
                    return "";
                return m_prop_FWVersion.Value;
            }
        }


        internal bool AutoZeroInProgress
        {
            get
            {
                return m_AutoZeroInProgress;
            }
        }

        internal bool ScanInProgress
        {
            get
            {
                return m_ScanInProgress;
            }
        }

        internal string ErrorText
        {
            set
            {
                m_prop_LastErrorText.Update( value );
            }
        }

        internal int ErrorCode
        {
            set
            {
                m_prop_LastErrorCode.Update( value );
            }
        }

        #endregion Properties

        #region Helper methods specific for DAD3000_Main
        private static int Int32FromIntEventArgs( SetPropertyEventArgs e )
        {
            // The event args must be the int-typed variant. Otherwise arg is null and NewValue
            // throws. An undefined value is reported as ArgumentException.
            SetIntPropertyEventArgs arg = e as SetIntPropertyEventArgs;
            if (!arg.NewValue.HasValue)
            {
                throw new ArgumentException( Resources.ae_internalError_expressionHasUndefinedValue );
            }
            return arg.NewValue.Value;
        }

        private static double DoubleFromDoubleEventArgs( SetPropertyEventArgs e )
        {
            SetDoublePropertyEventArgs arg = e as SetDoublePropertyEventArgs;
            if (!arg.NewValue.HasValue)
            {
                throw new ArgumentException( Resources.ae_internalError_expressionHasUndefinedValue );
            }
            return arg.NewValue.Value;
        }

        private static int Int32FromDoubleEventArgs( SetPropertyEventArgs e, int decimals )
        {
            SetDoublePropertyEventArgs arg = e as SetDoublePropertyEventArgs;
            if (!arg.NewValue.HasValue)
            {
                throw new ArgumentException( Resources.ae_internalError_expressionHasUndefinedValue );
            }
            double convertme = arg.NewValue.Value;
            // The value is rounded away from zero to the given number of decimals before scaling,
            // and the cast then truncates. For example, 254.55 with 1 decimal becomes 254.6, which
            // is scaled by 10^1 and then cast to int.
            convertme = Math.Round( convertme, decimals, MidpointRounding.AwayFromZero );
            convertme = convertme * Math.Pow( 10.0, decimals );
            return (int)convertme;
        }

        #endregion Helper methods specific for DAD3000_Main

        #region Action methods for property events DAD3000
        /// <summary>
        /// Handler method for Brightness property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_Brightness( SetPropertyEventArgs e )
        {
            TaskSend( "Display.Brightness", Int32FromIntEventArgs( e ) );
        }

        /// <summary>
        /// Handler method for Contrast property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_Contrast( SetPropertyEventArgs e )
        {
            TaskSend( "Display.Contrast", Int32FromIntEventArgs( e ) );
        }

        /// <summary>
        /// Handler method for ADCMode property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_ADCMode( SetPropertyEventArgs e )
        {
            TaskSend( "ADCMode", Int32FromIntEventArgs( e ) );
        }

        /// <summary>
        /// Handler method for SO Improve property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_SOImprove( SetPropertyEventArgs e )
        {
            TaskSend( "SOImprove", Int32FromIntEventArgs( e ) );
        }

        /// <summary>
        /// Handler method for UV Lamp property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_SetUVLamp( SetPropertyEventArgs e )
        {
            if (Int32FromIntEventArgs( e ) == 0)
            {
                TaskSend( "UVLamp", 0 );
            }
            else if (Int32FromIntEventArgs( e ) == 1)
            {
                // The in-progress flag is set before the command is sent, so the reply handling
                // can see it. Switching the lamp off never sets it.
                this.m_SetUVLampInProgress = true;
                TaskSend( "UVLamp", 1 );
            }
            else
                Device.AuditMessage( AuditLevel.Message, Resources.On_Off_Only );
        }

        /// <summary>
        /// Handler method for preflight UV Lamp property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_PreflightSetUVLamp( SetPropertyEventArgs e )
        {
            SetIntPropertyEventArgs arg = e as SetIntPropertyEventArgs;
            // An undefined value ends the check with a message, because Int32FromIntEventArgs
            // would throw on it.
            if (!arg.NewValue.HasValue)
            {
                Device.AuditMessage( AuditLevel.Message, Resources.Cannot_perform_ready_check );
                return;
            }
            // An out-of-range value only gives a message here. The value is not rejected during
            // preflight.
            if (( Int32FromIntEventArgs( e ) != 0 ) &&
                ( Int32FromIntEventArgs( e ) != 1 ))
                Device.AuditMessage( AuditLevel.Message, Resources.On_Off_Only );
            // Switching the UV lamp off is reported when acquisition runs now or is started
            // anywhere in the program.
            if (( Int32FromIntEventArgs( e ) == 0 ) &&
                ( PreflightIsAcqRunning( e.RunContext ) ))
                Device.AuditMessage( AuditLevel.Message, Resources.turn_off_UV_acquisition );
        }

        /// <summary>
        /// Handler method for VIS Lamp property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_SetVISLamp( SetPropertyEventArgs e )
        {
            if (Int32FromIntEventArgs( e ) == 0)
            {
                TaskSend( "VISLamp", 0 );
            }
            else if (Int32FromIntEventArgs( e ) == 1)
            {
                this.m_SetVISLampInProgress = true;
                TaskSend( "VISLamp", 1 );
            }
            else
                Device.AuditMessage( AuditLevel.Message, Resources.On_Off_Only );
        }

        /// <summary>
        /// Handler method for preflight VIS Lamp property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_PreflightSetVISLamp( SetPropertyEventArgs e )
        {
            SetIntPropertyEventArgs arg = e as SetIntPropertyEventArgs;
            if (!arg.NewValue.HasValue)
            {
                Device.AuditMessage( AuditLevel.Message, Resources.Cannot_perform_ready_check );
                return;
            }
            if (( Int32FromIntEventArgs( e ) != 0 ) &&
                ( Int32FromIntEventArgs( e ) != 1 ))
                Device.AuditMessage( AuditLevel.Message, Resources.On_Off_Only );
            if (( Int32FromIntEventArgs( e ) == 0 ) &&
                ( PreflightIsAcqRunning( e.RunContext ) ))
                Device.AuditMessage( AuditLevel.Message, Resources.turn_off_VIS_acquisition );
        }

        /// <summary>
        /// Handler method for Standby property events.
        /// </summary>
        private void On_Standby( SetPropertyEventArgs e )
        {
            // Only bit 0 of the value selects standby. Higher bits are ignored by both branches.
            if ((Int32FromIntEventArgs( e ) & 0x01) == 0)
            {
                TaskSend( "StandBy", "0" );
            }
            if ((Int32FromIntEventArgs( e ) & 0x01) == 1)
            {
                // Entering standby is refused while acquisition is running. Leaving standby is
                // always sent.
                if (this.Driver.isAcqRunning())
                {
                    Device.AuditMessage( AuditLevel.Warning, Resources.nostandby );
                    return;
                }
                // m_auditStandby is reset only when going from 0 into standby, so a repeated
                // standby request keeps the current audit state.
                if (m_prop_Standby.Value == 0)
                {
                    m_auditStandby = false;
                }
                TaskSend( "StandBy", "1" );
            }
        }

        #region Preflight methods for property events DAD3000

        /// <summary>
        /// Check, if filter effectiveness meets the criteria.
        /// </summary>
        /// <param name="rc">RunContext of the device under preflight.
        /// </param>
        private void PreflightCheckFilterEffective( IRunContext rc )
        {
            double? ResponseTimeS;
            double? DataCollectionRateHz;
            {
                PreflightTracker tracker = new PreflightTracker( rc );
                ResponseTimeS = tracker.CurrentValue( m_prop_responseTime );
                DataCollectionRateHz = tracker.CurrentValue( m_prop_DataRate );
            }
            if (( ResponseTimeS.HasValue ) && ( DataCollectionRateHz.HasValue ))
            {
                // A response time multiplied by the data rate that is below 2 means fewer than two
                // samples per response time. For example, 0.5 s × 2 Hz = 1 gives the filter
                // message, while 1 s × 2 Hz = 2 does not.
                if (ResponseTimeS.Value * DataCollectionRateHz.Value < 2.0/*s*Hz*/)
                    Device.AuditMessage( AuditLevel.Message, Resources.filter_effective );
            }
        }

        /// <summary>
        /// Check, if the wavelength range is ascending and wide enough.
        /// </summary>
        /// <param name="rc">RunContext of the device under preflight.
        /// </param>
        private void PreflightCheckWavelengthRange( IRunContext rc )
        {
            if (m_driver.ThreeDField() == null)
                return;
            double? MinimumWavelength_nm = m_driver.ThreeDField().PreflightMinimumWavelength( rc );
            double? MaximumWavelength_nm = m_driver.ThreeDField().PreflightMaximumWavelength( rc );
            if ((MinimumWavelength_nm.HasValue) && (MaximumWavelength_nm.HasValue) &&
                (MinimumWavelength_nm.Value > MaximumWavelength_nm.Value ))
                Device.AuditMessage( AuditLevel.Warning, Resources.inverse_range );  
            // Warns when the range is narrower than 20 nm in either direction. An inverted range
            // can therefore produce both the inverse and the small-range message.
            if ((MinimumWavelength_nm.HasValue) && (MaximumWavelength_nm.HasValue) &&
                (Math.Abs(MinimumWavelength_nm.Value - MaximumWavelength_nm.Value ) < 20.0 ))
                Device.AuditMessage( AuditLevel.Message, Resources.small_range );  
        }

        /// <summary>
        /// Check, if data acquisition is running.  Examine preflight context first.
        /// After that examine all program steps.
        /// </summary>
        /// <param name="rc">
        /// RunContext of the device under preflight.
        /// </param>
        private bool PreflightIsAcqRunning( IRunContext rc )
        {
            bool running = false;
            // The trailing numbers give the enum values of the two instrument-method types that
            // exclude the live driver state.
            bool isInstrumentMethod = rc.InstrumentMethodType == InstrumentMethodTypeID.Instrument     // 7
                                   || rc.InstrumentMethodType == InstrumentMethodTypeID.MasterInstrument; // 8
            // The live acquisition state of the driver is used only for a pre-exec check, or for a
            // ready check that is not for a sample, power-failure, emergency or instrument-method
            // context. In every other context, only the program steps below can mark acquisition
            // as running.
            if (rc.IsPreExecCheck || (rc.IsReadyCheck && !rc.IsSample &&
                !rc.IsPowerFailure && !rc.IsEmergency && !isInstrumentMethod))
                running = m_driver.isAcqRunning();
            // Any AcqOn command step anywhere in the program sets running to true, whatever its
            // position relative to the step under check.
            foreach (IProgramStep prgstep in rc.ProgramSteps)
            {
                ICommandStep cmdstep = prgstep as ICommandStep;
                if (cmdstep != null)
                {
                    if (cmdstep.Command.Name == "AcqOn")
                        running = true;
                }
            }
            return running;
        }

        /// <summary>
        /// Handler method for Preflight Standby property events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_PreflightStandby( SetPropertyEventArgs e )
        {
            SetIntPropertyEventArgs arg = e as SetIntPropertyEventArgs;
            // An undefined standby value cannot be checked. It is reported and not evaluated
            // further.
            if (!arg.NewValue.HasValue)
            {
                Device.AuditMessage( AuditLevel.Message, Resources.Cannot_perform_ready_check );
                return;
            }
            if (((Int32FromIntEventArgs( e ) & 0x01) == 1) &&
                PreflightIsAcqRunning( e.RunContext ))
                Device.AuditMessage( AuditLevel.Warning, Resources.nostandby );
        }

        /// <summary>
        /// Check, if data rate will be increase from value smaller 200 to 200.
        /// </summary>
        /// <param name="e">Event arguments holding the new value.
        /// </param>
        private void On_PreflightSetDataRate( SetPropertyEventArgs e )
        {
            if (PreflightIsAcqRunning( e.RunContext ))
            {
                double? DataCollectionRateHz_mru = null;
                {
                    PreflightTracker tracker = new PreflightTracker( e.RunContext );
                    // MruValue takes the most recently used rate, not the value at the current
                    // step, so the comparison is against what the instrument had before this
                    // change.
                    DataCollectionRateHz_mru = tracker.MruValue( m_prop_DataRate );
                }
                double? newvalue_hz = (e as SetDoublePropertyEventArgs).NewValue;

                // Only a change from a last-set rate below 200 Hz up to exactly 200 Hz is flagged
                // while acquisition runs. Other rate changes, including ones away from 200, pass
                // silently.
                if (DataCollectionRateHz_mru.HasValue && ( DataCollectionRateHz_mru.Value < 200 ) &&
                    newvalue_hz.HasValue && ( newvalue_hz.Value == 200 ))
                    Device.AuditMessage( AuditLevel.Warning, Resources.noDcrChangeTo200 );
            }
        }

        /// <summary>
        /// Preflight method for slit width events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_PreflightSlitWidth( SetPropertyEventArgs e )
        {
            // The slit-width checks run only in the pre-execution check, not in ready checks.
            if (!e.RunContext.IsPreExecCheck)
                return;
            if (PreflightIsAcqRunning( e.RunContext ))
                Device.AuditMessage( AuditLevel.Warning, Resources.noslitwidthchange );
            int? uv_lamp = null;
            int? vis_lamp = null;
            {
                PreflightTracker tracker = new PreflightTracker( e.RunContext );
                uv_lamp = tracker.CurrentValue( m_prop_UVLamp );
                vis_lamp = tracker.CurrentValue( m_prop_VISLamp );
            }
            // lampcounter stays null when both lamp states are unknown, so the one-lamp warning is
            // given only when at least one state is known and neither known lamp is on.
            int? lampcounter = null;
            if ((uv_lamp.HasValue) || (vis_lamp.HasValue))
                lampcounter = 0;
            if ((uv_lamp.HasValue) && (uv_lamp.Value == 1))
                lampcounter++;
            if ((vis_lamp.HasValue) && (vis_lamp.Value == 1))
                lampcounter++;
            if ((lampcounter.HasValue) && (lampcounter < 1))
                Device.AuditMessage( AuditLevel.Warning, Resources.oneLampRequired );
        }

        /// <summary>
        /// Preflight method for autocalibration (w.r.t. wavelength) events.
        /// </summary>
        /// <param name="e">
        /// Event arguments holding the new value.
        /// </param>
        private void On_PreflightWavelengthCalibration( CommandEventArgs e )
        {
            if (PreflightIsAcqRunning( e.RunContext ))
                Device.AuditMessage( AuditLevel.Warning, Resources.noWavelengthCalibration );
            // The slit must be in state 0 for calibration only on configurations where IsRS is
            // true and the firmware is at or below the 1060000 threshold. Other configurations
            // skip the slit check.
            if ((Driver.Cfg.IsRS()) && FirmwareLess107())
            {
                int? slitState = null;
                {
                    PreflightTracker tracker = new PreflightTracker( e.RunContext );
                    slitState = tracker.CurrentValue( m_prop_SlitWidth );
                }

                if ((slitState.HasValue) && (slitState.Value != 0))
                    Device.AuditMessage( AuditLevel.Warning, Resources.wvlCalSlitState );
            }

            if (Driver.Cfg.IsUVLampConfigured())
            {
                int? uvState = null;
                {
                    PreflightTracker tracker = new PreflightTracker( e.RunContext );
                    uvState = tracker.CurrentValue( m_prop_UVLamp );
                }

                // For firmware at or below the threshold, the UV lamp must be on (1) for
                // calibration. An unknown lamp state raises no warning.
                if ((FirmwareLess107()) && (uvState.HasValue) && (uvState.Value != 1))
                    Device.AuditMessage( AuditLevel.Warning, Resources.wvlCalLampState );

                if ((e.RunContext.IsReadyCheck) || (e.RunContext.IsPreExecCheck))
                {
                    // The second HasValue test repeats the first one. A null m_prop_UVLampOnTime
                    // passes this check but is dereferenced again by the next statement.
                    if ((null == m_prop_UVLampOnTime) ||
                        (!m_prop_UVLampOnTime.Value.HasValue) ||
                        (!m_prop_UVLampOnTime.Value.HasValue))
                    {
                        Device.AuditMessage( AuditLevel.Message, Resources.Cannot_perform_ready_check );
                    }
                    if (m_prop_UVLampOnTime.Value.HasValue)
                    {
                        // UVLampOnTime is scaled by 60 and compared against 10, so a lamp-on time
                        // whose scaled value is below 10 raises the short-warm-up warning before
                        // wavelength calibration.
                        if ((m_prop_UVLampOnTime.Value.Value * 60.0) < 10.0)
                            Device.AuditMessage( AuditLevel.Warning, Resources.shortLampOnTimeWvlCal );
                    }
                }
            }
        }

        internal bool FirmwareLess107()
        {
            // Calibration rules keyed to "less than 1.07" apply to any module version whose
            // VersionStrToInt value is at most 1060000. An empty firmware string goes through the
            // same conversion.
            return ( VersionStrToInt( FirmwareVersionModule ) <= 1060000 );
        }

        #endregion Preflight methods for property events DAD3000
        #endregion Action methods for property events DAD3000

    }
    #endregion DAD3000_Main Class
}
