/*
 * Bundles a batch preflight event's arguments with per-eluent consumption arrays, and sums the
 * batch consumption on demand.
 */
using Mivotor.Torrerix.Symbols;

namespace CmHelpers {
    public class ConsumptionCalculationArgs {
        private readonly double[ ] m_totalConsumption;
        private readonly double[ ] m_rateAfterBatch;
        private readonly BatchPreflightEventArgs m_args;
        
        /// <summary>
        /// The arrays are stored as passed and not copied, so later changes by the caller show
        /// through the properties.
        /// </summary>
        public ConsumptionCalculationArgs( BatchPreflightEventArgs args, double[ ] totalConsumption, double[ ] rateAfterBatch ) {
            m_totalConsumption = totalConsumption;
            m_rateAfterBatch = rateAfterBatch;
            m_args = args;
        }
        
        public double[ ] EluentConsumptionInBatch { get { return m_totalConsumption; } }

        /// <summary>
        /// Recomputed on each read, for example {1.5, 2.5} gives 4.0; an empty array gives 0.0.
        /// </summary>
        public double TotalFlowInBatch {
            get {
                double total = 0.0;
                foreach ( double currentVolume in m_totalConsumption ) {
                    total += currentVolume;
                }
                return total;
            }
        }

        public double[ ] ConsumptionRateAfterBatch { get { return m_rateAfterBatch; } }
        
        public BatchPreflightEventArgs BatchPreflightArguments { get { return m_args; } }
    }
}
