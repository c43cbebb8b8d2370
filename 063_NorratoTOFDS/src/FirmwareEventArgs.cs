using System;

namespace Norrato.TOFDS
{
    /// <summary>
    /// Firmware event handler class
    /// </summary>
    [Serializable]
    public class FirmwareEventArgs : EventArgs 
    {
        private string m_Command;
        private string m_Data;

        /// <summary>
        /// The command to be sent to the firmware processing parameters
        /// </summary>
        public string Command
        {
            get { return this.m_Command; }
        }

        /// <summary>
        /// The data sent to the firmware processing parameters
        /// </summary>
        public string Data
        {
            get { return this.m_Data; }
        }

        /// <summary>
        /// Default to firmware.
        /// </summary>
        /// <param name="_command"></param>
        /// <param name="_data"></param>
        public FirmwareEventArgs(string _command, string _data)
        {
            this.m_Command = _command;
            this.m_Data = _data;
        }
    }
}
