namespace Mivotor.Torrerix.ASE350Driver
{
    using System;
    using System.Globalization;
    using System.Threading;

    using Mivotor.Torrerix.ASE350Common;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;

    using CmHelpers;

    using Message = Mivotor.Torrerix.ASE350Driver.Properties.Message;
    using HelpId = Mivotor.Torrerix.ASE350Driver.Properties.HelpId;

    /// <summary>Define RinseController class.</summary>
    internal class RinseController : Subdevice
    {
        private ASE350Driver m_Driver;
        private ASE350Device m_MainDevice;
        private IDDK m_DDK;
        private IDevice m_Device;

        // Preflight
        private RinsePreflightProperties m_RinsePreflightProperties;

        // Commands
        private ICommand m_RinseCommand;
        private ICommand m_AbortRinseCommand;

        // Rinse ratio symbols
        private IIntProperty m_RinseSolventARatioProperty;
        private IIntProperty m_RinseSolventBRatioProperty;
        private IIntProperty m_RinseSolventCRatioProperty;

        // Other Rinse Symbols
        private IIntProperty m_RinseCompletedProperty;
        private IIntProperty m_RinseStateProperty;
        private IIntProperty m_RinseTotalVolumeProperty;
        private IStringProperty m_RinseTotalElapsedTimeProperty;
        private IStringProperty m_RinseStepElapsedTimeProperty;

        private Thread m_SimulationRinseWorkThread;

        /// <summary>Gets or sets a value indicating whether Rinse is triggered by the RinseController.</summary>
        private bool IsRinseTriggered { get; set; }

        /// <summary>Gets or sets a value indicating whether Rinse is started.</summary>
        private bool IsRinseStarted { get; set; }

        /// <summary>Initializes a new instance of the RinseController class.</summary>
        /// <param name="driver">DDK driver instance.</param>
        /// <param name="owner">DDK device instance.</param>
        public RinseController(ASE350Driver driver, IDevice owner)
        {
            this.Init(driver, owner);
        }

        /// <summary>Initialize symbols and variables.</summary>
        /// <param name="driver">DDK driver instance.</param>
        /// <param name="owner">DDK device instance.</param>
        public override void Init(ASE350Driver driver, IDevice owner)
        {
            this.m_Driver = driver;
            this.m_DDK = driver.DDK;
            this.m_MainDevice = driver.MainDevice;
            this.m_Device = owner;

            // Commands and properties for the Rinse feature
            this.m_RinsePreflightProperties = new RinsePreflightProperties();
            this.CreateCommands();
            this.CreateRinseSolventRatioSymbols();
            this.CreateOtherRinseSymbols();

            this.m_RinseSolventARatioProperty.OnSetProperty += this.OnSetRinseProperty;
            this.m_RinseSolventBRatioProperty.OnSetProperty += this.OnSetRinseProperty;
            this.m_RinseSolventCRatioProperty.OnSetProperty += this.OnSetRinseProperty;

            // Reading the device with no property gives Rinse State, and writing with no property
            // sets Solvent A ratio.
            this.m_Device.DefaultGetProperty = this.m_RinseStateProperty;
            this.m_Device.DefaultSetProperty = this.m_RinseSolventARatioProperty;
        }

