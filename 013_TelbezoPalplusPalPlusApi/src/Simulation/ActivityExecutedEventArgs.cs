/*
 * Event data pairing an executed activity, which is required, with its result, which may be null.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    public class ActivityExecutedEventArgs : EventArgs
    {
        public IActivityData Activity { get; private set; }

        public ActivityResultData Result { get; private set; }

        public ActivityExecutedEventArgs(IActivityData activity, ActivityResultData resultData)
        {
            if (activity == null)
            {
                throw new ArgumentNullException("activity");
            }

            Activity = activity;
            Result = resultData;
        }
    }
}
