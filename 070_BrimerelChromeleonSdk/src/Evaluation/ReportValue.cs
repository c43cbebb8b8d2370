/*
 * Wraps a formula-library report value for the SDK, passing type checks and raw values straight
 * through. Each typed getter reads the adaptee inside PerformAction. PerformAction logs a library
 * FormulaEvaluationException and rethrows it as the SDK's FormulaEvaluationException, keeping the
 * original as the inner exception, so callers of typed getters see SDK exception types.
 */
using System;

using CmReportValue = Mivotor.Common.ReportFormula.ReportValue;
using CmFormulaEvaluationException = Mivotor.Common.ReportFormula.FormulaEvaluationException;
using log4net;

namespace Brimerel.Torrerix.Sdk.Evaluation
{
    internal class ReportValue : Common.AdapterItem<CmReportValue>, Interfaces.Evaluation.IReportValue
    {
        public ReportValue(CmReportValue adaptee)
            : base(adaptee)
        {
        }

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ReportValue));

        /// <summary>
        /// Runs the given accessor; other exception types pass through unchanged, and only the
        /// library's evaluation exception is translated.
        /// </summary>
        private static void PerformAction(Action invoker)
        {
            try
            {
                invoker();
            }
            catch (CmFormulaEvaluationException ex)
            {
                s_Logger.Error(ex.Message);
                throw new Interfaces.Evaluation.FormulaEvaluationException(ex.Message, ex);
            }
        }

        #region IReportValue Members

        public bool BooleanValue
        {
            get
            {
                // The lambda assigns into this captured local because PerformAction returns
                // nothing; if the accessor throws, the exception propagates and the local is never
                // returned.
                var result = default(bool);
                ReportValue.PerformAction(() => result = this.Adaptee.BooleanValue);
                return result;
            }
        }

        public Exception ErrorValue
        {
            get
            {
                var result = default(Exception);
                ReportValue.PerformAction(() => result = this.Adaptee.ErrorValue);
                return result;
            }
        }

        /// <summary>
        /// The Is* checks and Value read the adaptee directly without exception translation, so a
        /// caller can test the kind before calling the matching typed getter.
        /// </summary>
        public bool IsBoolean
        {
            get { return this.Adaptee.IsBoolean; }
        }

        public bool IsError
        {
            get { return this.Adaptee.IsError; }
        }

        public bool IsNumeric
        {
            get { return this.Adaptee.IsNumeric; }
        }

        public bool IsString
        {
            get { return this.Adaptee.IsString; }
        }

        public bool IsTime
        {
            get { return this.Adaptee.IsTime; }
        }

        public double NumericValue
        {
            get
            {
                var result = default(double);
                ReportValue.PerformAction(() => result = this.Adaptee.NumericValue);
                return result;
            }
        }

        public string StringValue
        {
            get
            {
                var result = default(string);
                ReportValue.PerformAction(() => result = this.Adaptee.StringValue);
                return result;
            }
        }

        public DateTime TimeValue
        {
            get
            {
                var result = default(DateTime);
                ReportValue.PerformAction(() => result = this.Adaptee.TimeValue);
                return result;
            }
        }

        public object Value
        {
            get { return this.Adaptee.Value; }
        }

        /// <summary>
        /// Text formatting is left entirely to the wrapped value.
        /// </summary>
        public override string ToString()
        {
            return this.Adaptee.ToString();
        }

        #endregion
    }
}
