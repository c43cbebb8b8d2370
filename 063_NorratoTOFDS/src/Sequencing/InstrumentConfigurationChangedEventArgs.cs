/*
 * Carries an instrument configuration string to event handlers, stored exactly as it is passed in.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class InstrumentConfigurationChangedEventArgs : System.EventArgs
    {
        public string Config;
        public InstrumentConfigurationChangedEventArgs(string sConfig)
        {
            Config = sConfig;
        }
    }
}
