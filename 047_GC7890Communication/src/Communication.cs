using System;
using System.Globalization;
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;
using System.Diagnostics;
using System.Net;
using System.Threading;

namespace GC7890Communication
{
    public class Communication : BaseCommunication
    {
        private string m_sIP;
        private uint m_Port = 9110;
        private GCDevice m_GC7890 = null;
        public InstrumentID Instrument_ID { get; private set; }

        private LicenseRequest m_LicenseRequest;

        private readonly TimeSpan m_StatusUpdateIntervall = new TimeSpan(0, 0, 0, 0, milliseconds: 1000);
        private DateTime m_LastStatusUpdate;

        public bool FirmwareTooOld { get; private set; }
        public string GcWsdlVersion { get; private set; }
        private string m_WDSLVersion;

        private Queue<ISamplePrepTransaction> m_SamplePrepQueue = new Queue<ISamplePrepTransaction>();
        private object m_SamplePrepSyncObject = new object();
        private ISamplePrepTransaction m_LastSamplePrepStep;
        private Dictionary<PreparationLocation, DoneSamplePrepTransaction> m_SamplePrepStarted = new Dictionary<PreparationLocation, DoneSamplePrepTransaction>(capacity: 2);

        protected Communication(string sIP, uint Port)
        {
            m_sIP = sIP;
            m_Port = Port;
            m_LastStatusUpdate = new DateTime(0);
        }
        /// <summary>
        /// Creates the shared instance only once. Later calls only add a user, and the IP and port
        /// they pass are ignored.
        /// </summary>
        public static void CreateCommunication(string sIP, uint Port)
        {
            if (m_Communication == null)
            {
                m_Communication = new Communication(sIP, Port);
                m_Communication.InstanceCount = 0;
            }
            m_Communication.InstanceCount++;
        }
        protected override void DisposeConnectRessources()
        {
            // Unregister event methods
            while (this.OnNewStatus != null)
            {
                // Handlers are removed one at a time from the end until none remain. This includes
                // the sample-prep handler added on connect, so a reconnect adds it back exactly
                // once.
                var methods = this.OnNewStatus.GetInvocationList();
                this.OnNewStatus -= (CommunicationStatusHandler)methods[methods.Length-1];
            }
            // Free communication objects
            if (this.m_GC7890 != null)
            {
                this.m_GC7890.Dispose();
                this.m_GC7890 = null;
            }
        }
        public static Communication GetCommunication()
        {
            return m_Communication as Communication;
        }

        public override bool IsConnected()
        {
            return base.IsConnected();
        }

        internal override bool ExecuteConnect()
        {
            // Connect to DreamICS
            this.m_GC7890 = new GCDevice();
            // The invariant culture keeps the port digits free of culture-specific formatting.
            this.m_GC7890.Url = "http://" + this.m_sIP + ":" + this.m_Port.ToString(CultureInfo.InvariantCulture);
            Trace.WriteLine("Connecting to: " + this.m_GC7890.Url);

            // Turn off proxy, as it causes connecting to local app not to work anymore.
            m_GC7890.Proxy = new WebProxy();

            // Other setup
            m_GC7890.Timeout = 50000;

            SetWdslVersion(this.m_GC7890);
            

            // Aquire license, so the REST API tells us about the current WSDL version used
            m_GC7890.RequestHeaderValue = new RequestHeader();
            // The connection context becomes the license key in the request header that all later
            // calls on this device send.
            m_GC7890.RequestHeaderValue.LicenseKey = m_GC7890.GetConnectionContext(null);
            Trace.WriteLine("License key: " + m_GC7890.RequestHeaderValue.LicenseKey);

            if (!RequestLicense(PrivilegeLevel.Observer))
            {
                return false;
            }

            // Uses the WSDL version chosen by SetWdslVersion above, so SetWdslVersion must run
            // first.
            Instrument_ID = m_GC7890.GetID(m_WDSLVersion);

            // Subscribed only after a successful connect. DisposeConnectRessources removes it
            // again.
            this.OnNewStatus += Communication_OnNewStatusForSamplePreparation;

            return true;
        }
        private void SetWdslVersion(GCDevice gcDevice)
        {
            GcWsdlVersion = gcDevice.GetWSDLVersion("2007-06-08");
            // This is a case-insensitive string comparison, not a numeric one. If the instrument
            // reports the same or a later version string, our version is used. Otherwise the
            // instrument's version is used and FirmwareTooOld is set.
            if (string.Compare(GcWsdlVersion, GCDevice.GetOurWsdlVersion(), ignoreCase: true, culture: CultureInfo.InvariantCulture) >= 0)
            {
                m_WDSLVersion = GCDevice.GetOurWsdlVersion();
                FirmwareTooOld = false;
            }
            else
            {
                m_WDSLVersion = GcWsdlVersion;
                FirmwareTooOld = true;
            }
        }

