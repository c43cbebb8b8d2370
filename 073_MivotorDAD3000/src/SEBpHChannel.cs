/*
 * Publishes pH readings from the sensor expansion board as an acquisition channel limited to 0 to
 * 14 pH, with a selectable response time that is sent to the board. Create builds the channel and
 * its property and hooks the command and data events; Connect then puts the channel into the idle
 * state. Turning acquisition on sets the running flag and registers the channel with the driver.
 * Data packages are forwarded only while that flag is set and the channel state is active. The
 * connection-lost and abort notifications clear the flag and end the channel's data.
 */
using System ;
using CmHelpers ;
using CmSymbols ;
using Mivotor.Torrerix.Symbols ;
using Mivotor.Torrerix.DDK ;
using Mivotor.DAD3000.Properties ;

using IDevice     = Mivotor.Torrerix.Symbols.IDevice ;
using IDouble     = Mivotor.Torrerix.Symbols.IDouble ;
using IIntProperty = Mivotor.Torrerix.Symbols.IIntProperty ;
using IIntArray   = Mivotor.Torrerix.Symbols.IIntArray ;
using IDoubleArray   = Mivotor.Torrerix.Symbols.IDoubleArray ;
using ITypeDouble = Mivotor.Torrerix.Symbols.ITypeDouble ;
using ITypeInt    = Mivotor.Torrerix.Symbols.ITypeInt ;

namespace Mivotor.DAD3000
{
    //--------------------------------------------------------//
    // Sensor Expansion Board pH Channel
    //--------------------------------------------------------//

    class SEBpHChannel : SEBBaseChannelDevice
    {

        SEBDevice    m_sebDevice ;
        /// <summary>
        /// False after an out-of-range reading, so a run of bad readings raises one audit message
        /// instead of one per package.
        /// </summary>
        bool         m_validDataPackage ;
        /// <summary>
        /// Set by the acquisition-on handler and cleared by the notification methods;
        /// IsAcquisitionRunning needs it together with an active channel state.
        /// </summary>
        bool         m_acquisitionRunning ;
        IIntProperty m_prop_responseTime ;



        public SEBpHChannel ( Driver driver ) : base ( driver )
        {
        }


        public void Create ( IDDK ddk, SEBDevice device, string deviceName, string helpText )
        {
            m_sebDevice = device ;
            m_ddk = ddk ;

            // Value range 0.0 to 14.0 with 3 digits, matching the clamp in OnDataPackageReceived.
            ITypeDouble typeDouble = m_ddk.CreateDouble ( 0.0, 14.0, 3 ) ;
            m_channel = m_ddk.CreateChannel ( deviceName, helpText, typeDouble ) ;
            m_channel.NeedsIntegration = false ;
            m_channel.PhysicalQuantity = "pH" ;

            ((IDevice)m_channel).SetOwner ( m_driver.Main.Device ) ;
            ((ISymbol)m_channel).AuditLevel = unchecked ( (AuditLevel)( -16 ) ) ;
            InitializeChannel () ;
            CreateFilter () ;

            // Response time in seconds from 0 to 20; the named values list the offered choices,
            // with 0 shown as Off.
            ITypeInt responseTimeType = m_ddk.CreateInt ( 0, 20 ) ;
            responseTimeType.Unit = new UnitConversion().PhysUnitName ( UnitConversion.PhysUnitEnum.peUnitSeconds ) ;
            responseTimeType.AddNamedValue ( "Off", 0 ) ;
            responseTimeType.AddNamedValue ( "1", 1 ) ;
            responseTimeType.AddNamedValue ( "2", 2 ) ;
            responseTimeType.AddNamedValue ( "5", 5 ) ;
            responseTimeType.AddNamedValue ( "10", 10 ) ;
            responseTimeType.AddNamedValue ( "20", 20 ) ;
            m_prop_responseTime = ((IDevice)m_channel).CreateProperty ( "pHResponseTime", Resources.hidResponseTime, responseTimeType ) ;
            // Starts at 1 second until InitializeResponseTime or a user setting changes it.
            m_prop_responseTime.Update ( 1 ) ;
            m_prop_responseTime.OnSetProperty += On_SetFilterProperty ;

            m_channel.AcquisitionOnCommand.OnCommand += On_AcquisitionOn ;
            m_channel.AcquisitionOffCommand.OnCommand += On_AcquisitionOff ;
            m_channel.OnDataFinished += On_DataFinished ;
            m_channel.AcquisitionOnCommand.OnPreflightCommand += OnPreflight_AcquisitionOn ;
        }


        internal void InitializeResponseTime ( string message )
        {
            // A null, empty or "*" reply leaves the current value unchanged.
            if ( !string.IsNullOrEmpty ( message ) && message != "*" )
                m_prop_responseTime.Update ( DAD3000_Main.ParseInt32 ( message ) ) ;
        }


        private void On_SetFilterProperty ( SetPropertyEventArgs e )
        {
            SetIntPropertyEventArgs args = e as SetIntPropertyEventArgs ;
            if ( !args.NewValue.HasValue )
                throw new ArgumentException ( Resources.ae_internalError_expressionHasUndefinedValue ) ;
            int newFilterTime = (int)args.NewValue ;
            // The board is told first, then the same time is applied to the local filter, so both
            // use one value.
            m_sebDevice.MainDevice.TaskSend ( "SEB.pH.ResponseTime", newFilterTime ) ;
            SetFilterTime ( newFilterTime ) ;
        }



