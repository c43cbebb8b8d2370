using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// class to hold port information and definition
    /// </summary>
    class AdcPort_Provider : IAdcPort_Provider
    {
        /// <summary>
        /// Provider port that the instrument driver uses to push A/D data and that receives
        /// acquisition commands as events.
        /// </summary>
        private string m_portName;
        private IDDK m_myDDK;
        private string m_driverName;
        /// <summary>
        /// The buffer size is set once in the constructor and sent again on every AcquisitionOn.
        /// </summary>
        private int m_BufferSize;

        /// <summary>
        /// This function need to be called to create the DDK port object.
        /// </summary>
        /// <param name="portName">Port name.</param>
        /// <param name="myDDK">The DDK object.</param>
        /// <param name="dataBufferSize">Size of the data buffer.</param>
        /// <param name="dataRates">Supported data collection rates.</param>
        public AdcPort_Provider(string portName, IDDK myDDK, int dataBufferSize, double[] dataRates)
        {
            // Fill in parameters
            m_portName = portName;
            m_myDDK = myDDK;
            m_BufferSize = dataBufferSize;
            DataRates = dataRates;
        }

        #region IPort Members

        /// <summary>
        /// Produces the value of the AllocatedBy property
        /// </summary>
        public List<string> AllocatedBy { get { return m_allocatedBy; } set { m_allocatedBy = value; } }

        private List<string> m_allocatedBy = new List<string>();

        /// <summary>
        /// The name of the instrument driver driving this port.
        /// </summary>
        public string DriverName { get { return m_driverName; } set { m_driverName = value; } }
        /// <summary>
        /// An unlocalized, but human-readable description of the port type. It is shown in generic driver configuration pages (*.isc) to identify a port. Should generally be a constant string.
        /// </summary>
        public string FriendlyTypeName { get { return "A/D Converter Port"; } }
        /// <summary>
        /// The name of this port as specified in the instrument driver.
        /// </summary>
        public string PortName { get { return m_portName; } }

        #endregion IPort Members

        internal double[] DataRates { get; private set; }

        internal void AcquisitionOff()
        {
            if (OnAcquisitionOff != null)
                OnAcquisitionOff(this);
        }

        internal void AcquisitionOn()
        {
            // The buffer size is sent before handlers are raised, so the receiver already knows
            // the size when the driver starts pushing data.
            UpdateBufferSize();

            if (OnAcquisitionOn != null)
                OnAcquisitionOn(this);
        }

        internal void PreflightAcquisition(Symbols.IRunContext rc, Symbols.RetentionTime time, bool bOn)
        {
            if (bOn)
            {
                if (OnPreflightAcquisitionOn != null)
                    OnPreflightAcquisitionOn(this, rc, time);
            }
            else
            {
                if (OnPreflightAcquisitionOff != null)
                    OnPreflightAcquisitionOff(this, rc, time);
            }
        }

        internal void UpdateBufferSize()
        {
            // update m_uiDataBufferSize in physport
            string PortIdentifier = this.DriverName + "\\" + this.PortName;

            // Send the buffer size to the AVC
            UpdateStateFE tMyReplyMessage = new UpdateStateFE();

            // Message type being sent
            tMyReplyMessage.Type = FifoElement_Type.UpdateState;
            string strMessageToSend = @"<UpdateState>";
            strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
            strMessageToSend += @"<PortType>adcPort</PortType>"; // type is used for switch inside AVC
            strMessageToSend += @"<ParameterType>BufferSize</ParameterType>";
            // The invariant culture keeps the number free of culture-specific formatting, so the
            // receiver's parser sees the same text on any locale.
            strMessageToSend += string.Format(System.Globalization.CultureInfo.InvariantCulture, @"<Parameter>{0}</Parameter>", m_BufferSize);
            strMessageToSend += @"</UpdateState>";
            // Send message to fifo
            tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(tMyReplyMessage, strMessageToSend);
        }

        internal void SetDataCollectionRate(double dataRate)
        {
            if (OnSetDataCollectionRate != null)
                OnSetDataCollectionRate(this, dataRate);

        }

        internal void PreflightSetDataCollectionRate(Symbols.IRunContext rc, Symbols.RetentionTime time, double dataRate)
        {
            if (OnPreflightSetDataCollectionRate != null)
                OnPreflightSetDataCollectionRate(this, rc, time, dataRate);
        }

        /// <summary>
        /// Push an array of A/D data to Chromeleon.
        /// </summary>
        /// <param name="data">The A/D data.</param>
        public void PushData(int[] data)
        {
            m_myDDK.PushAdcPortData(this, data);
        }

        public void SetStandardSignalFactor(double factor)
        {
            string PortIdentifier = this.DriverName + "\\" + this.PortName;

            // Send the signal factor to the AVC
            UpdateStateFE tMyReplyMessage = new UpdateStateFE();

            // Message type being sent
            tMyReplyMessage.Type = FifoElement_Type.UpdateState;
            string strMessageToSend = @"<UpdateState>";
            strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
            strMessageToSend += @"<PortType>adcPort</PortType>"; // type is used for switch inside AVC
            strMessageToSend += @"<ParameterType>mVFactor</ParameterType>";
            // The invariant culture writes a dot as decimal separator, e.g. 0.5 gives "0.5" and
            // not "0,5".
            strMessageToSend += string.Format(System.Globalization.CultureInfo.InvariantCulture, @"<Parameter>{0}</Parameter>", factor);
            strMessageToSend += @"</UpdateState>";
            // Send message to fifo
            tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(tMyReplyMessage, strMessageToSend);

        }

        public void SetTimeStep(int factor, int divisor)
        {
            string PortIdentifier = this.DriverName + "\\" + this.PortName;

            // Send the time step to the AVC
            UpdateStateFE tMyReplyMessage = new UpdateStateFE();

            // Message type being sent
            tMyReplyMessage.Type = FifoElement_Type.UpdateState;
            string strMessageToSend = @"<UpdateState>";
            strMessageToSend += @"<PortIdentifier>" + PortIdentifier + @"</PortIdentifier>";
            strMessageToSend += @"<PortType>adcPort</PortType>"; // type is used for switch inside AVC
            strMessageToSend += @"<ParameterType>TimeStep</ParameterType>";
            // The factor and divisor are sent comma-separated as "factor,divisor", e.g. 1 and 100
            // give "1,100"; the invariant culture keeps the comma as the only separator.
            strMessageToSend += string.Format(System.Globalization.CultureInfo.InvariantCulture, @"<Parameter>{0},{1}</Parameter>", factor, divisor);
            strMessageToSend += @"</UpdateState>";
            // Send message to fifo
            tMyReplyMessage.DataSize = (strMessageToSend.Length + 1) * 2;

            (m_myDDK as DDK).WriteToReplyFifo(tMyReplyMessage, strMessageToSend);
        }
        public event PortEventHandler OnAcquisitionOff;
        public event PortEventHandler OnAcquisitionOn;
        public event PortEventHandlerRCT OnPreflightAcquisitionOn;
        public event PortEventHandlerRCT OnPreflightAcquisitionOff;
        public event PortEventHandlerD OnSetDataCollectionRate;
        public event PortEventHandlerRCTD OnPreflightSetDataCollectionRate;
    }
}