        /// <summary>
        /// Disconnect from DreamICS
        /// </summary>
        /// <returns>
        /// TRUE if disconnected
        /// FALSE otherwise
        /// </returns>
        internal override bool ExecuteDisconnect()
        {
            // HasOwnership returns false without a server call once the license request has been
            // cleared.
            if (this.HasOwnership())
            {
                // Release all locks and the license, ignore the result
                this.ReleaseLicense();
            }

            return true;
        }

        /// <summary>
        /// Request the license to access the GC
        /// </summary>
        /// <returns>
        /// TRUE if user has control over GC
        /// false moherwise
        /// </returns>
        public bool RequestLicense(PrivilegeLevel PrivLevel)
        {
            uint iTimeout_s = 0; // 0 means: stop the previous consumer, acquire new license
            try
            {
                if (m_LicenseRequest == null)
                {
                    this.m_LicenseRequest = new LicenseRequest();
                }
                this.m_LicenseRequest.PrivilegeLevel = PrivLevel;
                this.m_LicenseRequest.RequestorName = "Mivotor DDK Driver - " + this.m_GC7890.RequestHeaderValue.LicenseKey;
                this.m_LicenseRequest.Duration = iTimeout_s;
                // HasOwnership is what actually sends the license request to the instrument, so
                // the fields above must be filled in before it is called.
                bool hasOwnership = this.HasOwnership();
                if (PrivLevel == PrivilegeLevel.Write) return hasOwnership;
                else return !hasOwnership;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Failed to request license due to the following reason!\n" + e.Message);
            }
            return false;
        }
        private bool ReleaseLicense()
        {
            //  Check if atleast observer has own the license; otherwise no point in aquiring rights.
            if (!this.HasOwnership())
            {
                // return
                return false;
            }
            // The keyboard lock is released while the license is still held, because
            // SetKeyboardLock first checks ownership.
            this.SetKeyboardLock(KeyboardLockModeEnum.Released);
            this.m_GC7890.ReleaseLicense(this.m_LicenseRequest);
            // With the request cleared, HasOwnership and SetKeyboardLock return false without a
            // server call until a new RequestLicense.
            this.m_LicenseRequest = null;
            return true;
        }

        /// <summary>
        /// Check if this THE client that has ownership of the GC client {
        /// </summary>
        /// <returns>
        /// TRUE if this affiliate has ownership
        /// FALSE otherwise
        /// </returns>
        public bool HasOwnership()
        {
            if (this.m_LicenseRequest == null)
            {
                // The license was released or never requested.
                return false;
            }

            // Each call is a network round trip that re-sends the stored license request.
            RequestLicenseResponse resp = this.m_GC7890.RequestLicense(this.m_LicenseRequest);

            if (!resp.OwnershipGranted)
            {
                // Some other client has ownership
                return false;
            }
            // all is good
            return true;
        }

        public bool SetKeyboardLock (KeyboardLockModeEnum LockMode)
        {
            //  Check if atleast observer hase own the license; otherwise no point in aquiring rights.
            if (!this.HasOwnership())
            {
                // return
                return false;
            }

            // Do changes 
            return null != this.m_GC7890.SetKeyboardLock (LockMode);
        }
        