        public void Connect ( )
        {
            m_channel.AcquisitionStateProperty.Update ( (int)AcquisitionState.Idle ) ;
            // Fixed signal factor applied each time the board connects.
            m_channel.SignalFactorProperty.Update ( (double)0.001 ) ;
        }


        public void Disconnect ( )
        {
        }


        private void On_AcquisitionOn ( CommandEventArgs args )
        {
            StartAcquisition ( args ) ;

            // Reset at each start so the first out-of-range reading of a new run is reported
            // again.
            m_validDataPackage = true ;
            m_acquisitionRunning = true ;
            // Registers this channel with the driver at the command's retention time;
            // On_DataFinished and the notifications undo this with StopChannel.
            m_driver.StartChannel ( args.RetentionTime, this ) ;

            // Resets the board's limited audit message counter so each run gets its own allowance.
            m_sebDevice.ResetAuditMessageCount () ;
        }


        private void OnPreflight_AcquisitionOn ( CommandEventArgs args )
        {
            // The acquirability check runs only for ready and pre-execution checks, not for other
            // preflight passes.
            if ( args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck )
                m_sebDevice.CheckpHAquirable ( m_channel ) ;
        }


        private void On_AcquisitionOff ( CommandEventArgs e )
        {
        }


        private void On_DataFinished ( DataFinishedEventArgs e )
        {
            m_driver.StopChannel ( this ) ;
        }


        internal void OnDataPackageReceived ( int timestamp, double pHValue )
        {
            if ( IsAcquisitionRunning () )
            {
                // Out-of-range values are clamped and still sent. For example, -0.5 is reported
                // once and sent as 0.0; later bad packages are sent without a message until a
                // reading inside 0 to 14 sets the flag again.
                if ( pHValue < 0.0 )
                {
                    if ( m_validDataPackage )
                    {
                        string msg = string.Format ( SensorExpansionBoard.Resources.ErrorpHOutsideRange, pHValue, 0, 14 ) ;
                        m_sebDevice.OutputLimitedAuditMessage ( AuditLevel.Error, msg ) ;
                    }
                    m_validDataPackage = false ;
                    pHValue = 0.0 ;
                }
                else if ( pHValue > 14.0 )
                {
                    if ( m_validDataPackage )
                    {
                        string msg = string.Format ( SensorExpansionBoard.Resources.ErrorpHOutsideRange, pHValue, 0, 14 ) ;
                        m_sebDevice.OutputLimitedAuditMessage ( AuditLevel.Error, msg ) ;
                    }
                    m_validDataPackage = false ;
                    pHValue = 14.0 ;
                }
                else
                {
                    m_validDataPackage = true ;
                }
                // Sent as 10 Hz data, after any clamping.
                Send10HzMeasurementData ( timestamp, pHValue ) ;
            }
        }


        internal bool IsAcquisitionRunning ()
        {
            // With no state value yet, the channel counts as not running.
            if ( m_channel.AcquisitionStateProperty.Value != null )
            {
                AcquisitionState state = (AcquisitionState)m_channel.AcquisitionStateProperty.Value ;
                // Waiting and Preparing count as running along with Running, but only while the
                // flag set at acquisition-on is still true.
                return ( m_acquisitionRunning && ( state == AcquisitionState.Running || state == AcquisitionState.Waiting || state == AcquisitionState.Preparing ) ) ;
            }
            return ( false ) ;
        }


        internal void BoardConnectionLostNotification ()
        {
            try
            {
                if ( IsAcquisitionRunning () )
                {
                    // Cleared before the audit messages, so a repeated notification or later data
                    // packages find the channel stopped and do nothing.
                    m_acquisitionRunning = false ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, SensorExpansionBoard.Resources.WarningBoardConnectionLost ) ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, SensorExpansionBoard.Resources.ErrorAcquisitionStopped ) ;
                    m_driver.StopChannel ( this ) ;
                    // Tells the channel that no further data will arrive for this run.
                    m_channel.NoMoreData () ;
                }
            }
            catch {}
        }


        /// <summary>
        /// Same stop sequence as BoardConnectionLostNotification, with a pH-sensor message instead
        /// of the board one.
        /// </summary>
        internal void pHSensorConnectionLostNotification ()
        {
            try
            {
                if ( IsAcquisitionRunning () )
                {
                    m_acquisitionRunning = false ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, SensorExpansionBoard.Resources.WarningpHConnectionLost ) ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, SensorExpansionBoard.Resources.ErrorAcquisitionStopped ) ;
                    m_driver.StopChannel ( this ) ;
                    m_channel.NoMoreData () ;
                }
            }
            catch {}
        }


        /// <summary>
        /// Same stop sequence, using the caller's message as the first audit entry.
        /// </summary>
        internal void AbortAcquisitionNotification ( string message )
        {
            try
            {
                if ( IsAcquisitionRunning () )
                {
                    m_acquisitionRunning = false ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, message ) ;
                    ((IDevice)m_channel).AuditMessage ( AuditLevel.Error, SensorExpansionBoard.Resources.ErrorAcquisitionStopped ) ;
                    m_driver.StopChannel ( this ) ;
                    m_channel.NoMoreData () ;
                }
            }
            catch {}
        }
    }

}
