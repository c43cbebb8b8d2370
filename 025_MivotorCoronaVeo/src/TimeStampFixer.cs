/*
 * Resamples a stream of data points onto a fixed time grid by linear interpolation. Points are fed
 * one at a time to Fix, which queues them and, once the newest point reaches past the next grid
 * time, emits one interpolated point for each grid step covered. FindDpBefore and FindDpAfter
 * locate the neighbours of a grid time, and FindDpBefore also trims the queue.
 * SetDesiredIntervalMs resets the grid and clears queued points, and an interval of 0 passes data
 * through unchanged.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.CoronaVeo
{
    internal class TimeStampFixer  // Reduce the frequency of the timestamps, for defining the DCR only.
    {
        /// <summary>
        /// Runs three sample sequences through Fix without checking results, leaving the interval
        /// at 100 ms and some queued points until SetDesiredIntervalMs is called again.
        /// </summary>
        void TestMe()
        {
            SetDesiredIntervalMs(10);
            DataPoint[] testData = { new DataPoint(0, 0),
                                     new DataPoint(10, 100),
                                     new DataPoint(20, 200),
                                     new DataPoint(29, 290),
                                     new DataPoint(40, 400),
                                     new DataPoint(51, 510),
                                     new DataPoint(60, 600),
                                     new DataPoint(70, 700)
            };

            foreach (var dp in testData)
            {
                var onePoint = new DataPoint[] { dp };
                var fixData = Fix(onePoint);
                foreach (var fd in fixData)
                {
                }
            }


            SetDesiredIntervalMs(16);
            DataPoint[] testData2 = { new DataPoint(16, 160),
                                      new DataPoint(32, 320),
                                      new DataPoint(48, 480),
                                      new DataPoint(63, 630),
                                      new DataPoint(80, 800),
                                      new DataPoint(97, 970),
                                      new DataPoint(112, 1120),
                                      new DataPoint(128, 1280)
            };

            foreach (var dp in testData2)
            {
                var onePoint = new DataPoint[] { dp };
                var fixData = Fix(onePoint);
                foreach (var fd in fixData)
                {
                }
            }

            SetDesiredIntervalMs(100);

            DataPoint[] testData3 = { new DataPoint(43792524, 437925240),
                                      new DataPoint(43792618, 437926180),
                                      new DataPoint(43792713, 437927130),
                                      new DataPoint(43792808, 437928080),
                                      new DataPoint(43792902, 437929020),
                                      new DataPoint(43792997, 437929970),
                                      new DataPoint(43793092, 437930920),
                                      new DataPoint(43793185, 437931850),
                                      new DataPoint(43793280, 437932800),
                                      new DataPoint(43793375, 437933750),
                                      new DataPoint(43857306, 438573060),
                                      new DataPoint(43857400, 438574000),
                                      new DataPoint(43857495, 438574950),
                                      new DataPoint(43857590, 438575900),
                                      new DataPoint(43857684, 438576840),
                                      new DataPoint(43857778, 438577780)
            };

            foreach (var dp in testData3)
            {
                var onePoint = new DataPoint[] { dp };
                var fixData = Fix(onePoint);
                foreach (var fd in fixData)
                {
                }
            }
        }  // End of TestMe()



        public TimeStampFixer()
        {
            m_dataPoints = new Queue<DataPoint>();
            // Because TestMe runs here, every new instance starts with a 100 ms interval and
            // leftover state.
            TestMe();
        }

        /// <summary>
        /// The next point passed to Fix becomes the new grid origin.
        /// </summary>
        public void SetDesiredIntervalMs(int desiredIntervalMs)
        {
            m_desiredIntervalMs = desiredIntervalMs;
            m_firstTimeStampMs = null;
            m_mostRecentTimeStampMs = null;
            m_dataPoints.Clear();
        }

        /// <summary>
        /// Returns the last queued point earlier than timeMs and removes all points before it,
        /// keeping that one for the next interpolation; returns null and removes nothing if none is
        /// earlier.
        /// </summary>
        public DataPoint FindDpBefore(int timeMs)
        {
            DataPoint rv = null;

            int numDpBefore = -1;

            foreach (var dp in m_dataPoints)
            {
                if (dp.Retention < timeMs)
                {
                    rv = dp;
                    numDpBefore++;
                }
            }

            for (; numDpBefore > 0; numDpBefore--)
            {
                m_dataPoints.Dequeue();    // DEQUEUE (Ein block copy)
            }

            return rv;
        } // End of FindDpBefore()



        /// <summary>
        /// Returns the first queued point at or after timeMs, or null.
        /// </summary>
        public DataPoint FindDpAfter(int timeMs)
        {
            foreach (var dp in m_dataPoints)
            {
                if (dp.Retention >= timeMs)
                {
                    return dp;
                }
            }

            return null;
        } // End of FindDpAfter()




        /// <summary>
        /// Only dataIn[0] is queued and interpolated, but the whole input array is returned
        /// unchanged on the first call or when the interval is 0.
        /// </summary>
        public DataPoint[] Fix(DataPoint[] dataIn)
        {
            if (m_desiredIntervalMs == 0) { return dataIn; }

            var newDp = dataIn[0];
            m_dataPoints.Enqueue(newDp);


            if (!m_firstTimeStampMs.HasValue)
            {
                m_firstTimeStampMs = newDp.Retention;
                m_mostRecentTimeStampMs = newDp.Retention;
                return dataIn;
            }

            int actualTimeMs = newDp.Retention;
            int mostRecentTimeMs = (int)m_mostRecentTimeStampMs;
            int nextTimeMs = mostRecentTimeMs + m_desiredIntervalMs;

            // Example: interval 10, last grid time 20, new point at 29 is before 30 and yields no
            // output.
            if (actualTimeMs < nextTimeMs) { return new DataPoint[0]; }


            // Example: last grid time 20, new point at 40 with interval 10 gives two outputs, at
            // 30 and 40.
            int rvCount = (actualTimeMs - mostRecentTimeMs) / m_desiredIntervalMs;
            var rvList = new DataPoint[rvCount];

            for (int ii = 0; ii < rvCount; ii++)
            {
                m_mostRecentTimeStampMs += m_desiredIntervalMs;
                var fixedTimeStampMs = (int)m_mostRecentTimeStampMs;

                var dpBefore = FindDpBefore(fixedTimeStampMs);
                var dpAfter = FindDpAfter(fixedTimeStampMs);
                var tBefore = dpBefore.Retention;
                var tAfter = dpAfter.Retention;
                var aBefore = dpBefore.Data;
                var aAfter = dpAfter.Data;

                // Example: before (29, 290), after (40, 400) gives slope 10, so grid time 30
                // yields 300; the result is truncated to int.
                var m = (aAfter - aBefore) / (double)(tAfter - tBefore);
                var fixedData = (int)(aBefore + m * (fixedTimeStampMs - tBefore));

                rvList[ii] = new DataPoint(fixedTimeStampMs, fixedData);

            }

            return rvList;
        }  // End of Fix()

        int m_desiredIntervalMs;
        /// <summary>
        /// Used only as a flag for whether a grid origin has been set.
        /// </summary>
        int? m_firstTimeStampMs;
        int? m_mostRecentTimeStampMs;
        readonly Queue<DataPoint> m_dataPoints;
    }
}
