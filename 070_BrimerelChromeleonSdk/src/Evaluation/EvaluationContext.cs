/*
 * Holds the channel, peak and parser-localization settings that a report formula is evaluated
 * against; each constructor fills one combination, and the values cannot be changed afterwards.
 */
using CmParserLocalization = Mivotor.Common.ReportFormula.ParserLocalization;

namespace Brimerel.Torrerix.Sdk.Evaluation
{
    internal class EvaluationContext : Interfaces.Evaluation.IEvaluationContext
    {
        #region Construction

        public EvaluationContext()
        {
            // Only this constructor sets the invariant localization; the channel-based ones leave
            // ParserLocalization at its enum default.
            this.ParserLocalization = Interfaces.Evaluation.ParserLocalization.Invariant;
        }

        public EvaluationContext(string channelName)
        {
            this.ChannelName = channelName;
        }

        public EvaluationContext(string channelName, string peakName)
        {
            this.ChannelName = channelName;
            this.PeakName = peakName;
        }

        public EvaluationContext(string channelName, int peakIndex)
        {
            this.ChannelName = channelName;
            this.PeakIndex = peakIndex;
        }

        #endregion

        #region IEvaluationContext Members

        public string ChannelName { get; private set; }
        /// <summary>
        /// Stays null unless the index constructor is used, so a peak is picked by name, by index,
        /// or not at all.
        /// </summary>
        public int? PeakIndex { get; private set; }
        public string PeakName { get; private set; }
        public Interfaces.Evaluation.ParserLocalization ParserLocalization { get; private set; }

        #endregion
    }
}
