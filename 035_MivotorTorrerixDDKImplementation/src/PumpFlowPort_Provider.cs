/*
 * Bridges one pump flow port between a driver and the DDK. The driver answers queries by attaching
 * handlers to the On... events, and each public Get/Is method invokes the matching handler and
 * returns its answer. A one-shot timer callback polls the same handlers and keeps the last value
 * of each in a nullable cache field. When a value changes, it builds an UpdateState XML text and
 * writes it with a PORT_NEW_STATE element into the DDK's reply FIFO. Messages and flow-rate
 * settings go the other way through the Fire methods, which hand this provider to the DDK given at
 * construction.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Mivotor.Torrerix.DDK;

#endregion

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class PumpFlowPort_Provider : IPumpFlowPort_Provider
    {
        #region "public porperties"

        /// <summary>
        /// The list starts empty, and the setter replaces it as a whole; nothing in this class
        /// reads or edits it.
        /// </summary>
        public List<string> AllocatedBy
        {
            get { return m_allocatedBy; }
            set { m_allocatedBy = value; }
        }

        /// <summary>
        /// Not set by the constructor. Until it is assigned, string concatenation treats it as
        /// empty, so status updates carry an identifier made of only a backslash and the port name.
        /// </summary>
        public string DriverName
        {
            get { return m_driverName; }
            set { m_driverName = value; }
        }

        public string FriendlyTypeName
        {
            get { return "Pump Stroke Port"; }
        }

        /// <summary>
        /// Read-only, fixed by the constructor.
        /// </summary>
        public string PortName
        {
            get { return m_portName; }
        }

        #endregion
        #region "private porperties"

        private List<string>    m_allocatedBy           = new List<string>();

        #endregion
        #region "public methods"

        /// <summary>
        /// Precondition for each Get/Is method below: the driver must have attached a handler to
        /// the matching event, since invoking an event with no subscribers throws
        /// NullReferenceException. With several handlers attached, the value of the last one
        /// invoked is returned.
        /// </summary>
        public float GetFlowRate()
        {
            return OnGetFlowRate();
        }
        public event IPumpFlowPort_Provider_Handler_FV OnGetFlowRate;

        public string GetPumpDeviceName()
        {
            return OnGetPumpDeviceName();
        }
        public event IPumpFlowPort_Provider_Handler_SV OnGetPumpDeviceName;

        public int GetPumpFlowPortType()
        {
            return OnGetPumpFlowPortType();
        }
        public event IPumpFlowPort_Provider_Handler_IV OnGetPumpFlowPortType;

        /// <summary>
        /// The allocator type is passed straight to the handler; the poll callback asks for
        /// STANDARD, EG40 and EG3000 in turn.
        /// </summary>
        public int GetTypeCount(PumpFlowPort_AllocatorTypeEN enType)
        {
            return OnGetTypeCount(enType);
        }
        public event IPumpFlowPort_Provider_Handler_II OnGetTypeCount;

        public bool IsCapillaryPumpType()
        {
            return OnIsCapillaryPumpType();
        }
        public event IPumpFlowPort_Provider_Handler_BV OnIsCapillaryPumpType;

        public bool IsShareable()
        {
            // The handler is still invoked first, but the && with false makes the result false
            // whenever the handler returns.
            return OnIsShareable() && false;    // There is no supports of shareable pump allocator.
        }
        public event IPumpFlowPort_Provider_Handler_BV OnIsShareable;

        public bool IsVirtualMode()
        {
            return OnIsVirtualMode();
        }
        public event IPumpFlowPort_Provider_Handler_BV OnIsVirtualMode;

        /// <summary>
        /// Hands this provider to the DDK along with the message, so the DDK receives the sending
        /// port.
        /// </summary>
        public void FirePumpMessage(PumpFlowPort_MessageEN pumpMsg)
        {
            m_myDDK.FirePumpMessage(this, pumpMsg);
        }

        public void FireSetFlowRate(float flValue)
        {
            m_myDDK.FireSetFlowRate(this, flValue);
        }

        /// <summary>
        /// myDDK is used by the Fire methods and, cast to DDK, by every status update.
        /// </summary>
        public PumpFlowPort_Provider(string portName, IDDK myDDK)
        {
            m_portName      = portName;
            m_myDDK         = myDDK;

            // Initialize the status poll timer.
            m_statusPollTimer           = new System.Timers.Timer(10);      // Set the interval to 10ms.
            // With AutoReset off, the timer fires once per enabling. The callback re-enables it
            // only after finishing, so polls never overlap and each one starts about 10 ms after
            // the previous one ended.
            m_statusPollTimer.AutoReset = false;                            // Manually re-enable the timer after elapsed event.
            m_statusPollTimer.Elapsed   += new System.Timers.ElapsedEventHandler(m_statusPollTimer_Elapsed);
        }

        #endregion
        #region "private methods"

        /// <summary>
        /// Each handler is polled only if one is attached. The cache fields start as null, and
        /// comparing a value with a null Nullable yields not-equal, so the first poll reports every
        /// attached value. For example, a first flow rate of 0.5 gives 0.5 != null, so an update is
        /// sent and 0.5 is cached. Later polls send an update only when the value differs from the
        /// cached one.
        /// </summary>
        private void m_statusPollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // This flow rate is detected more often from the DDK DLL then from the driver itself. Let the driver know, once there is a change.

            if (OnGetFlowRate != null)
            {
                float flValue = OnGetFlowRate();

                if (flValue != m_flFlowRate)
                {
                    UpdatePumpFlowStatus("FlowRate", flValue);
                }

                // The cache is overwritten on every poll, changed or not.
                m_flFlowRate = flValue;
            }

            if (OnGetPumpFlowPortType != null)
            {
                int iValue = OnGetPumpFlowPortType();

                if (iValue != m_iPumpFlowPortType)
                {
                    UpdatePumpFlowStatus("PumpFlowPortType", iValue);
                }

                m_iPumpFlowPortType = iValue;
            }

            // One handler feeds three separately cached counts, one per allocator type, and each
            // is reported under its own parameter name.
            if (OnGetTypeCount != null)
            {
                int iValue = OnGetTypeCount(PumpFlowPort_AllocatorTypeEN.STANDARD);

                if (iValue != m_iTypeCountStandard)
                {
                    UpdatePumpFlowStatus("TypeCountStandard", iValue);
                }

                m_iTypeCountStandard = iValue;

                iValue = OnGetTypeCount(PumpFlowPort_AllocatorTypeEN.EG40);

                if (iValue != m_iTypeCountEg40)
                {
                    UpdatePumpFlowStatus("TypeCountEg40", iValue);
                }

                m_iTypeCountEg40 = iValue;

                iValue = OnGetTypeCount(PumpFlowPort_AllocatorTypeEN.EG3000);

                if (iValue != m_iTypeCountEg3000)
                {
                    UpdatePumpFlowStatus("TypeCountEg3000", iValue);
                }

                m_iTypeCountEg3000 = iValue;
            }

            if (OnIsCapillaryPumpType != null)
            {
                bool bValue = OnIsCapillaryPumpType();

                if (bValue != m_bIsCapillaryPumpType)
                {
                    UpdatePumpFlowStatus("IsCapillaryPumpType", bValue);
                }

                m_bIsCapillaryPumpType = bValue;
            }

            if (OnIsVirtualMode != null)
            {
                bool bValue = OnIsVirtualMode();

                if (bValue != m_bIsVirtualMode)
                {
                    // Reported under the name IsVirtual, not IsVirtualMode.
                    UpdatePumpFlowStatus("IsVirtual", bValue);
                }

                m_bIsVirtualMode = bValue;
            }


            // Re-enable timer.
            m_statusPollTimer.Enabled   = true;
        }

        /// <summary>
        /// Turns the bool into 1 or 0 through Convert.ToInt32 before embedding it. Apart from that,
        /// the three overloads build the same XML.
        /// </summary>
        private void UpdatePumpFlowStatus(string parameterType, bool newValue)
        {
            // The identifier is driver name, backslash, port name, for example Driver1\Pump1.
            string portName = DriverName + "\\" + PortName;

            UpdateStateFE FE = new UpdateStateFE();
            FE.Type = FifoElement_Type.PORT_NEW_STATE;

            string strParameter;

            strParameter = "<UpdateState>";
            strParameter = strParameter + "<PortIdentifier>" + portName + "</PortIdentifier>";
            strParameter += "<PortType>pumpFlowPort</PortType>";
            strParameter = strParameter + "<ParameterType>" + parameterType + "</ParameterType>";
            strParameter = strParameter + "<Parameter>" + Convert.ToInt32(newValue).ToString() + "</Parameter>";
            strParameter += "</UpdateState>";

            // The size counts two bytes per UTF-16 character plus one more character; for example,
            // 150 characters give (150 + 1) * 2 = 302.
            FE.DataSize = (strParameter.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(FE, strParameter);
        }

        /// <summary>
        /// Used for the port type and the three type counts; the integer's ToString text goes into
        /// Parameter.
        /// </summary>
        private void UpdatePumpFlowStatus(string parameterType, int newValue)
        {
            string portName = DriverName + "\\" + PortName;

            UpdateStateFE FE = new UpdateStateFE();
            FE.Type = FifoElement_Type.PORT_NEW_STATE;

            string strParameter;

            strParameter = "<UpdateState>";
            strParameter = strParameter + "<PortIdentifier>" + portName + "</PortIdentifier>";
            strParameter += "<PortType>pumpFlowPort</PortType>";
            strParameter = strParameter + "<ParameterType>" + parameterType + "</ParameterType>";
            strParameter = strParameter + "<Parameter>" + newValue.ToString() + "</Parameter>";
            strParameter += "</UpdateState>";

            FE.DataSize = (strParameter.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(FE, strParameter);
        }

        /// <summary>
        /// Used only for the flow rate; the float's ToString text goes into Parameter.
        /// </summary>
        private void UpdatePumpFlowStatus(string parameterType, float newValue)
        {
            string portName = DriverName + "\\" + PortName;

            UpdateStateFE FE = new UpdateStateFE();
            FE.Type = FifoElement_Type.PORT_NEW_STATE;

            string strParameter;

            strParameter = "<UpdateState>";
            strParameter = strParameter + "<PortIdentifier>" + portName + "</PortIdentifier>";
            strParameter += "<PortType>pumpFlowPort</PortType>";
            strParameter = strParameter + "<ParameterType>" + parameterType + "</ParameterType>";
            strParameter = strParameter + "<Parameter>" + newValue.ToString() + "</Parameter>";
            strParameter += "</UpdateState>";

            FE.DataSize = (strParameter.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(FE, strParameter);
        }

        #endregion
        #region "private fields"

        private string                              m_portName;
        private IDDK                                m_myDDK;

        private string                              m_driverName;

        /// <summary>
        /// Each cache stays null until the first poll of its handler, which makes that first value
        /// count as a change.
        /// </summary>
        private Nullable<bool>                      m_bIsVirtualMode        = null;
        private Nullable<float>                     m_flFlowRate            = null;
        private Nullable<int>                       m_iPumpFlowPortType     = null;
        private Nullable<int>                       m_iTypeCountStandard    = null;
        private Nullable<int>                       m_iTypeCountEg40        = null;
        private Nullable<int>                       m_iTypeCountEg3000      = null;
        private Nullable<bool>                      m_bIsCapillaryPumpType  = null;

        /// <summary>
        /// Created in the constructor and re-enabled only at the end of its own callback.
        /// </summary>
        private System.Timers.Timer                 m_statusPollTimer       = null;

        #endregion
    }
}
