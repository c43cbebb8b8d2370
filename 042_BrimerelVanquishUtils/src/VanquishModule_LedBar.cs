using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils.Properties;
using CmHelpers;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// This class represents a LEDBar module inside an Vanquish architecture. Counters for Samples and Sequences are used to retrigger the LEDBar on sequence end.
    /// </summary>
    public class VanquishModule_LedBar : IVanquish_Module
    {
        /// <summary>
        /// LEDBar constructor for one LED bar
        /// </summary>
        /// <param name="propertyNamePrefix">Prefix to be added to Symbol names</param>
        public VanquishModule_LedBar(string propertyNamePrefix)
            : this(propertyNamePrefix, 1, true)
        {
            // Default uses LEDBar 1 with brightness
        }

        /// <summary>
        /// LEDBar constructor for multi-LEDBar
        /// </summary>
        /// <param name="propertyNamePrefix">Prefix to be added to Symbol names</param>
        /// <param name="ledIndex">Index of the LED bar. 1 for Module_LedBar and 2 for Module_LedBar2</param>
        /// <param name="hasBrightness">Set true if third colour is controllable</param>
        public VanquishModule_LedBar(string propertyNamePrefix, int ledIndex, bool hasBrightness)
        {
            m_propertyNamePrefix = propertyNamePrefix;
            // Only ledIndex 2 adds a suffix; any other value addresses the first bar. With 2, the
            // names become "LedBar2.Status", "Sequence2.Start" and "Sample2.End".
            m_ledIndexPrefix = (ledIndex == 2) ? "2" : "";
            m_parameterQueue = new Queue<IVanquish_Property>();
            m_bHasBrightness = hasBrightness;
            m_bCreateBuzzerVolume = false;
        }

        /// <summary>
        /// Init communication link and create DDK symbols
        /// </summary>
        /// <param name="driverInfo">Parent driver object</param>
        /// <param name="commLink">Communication link object</param>
        /// <param name="owner">Own module object</param>
        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            // initialize local objects and variables
            m_driverInfo = driverInfo;
            m_commLink = commLink;
            m_DDKDevice = owner;

            string strObjectName = "LedBar" + m_ledIndexPrefix + ".";

            // create volume for buzzer
            if (m_bCreateBuzzerVolume == true)
            {
                Vanquish_PropertyInt prop_volBuzzer = new Vanquish_PropertyInt(m_driverInfo.DDK, m_DDKDevice, m_propertyNamePrefix + PropertyName.BuzzerVolume, Resources.HID_BuzzerVolume, AuditLevel.QualificationChemist, typeof(BuzzerVolumeSteps));
                prop_volBuzzer.InitSymbol(m_commLink, "Buzzer.Volume", false);
                m_parameterQueue.Enqueue(prop_volBuzzer);
            }

            // create properties for brightness information
            if (m_bHasBrightness == true)
            {
                Vanquish_PropertyInt prop_Brightness = new Vanquish_PropertyInt(m_driverInfo.DDK, m_DDKDevice, m_propertyNamePrefix + PropertyName.Brightness, Resources.HID_Brightness, AuditLevel.User, 30, 100, UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.PU_BRIGHTNESS));
                prop_Brightness.InitSymbol(m_commLink, strObjectName + "Brightness", false);
                m_parameterQueue.Enqueue(prop_Brightness);
            }

            // create property for status information
            m_ledBarStatusProperty = new Vanquish_PropertyInt(m_driverInfo.DDK, m_DDKDevice, m_propertyNamePrefix + PropertyName.LEDBar_Status, Resources.HID_LedBarStatus, AuditLevel.User, typeof(LedBarStatus));
            m_ledBarStatusProperty.InitSymbol(m_commLink, strObjectName + "Status", true);
            m_parameterQueue.Enqueue(m_ledBarStatusProperty);

            m_sequencesRunning = 0;
            m_samplesRunning = 0;
            m_counterLock = new Object();

            // Handlers are subscribed after the counters and lock exist, so no event sees a null
            // lock. Init must also run before Disconnect, which locks the same object.
            m_DDKDevice.OnBroadcast += new BroadcastEventHandler(Device_OnBroadcast);
            m_DDKDevice.OnSequenceStart += new SequencePreflightEventHandler(Device_OnSequenceStart);

            m_DDKDevice.OnSequenceEnd += new SequencePreflightEventHandler(Device_OnSequenceEnd);
        }

        /// <summary>
        /// Send indicator for active status after driver opened.
        /// </summary>
        /// <returns>Result of operation</returns>
        public bool Connect()
        {
            if (m_ledBarStatusProperty != null && m_ledBarStatusProperty.Property != null)
            {
                // Writes 2 when no value is set yet or the inactive value 1 is still held, so any
                // other status already received from the controller is kept.
                if (!m_ledBarStatusProperty.Property.Value.HasValue || m_ledBarStatusProperty.Property.Value == 1)
                {
                    m_ledBarStatusProperty.Property.Update(2);
                }
            }
            return true;
        }

        /// <summary>
        /// Send indicator for inactive status after driver closed.
        /// </summary>
        public bool Disconnect()
        {
            if (m_ledBarStatusProperty != null && m_ledBarStatusProperty.Property != null)
            {
                m_ledBarStatusProperty.Property.Update(1);
            }

            // Counters restart at 0, so the first sequence or sample after reconnecting sends
            // Start again. No End is sent for work that was still counted.
            lock (m_counterLock)
            {
                m_samplesRunning = 0;
                m_sequencesRunning = 0;
            }

            return true;
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        /// <returns>true</returns>
        public bool ReadyForInject()
        {
            return true;
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        public string ModuleName()
        {
            return "";
        }

        /// <summary>
        /// Return the DDK object for this module.
        /// </summary>
        public IDevice DDKDevice
        {
            get { return m_DDKDevice; }
        }

        /// <summary>
        /// called for signal updates sent from the controller
        /// </summary>
        /// <param name="package">sent command</param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            foreach (IVanquish_Property param in m_parameterQueue)
            {
                // Unlike the interval struct, each package reaches only the property whose
                // internal name it reports.
                if (param != null && package.IsStatusFromProperty(param.InternalSymbolName) == true)
                {
                    param.UpdateParameter(package);
                }
            }
        }

        public void OnRevoked(IPort_User port)
        {
            // not needed here;
        }

        public IEnumerable<IVanquish_Module> ChildModules
        {
            get { return null; }
        }

        /// <summary>
        /// Send sequence start to the controller when the first sequence starts.
        /// </summary>
        /// <param name="e">Standard counter</param>
        /// <remarks>
        /// Further sequences only increase the counter.
        /// </remarks>
        private void Device_OnSequenceStart(SequencePreflightEventArgs e)
        {
            lock (m_counterLock)
            {
                m_sequencesRunning++;
                // Counts overlapping sequences so only the first start sends Start and only the
                // last end sends End. Two overlapping sequences give one Start and one End. The
                // send happens inside the lock, so commands follow the counter changes in order.
                if (m_sequencesRunning == 1)
                {
                    m_commLink.TaskSend(new VanquishCommPackage("Sequence" + m_ledIndexPrefix + ".Start", new VanquishCommandCallback(SequenceSampleCommandCallback)));
                }
            }
        }

        /// <summary>
        /// Send sequence end to the controller when the last sequence ends.
        /// </summary>
        /// <param name="e">Standard counter</param>
        private void Device_OnSequenceEnd(SequencePreflightEventArgs e)
        {
            lock (m_counterLock)
            {
                // An end without a matching start is ignored, which keeps the counter at or above
                // 0.
                if (m_sequencesRunning > 0)
                {
                    m_sequencesRunning--;
                    if (m_sequencesRunning == 0)
                    {
                        m_commLink.TaskSend(new VanquishCommPackage("Sequence" + m_ledIndexPrefix + ".End", new VanquishCommandCallback(SequenceSampleCommandCallback)));
                    }
                }
            }
        }

        /// <summary>
        /// Update status indicator:
        /// - sample start when the first sample is started
        /// - sample end when the last sample is finished
        /// </summary>
        /// <param name="args">Standard counter</param>
        private void Device_OnBroadcast(BroadcastEventArgs args)
        {
            Broadcast cmd = args.Broadcast;
            // Broadcasts other than sample start and sample completion are ignored.
            switch (cmd)
            {
                case Broadcast.SampleStarted:
                    lock (m_counterLock)
                    {
                        m_samplesRunning++;
                        // Same counting for samples, independent of the sequence counter.
                        if (m_samplesRunning == 1)
                        {
                            m_commLink.TaskSend(new VanquishCommPackage("Sample" + m_ledIndexPrefix + ".Start", new VanquishCommandCallback(SequenceSampleCommandCallback)));
                        }
                    }
                    break;
                case Broadcast.SampleCompleted:
                    lock (m_counterLock)
                    {
                        // Extra SampleCompleted broadcasts are ignored once the count is 0.
                        if (m_samplesRunning > 0)
                        {
                            m_samplesRunning--;
                            if (m_samplesRunning == 0)
                            {
                                m_commLink.TaskSend(new VanquishCommPackage("Sample" + m_ledIndexPrefix + ".End", new VanquishCommandCallback(SequenceSampleCommandCallback)));
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Internal routine: As a graceful development we immediately show an error message to the user as
        /// long as the status indicator commands are not implemented in the firmware
        /// </summary>
        /// <param name="cmd">generic communication package</param>
        private void SequenceSampleCommandCallback(VanquishCommPackage cmd)
        {
            // Only an Error result that has a response is reported; a failure without a response
            // stays silent.
            if (cmd.HasResponse && cmd.Result == ECommunicationResults.Error)
            {
                DDKDevice.AuditMessage(AuditLevel.QualificationChemist, String.Format("Send '{0}': Command not yet implemented in firmware!", cmd.SendString));
            }
        }

        /// <summary>
        /// These names are appended to the prefix to form DDK symbol names, so changing them
        /// renames the symbols.
        /// </summary>
        internal class PropertyName
        {
            public static readonly string BuzzerVolume = "BuzzerVolume";
            public static readonly string Brightness = "Brightness";
            public static readonly string LEDBar_Status = "LEDBar_Status";
        }

        private string m_propertyNamePrefix;
        private string m_ledIndexPrefix;

        // local helpers
        private IDriverInfo m_driverInfo;
        private IVanquish_CommunicationLink m_commLink;
        private IDevice m_DDKDevice;
        private Vanquish_PropertyInt m_ledBarStatusProperty;

        private Queue<IVanquish_Property> m_parameterQueue;

        private int m_sequencesRunning;
        private int m_samplesRunning;
        private Object m_counterLock;

        private bool m_bHasBrightness;
        private bool m_bCreateBuzzerVolume;
    }
}