        /// <summary>
        /// Fetch a temporay readonly configuration object to not hog the list of clients until the application opens.
        /// 
        /// The login credientals will be erased automatically by the GC after some time. So this function
        /// should not polute the list of registered clients forever. I would not recommend logging out and relogging in all the time
        /// when using C#, because it can take up to 5 seconds due to regenerating the auth token and verifying it against all existing tokens
        /// on the GC. So this function is more of a compatibility irritant than a solution to aquire the module list at program start up.
        /// </summary>
        public bool OpenAndGetEffectiveConfiguration(
            string sIP,
            uint Port,
            out GC_Configuration GC_Config)
        {
            GC_Config = null;

            // Uses a temporary device that is disposed in finally and leaves m_GC7890 untouched.
            // SetWdslVersion still updates the shared WSDL version and FirmwareTooOld.
            GCDevice GC_Dev = new GCDevice();
            try
            {
                GC_Dev.Url = "http://" + sIP + ":" + Port.ToString();

                // Turn off proxy, as it causes connecting to local app not to work anymore.
                GC_Dev.Proxy = new WebProxy();

                Trace.WriteLine("Temporarily connecting to: " + GC_Dev.Url);
                SetWdslVersion(GC_Dev);

                GC_Dev.RequestHeaderValue = new RequestHeader();
                GC_Dev.RequestHeaderValue.LicenseKey = GC_Dev.GetConnectionContext(null);
                Trace.WriteLine("License key: " + GC_Dev.RequestHeaderValue.LicenseKey);
                LicenseRequest lr = new LicenseRequest();
                lr.PrivilegeLevel = PrivilegeLevel.Observer;
                lr.RequestorName = "Mivotor DDK Driver - " + GC_Dev.RequestHeaderValue.LicenseKey;
                lr.Duration = 0; // 0 means: stop the previous consumer, acquire new license
                // The response is not checked; the configuration is fetched whatever the license
                // outcome.
                GC_Dev.RequestLicense(lr);

                GC_Config = GC_Dev.GetEffectiveConfiguration(m_WDSLVersion);
                return GC_Config != null;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Failed to OpenAndGetEffectiveConfiguration due to the following reason!\n" + e.Message);
            }
            finally
            {
                if (GC_Dev != null)
                {
                    GC_Dev.Dispose();
                    GC_Dev = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the effective GC configuration from the connected GC.
        /// </summary>
        /// <param name="GC_Config">The configuration that is filled.</param>
        /// <returns>True if a configuration was retrieved.</returns>
        public bool GetEffectiveConfiguration(out GC_Configuration GC_Config)
        {
            GC_Config = null;
            // This depends on the connect count, not on whether the device object exists.
            if (!IsConnected())
            {
                 return false;
            }
            GC_Config = m_GC7890.GetEffectiveConfiguration(m_WDSLVersion);
            return GC_Config != null;
        }

        /// <summary>
        /// Calls to this method compile away unless CONFIG_TUERK is defined.
        /// </summary>
        [System.Diagnostics.Conditional("CONFIG_TUERK")]
        private void TuerkEffectiveConfiguration(GC_Configuration GC_Config)
        {
            if (GC_Config == null)
            {
                return;
            }

            GC_Config.Fixed.ALS.Controller.Model = "G3430A";
            GC_Config.Fixed.ALS.Controller.Present = true;
            GC_Config.Fixed.ALS.FrontInjector.Model = "G4567A";
            GC_Config.Fixed.ALS.FrontInjector.TurretMaxSamples = 50;
            GC_Config.Fixed.ALS.FrontInjector.SyringeVolume = 10.0;
            GC_Config.Fixed.ALS.FrontInjector.CompatibleWithTray = false;
            GC_Config.Fixed.ALS.BackInjector.Model = "G4567A";
            GC_Config.Fixed.ALS.BackInjector.TurretMaxSamples = 50;
            GC_Config.Fixed.ALS.BackInjector.SyringeVolume = 10.0;
            GC_Config.Fixed.ALS.BackInjector.CompatibleWithTray = false;
            var als = new ALSInjectorVariableInfo();
            GC_Config.Variable.ALS.FrontInjector = als;
            GC_Config.Variable.ALS.FrontInjector.SyringeVolume = 10.0;
            GC_Config.Variable.ALS.FrontInjector.SolventMode = 0;
            GC_Config.Variable.ALS.FrontInjector.SyringeVolumeSpecified = true;
            // Both injectors get the same variable-info instance, so a change through one shows
            // through the other.
            GC_Config.Variable.ALS.BackInjector = als;
        }

        /// <summary>
        /// Set the modifiable configuration of the GC project
        /// </summary>
        /// <param name="variableConfiguration"></param>
        public bool SetUserConfiguration(VariableConfiguration variableConfiguration)
        {
            if (!this.IsConnected())
            {
                return false;
            }
            if (this.m_GC7890 != null)
            {
                this.m_GC7890.SetUserConfiguration(variableConfiguration);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the status of the GC.
        /// 
        /// This function call is not synchronized. The caller is responsible for
        /// syhnchronization calls.
        /// </summary>
        /// <param name="GC_Status">
        /// The current value that is filled.
        /// </param>
        public bool GetGC_Status(out Status GC_Status)
        {
            GC_Status = null;
            // Checks only that a device object exists, not the connect count.
            if (this.m_GC7890 != null)
            {
                GC_Status = m_GC7890.GetStatus(this.m_WDSLVersion);
            }
            return GC_Status != null;
        }

        [System.Diagnostics.Conditional("CONFIG_TUERK")]
        private void TuerkStatus(Status status)
        {
            if (status.APC == null)
            {
                status.APC = new StatusAPC[3];
            }

            for (int i = 0; i < 3; i++)
            {
                if (status.APC[i] == null)
                {
                    status.APC[i] = new StatusAPC();
                    status.APC[i].Channel = new APCStatus[3];

                    for (int j = 0; j < 3; j++)
                    {
                        status.APC[i].Channel[j] = new APCStatus();
                        status.APC[i].Channel[j].State = PneumaticState.Ramping;
                    }
                }
            }
        }

        /// <summary>
        /// Get the GC Method currently loaded on the GC.
        /// 
        /// This function call is not synchronized. The caller is responsible for
        /// syhnchronization calls.
        /// </summary>
        /// <param name="GC_Method">
        /// The current value that is filled.
        /// </param>
        public bool GetGC_Method(out Method GC_Method)
        {
            GC_Method = null;
            if (this.m_GC7890 != null)
            {
                GC_Method = m_GC7890.GetMethod(this.m_WDSLVersion);
            }
            return GC_Method != null;
        }

        [System.Diagnostics.Conditional("CONFIG_TUERK")]
        private void TuerkMethod(Method method)
        {
            if (method.GC.AuxPressure == null)
            {
                method.GC.AuxPressure = new MethodGCAuxPressure[9];
            }

            // Fills every missing entry of the nine slots, so the index 5 access below cannot hit
            // a null entry.
            for (int i = 0; i < 9; i++)
            {
                if (method.GC.AuxPressure[i] == null)
                {
                    method.GC.AuxPressure[i] = new MethodGCAuxPressure();
                    method.GC.AuxPressure[i].Pressure = new RampControl();
                }
                else if (method.GC.AuxPressure[i].Pressure == null)
                {
                    method.GC.AuxPressure[i].Pressure = new RampControl();
                }
            }

            // A7 EPC
            method.GC.AuxPressure[5].Pressure.State = OnOffState.On;
            method.GC.AuxPressure[5].Pressure.InitialValue = 1e6;
        }

        /// <summary>
        /// Set the GC Method of the GC.
        /// 
        /// This function call is not synchronized. The caller is responsible for
        /// syhnchronization calls.
        /// </summary>
        /// <param name="GC_Method">
        /// The new value to set.
        /// </param>
        public bool SetGC_Method(Method GC_Method)
        {
            if (this.m_GC7890 != null)
            {
                this.m_GC7890.SetMethod(GC_Method);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Start an injection. The ALS must be prepped already.
        /// </summary>
        /// <param name="startRequest">
        /// The start request sent to the GC.
        /// </param>
        /// <returns>True on success</returns>
        public bool GC_StartRequest(StartRequest startRequest)
        {
            // A null response from the instrument counts as failure.
            if (this.m_GC7890.Start(startRequest) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Loop back for GC commands
        /// </summary>
        /// <param name="Command">Command name to be exeuted</param>
        /// <returns>true for success and false for failure</returns>
        public bool GC_Command(Transaction_GC_Command.Type Command)
        {
            // Each command succeeds only on a non-null response. Values not listed here return
            // false without contacting the instrument.
            switch (Command)
            {
                case Transaction_GC_Command.Type.ContinueInjection:
                    if (null != this.m_GC7890.ContinueInjection(null))
                    {
                        return true;
                    }
                    return false;
                case Transaction_GC_Command.Type.StopRun:
                    if (null != this.m_GC7890.Stop(this.m_WDSLVersion))
                    {
                        return true;
                    }
                    return false;

                case Transaction_GC_Command.Type.AlsAbort:
                    if (null != m_GC7890.AlsAbort (m_WDSLVersion))
                    {
                        return true;
                    }
                    return false;

                case Transaction_GC_Command.Type.PrepareSamples:
                    if (null != m_GC7890.PrepareSamples(m_WDSLVersion))
                    {
                        return true;
                    }
                    return false;

                case Transaction_GC_Command.Type.Prepare:
                    if (null != m_GC7890.Prepare(m_WDSLVersion))
                    {
                        return true;
                    }
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        ///  Loop back for Setting valves
        /// </summary>
        /// <param name="setValve">Valve settings to be set</param>
        /// <returns>true for success and false for failure</returns>
        public bool SetValves(SetValveStatusRequestValve[] setValve)
        {
            if (this.m_GC7890.SetValveStatus(setValve) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subscribe for DataExport stream
        /// </summary>
        /// <param name="sdr">
        /// A <see cref="SubscribeToDataRequest"/>
        /// </param>
        /// <returns>True on success and False on failure</returns>
        public bool SubscribeToData(SubscribeToDataRequest sdr)
        {
            if ((this.m_GC7890 != null) && (sdr != null))
            {
                this.m_GC7890.SubscribeToData(sdr);
            }
            else
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Registered callbacks of <see cref="CommunicationStatusHandler"/>
        /// </summary>
        public event CommunicationStatusHandler OnNewStatus;

        /// <summary>
        /// Called on every worker cycle, so it returns quickly whenever status updates are switched
        /// off.
        /// </summary>
        private void CheckAndForceStatusUpdate()
        {
            if (this.DoStatusUpdates == false)
            {
                // Information not required, sleep.
                return;
            }

            var now = DateTime.Now;

            // The date value resets to Jan 1, 1970 if the host uses hibernation.
            // For that case, we reset our status timer.
            if (this.m_LastStatusUpdate.CompareTo(now) > 0)
            {
                // If the clock has moved backwards, the timer restarts from now. Without this, no
                // update would be sent until the clock caught up with the stored time.
                this.m_LastStatusUpdate = now;
            }

            // Interval is 1000 ms, checked about every 10 ms. For example, with the last update at
            // 10:00:00.000, the next one posts on the first cycle at or after 10:00:01.000.
            if (now >= m_LastStatusUpdate + m_StatusUpdateIntervall)
            {
                if (Transaction_HandleGCStatusRequest.HandleGCStatusRequestPending)
                {
                    Trace.WriteLine("Suppressed Transaction_HandleGCStatusRequest due to pending request!\n" +
                        "The queue still contains a status request!");
                    return;
                }
                Transaction_HandleGCStatusRequest Transaction = new Transaction_HandleGCStatusRequest();
                // Obsserve pattern stuff should not be posted previously; this causes batch mode and the program to wait forever.
                Transaction.PostTransaction();
                // The timestamp is not updated when a post is suppressed above, so the request is
                // retried on the next cycle.
                m_LastStatusUpdate = now;
            }
        }

        // This is the actually implemented callback chain from the Observer Pattern
        internal void UpdateStatus(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            if (this.OnNewStatus != null)
            {
                this.OnNewStatus (StatusTransaction);
            }
        }

        /// <summary>
        /// Sample-prep sequencer driven by status updates. It moves to the next step only when none
        /// of the front, back or tray locations reports Executing.
        /// </summary>
        private void Communication_OnNewStatusForSamplePreparation(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            try
            {
                bool frontFree = StatusTransaction.GC_Status.ALS.FrontPrepStatus == null || StatusTransaction.GC_Status.ALS.FrontPrepStatus.PrepState != AlsPrepStateEnum.Executing;
                bool backFree = StatusTransaction.GC_Status.ALS.BackPrepStatus == null || StatusTransaction.GC_Status.ALS.BackPrepStatus.PrepState != AlsPrepStateEnum.Executing;
                bool trayFree = StatusTransaction.GC_Status.ALS.TrayPrepStatus == null || StatusTransaction.GC_Status.ALS.TrayPrepStatus.PrepState != AlsPrepStateEnum.Executing;

                // currently no cmd is executed execute step if there is any in the queue
                if (frontFree && backFree && trayFree)
                {
                    // execute the step that must had just been confirmed
                    if (m_LastSamplePrepStep != null)
                    {
                        // Once all locations are free, the previously started step is taken as
                        // finished, and its result is read from its own location.
                        int errorCode = GetSamplePrepErrorCode(StatusTransaction.GC_Status.ALS, m_LastSamplePrepStep.PrepLocation);
                        m_LastSamplePrepStep.OnPrepCmdExecuted(errorCode);
                        if (errorCode != 0)
                        {
                            lock (m_SamplePrepSyncObject)
                            {
                                // dump all steps of the queue
                                while (m_SamplePrepQueue.Count > 0)
                                {
                                    // On error, every remaining step is dropped and its callbacks
                                    // are detached without being invoked.
                                    m_SamplePrepQueue.Dequeue().ReleaseEventSubscriber();
                                }
                            }
                            // An error happend
                            // The corresponding done-step in the queue must not be executed in case the init has been executed successfully.
                            // DonePrepTransaction must be posted regardless if an error got thrown by the instrument in order to finish the sample prep sequence.
                            foreach (var donePrep in m_SamplePrepStarted)
                            {
                                // These Done steps are queued after the purge, so they run on
                                // later free status updates and close every started sequence.
                                this.PostSamplePrepTransaction(donePrep.Value);
                            }
                            m_SamplePrepStarted.Clear();
                        }
                        // Remove the corresponding done-step in the queue in case the init has been executed successfully.
                        else if (m_LastSamplePrepStep is DoneSamplePrepTransaction && m_SamplePrepStarted.ContainsKey(m_LastSamplePrepStep.PrepLocation))
                        {
                            // A successful Done step closes its location, so no Done step is
                            // posted for it after a later error.
                            m_SamplePrepStarted.Remove(m_LastSamplePrepStep.PrepLocation);
                        }
                    }
                    m_LastSamplePrepStep = null;

                    // Execute next step 
                    lock (m_SamplePrepSyncObject)
                    {
                        if (m_SamplePrepQueue.Count > 0)
                        {
                            m_LastSamplePrepStep = m_SamplePrepQueue.Dequeue();
                        }
                    }

                    // remember the timestamp only if there will be a SAMPLE PREP request
                    if (m_LastSamplePrepStep != null)
                    {
                        // remember the corresponding Done step before the init step gets started
                        var initStep = m_LastSamplePrepStep as InitSamplePrepTransaction;
                        // Only one Done step is kept per location. A second Init at a location
                        // that is already open does not replace it.
                        if (initStep != null && !m_SamplePrepStarted.ContainsKey(m_LastSamplePrepStep.PrepLocation))
                        {
                            m_SamplePrepStarted.Add(m_LastSamplePrepStep.PrepLocation, initStep.DoneSamplePrepTransaction);
                        }
                        // Executed outside the queue lock, so the web call does not block
                        // PostSamplePrepTransaction.
                        m_LastSamplePrepStep.ExecuteTransactionWorkerCode(m_GC7890);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("ExecuteTransaction caught the following unhandled exception:\n" + e.Message);
            }
        }

        /// <summary>
        /// A location with a null prep status throws here. The caller's catch logs the exception
        /// and skips the rest of that update.
        /// </summary>
        private int GetSamplePrepErrorCode(ALSStatus alsStatus, PreparationLocation location)
        {
            int errorcode;
            switch (location)
            {
                case PreparationLocation.Tray:
                    errorcode = alsStatus.TrayPrepStatus.PrepFailCode;
                    break;
                case PreparationLocation.Front:
                    errorcode = alsStatus.FrontPrepStatus.PrepFailCode;
                    break;
                case PreparationLocation.Back:
                    errorcode = alsStatus.BackPrepStatus.PrepFailCode;
                    break;
                default:
                    errorcode = 0;
                    break;
            }
            return errorcode;
        }

        public void PostSamplePrepTransaction(ISamplePrepTransaction samplePrepTransaction)
        {
            lock (m_SamplePrepSyncObject)
            {
                this.m_SamplePrepQueue.Enqueue(samplePrepTransaction);
            }
        }

        protected override void WorkLoop()
        {
            this.CheckAndForceStatusUpdate();
            if (!this.ProcessTransactionQueue())
            {
                base.WorkLoop();
            }
        }

    }
}
