/*
 * Turns a device sample id, a counter that wraps after 255, into a time in milliseconds by adding
 * 50 ms per id step to the channel's running time.
 */
using LorraTix.ELSD.Master.Common;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public static class SignalsCalculator
    {
        const int MaximumDeviceClock = 255;
        const int SignalDelay = 50;
        const int DiagnosticsSteps = 7;

        /// <summary>
        /// Sets the running time and last id directly; passing -1 as lastId makes the next
        /// CalculateTime return currentAcqTime.
        /// </summary>
        public static void OvverideTimes(double currentAcqTime, int lastId, Channel channel)
        {
            channel.CurrentAcquisitionTimeMilliseconds = currentAcqTime;
            channel.LastId = lastId;
        }

        /// <summary>
        /// The first sample keeps the starting time. After that, ids 10 then 14 add 4×50 = 200 ms,
        /// and a wrap from 250 to 3 adds (255−250+3+1)×50 = 450 ms; a repeated id adds nothing.
        /// </summary>
        public static double CalculateTime(int sampleId, Channel channel)
        {
            if (channel.LastId == -1)
            {
                channel.LastId = sampleId;
                return channel.CurrentAcquisitionTimeMilliseconds;
            }

            double newTime;
            if (channel.LastId <= sampleId)
            {
                newTime = channel.CurrentAcquisitionTimeMilliseconds + (sampleId - channel.LastId) * SignalDelay;
            }
            else
            {
                newTime = channel.CurrentAcquisitionTimeMilliseconds +
                          (MaximumDeviceClock - channel.LastId + sampleId + 1) * SignalDelay;
            }

            channel.CurrentAcquisitionTimeMilliseconds = newTime;
            channel.LastId = sampleId;
            return newTime;
        }
    }
}