        /// <summary>Create Rinse Solvent Ratio symbols.</summary>
        private void CreateRinseSolventRatioSymbols()
        {
            // Rinse solvent ratios
            string groupName = Define.Rinse;

            // Type: ratio in percentage
            ITypeInt typeRinse = this.m_DDK.CreateInt(0, Define.MaxSolventRatio);

            // Rinse Solvent A ratio
            // .Rinse Solvent A Ratio
            this.m_RinseSolventARatioProperty = this.m_Device.CreateProperty(groupName + Define.SolventA + Define.Ratio, HelpId.RinseSolventARatio, typeRinse);
            this.m_RinseSolventARatioProperty.AuditLevel = AuditLevel.None;
            this.m_RinseSolventARatioProperty.Writeable = true;
            // Only Solvent A starts from a non-zero default, so a fresh device does not fail the
            // all-zero ratio check.
            this.m_RinseSolventARatioProperty.Update(Define.SolventARatioDefault);

            // Rinse Solvent B ratio
            // .Rinse Solvent B Ratio
            this.m_RinseSolventBRatioProperty = this.m_Device.CreateProperty(groupName + Define.SolventB + Define.Ratio, HelpId.RinseSolventBRatio, typeRinse);
            this.m_RinseSolventBRatioProperty.AuditLevel = AuditLevel.None;
            this.m_RinseSolventBRatioProperty.Writeable = true;
            this.m_RinseSolventBRatioProperty.Update(0);

            // Rinse Solvent C ratio
            // .Rinse Solvent C Ratio
            this.m_RinseSolventCRatioProperty = this.m_Device.CreateProperty(groupName + Define.SolventC + Define.Ratio, HelpId.RinseSolventCRatio, typeRinse);
            this.m_RinseSolventCRatioProperty.AuditLevel = AuditLevel.None;
            this.m_RinseSolventCRatioProperty.Writeable = true;
            this.m_RinseSolventCRatioProperty.Update(0);
        }

        /// <summary>Create command symbols.</summary>
        private void CreateCommands()
        {
            // .Rinse
            this.m_RinseCommand = this.m_Device.CreateCommand(Define.Rinse, HelpId.StartRinse);
            this.m_RinseCommand.AuditLevel = AuditLevel.None;

            // .Abort Rinse
            this.m_AbortRinseCommand = this.m_Device.CreateCommand(Define.Abort + Define.Rinse, HelpId.AbortRinse);
            this.m_AbortRinseCommand.AuditLevel = AuditLevel.None;
            // Handlers are attached after both commands exist, so neither handler can run on a
            // half-built controller.
            this.m_RinseCommand.OnCommand += this.OnRinseCommand;
            this.m_AbortRinseCommand.OnCommand += this.OnAbortRinseCommand;
        }

        /// <summary>Create other rinse symbols.</summary>
        private void CreateOtherRinseSymbols()
        {
            this.m_RinseCompletedProperty = this.m_Device.CreateBooleanProperty(Define.Rinse + Define.Completed, HelpId.RinseCompleted, Define.False, Define.True);
            this.m_RinseCompletedProperty.AuditLevel = AuditLevel.None;
            this.m_RinseCompletedProperty.Update(0);

            // Type: state values
            ITypeInt typeRinseState = this.m_DDK.CreateInt((int)AmpRinseState.Abort, Define.MaxRinseState);
            typeRinseState.AddNamedValue(Define.Rinse + Define.Abort, (int)AmpRinseState.Abort);
            typeRinseState.AddNamedValue(Define.Idle, (int)AmpRinseState.Idle);
            typeRinseState.AddNamedValue(Define.Safety + Define.Check, (int)AmpRinseState.SafetyCheck);
            typeRinseState.AddNamedValue(Define.Load + Define.ing + Define.Tube, (int)AmpRinseState.LoadingTube);
            typeRinseState.AddNamedValue(Define.Load + Define.ing + Define.Rinse + Define.Bottle, (int)AmpRinseState.LoadingRinseBottle);
            typeRinseState.AddNamedValue(Define.Flush + Define.ing, (int)AmpRinseState.Flushing);
            typeRinseState.AddNamedValue(Define.Purging, (int)AmpRinseState.Purging);
            typeRinseState.AddNamedValue(Define.Relieving, (int)AmpRinseState.Relieving);
            typeRinseState.AddNamedValue(Define.Unload + Define.ing + Define.Bottle, (int)AmpRinseState.UnloadingBottle);
            typeRinseState.AddNamedValue(Define.Unload + Define.ing + Define.Tube, (int)AmpRinseState.UnloadingTube);
            typeRinseState.AddNamedValue(Define.Finished + Define.Rinse, (int)AmpRinseState.Finished);
            typeRinseState.AddNamedValue(Define.No + Define.Rinse + Define.Bottle, (int)AmpRinseState.NoTray);

            // .Rinse State
            this.m_RinseStateProperty = this.m_Device.CreateProperty(Define.Rinse + Define.State, HelpId.RinseState, typeRinseState);
            this.m_RinseStateProperty.AuditLevel = AuditLevel.None;
            this.m_RinseStateProperty.Update((int)AmpRinseState.Idle);

            // Type: total calculated delivery volume
            ITypeInt typeTotalVolume = this.m_DDK.CreateInt(0, Define.MaxRinseTotalVolume);
            UnitConversion unitConversion = new UnitConversion();
            typeTotalVolume.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.microLitersPerMinute);

