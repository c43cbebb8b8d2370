/*
 * Carries one request for the serial or demo link: the command text, an optional integer or double
 * property with the value to set, and the callback that gets the result. The fourth constructor
 * leaves the text null, which both links treat as an acquisition start or stop for ChannelIndex.
 * The link stores the raw reply in PollResponse before it runs the callback.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace GalleVan.LC200Series.TELNELIX
{
    public class TELNELIXCommand
    {
        /// <summary>
        /// Integer setting: the double fields are zeroed, so only IntegerProperty and NewIntValue
        /// carry data.
        /// </summary>
        public TELNELIXCommand (String command, IIntProperty prop, int newVal, CommandCallback callback)
        {
            m_doubleProp = null;
            m_newDoubleVal = 0.0;

            m_Command = command;
            m_intProp = prop;
            m_newIntVal = newVal;
            m_callback = callback;
            m_PollResponse = "";
            m_channelIndex =0;
            m_acquisition = false;
        }

        /// <summary>
        /// Double setting: the integer fields are cleared, so only DoubleProperty and
        /// NewDoubleValue carry data.
        /// </summary>
        public TELNELIXCommand (String command, IDoubleProperty prop, double newVal, CommandCallback callback)
        {
            m_intProp = null;
            m_newIntVal = 0;

            m_Command = command;
            m_doubleProp = prop;
            m_newDoubleVal = newVal;
            m_callback = callback;
            m_PollResponse = "";
            m_channelIndex =0;
            m_acquisition = false;
        }

        /// <summary>
        /// A command with no property to update, only a reply to pass to the callback.
        /// </summary>
        public TELNELIXCommand (String command, CommandCallback callback)
        {
            m_intProp = null;
            m_newIntVal = 0;
            m_doubleProp = null;
            m_newDoubleVal = 0.0;

            m_Command = command;
            m_callback = callback;
            m_PollResponse = "";
            m_channelIndex =0;
            m_acquisition = false;
        }

        /// <summary>
        /// Acquisition command: CommandStr stays null, and PollResponse is not initialised, so it
        /// reads null until a reply is stored.
        /// </summary>
        public TELNELIXCommand (int channel, bool acq, CommandCallback callback)
        {
            m_intProp = null;
            m_newIntVal = 0;
            m_doubleProp = null;
            m_newDoubleVal = 0.0;

            m_Command = null;
            m_channelIndex = channel;
            m_acquisition = acq;
            m_callback = callback;
        }

        public string CommandStr {
            get {return m_Command;}
        }

        public CommandCallback Callback
        {
            get {return m_callback;}
        }

        /// <summary>
        /// Settable so the link can store the device's raw reply line.
        /// </summary>
        public string PollResponse
        {
            get {return m_PollResponse;}
            set {m_PollResponse = value;}
        }

        public IIntProperty IntegerProperty
        {
            get {return m_intProp;}
        }
        
        public IDoubleProperty DoubleProperty
        {
            get {return m_doubleProp;}
        }

        public int NewIntValue
        {
            get {return m_newIntVal;}
        }

        public double NewDoubleValue
        {
            get {return m_newDoubleVal;}
        }

        /// <summary>
        /// Only used by acquisition commands, where 0 and 1 are the valid channels.
        /// </summary>
        public int ChannelIndex
        {
            get {return m_channelIndex;}
        }

        /// <summary>
        /// True to start acquisition on ChannelIndex, false to stop it.
        /// </summary>
        public bool AcqStart
        {
            get {return m_acquisition;}
        }

        private IIntProperty m_intProp;
        private IDoubleProperty m_doubleProp;
        private int m_newIntVal;
        private double m_newDoubleVal;
        private int m_channelIndex;
        private bool m_acquisition;
        private CommandCallback m_callback;
        private string m_Command;
        private string m_PollResponse;
    }
}
