using System;
using Brimerel.Torrerix.Sdk.Interfaces.Common;

namespace Brimerel.Torrerix.Sdk.Interfaces.Evaluation
{
    /// <summary>Channel and peak a report formula is evaluated for.</summary>
    public interface IEvaluationContext
    {
        string ChannelName { get; }
        int? PeakIndex { get; }
        string PeakName { get; }
        ParserLocalization ParserLocalization { get; }
    }

    /// <summary>The result of a report formula.</summary>
    public interface IReportValue
    {
        bool BooleanValue { get; }
        Exception ErrorValue { get; }
        bool IsBoolean { get; }
        bool IsError { get; }
        bool IsNumeric { get; }
        bool IsString { get; }
        bool IsTime { get; }
        double NumericValue { get; }
        string StringValue { get; }
        DateTime TimeValue { get; }
        object Value { get; }
    }

    /// <summary>A report formula could not be evaluated.</summary>
    public class FormulaEvaluationException : SdkException
    {
        public FormulaEvaluationException(string message) : base(message) { }
        public FormulaEvaluationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Culture a report formula is parsed in.</summary>
    public enum ParserLocalization
    {
        CurrentThread,
        Invariant,

        /// <summary>The regional settings of the system (those of the current thread).</summary>
        SystemProperties = CurrentThread,

        /// <summary>The localization a formula is read with when the caller names none.</summary>
        Default = Invariant,
    }
}