            // .Rinse Total Volume
            this.m_RinseTotalVolumeProperty = this.m_Device.CreateProperty(Define.Rinse + Define.Total + Define.Volume, HelpId.RinseTotalVolume, typeTotalVolume);
            this.m_RinseTotalVolumeProperty.AuditLevel = AuditLevel.Debug;
            this.m_RinseTotalVolumeProperty.Update(0);

            // .Rinse Totel Elapsed Time
            string elapsedTime = Define.Elapsed + Define.Time;
            this.m_RinseTotalElapsedTimeProperty = this.m_Device.CreateProperty(Define.Rinse + Define.Total + elapsedTime, HelpId.RinseTotalElapsedTime, this.m_DDK.CreateString(Define.BufferSize));
            this.m_RinseTotalElapsedTimeProperty.AuditLevel = AuditLevel.None;
            this.m_RinseTotalElapsedTimeProperty.Update(Define.DefaultTimeDisplay);

            // .Rinse Step Elapsed Time
            this.m_RinseStepElapsedTimeProperty = this.m_Device.CreateProperty(Define.Rinse + Define.Step + elapsedTime, HelpId.RinseStepElapsedTime, this.m_DDK.CreateString(Define.BufferSize));
            this.m_RinseStepElapsedTimeProperty.AuditLevel = AuditLevel.Blackbox;
            this.m_RinseStepElapsedTimeProperty.Update(Define.DefaultTimeDisplay);
        }

        /// <summary>Connect to device.</summary>
        /// <returns>True on success, otherwise false.</returns>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>Disconnect from device.</summary>
        /// <returns>True on success, otherwise false.</returns>
        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>Gets device name.</summary>
        /// <returns>Device name.</returns>
        public override string DeviceName()
        {
            return this.m_Device.Name;
        }

        /// <summary>Get Device owner instance.</summary>
        public override IDevice Device
        {
            get
            {
                return this.m_Device;
            }
        }

