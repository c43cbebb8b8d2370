/*
 * Publishes an instrument's maintenance counters as a child device: seven counters (extraction,
 * pump stroke, pump seal stroke, static valve cycle, static valve seal cycle, display hours and
 * module-on hours), each with a total and a lifetime value. Init builds the device, its fourteen
 * double properties and seven reset commands, and it has to run before any other member, because
 * every other member reads the fields it fills. UpdateStatus polls the instrument for all fourteen
 * values through the driver's communication channel and writes each result into its property
 * through the float accessors. The reset commands go through OnCommand, which queues a matching
 * instrument command on the main device rather than clearing any property locally.
 */
using System;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// Child device whose counter state lives only in DDK properties: the class keeps no counter
    /// values of its own, so the accessors below read and write those properties directly.
    /// </summary>
    internal class Wellness : Subdevice
    {
        #region attributes

        /// <summary>
        /// Source of the DDK, the main device and the Communication channel that UpdateStatus sends
        /// its read requests through.
        /// </summary>
        private ASE350Driver m_Driver;
        private IDDK m_DDK;
        /// <summary>
        /// Device created in Init; every property and command below belongs to it, and Device and
        /// DeviceName return it.
        /// </summary>
        private IDevice m_Device;
        /// <summary>
        /// Main device that reports whether the instrument is connected and owns the command queue
        /// the reset handler posts to.
        /// </summary>
        private ASE350Device m_MainDevice;
        
        /// <summary>
        /// Each counter has a total and a lifetime property. Only the totals get a reset command in
        /// this class, so the lifetime values change only through their setters, which UpdateStatus
        /// calls after each successful read.
        /// </summary>
        private IDoubleProperty m_TotalExtractionProperty;
        private IDoubleProperty m_LifetimeExtractionProperty;
        private ICommand m_ResetTotalExtractionCommand;
        
        private IDoubleProperty m_TotalPumpStrokeProperty;
        private IDoubleProperty m_LifetimePumpStrokeProperty;
        private ICommand m_ResetTotalPumpStrokeCommand;
        
        private IDoubleProperty m_TotalPumpSealStrokeProperty;
        private IDoubleProperty m_LifetimePumpSealStrokeProperty;
        private ICommand m_ResetTotalPumpSealStrokeCommand;
        
        private IDoubleProperty m_TotalStaticValveCycleProperty;
        private IDoubleProperty m_LifetimeStaticValveCycleProperty;
        private ICommand m_ResetTotalStaticValveCycleCommand;
        
        private IDoubleProperty m_TotalStaticValveSealCycleProperty;
        private IDoubleProperty m_LifetimeStaticValveSealCycleProperty;
        private ICommand m_ResetTotalStaticValveSealCycleCommand;
        
        private IDoubleProperty m_TotalHourDisplayProperty;
        private IDoubleProperty m_LifetimeHourDisplayProperty;
        private ICommand m_ResetTotalHourDisplayCommand;
        
        private IDoubleProperty m_TotalHourModuleOnProperty;
        private IDoubleProperty m_LifetimeHourModuleOnProperty;
        private ICommand m_ResetTotalHourModuleOnCommand;

        #endregion
        #region constructor

        /// <summary>
        /// All setup is delegated to Init, so the fields are filled as soon as construction
        /// finishes.
        /// </summary>
        public Wellness(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }

        #endregion
        #region private methods

        /// <summary>
        /// Precondition: driver.DDK and driver.MainDevice must already be set, because they are
        /// copied into fields and used straight away. Properties are created first, then the reset
        /// commands, and the default property is assigned last, once the property it points to
        /// exists.
        /// </summary>
        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            // The new device is nested under the owner passed in, so it appears as a child of that
            // device rather than as a separate top-level device.
            m_Device = m_DDK.CreateDevice(Define.Wellness,
                                          HelpId.Wellness);
            m_Device.SetOwner(owner);
            m_Device.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;

            // One type object is shared by all fourteen properties. Its lower bound is 0 and its
            // upper bound is float.MaxValue, which matches the float values the accessors write,
            // so counters are always held as non-negative numbers.
            var double_type = m_DDK.CreateDouble(0, float.MaxValue, 0);
            m_TotalExtractionProperty = m_Device.CreateProperty(Define.Total + Define.Extraction,
                                                                HelpId.TotalExtraction,
                                                                double_type);
            m_TotalExtractionProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            // Each property is seeded with 0 here. Without this seed, a getter called before the
            // first successful poll would reach its null fallback instead of reading a stored
            // value.
            m_TotalExtractionProperty.Update(0);
            m_LifetimeExtractionProperty = m_Device.CreateProperty(Define.Lifetime + Define.Extraction,
                                                                   HelpId.LifetimeExtraction,
                                                                   double_type);
            m_LifetimeExtractionProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimeExtractionProperty.Update(0);

            // prefix holds the counter's part of the name, and Define.Total or Define.Lifetime
            // goes in front of it. CreateResetCommands builds the same counter parts after
            // Define.Reset + Define.Total. If one of these parts changes, the property name and
            // the command name change together only when both places are edited.
            var prefix = Define.Pump + Define.Stroke;
            m_TotalPumpStrokeProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                HelpId.TotalPumpStroke,
                                                                double_type);
            m_TotalPumpStrokeProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalPumpStrokeProperty.Update(0);
            m_LifetimePumpStrokeProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                   HelpId.TotalPumpStroke,
                                                                   double_type);
            m_LifetimePumpStrokeProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimePumpStrokeProperty.Update(0);

            // prefix is reassigned for each counter. Every pair of properties has to be created
            // before the next reassignment, or the lifetime property would get the wrong name.
            prefix = Define.Pump + Define.Seal + Define.Stroke;
            m_TotalPumpSealStrokeProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                    HelpId.TotalPumpSealStroke,
                                                                    double_type);
            m_TotalPumpSealStrokeProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalPumpSealStrokeProperty.Update(0);
            m_LifetimePumpSealStrokeProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                       HelpId.LifetimePumpSealStroke,
                                                                       double_type);
            m_LifetimePumpSealStrokeProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimePumpSealStrokeProperty.Update(0);

            prefix = Define.Static + Define.Valve + Define.Cycle;
            m_TotalStaticValveCycleProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                      HelpId.TotalStaticValveCycle,
                                                                      double_type);
            m_TotalStaticValveCycleProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalStaticValveCycleProperty.Update(0);
            m_LifetimeStaticValveCycleProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                         HelpId.LifetimeStaticValveCycle,
                                                                         double_type);
            m_LifetimeStaticValveCycleProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimeStaticValveCycleProperty.Update(0);

            prefix = Define.Static + Define.Valve + Define.Seal + Define.Cycle;
            m_TotalStaticValveSealCycleProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                          HelpId.TotalStaticValveSealCycle,
                                                                          double_type);
            m_TotalStaticValveSealCycleProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalStaticValveSealCycleProperty.Update(0);
            m_LifetimeStaticValveSealCycleProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                             HelpId.LifetimeStaticValveSealCycle,
                                                                             double_type);
            m_LifetimeStaticValveSealCycleProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimeStaticValveSealCycleProperty.Update(0);
            
            prefix = Define.Hour + Define.Display;
            m_TotalHourDisplayProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                 HelpId.TotalHourDisplay,
                                                                 double_type);
            m_TotalHourDisplayProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalHourDisplayProperty.Update(0);
            m_LifetimeHourDisplayProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                     HelpId.LifetimeHourDisplay,
                                                                     double_type);
            m_LifetimeHourDisplayProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimeHourDisplayProperty.Update(0);
            
            // The module-on hour pair is the last one built; the fourteen properties are now all
            // seeded with 0.
            prefix = Define.Hour + Define.Module + Define.On;
            m_TotalHourModuleOnProperty = m_Device.CreateProperty(Define.Total + prefix,
                                                                  HelpId.TotalHourModuleOn,
                                                                  double_type);
            m_TotalHourModuleOnProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_TotalHourModuleOnProperty.Update(0);
            m_LifetimeHourModuleOnProperty = m_Device.CreateProperty(Define.Lifetime + prefix,
                                                                      HelpId.LifetimeHourModuleOn,
                                                                      double_type);
            m_LifetimeHourModuleOnProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.ChangeOk;
            m_LifetimeHourModuleOnProperty.Update(0);

            // The commands do not refer to the properties, so this call could move. It must still
            // come before any command can be run, because the handler compares against the command
            // fields it sets.
            CreateResetCommands();

            // Total extraction is made the device's default property, so a read of the device with
            // no property named returns that value.
            m_Device.DefaultGetProperty = m_TotalExtractionProperty;
        }

        /// <summary>
        /// Builds the seven reset commands. Each name is Reset + Total + the counter's name parts.
        /// All seven share the one OnCommand handler, which tells them apart only by name, so the
        /// seven names must stay distinct.
        /// </summary>
        private void CreateResetCommands()
        {
            var prefix = Define.Reset+Define.Total;
            
            m_ResetTotalExtractionCommand = m_Device.CreateCommand(prefix+Define.Extraction, 
                                                                   HelpId.ResetTotalExtraction);
            // The five counting resets are given AuditLevel.Critical. The two hour resets further
            // down use AuditLevel.Alter.
            m_ResetTotalExtractionCommand.AuditLevel = AuditLevel.Critical;
            // The handler is added with +=, so running CreateResetCommands twice on the same
            // commands would attach OnCommand twice and queue each reset twice.
            m_ResetTotalExtractionCommand.OnCommand += OnCommand;
            
            m_ResetTotalPumpStrokeCommand = m_Device.CreateCommand(prefix + Define.Pump + Define.Stroke, 
                                                                   HelpId.ResetTotalPumpStroke);
            m_ResetTotalPumpStrokeCommand.AuditLevel = AuditLevel.Critical;
            m_ResetTotalPumpStrokeCommand.OnCommand += OnCommand;
            
            m_ResetTotalPumpSealStrokeCommand = m_Device.CreateCommand(prefix + Define.Pump + Define.Seal + Define.Stroke, 
                                                                       HelpId.ResetTotalPumpSealStroke);
            m_ResetTotalPumpSealStrokeCommand.AuditLevel = AuditLevel.Critical;
            m_ResetTotalPumpSealStrokeCommand.OnCommand += OnCommand;
            
            m_ResetTotalStaticValveCycleCommand = m_Device.CreateCommand(prefix + Define.Static + Define.Valve+Define.Cycle, 
                                                                         HelpId.ResetTotalStaticValveCycle);
            m_ResetTotalStaticValveCycleCommand.AuditLevel = AuditLevel.Critical;
            m_ResetTotalStaticValveCycleCommand.OnCommand += OnCommand;
            
            m_ResetTotalStaticValveSealCycleCommand = m_Device.CreateCommand(prefix+Define.Static+Define.Valve+Define.Seal+Define.Cycle, 
                                                                             HelpId.ResetTotalStaticValveCycle);
            m_ResetTotalStaticValveSealCycleCommand.AuditLevel = AuditLevel.Critical;
            m_ResetTotalStaticValveSealCycleCommand.OnCommand += OnCommand;
            
            m_ResetTotalHourDisplayCommand = m_Device.CreateCommand(prefix + Define.Hour + Define.Display, 
                                                                    HelpId.ResetTotalHourDisplay);
            // The display-hour and module-on-hour resets use Alter rather than Critical, unlike
            // the other five reset commands.
            m_ResetTotalHourDisplayCommand.AuditLevel = AuditLevel.Alter;
            m_ResetTotalHourDisplayCommand.OnCommand += OnCommand;
            
            m_ResetTotalHourModuleOnCommand = m_Device.CreateCommand(prefix + Define.Hour + Define.Module + Define.On, 
                                                                     HelpId.ResetTotalHourModuleOn);
            m_ResetTotalHourModuleOnCommand.AuditLevel = AuditLevel.Alter;
            m_ResetTotalHourModuleOnCommand.OnCommand += OnCommand;
        }

        /// <summary>
        /// Compares the incoming command name with each stored command in turn; the first match
        /// wins and the rest are skipped. A name that matches none of the seven is ignored
        /// silently. If two names were ever equal, only the first branch could run. No property is
        /// changed here: the reset value shows only after the next UpdateStatus reads the counter
        /// back from the instrument.
        /// </summary>
        private void OnCommand(CommandEventArgs args)
        {
            if (args.Command.Name == m_ResetTotalExtractionCommand.Name)
            {
                // Every reset is queued with the main device's RetentionTimeZero value and an
                // empty payload, because the CommandId alone selects which counter the instrument
                // resets. Queuing instead of sending directly keeps the reset in order with the
                // main device's other queued commands.
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalExtraction,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalPumpStrokeCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalPumpStroke,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalPumpSealStrokeCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalPumpSealStroke,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalStaticValveCycleCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalStaticValveCycle,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalStaticValveSealCycleCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalStaticValveSealCycle,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalHourDisplayCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalHourDisplay,
                                                       new EmptyStruct());
            }
            else if (args.Command.Name == m_ResetTotalHourModuleOnCommand.Name)
            {
                m_MainDevice.QueueCommand<EmptyStruct>(m_MainDevice.RetentionTimeZero,
                                                       CommandId.ResetTotalHourModuleOn,
                                                       new EmptyStruct());
            }
        }
        #endregion
        
        #region public methods
        
        /// <summary>
        /// Connect and Disconnect succeed without any I/O. The link belongs to the main device, and
        /// UpdateStatus checks its state on every call.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }
        
        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Returns the name given to the device in Init, so Init must have run first.
        /// </summary>
        public override string DeviceName()
        {
            return m_Device.Name;
        }

        public override IDevice Device => m_Device;

        /// <summary>
        /// Reads all fourteen counters in a fixed order, one request per value. Each request asks
        /// for a 4-byte unsigned integer. Each success updates its property; a failure leaves only
        /// that property at its last value, and the remaining reads still go ahead.
        /// </summary>
        public override void UpdateStatus()
        {
            // While the instrument is disconnected, no request is sent at all and every property
            // keeps whatever it last held.
            if (!m_MainDevice.IsDeviceConnected)
                return;

            // One buffer is reused for all fourteen reads. Define.BufferSize must be at least
            // sizeof(uint) = 4, or BitConverter.ToUInt32 throws on the first successful read.
            byte[] bufferread = new byte[Define.BufferSize];
            
            bool ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalExtraction,
                                                          bufferread,
                                                          sizeof(uint));
            // The 4 bytes are decoded in host byte order and widened to float. On a little-endian
            // host, bytes 10 27 00 00 (hex) give 10000. Values above 2^24 can lose precision:
            // 16777217 becomes 16777216 when cast to float.
            if (ret)
                TotalExtraction = (float)BitConverter.ToUInt32(bufferread, 0);
            
            // The result of this read replaces ret, so each value is gated only by its own
            // request; an earlier failure does not block later ones.
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimeExtraction,
                                                     bufferread,
                                                     sizeof(uint));
            if (ret)
                LifetimeExtraction = (float)BitConverter.ToUInt32(bufferread, 0);
            
            // Pump stroke totals follow the same read, decode and store pattern as extraction,
            // each with its own read command ID.
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalPumpStroke,
                                                     bufferread,
                                                     sizeof(uint));
            if (ret)
                TotalPumpStroke = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimePumpStroke,
                                                    bufferread,
                                                    sizeof(uint));
            if (ret)
                LifetimePumpStroke = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalPumpSealStroke,
                                                    bufferread,
                                                    sizeof(uint));
            if (ret)
                TotalPumpSealStroke = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimePumpSealStroke,
                                                    bufferread,
                                                    sizeof(uint));
            if (ret)
                LifetimePumpSealStroke = (float)BitConverter.ToUInt32(bufferread, 0);
            
            // Valve cycle counts are read in the same way as the other counters.
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalStaticValveCycle,
                                                    bufferread,
                                                    sizeof(uint));
            if (ret)
                TotalStaticValveCycle = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimeStaticValveCycle,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                LifetimeStaticValveCycle = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalStaticValveSealCycle,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                TotalStaticValveSealCycle = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimeStaticValveSealCycle,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                LifetimeStaticValveSealCycle = (float)BitConverter.ToUInt32(bufferread, 0);
            
            // Hour counters also arrive as whole unsigned integers, so any fraction of an hour is
            // not visible here.
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalHourDisplay,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                TotalHourDisplay = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimeHourDisplay,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                LifetimeHourDisplay = (float)BitConverter.ToUInt32(bufferread, 0);
            
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadTotalHourModuleOn,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                TotalHourModuleOn = (float)BitConverter.ToUInt32(bufferread, 0);
            
            // The module-on lifetime is read last; after this read every property holds its newest
            // successfully read value.
            ret = m_Driver.Communication.SendCommand((ushort)CommandId.ReadLifetimeHourModuleOn,
                                                        bufferread,
                                                        sizeof(uint));
            if (ret)
                LifetimeHourModuleOn = (float)BitConverter.ToUInt32(bufferread, 0);
        }
        #endregion
        #region internal methods

        /// <summary>
        /// The getter returns 0 when the property holds no value and otherwise casts the stored
        /// value to float. The setter pushes the value into the DDK property through Update, which
        /// UpdateStatus relies on to publish each reading.
        /// </summary>
        internal float TotalExtraction        
        {
            get => m_TotalExtractionProperty.Value!=null?(float)m_TotalExtractionProperty.Value:0;
            set => m_TotalExtractionProperty.Update(value);
        }
        /// <summary>
        /// The lifetime accessors work the same way as the total accessors. Nothing in this class
        /// resets them, so their values come only from the instrument through UpdateStatus.
        /// </summary>
        internal float LifetimeExtraction        
        {
            get => m_LifetimeExtractionProperty.Value!=null?(float)m_LifetimeExtractionProperty.Value:0;
            set   => m_LifetimeExtractionProperty.Update(value);
        }
        internal float TotalPumpStroke
        {
            get  => m_TotalPumpStrokeProperty.Value!=null?(float)m_TotalPumpStrokeProperty.Value:0;
            set    => m_TotalPumpStrokeProperty.Update(value);
        }
        internal float LifetimePumpStroke
        {
            get  => m_LifetimePumpStrokeProperty.Value!=null?(float)m_LifetimePumpStrokeProperty.Value:0;
            set    => m_LifetimePumpStrokeProperty.Update(value);
        }
        internal float TotalPumpSealStroke  
        {
            get  => m_TotalPumpSealStrokeProperty.Value!=null?(float)m_TotalPumpSealStrokeProperty.Value:0;
            set    => m_TotalPumpSealStrokeProperty.Update(value);
        }
        internal float LifetimePumpSealStroke  
        {
            get  => m_LifetimePumpSealStrokeProperty.Value!=null?(float)m_LifetimePumpSealStrokeProperty.Value:0;
            set    => m_LifetimePumpSealStrokeProperty.Update(value);
        }
        internal float TotalStaticValveCycle  
        {
            get  => m_TotalStaticValveCycleProperty.Value!=null?(float)m_TotalStaticValveCycleProperty.Value:0;
            set    => m_TotalStaticValveCycleProperty.Update(value);
        }
        internal float LifetimeStaticValveCycle  
        {
            get  => m_LifetimeStaticValveCycleProperty.Value!=null?(float)m_LifetimeStaticValveCycleProperty.Value:0;
            set    => m_LifetimeStaticValveCycleProperty.Update(value);
        }
        /// <summary>
        /// The static valve seal accessors wrap their properties in the same way: null reads as 0,
        /// and writes go through Update.
        /// </summary>
        internal float TotalStaticValveSealCycle  
        {
            get  => m_TotalStaticValveSealCycleProperty.Value!=null?(float)m_TotalStaticValveSealCycleProperty.Value:0;
            set    => m_TotalStaticValveSealCycleProperty.Update(value);
        }
        internal float LifetimeStaticValveSealCycle  
        {
            get  => m_LifetimeStaticValveSealCycleProperty.Value!=null?(float)m_LifetimeStaticValveSealCycleProperty.Value:0;
            set    => m_LifetimeStaticValveSealCycleProperty.Update(value);
        }
        /// <summary>
        /// The hour accessors carry whole-hour counts as floats, seeded with 0 in Init and
        /// refreshed by each poll.
        /// </summary>
        internal float TotalHourDisplay  
        {
            get  => m_TotalHourDisplayProperty.Value!=null?(float)m_TotalHourDisplayProperty.Value:0;
            set    => m_TotalHourDisplayProperty.Update(value);
        }
        internal float LifetimeHourDisplay  
        {
            get  => m_LifetimeHourDisplayProperty.Value!=null?(float)m_LifetimeHourDisplayProperty.Value:0;
            set    => m_LifetimeHourDisplayProperty.Update(value);
        }
        internal float TotalHourModuleOn  
        {
            get  => m_TotalHourModuleOnProperty.Value!=null?(float)m_TotalHourModuleOnProperty.Value:0;
            set    => m_TotalHourModuleOnProperty.Update(value);
        }
        /// <summary>
        /// The last accessor pair follows the same null-as-0 read and Update write as every other
        /// pair.
        /// </summary>
        internal float LifetimeHourModuleOn  
        {
            get  => m_LifetimeHourModuleOnProperty.Value!=null?(float)m_LifetimeHourModuleOnProperty.Value:0;
            set    => m_LifetimeHourModuleOnProperty.Update(value);
        }
        
        #endregion
    }
}
