/*
 * Exposes an extraction instrument's solvent settings as device properties: three current solvent
 * ratios, a start and an end gradient ratio for each of solvents A, B and C, and a fixed
 * extraction volume. Init creates every property and subscribes the gradient and volume properties
 * to one set handler, which turns each user write into a command queued on the main device at that
 * write's retention time. UpdateStatus polls the instrument through the driver's communication
 * object and stores each two-byte reply in the matching property. CheckProperty takes one property
 * assignment step at a time and records whether a property was set, whether that happened at
 * retention time zero, and whether it was set to a non-zero value. InvalidProperties and
 * PropertiesNotAtTimeZero then read that record to build preflight error text for the current
 * extraction mode.
 */
using System;
using System.Globalization;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix;
using Mivotor.Torrerix.ASE350Common;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// Subdevice that owns the solvent properties on the device passed to Init. Instrument reads go
    /// through the driver's Communication object, and writes go through the main device's command
    /// queue.
    /// </summary>
    internal class SolventSelection : Subdevice
    {
        #region Fields

        /// <summary>
        /// Driver that supplies the DDK, the main device and the Communication object used by
        /// UpdateStatus.
        /// </summary>
        private ASE350Driver m_Driver;
        /// <summary>
        /// Main device used for the connection check, for queuing commands, and for the
        /// retention-zero value compared in CheckProperty.
        /// </summary>
        private ASE350Device m_MainDevice;
        /// <summary>
        /// Factory for the integer property types that set each property's range.
        /// </summary>
        private IDDK m_DDK;
        /// <summary>
        /// Device that owns every property created here and receives the audit warnings raised by
        /// the set handler.
        /// </summary>
        private IDevice m_Device;
        /// <summary>
        /// Current ratios change only in UpdateStatus; Init neither makes them writeable nor
        /// attaches the set handler to them.
        /// </summary>
        private IIntProperty m_CurrentSolventARatioProperty;
        private IIntProperty m_CurrentSolventBRatioProperty;
        private IIntProperty m_CurrentSolventCRatioProperty;
        /// <summary>
        /// The six gradient fields are matched by reference in both OnSetSolventSelectionProperty
        /// and CheckProperty, so they must stay the same instances that Init created.
        /// </summary>
        private IIntProperty m_SolventAGradientStartProperty;
        private IIntProperty m_SolventAGradientEndProperty;
        private IIntProperty m_SolventBGradientStartProperty;
        private IIntProperty m_SolventBGradientEndProperty;
        private IIntProperty m_SolventCGradientStartProperty;
        private IIntProperty m_SolventCGradientEndProperty;
        /// <summary>
        /// Fixed extraction volume, with its unit set to microliters in Init.
        /// </summary>
        private IIntProperty m_FixedExtractionVolumeProperty;
        /// <summary>
        /// Preflight record that CheckProperty fills and the two message properties read; each call
        /// to Init replaces it with a new instance.
        /// </summary>
        private ExtractPreflightProperties m_ExtractPreflightProperties;

        #endregion Fields

        /// <summary>
        /// All setup happens in Init, so every property exists as soon as the constructor returns.
        /// </summary>
        public SolventSelection(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }

        public override void Init(ASE350Driver driver, IDevice owner)
        {
            // The references must be stored first, because the creation helpers below read m_DDK
            // and m_Device.
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;

            // A fresh record starts every assigned, retention and not-zero flag at its default.
            m_ExtractPreflightProperties = new ExtractPreflightProperties();

            // Current Solvent Ratio Symbols
            CreateCurrentSolventRatioSymbols();

            // SolventGradient Symbols - Start and End Ratio of Solvent A, B and C
            CreateSolventGraidentSymbols();

            // Fixed Extraction symbol    
            ITypeInt intType = m_DDK.CreateInt(Define.FixedExtractionVolumeLowLimit, Define.FixedExtractionVolumeHighLimit);
            // The range runs from the low to the high fixed-volume limit. The unit name comes from
            // the microliter entry of the unit converter.
            CmHelpers.UnitConversion unitConversion = new CmHelpers.UnitConversion();
            intType.Unit = unitConversion.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.MicroLiter);
            // The symbol name is Define.Fixed followed by Define.Volume.
            m_FixedExtractionVolumeProperty = m_Device.CreateProperty(Define.Fixed + Define.Volume, Properties.HelpId.FixedExtractionVolume, intType);
            m_FixedExtractionVolumeProperty.AuditLevel = AuditLevel.None;
            m_FixedExtractionVolumeProperty.Writeable = true;
            // The property starts at the low limit, which keeps it inside its range and matches
            // the getter's fallback when no value is held.
            m_FixedExtractionVolumeProperty.Update(Define.FixedExtractionVolumeLowLimit);

            // When these properties are set, queue the commands.
            m_SolventAGradientStartProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            // One handler serves all seven writable properties and tells them apart by reference.
            // These subscriptions rely on the creation helpers above having already assigned the
            // fields; run before them, they would dereference null.
            m_SolventBGradientStartProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            m_SolventCGradientStartProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            m_SolventAGradientEndProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            m_SolventBGradientEndProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            m_SolventCGradientEndProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);
            m_FixedExtractionVolumeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetSolventSelectionProperty);

            // Solvent A gradient start is the device's default property for both get and set.
            m_Device.DefaultGetProperty = m_SolventAGradientStartProperty;
            m_Device.DefaultSetProperty = m_SolventAGradientStartProperty;
        }

        /// <summary>
        /// Creates the current solvent ratio symbols.
        /// </summary>
        private void CreateCurrentSolventRatioSymbols()
        {
            string current = Define.Current;

            // A single integer type, from zero to Define.MaxSolventRatio, is shared by all three
            // current-ratio properties.
            ITypeInt intType = m_DDK.CreateInt(0, Define.MaxSolventRatio);

            // Each name is built as Current, then the solvent letter, then Ratio. Solvent A starts
            // at Define.SolventARatioDefault, while B and C start at zero.
            m_CurrentSolventARatioProperty = m_Device.CreateProperty(current + Define.SolventA + Define.Ratio, Properties.HelpId.CurrentSolventARatio, intType);
            m_CurrentSolventARatioProperty.AuditLevel = AuditLevel.None;
            m_CurrentSolventARatioProperty.Update(Define.SolventARatioDefault);

            m_CurrentSolventBRatioProperty = m_Device.CreateProperty(current + Define.SolventB + Define.Ratio, Properties.HelpId.CurrentSolventBRatio, intType);
            m_CurrentSolventBRatioProperty.AuditLevel = AuditLevel.None;
            m_CurrentSolventBRatioProperty.Update(0);

            m_CurrentSolventCRatioProperty = m_Device.CreateProperty(current + Define.SolventC + Define.Ratio, Properties.HelpId.CurrentSolventCRatio, intType);
            m_CurrentSolventCRatioProperty.AuditLevel = AuditLevel.None;
            m_CurrentSolventCRatioProperty.Update(0);
        }

        /// <summary>
        /// Creates the solvent graident symbols.
        /// </summary>
        private void CreateSolventGraidentSymbols()
        {
            // All six gradient properties share one type from zero to Define.MaxSolventRatio and
            // start at zero. As a result, IsAllSolventStartRatioZero and IsAllSolventEndRatioZero
            // are both true right after Init.
            ITypeInt typeInt = m_DDK.CreateInt(0, Define.MaxSolventRatio);

            // Create Solvent A Gradient
            string solventGradient = Define.SolventA + Define.Gradient;
            // Each name is the solvent letter, then Gradient, then Start or End. The prefix
            // variable is reassigned below for B and C.
            m_SolventAGradientStartProperty = m_Device.CreateProperty(solventGradient + Define.Start, Properties.HelpId.SolventAGradientStart, typeInt);
            m_SolventAGradientStartProperty.AuditLevel = AuditLevel.None;
            m_SolventAGradientStartProperty.Writeable = true;
            m_SolventAGradientStartProperty.Update(0);

            m_SolventAGradientEndProperty = m_Device.CreateProperty(solventGradient + Define.End, Properties.HelpId.SolventAGradientEnd, typeInt);
            m_SolventAGradientEndProperty.AuditLevel = AuditLevel.None;
            m_SolventAGradientEndProperty.Writeable = true;
            m_SolventAGradientEndProperty.Update(0);

            // Create Solvent B Gradient
            solventGradient = Define.SolventB + Define.Gradient;
            m_SolventBGradientStartProperty = m_Device.CreateProperty(solventGradient + Define.Start, Properties.HelpId.SolventBGradientStart, typeInt);
            m_SolventBGradientStartProperty.AuditLevel = AuditLevel.None;
            m_SolventBGradientStartProperty.Writeable = true;
            m_SolventBGradientStartProperty.Update(0);

            m_SolventBGradientEndProperty = m_Device.CreateProperty(solventGradient + Define.End, Properties.HelpId.SolventBGradientEnd, typeInt);
            m_SolventBGradientEndProperty.AuditLevel = AuditLevel.None;
            m_SolventBGradientEndProperty.Writeable = true;
            m_SolventBGradientEndProperty.Update(0);

            // Create Solvent C Gradient
            solventGradient = Define.SolventC + Define.Gradient;
            m_SolventCGradientStartProperty = m_Device.CreateProperty(solventGradient + Define.Start, Properties.HelpId.SolventCGradientStart, typeInt);
            m_SolventCGradientStartProperty.AuditLevel = AuditLevel.None;
            m_SolventCGradientStartProperty.Writeable = true;
            m_SolventCGradientStartProperty.Update(0);

            m_SolventCGradientEndProperty = m_Device.CreateProperty(solventGradient + Define.End, Properties.HelpId.SolventCGradientEnd, typeInt);
            m_SolventCGradientEndProperty.AuditLevel = AuditLevel.None;
            m_SolventCGradientEndProperty.Writeable = true;
            m_SolventCGradientEndProperty.Update(0);
        }

        /// <summary>
        /// This subdevice opens nothing of its own and reports success.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Reports success without releasing anything.
        /// </summary>
        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Returns the name of the owner device given to Init.
        /// </summary>
        public override string DeviceName()
        {
            return m_Device.Name;
        }

        public override IDevice Device
        {
            get { return m_Device; }
        }

        /// <summary>
        /// This is called when the device is online and should update the properties.
        /// </summary>
        public override void UpdateStatus()
        {
            // Polling stops at once while the main device reports no connection, so every property
            // keeps its last value.
            if (!m_MainDevice.IsDeviceConnected) { return; }

            // One buffer serves all ten requests, and each reply is read from its first two bytes.
            byte[] data = new byte[Define.BufferSize];

            // Update the current solvent ratios.

            // Solvent A
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.CurrentSovlentARatioRequest, data, sizeof(Int16)))
            {
                // Each request asks for sizeof(Int16) bytes, and BitConverter reads them in host
                // byte order; on a little-endian host, bytes 0x32 then 0x00 give 50. The short is
                // widened to int and stored through the property setter. If SendCommand returns
                // false, this property stays unchanged and polling continues with the next
                // request.
                CurrentSolventARatio = BitConverter.ToInt16(data, 0);
            }

            // Solvent B
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.CurrentSovlentBRatioRequest, data, sizeof(Int16)))
            {
                // Solvent B and C follow the same pattern, each with its own request code.
                CurrentSolventBRatio = BitConverter.ToInt16(data, 0);
            }

            // Solvent C
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.CurrentSovlentCRatioRequest, data, sizeof(Int16)))
            {
                CurrentSolventCRatio = BitConverter.ToInt16(data, 0);
            }

            // Solvent A Start Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventAGradientStartRequest, data, sizeof(Int16)))
            {
                // Once the instrument replies, the start and end ratios it reports overwrite
                // whatever value the property held before.
                SolventAGradientStart = BitConverter.ToInt16(data, 0);
            }

            // Solvent B Start Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventBGradientStartRequest, data, sizeof(Int16)))
            {
                SolventBGradientStart = BitConverter.ToInt16(data, 0);
            }

            // Solvent C Start Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventCGradientStartRequest, data, sizeof(Int16)))
            {
                SolventCGradientStart = BitConverter.ToInt16(data, 0);
            }

            // Solvent A End Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventAGradientEndRequest, data, sizeof(Int16)))
            {
                SolventAGradientEnd = BitConverter.ToInt16(data, 0);
            }

            // Solvent B End Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventBGradientEndRequest, data, sizeof(Int16)))
            {
                SolventBGradientEnd = BitConverter.ToInt16(data, 0);
            }

            // Solvent C End Ratio
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.SolventCGradientEndRequest, data, sizeof(Int16)))
            {
                SolventCGradientEnd = BitConverter.ToInt16(data, 0);
            }

            // Fixed Extraction Volume
            if (m_Driver.Communication.SendCommand((ushort)PumpControl.TransmitCommand.FixedExtractionVolume, data, sizeof(Int16)))
            {
                // The fixed volume is also read as a two-byte signed value, so it uses the same
                // reply format as the ratios.
                FixedExtractionVolume = BitConverter.ToInt16(data, 0);
            }
        }

        /// <summary>
        /// Runs for every write to the six gradient properties and the fixed volume. Instead of
        /// sending to the instrument directly, it queues a command at the write's retention time
        /// and leaves the main device to decide when it runs.
        /// </summary>
        private void OnSetSolventSelectionProperty(SetPropertyEventArgs args)
        {
            try
            {
                // The new value is narrowed to Int16 before being passed to QueueCommand.
                Int16 value = (Int16)ASE350Device.GetIntegerValue(args);

                // Properties are matched by reference, and any property not listed here queues
                // nothing.
                if (args.Property == m_SolventAGradientStartProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventAGradientStart, value);
                }
                else if (args.Property == m_SolventBGradientStartProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventBGradientStart, value);
                }
                else if (args.Property == m_SolventCGradientStartProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventCGradientStart, value);
                }
                else if (args.Property == m_SolventAGradientEndProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventAGradientEnd, value);
                }
                else if (args.Property == m_SolventBGradientEndProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventBGradientEnd, value);
                }
                else if (args.Property == m_SolventCGradientEndProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetSolventCGradientEnd, value);
                }
                else if (args.Property == m_FixedExtractionVolumeProperty)
                {
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetFixedExtractionVolume, value);
                }
            }
            catch (Exception ex)
            {
                // An exception from reading the value or from queuing becomes a warning audit
                // message on this device instead of propagating. No command is queued for that
                // write.
                string msg = String.Format(CultureInfo.CurrentCulture, "OnSetSolventSelectionProperty: {0}", ex.Message);
                Device.AuditMessage(AuditLevel.Warning, msg);
            }
        }

        #region Properties

        /// <summary>
        /// The getter returns 0 when the property holds no value; the setter stores the new value
        /// with Update.
        /// </summary>
        internal int CurrentSolventARatio
        {
            get
            {
                if (m_CurrentSolventARatioProperty.Value == null)
                    return 0;

                // Value.Value is read only after the null check, so an empty property never
                // reaches this line.
                return m_CurrentSolventARatioProperty.Value.Value;
            }
            set { m_CurrentSolventARatioProperty.Update(value); }
        }

        internal int CurrentSolventBRatio
        {
            get
            {
                if (m_CurrentSolventBRatioProperty.Value == null)
                    return 0;

                return m_CurrentSolventBRatioProperty.Value.Value;
            }
            set { m_CurrentSolventBRatioProperty.Update(value); }
        }

        internal int CurrentSolventCRatio
        {
            get
            {
                if (m_CurrentSolventCRatioProperty.Value == null)
                    return 0;

                return m_CurrentSolventCRatioProperty.Value.Value;
            }
            set { m_CurrentSolventCRatioProperty.Update(value); }
        }

        /// <summary>
        /// Gets a value indicating whether [is all solvent start ratio zero].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is all solvent start ratio zero]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsAllSolventStartRatioZero
        {
            get
            {
                // The getters turn an empty property into zero, so unset ratios count as zero. For
                // example, starts of 0, 0 and 30 give false.
                return (SolventAGradientStart == 0 && SolventBGradientStart == 0 && SolventCGradientStart == 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is all solvent end ratio zero].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is all solvent end ratio zero]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsAllSolventEndRatioZero
        {
            get
            {
                // Applies the same rule to the three end ratios.
                return (SolventAGradientEnd == 0 && SolventBGradientEnd == 0 && SolventCGradientEnd == 0);
            }
        }

        /// <summary>
        /// Uses the same null-to-zero fallback as the current ratios; the B and C starts and all
        /// three ends below repeat it.
        /// </summary>
        internal int SolventAGradientStart
        {
            get
            {
                if (m_SolventAGradientStartProperty.Value == null)
                    return 0;

                return m_SolventAGradientStartProperty.Value.Value;
            }
            set { m_SolventAGradientStartProperty.Update(value); }
        }

        internal int SolventBGradientStart
        {
            get
            {
                if (m_SolventBGradientStartProperty.Value == null)
                    return 0;

                return m_SolventBGradientStartProperty.Value.Value;
            }
            set { m_SolventBGradientStartProperty.Update(value); }
        }

        internal int SolventCGradientStart
        {
            get
            {
                if (m_SolventCGradientStartProperty.Value == null)
                    return 0;

                return m_SolventCGradientStartProperty.Value.Value;
            }
            set { m_SolventCGradientStartProperty.Update(value); }
        }

        internal int SolventAGradientEnd
        {
            get
            {
                if (m_SolventAGradientEndProperty.Value == null)
                    return 0;

                return m_SolventAGradientEndProperty.Value.Value;
            }
            set { m_SolventAGradientEndProperty.Update(value); }
        }

        internal int SolventBGradientEnd
        {
            get
            {
                if (m_SolventBGradientEndProperty.Value == null)
                    return 0;

                return m_SolventBGradientEndProperty.Value.Value;
            }
            set { m_SolventBGradientEndProperty.Update(value); }
        }

        internal int SolventCGradientEnd
        {
            get
            {
                if (m_SolventCGradientEndProperty.Value == null)
                    return 0;

                return m_SolventCGradientEndProperty.Value.Value;
            }
            set { m_SolventCGradientEndProperty.Update(value); }
        }

        /// <summary>
        /// Unlike the ratio getters, an empty value here yields the low volume limit rather than
        /// zero, matching the value set in Init.
        /// </summary>
        internal int FixedExtractionVolume
        {
            get
            {
                if (m_FixedExtractionVolumeProperty.Value == null)
                {
                    return Define.FixedExtractionVolumeLowLimit;
                }

                return m_FixedExtractionVolumeProperty.Value.Value;
            }
            set { m_FixedExtractionVolumeProperty.Update(value); }
        }

        /// <summary>
        /// Returns the record that CheckProperty fills, including ExtractMode, which both message
        /// properties switch on.
        /// </summary>
        internal ExtractPreflightProperties ExtractPreflightProperties
        {
            get { return m_ExtractPreflightProperties; }
        }

        /// <summary>
        /// Invalid properties to be displayed in the preflight error message.
        /// </summary>
        internal string InvalidProperties
        {
            get
            {
                // Collects the names of properties the record marks as never assigned.
                string invalidProperties = string.Empty;
                // Fixed-volume mode checks only the fixed volume, gradient mode checks the six
                // gradient properties, and any other mode returns an empty string.
                switch (ExtractPreflightProperties.ExtractMode)
                {
                    case ExtractMode.FixedVolume:
                        if (!m_ExtractPreflightProperties.FixedExtractionVolume)
                        {
                            invalidProperties += m_FixedExtractionVolumeProperty.Name;
                        }
                        break;

                    case ExtractMode.Gradient:
                        // The first name is appended directly, and each later name first passes
                        // the string through AddDelimiter. For example, if only B start and C end
                        // are missing, B's name follows AddDelimiter of the empty string, and C's
                        // name follows AddDelimiter of that result.
                        if (!m_ExtractPreflightProperties.SolventAGradientStart)
                        {
                            invalidProperties += m_SolventAGradientStartProperty.Name;
                        }
                        if (!m_ExtractPreflightProperties.SolventBGradientStart)
                        {
                            invalidProperties = ASE350Device.AddDelimiter(invalidProperties);
                            invalidProperties += m_SolventBGradientStartProperty.Name;
                        }
                        if (!m_ExtractPreflightProperties.SolventCGradientStart)
                        {
                            invalidProperties = ASE350Device.AddDelimiter(invalidProperties);
                            invalidProperties += m_SolventCGradientStartProperty.Name;
                        }
                        if (!m_ExtractPreflightProperties.SolventAGradientEnd)
                        {
                            invalidProperties = ASE350Device.AddDelimiter(invalidProperties);
                            invalidProperties += m_SolventAGradientEndProperty.Name;
                        }
                        if (!m_ExtractPreflightProperties.SolventBGradientEnd)
                        {
                            invalidProperties = ASE350Device.AddDelimiter(invalidProperties);
                            invalidProperties += m_SolventBGradientEndProperty.Name;
                        }
                        if (!m_ExtractPreflightProperties.SolventCGradientEnd)
                        {
                            invalidProperties = ASE350Device.AddDelimiter(invalidProperties);
                            invalidProperties += m_SolventCGradientEndProperty.Name;
                        }
                        break;
                }

                return invalidProperties;
            }
        }

        /// <summary>
        /// Properties that are not at time zero to be displayed in the preflight error message.
        /// </summary>
        internal string PropertiesNotAtTimeZero
        {
            get
            {
                // Lists properties that were assigned but not at retention time zero. A property
                // that was never assigned is left to InvalidProperties instead.
                string propertiesNotAtTimezero = string.Empty;
                switch (ExtractPreflightProperties.ExtractMode)
                {
                    case ExtractMode.FixedVolume:
                        // The volume is reported here only when it was assigned at a retention
                        // time other than zero.
                        if (m_ExtractPreflightProperties.FixedExtractionVolume && !m_ExtractPreflightProperties.FixedExtractionVolumeRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_FixedExtractionVolumeProperty.Name;
                        }
                        break;

                    case ExtractMode.Gradient:
                        // For example, if A start was assigned at time zero and B end at a later
                        // time, only B end's name is listed.
                        if (m_ExtractPreflightProperties.SolventAGradientStart && !m_ExtractPreflightProperties.SolventAGradientStartRetention)
                        {
                            propertiesNotAtTimezero += m_SolventAGradientStartProperty.Name;
                        }
                        if (m_ExtractPreflightProperties.SolventBGradientStart && !m_ExtractPreflightProperties.SolventBGradientStartRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_SolventBGradientStartProperty.Name;
                        }
                        if (m_ExtractPreflightProperties.SolventCGradientStart && !m_ExtractPreflightProperties.SolventCGradientStartRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_SolventCGradientStartProperty.Name;
                        }
                        if (m_ExtractPreflightProperties.SolventAGradientEnd && !m_ExtractPreflightProperties.SolventAGradientEndRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_SolventAGradientEndProperty.Name;
                        }
                        if (m_ExtractPreflightProperties.SolventBGradientEnd && !m_ExtractPreflightProperties.SolventBGradientEndRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_SolventBGradientEndProperty.Name;
                        }
                        if (m_ExtractPreflightProperties.SolventCGradientEnd && !m_ExtractPreflightProperties.SolventCGradientEndRetention)
                        {
                            propertiesNotAtTimezero = ASE350Device.AddDelimiter(propertiesNotAtTimezero);
                            propertiesNotAtTimezero += m_SolventCGradientEndProperty.Name;
                        }
                        break;
                }

                // Returns an empty string when every assigned property was set at time zero, or
                // when the mode is neither fixed volume nor gradient.
                return propertiesNotAtTimezero;
            }
        }
        #endregion Properties

        /// <summary>
        /// Takes one property assignment step per call. A null step, or a step for any other
        /// property such as a current ratio, changes nothing.
        /// </summary>
        internal void CheckProperty(IPropertyAssignmentStep propertyAssignment)
        {
            if (propertyAssignment != null)
            {
                // The value starts at -1 and is used only when GetIntegerPropertyValue returns
                // true.
                int value = -1;
                if (propertyAssignment.Property == m_SolventAGradientStartProperty)
                {
                    // Marks the property as assigned. Each later assignment of the same property
                    // overwrites the retention flag, so the last step checked decides it.
                    m_ExtractPreflightProperties.SolventAGradientStart = true;
                    m_ExtractPreflightProperties.SolventAGradientStartRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    // This code only ever sets the not-zero flag to true and never clears it. For
                    // example, a value of 40 at time zero sets all three flags; a later 0 at
                    // another time turns the retention flag false but leaves not-zero true.
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventAGradientStartNotZero = true;
                    }
                }
                else
                    if (propertyAssignment.Property == m_SolventBGradientStartProperty)
                {
                    // Sets the same three flags for solvent B's start ratio.
                    m_ExtractPreflightProperties.SolventBGradientStart = true;
                    m_ExtractPreflightProperties.SolventBGradientStartRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventBGradientStartNotZero = true;
                    }
                } 
                else
                    if (propertyAssignment.Property == m_SolventCGradientStartProperty)
                {
                    m_ExtractPreflightProperties.SolventCGradientStart = true;
                    m_ExtractPreflightProperties.SolventCGradientStartRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventCGradientStartNotZero = true;
                    }
                } 
                else
                    if (propertyAssignment.Property == m_SolventAGradientEndProperty)
                {
                    // End ratios follow the same pattern, filling the End, EndRetention and
                    // EndNotZero flags.
                    m_ExtractPreflightProperties.SolventAGradientEnd = true;
                    m_ExtractPreflightProperties.SolventAGradientEndRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventAGradientEndNotZero = true;
                    }
                } 
                else
                    if (propertyAssignment.Property == m_SolventBGradientEndProperty)
                {
                    m_ExtractPreflightProperties.SolventBGradientEnd = true;
                    m_ExtractPreflightProperties.SolventBGradientEndRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventBGradientEndNotZero = true;
                    }
                }
                else
                    if (propertyAssignment.Property == m_SolventCGradientEndProperty)
                {
                    m_ExtractPreflightProperties.SolventCGradientEnd = true;
                    m_ExtractPreflightProperties.SolventCGradientEndRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
                    if (ASE350Device.GetIntegerPropertyValue(propertyAssignment, out value) && (value != 0))
                    {
                        m_ExtractPreflightProperties.SolventCGradientEndNotZero = true;
                    }
                } 
                else
                    if (propertyAssignment.Property == m_FixedExtractionVolumeProperty)
                {
                    // The fixed volume records only assignment and retention; its value is not
                    // compared with zero.
                    m_ExtractPreflightProperties.FixedExtractionVolume = true;
                    m_ExtractPreflightProperties.FixedExtractionVolumeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);                    
                }
            }
        }
    }
}