        /// <summary>Update Status.</summary>
        public override void UpdateStatus()
        {
            // When the main device is not connected, nothing is polled and every symbol keeps its
            // last value, including the completion flags.
            if (!this.m_MainDevice.IsDeviceConnected)
            {
                return;
            }

            // Buffer to receive sensor, status ... etc from driver.
            byte[] buffer = new byte[Define.BufferSize];

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseSolventARatio, buffer, Define.DataSizeOfInt16))
            {
                this.RinseSolventARatio = BitConverter.ToInt16(buffer, 0);
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseSolventBRatio, buffer, Define.DataSizeOfInt16))
            {
                this.RinseSolventBRatio = BitConverter.ToInt16(buffer, 0);
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseSolventCRatio, buffer, Define.DataSizeOfInt16))
            {
                this.RinseSolventCRatio = BitConverter.ToInt16(buffer, 0);
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseState, buffer, Define.DataSizeOfInt16))
            {
                this.RinseState = BitConverter.ToInt16(buffer, 0);

                /* Xrinse is started when the Xrinse state goes to some values, which means there was a delay.
                 * Don't use IsRinseIdle to check when the Xrinse state goes to non-idle. The Xrinse state could go back to idle within one second.
                 * If we miss the non-idle state, IsRinseStarted is always false, so RinseCompleted would be always false. Unable to initiate an injection.
                 * Using IsRinseTriggered to mitigate the issue. */
                if (this.IsRinseStarted == false && this.IsRinseTriggered && this.RinseState != (int)AmpRinseState.Idle && this.RinseState != (int)AmpRinseState.Abort)
                {
                    this.IsRinseStarted = true;
                }

                // Abort Xrinse
                if (this.RinseState == (int)AmpRinseState.Abort)
                {
                    this.RinseCompleted = 0;
                    this.IsRinseStarted = false;
                }

                // Completion is the transition back to Idle after a start was seen. All three
                // flags are cleared so the next rinse needs a new trigger, and RinseCompleted
                // stays 1 until a new command or ResetRinse clears it.
                if (this.IsRinseStarted && this.RinseState == (int)AmpRinseState.Idle)
                {
                    this.RinseCompleted = 1;
                    this.IsRinseStarted = false;
                    this.IsRinseTriggered = false;
                }
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseTotalVolume, buffer, Define.DataSizeOfInt16))
            {
                this.RinseTotalVolume = BitConverter.ToInt16(buffer, 0);
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseTotalElapsedTime, buffer, Define.DataSizeOfInt16))
            {
                // The instrument returns elapsed time as a 16-bit count, which
                // ASE350Device.DisplayTimeInMinuteSecond turns into display text.
                this.RinseTotalElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt16(buffer, 0));
            }

            if (this.m_Driver.Communication.SendCommand((ushort)AmpReadXCommand.ReadRinseStepElapsedTime, buffer, Define.DataSizeOfInt16))
            {
                this.RinseStepElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt16(buffer, 0));
            }
        }

        /// <summary>Reset commands/triggers for Rinse Sequence.</summary>
        internal void ResetRinse()
        {
            this.IsRinseTriggered = false;
            this.IsRinseStarted = false;
            this.RinseCompleted = 0;
        }

        /// <summary>Runs the simulated Rinse command (for Demo Mode).</summary>
        private void SimulateRinseCommand()
        {
            // It's OK to have more than one simulated run. Unless we have alternatives, we can't prevent it.
            this.Device.AuditMessage(AuditLevel.Info, Message.RunRinseInSimulationMode);

            // The stop flag lives on the main device and is cleared here, so an abort issued
            // before this thread starts running is lost.
            this.m_MainDevice.SimulationStopFlag = false;

            // Simulate nine steps with a time delay
            for (int state = 1; state < 10; state++)
            {
                if (this.m_MainDevice.SimulationStopFlag == true)
                {
                    break;
                }

                this.RinseState = state;
                Thread.Sleep(Define.SimulationStepTimeInterval);
            }

            // Whether the run finished or was stopped, the simulated rinse always ends as
            // completed and Idle.
            this.IsRinseTriggered = false;
            this.IsRinseStarted = false;
            this.RinseCompleted = 1;
            this.RinseState = (int)AmpRinseState.Idle;
            this.m_SimulationRinseWorkThread = null;
        }

        /// <summary>Capture the event of Rinse command.</summary>
        /// <param name="args">Symbol event inforamtion.</param>
        private void OnRinseCommand(CommandEventArgs args)
        {
            // In demo mode no instrument command is sent; the worker thread drives RinseState and
            // RinseCompleted.
            if (this.m_Driver.SimulationMode)
            {
                // This blocks Rinse completion until the thread completes.
                this.RinseCompleted = 0;

                // Create the thread as needed (as opposed to an one-time only). This consumes less resources.
                if (this.m_SimulationRinseWorkThread == null)
                {
                    // A second Rinse while the worker is still running starts no new thread,
                    // because the field is only cleared when SimulateRinseCommand returns or an
                    // abort joins the thread.
                    this.m_SimulationRinseWorkThread = new Thread(this.SimulateRinseCommand);
                    this.m_SimulationRinseWorkThread.Name = "SimulateRinseCommand";
                    this.m_SimulationRinseWorkThread.Start();
                }

                return;
            }

            // Here Extraction State XmainState is normally set from Idle to Extracting-Loading, for one of:
            // a sample InitInj event; a calibration start (ICD or EICD); a manual .Extract call.

            if (this.m_MainDevice.SoftwareStartedCalibration)
            {
                this.m_MainDevice.AuditMessage(AuditLevel.Warning, Message.CalibrationInProgress);
                return;
            }

            if (this.m_MainDevice.Extraction.ExtractionState != (int)Xstate.Idle)
            {
                this.m_MainDevice.AuditMessage(AuditLevel.Warning, Message.NoRinseCommand);
                return;
            }

            // The all-zero ratio check applies only to manual, non-sample runs. A sample run with
            // all ratios zero still queues the rinse.
            if (args.RunContext.IsManual && !args.RunContext.IsSample && this.IsAllRinseRatioZero)
            {
                this.m_MainDevice.AuditMessage(AuditLevel.Warning, Message.RinseSolventRatiosAreZero);
                return;
            }

            // Make it possible to from Idle right way. For example in Preflight.
            this.IsRinseTriggered = true;
            this.IsRinseStarted = false;
            this.RinseCompleted = 0;

            // In contrast to old serial driver, send Rinse parameters on new Rinse command.
            this.m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetRinseBetweenExtractions, 1);

            // Then send manual Rinse
            this.m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetStartManualRinse, (short)AmpWriteIntCommandValue.On);
        }

        /// <summary>Abort Rinse upon request.</summary>
        internal void AbortRinse()
        {
            // Abort rinse
            this.m_Driver.Communication.Send((ushort)AmpWriteIntCommand.AbortRinse, (short)AmpWriteIntCommandValue.On);

            // Abort sample dispatch
            this.m_Driver.Communication.Send((ushort)AmpWriteIntCommand.AbortExtraction, (short)AmpWriteIntCommandValue.On);

            this.ResetRinse();
        }

        /// <summary>Capture the event of Rinse command.</summary>
        /// <param name="args">Symbol event information.</param>
        private void OnAbortRinseCommand(CommandEventArgs args)
        {
            // The stop flag makes the worker leave its loop at the next step boundary. Join then
            // waits up to one step interval for that.
            if (this.m_Driver.SimulationMode)
            {
                this.m_MainDevice.SimulationStopFlag = true;
                // Join is only called for a thread in the Running state. A thread caught in Sleep
                // reports WaitSleepJoin, so it is neither joined nor cleared here and clears its
                // own field when it ends.
                if (this.m_SimulationRinseWorkThread != null && this.m_SimulationRinseWorkThread.ThreadState == ThreadState.Running)
                {
                    this.m_SimulationRinseWorkThread.Join();
                    this.m_SimulationRinseWorkThread = null;
                }

                return;
            }

            this.AbortRinse();

            // Special Case: autosampler is third-party instrument which doesn't support intialize inj, coinized run.
            // This is not the preferred way. Because Debit cannot know Xrinse running state. This should only happen in third party device mode.
            if (args.RunContext.IsSample)
            {
                this.m_MainDevice.DeviceAbortInjection();
            }
       }

        /// <summary>Get or Set Rinse Completed State of amp.</summary>
        private int RinseCompleted
        {
            get
            {
                // A null value reads as 0, which means not completed.
                return this.m_RinseCompletedProperty.Value ?? 0;
            }

            set
            {
                this.m_RinseCompletedProperty.Update(value);
            }
        }

        /// <summary>Gets a value indicating whether Rinse is in idle.</summary>
        internal bool IsRinseIdle
        {
            get
            {
                return this.RinseState == (int)AmpRinseState.Idle;
            }
        }

        /// <summary>Get or Set Rinse solvent A ratio setting of amp.</summary>
        internal int RinseSolventARatio
        {
            get
            {
                // Solvent A is cast to short before widening, while B and C unbox straight to int.
                // Each getter's cast has to match the boxed type the property really holds.
                return (int)(this.m_RinseSolventARatioProperty.Value == null ? 0 : (short)this.m_RinseSolventARatioProperty.Value);
            }

            set
            {
                this.m_RinseSolventARatioProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse solvent B ratio setting of amp.</summary>
        internal int RinseSolventBRatio
        {
            get
            {
                return this.m_RinseSolventBRatioProperty.Value ?? 0;
            }

            set
            {
                this.m_RinseSolventBRatioProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse solvent C ratio setting of amp.</summary>
        internal int RinseSolventCRatio
        {
            get
            {
                return this.m_RinseSolventCRatioProperty.Value ?? 0;
            }

            set
            {
                this.m_RinseSolventCRatioProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse state of amp.</summary>
        internal int RinseState
        {
            get
            {
                return this.m_RinseStateProperty.Value ?? 0;
            }

            // Audit the status change since the status value was fetched directly from hardware memory.
            set
            {
                // The audit message is written only when the value changes, so a poll that repeats
                // the same state logs nothing. The cast to RinseStatus is only for the name in the
                // message.
                if (this.m_RinseStateProperty.Value != value)
                {
                    this.m_MainDevice.AuditMessage(AuditLevel.Info, string.Format(CultureInfo.CurrentCulture, Message.RinseStatus, ((RinseStatus)value).ToString()));
                }

                this.m_RinseStateProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse total volume of amp.</summary>
        internal int RinseTotalVolume
        {
            get
            {
               return this.m_RinseTotalVolumeProperty.Value ?? 0;
            }

            set
            {
                this.m_RinseTotalVolumeProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse total elapsed time of amp.</summary>
        internal string RinseTotalElapsedTime
        {
            get
            {
                // Both elapsed-time getters show Define.DefaultTimeDisplay when the stored text is
                // empty.
                return (this.m_RinseTotalElapsedTimeProperty.Value.Length > 0) ? this.m_RinseTotalElapsedTimeProperty.Value : Define.DefaultTimeDisplay;
            }

            set
            {
                this.m_RinseTotalElapsedTimeProperty.Update(value);
            }
        }

        /// <summary>Get or Set Rinse step elapsed time of amp.</summary>
        internal string RinseStepElapsedTime
        {
            get
            {
                return (this.m_RinseStepElapsedTimeProperty.Value.Length > 0) ? this.m_RinseStepElapsedTimeProperty.Value : Define.DefaultTimeDisplay;
            }

            set
            {
                this.m_RinseStepElapsedTimeProperty.Update(value);
            }
        }

        /// <summary>Gets RinsePreflightProperties of RinseController.</summary>
        internal RinsePreflightProperties RinsePreflightProperties
        {
            get
            {
                return this.m_RinsePreflightProperties;
            }
        }

        /// <summary>Gets a value indicating whether all Rinse Ratios are zero.</summary>
        private bool IsAllRinseRatioZero
        {
            get
            {
                // This is true only when all three ratios read 0. A null value counts as 0 through
                // the getters.
                return this.RinseSolventARatio == 0 && this.RinseSolventBRatio == 0 && this.RinseSolventCRatio == 0;
            }
        }

        /// <summary>Capture the event on set Rinse property.</summary>
        /// <param name="args">SetPropertyEventArgs object.</param>
        private void OnSetRinseProperty(SetPropertyEventArgs args)
        {
            try
            {
                // A value that fails to convert or fit in short throws into the catch below. The
                // property is then only audited as a warning and no command is queued.
                short valueInt = (short)ASE350Device.GetIntegerValue(args);

                // Rinse solvent ratios
                if (args.Property == this.m_RinseSolventARatioProperty)
                {
                    this.m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetRinseSolventARatio, valueInt);
                }
                else if (args.Property == this.m_RinseSolventBRatioProperty)
                {
                    this.m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetRinseSolventBRatio, valueInt);
                }
                else if (args.Property == this.m_RinseSolventCRatioProperty)
                {
                    this.m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetRinseSolventCRatio, valueInt);
                }
            }
            catch (Exception ex)
            {
                string message = string.Format(CultureInfo.CurrentCulture, "OnSetRinseProperty: {0}", ex.Message);
                this.Device.AuditMessage(AuditLevel.Warning, message);
            }
        }

        /// <summary>Gets Rinse properties (invalid) used in preflight checking.</summary>
        internal string InvalidProperties
        {
            get
            {
                // Names are joined with ASE350Device.AddDelimiter only before the second and third
                // entries. If A is absent, the string starts directly with B's name.
                string properties = string.Empty;

                if (!this.m_RinsePreflightProperties.RinseSolventRatioA)
                {
                    properties += this.m_RinseSolventARatioProperty.Name;
                }

                // Every flag that skips A still calls AddDelimiter on a possibly empty string, so
                // the result depends on how that helper treats empty input.
                if (!this.m_RinsePreflightProperties.RinseSolventRatioB)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventBRatioProperty.Name;
                }

                if (!this.m_RinsePreflightProperties.RinseSolventRatioC)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventCRatioProperty.Name;
                }

                return properties;
            }
        }

        /// <summary>Gets Rinse properties (valid) used in preflight checking.</summary>
        internal string ExistingProperties
        {
            get
            {
                string properties = string.Empty;

                if (this.m_RinsePreflightProperties.RinseSolventRatioA)
                {
                    properties += this.m_RinseSolventARatioProperty.Name;
                }

                if (this.m_RinsePreflightProperties.RinseSolventRatioB)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventBRatioProperty.Name;
                }

                if (this.m_RinsePreflightProperties.RinseSolventRatioC)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventCRatioProperty.Name;
                }

                return properties;
            }
        }

        /// <summary>Gets Rinse properties that exist but not at timezero.</summary>
        internal string PropertiesNotAtTimeZero
        {
            get
            {
                string properties = string.Empty;

                // A property is listed here when it is assigned in the program but not at the main
                // device's RetentionTimeZero.
                if (this.m_RinsePreflightProperties.RinseSolventRatioA && !this.m_RinsePreflightProperties.RinseSolventRatioARetention)
                {
                    properties += this.m_RinseSolventARatioProperty.Name;
                }

                if (this.m_RinsePreflightProperties.RinseSolventRatioB && !this.m_RinsePreflightProperties.RinseSolventRatioBRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventBRatioProperty.Name;
                }

                if (this.m_RinsePreflightProperties.RinseSolventRatioC && !this.m_RinsePreflightProperties.RinseSolventRatioCRetention)
                {
                    properties = ASE350Device.AddDelimiter(properties);
                    properties += this.m_RinseSolventCRatioProperty.Name;
                }

                return properties;
            }
        }

        /// <summary>Check existence of properties used in preflight.</summary>
        /// <param name="propertyAssignment">Property assignment to be checked.</param>
        internal void CheckProperty(IPropertyAssignmentStep propertyAssignment)
        {
            if (propertyAssignment != null)
            {
                // A value that fails to parse leaves the NotZero flag untouched.
                int value = -1;
                if (propertyAssignment.Property == this.m_RinseSolventARatioProperty)
                {
                    this.m_RinsePreflightProperties.RinseSolventRatioA = true;
                    this.m_RinsePreflightProperties.RinseSolventRatioARetention = (propertyAssignment.Retention == this.m_MainDevice.RetentionTimeZero);
                    // NotZero flags are only ever set to true here. A later zero assignment for
                    // the same property does not clear them, but the Retention flag reflects the
                    // last assignment checked.
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && value != 0)
                    {
                        this.m_RinsePreflightProperties.RinseSolventRatioANotZero = true;
                    }
                }
                else if (propertyAssignment.Property == this.m_RinseSolventBRatioProperty)
                {
                    this.m_RinsePreflightProperties.RinseSolventRatioB = true;
                    this.m_RinsePreflightProperties.RinseSolventRatioBRetention = (propertyAssignment.Retention == this.m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && value != 0)
                    {
                        this.m_RinsePreflightProperties.RinseSolventRatioBNotZero = true;
                    }
                }
                else if (propertyAssignment.Property == this.m_RinseSolventCRatioProperty)
                {
                    this.m_RinsePreflightProperties.RinseSolventRatioC = true;
                    this.m_RinsePreflightProperties.RinseSolventRatioCRetention = (propertyAssignment.Retention == this.m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && value != 0)
                    {
                        this.m_RinsePreflightProperties.RinseSolventRatioCNotZero = true;
                    }
                }
            }
        }
    }
}
