using System;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
    public class HPGFlowHandlerPreflightData : FlowHandlerPreflightDataCommon
    {
        public int?[] m_selectorValues;
        public bool bSelektorSetThisTimeStep;
        public RetentionTime m_retentionLastCalculation;
        public bool bErrorIssuedSolventInit;
        public RampSegment m_nextFlowRamp;
        public RampSegment m_nextGradBRamp;

        public HPGFlowHandlerPreflightData(int noOfPumpBlocks, int noOfSolventsPerBlock)
        {
            bErrorIssuedSolventInit = false;
            // Consumption is kept per solvent over all blocks, so 2 blocks with 4 solvents each
            // give 8 entries. Ramps and selectors are kept per block.
            m_noOfSolvents = noOfPumpBlocks * noOfSolventsPerBlock;

            m_gradientRamps = new RampSegment[noOfPumpBlocks];
            m_selectorValues = new int?[noOfPumpBlocks];
            eluentConsumption = new double[m_noOfSolvents];
        }


        /// <summary>
        /// Checks if the solvent composition for at least one solvent (one pump) was set (does not need to be for all).
        /// </summary>
        /// <returns><c>true</c> when there is at least one solvent composition set; <c>false</c> otherwise.</returns>
        public bool AtLeastOneCompositionSet
        {
            get
            {
                if (m_gradientRamps == null) return false;
                var bCompSet = false;
                foreach (var ramp in m_gradientRamps)
                {
                    // A ramp that still only waits for its start value does not count as set, so
                    // an array of only such ramps gives false.
                    if (ramp != null && !ramp.IsReadyCheckStartValue)
                    {
                        bCompSet = true;
                        break;
                    }
                }
                return bCompSet;
            }
        }

        /// <summary>
        /// Check if all solvent selektors were set within this pgm. 
        /// This means: Is SOLVENT_SELECT for every pump block set?
        /// </summary>
        /// <returns><c>true</c> when solvent selektors for every pump block were set, <c>false</c> else.</returns>
        internal bool SolventSelektorSetThisPGM
        {
            get
            {
                // A null array gives false. An empty array gives true, because no block is left
                // unset.
                if (m_selectorValues == null) return false;

                var bAllSelecktorsSet = true;
                foreach (var selectorValue in m_selectorValues)
                {
                    // A selector counts as set only once it holds a value; zero counts as set,
                    // only null does not.
                    if (!selectorValue.HasValue)
                    {
                        bAllSelecktorsSet = false;
                        break;
                    }
                }
                return bAllSelecktorsSet;
            }
        }

        /// <summary>
        /// Checks if the solvent was set, i.e. %X was set for a pump block
        /// </summary>
        /// <param name="compIdx">Index of the component composition.</param>
        /// <returns><c>true</c> if the solvent composition for this index was already set.</returns>
        public bool SolventSet(int compIdx)
        {
            // An index at or past the block count gives false rather than throwing. A negative
            // index is not guarded by the length check.
            return (compIdx < m_gradientRamps.Length) && (m_gradientRamps[compIdx] != null && !(m_gradientRamps[compIdx].IsReadyCheckStartValue));
        }

        /// <summary>
        /// As we want to make sure the state is known in every moment we have to ensure that solvent A compostion is known, i.e. if we calculate
        /// the PercentA we have to check if ALL solvent compositions are known!
        /// </summary>
        /// <param name="time">The time for the simulation.</param>
        /// <returns>%A solvent composition.</returns>
        public double? PercentAAt(RetentionTime time)
        {
            var percentA = 100.0;
            // Index 0 is skipped: the first block's share is the remainder, 100 minus the others.
            // With three blocks at 20 and 30 percent, the result is 50. Any other block without an
            // active ramp at this time gives null, not a partial value.
            for (int i = 1; i < m_gradientRamps.Length; i++)
            {
                // make sure all % are known otherwise flow cannot be calculated
                if (m_gradientRamps[i] == null || !m_gradientRamps[i].IsActiveRampAt(time)) return null;
                percentA -= m_gradientRamps[i].ValueAt(time);
            }
            return percentA;
        }

    }

    public class HPGFlowHandlerRunContext : FlowHandlerRunContextCommon
    {
        private HPGFlowHandlerPreflightData[] m_pfData;

        //initializing the preflight data structure
        public HPGFlowHandlerRunContext(int noOfPumpBlocks, int noOfSolventsPerBlock)
        {
            // Two preflight data sets are always created. Only index 0 is returned by the call
            // without an argument.
            m_pfData = new HPGFlowHandlerPreflightData[2];
            if (m_pfData != null)
            {
                m_pfData[0] = new HPGFlowHandlerPreflightData(noOfPumpBlocks, noOfSolventsPerBlock);
                m_pfData[1] = new HPGFlowHandlerPreflightData(noOfPumpBlocks, noOfSolventsPerBlock);
            }
        }

        public HPGFlowHandlerPreflightData HPGFlowHandlerPreflightData()
        {
            return HPGFlowHandlerPreflightData(0);
        }

        public HPGFlowHandlerPreflightData HPGFlowHandlerPreflightData(int idx)
        {
            // An index past the end gives null rather than throwing. Callers must check the
            // result.
            if (m_pfData != null && m_pfData.Length > idx) return m_pfData[idx];
            return null;
        }
    }
}
