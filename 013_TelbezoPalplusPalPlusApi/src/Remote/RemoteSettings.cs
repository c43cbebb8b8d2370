/*
 * Holds options for remote connections: object description caching, configuration mirroring, and
 * how long an interruption may last while event messages can still be recovered.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    
    public class RemoteSettings
    {
        private TimeSpan _maximalInterruptedTimeToStillReceiveEventMessages;

        public RemoteSettings()
        {
            UseObjectsDescriptionCache = true;
            UseConfigurationMirroring = ConfigurationMirroringMode.Always;
            MaximalInterruptedTimeToRecoverEventMessages = TimeSpan.FromHours(12);
        }

        public bool UseObjectsDescriptionCache { get; set; }

        public ConfigurationMirroringMode UseConfigurationMirroring { get; set; }

        public TimeSpan MaximalInterruptedTimeToRecoverEventMessages 
        { 
            get
            {
                return _maximalInterruptedTimeToStillReceiveEventMessages;
            }
            set
            {
                // Example: 29 minutes throws, while 30 minutes is accepted. The constructor's 12
                // hours passes this check.
                if(value.TotalMinutes<30)
                    throw new ArgumentOutOfRangeException("Cannot be less than half an hour!");

                _maximalInterruptedTimeToStillReceiveEventMessages = value;
            }
        }
       
        internal RemoteSettings Clone()
        {
            // Makes a shallow copy. The bool and TimeSpan values are copied, so changing them on
            // the copy leaves the original unchanged.
            return (RemoteSettings)MemberwiseClone();
        }
    }
}
