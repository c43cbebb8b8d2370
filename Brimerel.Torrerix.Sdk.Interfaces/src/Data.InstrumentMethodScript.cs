using System;
using System.Collections.Generic;
using System.ComponentModel;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript
{
    /// <summary>An element of an instrument-method script.</summary>
    public interface IScriptElement
    {
        IEnumerable<IScriptElement> Elements { get; }
        IScript Script { get; }
        string DisplayName { get; }
        IScriptElement Parent { get; }
        void Remove();
        IEnumerable<IScriptElementError> GetErrors();
    }

    /// <summary>The script of an instrument method.</summary>
    public interface IScript : IScriptElement, INotifyPropertyChanged
    {
        IStageList Stages { get; }
        ISymbol RootSymbol { get; }
        IScriptElementFactory ElementFactory { get; }
        ScriptType ScriptType { get; }
    }

    /// <summary>A stage of a script.</summary>
    public interface IStage : IScriptElement
    {
        MethodTime Time { get; set; }
        MethodTime Duration { get; }
        bool IsTimeTableSection { get; }
        ITimeStepList TimeSteps { get; }
        string Name { get; }
    }

    /// <summary>The stages of a script.</summary>
    public interface IStageList : IEnumerable<IStage>
    {
        IStage this[string name] { get; }
        IStage GetOrInsertStage(string name);
        bool Contains(string name);
    }

    /// <summary>The steps of a stage at one retention time.</summary>
    public interface ITimeStep : IScriptElement
    {
        MethodTime Time { get; set; }
        IList<IStep> Steps { get; }
        IEnumerable<IStep> GetDeviceSteps(StepType stepType, bool validValuesOnly);
    }

    /// <summary>The time steps of a stage.</summary>
    public interface ITimeStepList : IEnumerable<ITimeStep>
    {
        ITimeStep this[int index] { get; }
        int Count { get; }
        int IndexOf(ITimeStep item);
        void Insert(int index, ITimeStep item);
        void RemoveAt(int index);
        void Add(ITimeStep item);
        ITimeStep GetOrInsertTimeStep(MethodTime time);
    }

    /// <summary>One script step.</summary>
    public interface IStep : IScriptElement
    {
        StepType StepType { get; }
        IValidationResult ParameterValidationState { get; }
        IStepParameterList Parameters { get; }
        IList<IStep> Steps { get; }
        bool Disabled { get; }
        ISymbol Symbol { get; }
        string Comment { get; set; }
        double? ValueAsDouble { get; set; }
        string ValueAsString { get; set; }
        bool ValueIsDouble { get; }
        bool ValueIsString { get; }
    }

    /// <summary>A parameter of a step.</summary>
    public interface IStepParameter
    {
        IParameter Parameter { get; }
        IExpression Expression { get; }
    }

    /// <summary>The parameters of a step by name.</summary>
    public interface IStepParameterList : IEnumerable<IStepParameter>
    {
        IStepParameter this[string parameterName] { get; }
    }

    /// <summary>An expression of a step parameter.</summary>
    public interface IExpression
    {
        IValidationResult ValidationState { get; }
        double? ValueAsDouble { get; set; }
        string ValueAsString { get; set; }
        bool ValueIsDouble { get; }
        bool ValueIsString { get; }
        IValidationResult TrySet(string expression, ExpressionParseOptions parseOptions);
        void Set(string expression, ExpressionParseOptions parseOptions);
        string ToString(ExpressionFormatOptions formatOptions);
    }

    /// <summary>Outcome of a validation.</summary>
    public interface IValidationResult
    {
        bool IsValid { get; }
        string ErrorMessage { get; }
    }

    /// <summary>An error found in a script element.</summary>
    public interface IScriptElementError
    {
        IScriptElement ScriptElement { get; }
        ScriptElementErrorLocation Location { get; }
        string ErrorMessage { get; }
    }

    /// <summary>Creates steps for a script.</summary>
    public interface IScriptElementFactory
    {
        IStep CreateStep(ISymbol symbol);
        IStep CreateStep(string symbolPath);
        IStep CreateStep(string symbolPath, string parameterExpression);
        IStep CreateStep(ISymbol symbol, string parameterExpression);
        IStep CreateConditionalStep(StepType stepType);
        ITimeStep CreateTimeStep(MethodTime time);
        IStep CreateCommentStep(string comment);
    }

    /// <summary>A time in an instrument method, in minutes, or the initial time.</summary>
    public struct MethodTime
    {
        private MethodTime(double minutes, bool isInitial, bool isValid)
        {
            Minutes = minutes;
            IsInitial = isInitial;
            IsValid = isValid;
        }

        /// <summary>The initial time of a stage.</summary>
        public static MethodTime Initial => new MethodTime(0, true, true);

        public double Minutes { get; }
        public bool IsInitial { get; }
        public bool IsValid { get; }

        /// <summary>A time of the given minutes.</summary>
        public static MethodTime FromMinutes(double minutes) => new MethodTime(minutes, false, true);
    }

    /// <summary>A script could not be changed as asked.</summary>
    public class ScriptException : SdkException
    {
        public ScriptException(string message) : base(message) { }
        public ScriptException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Kind of script.</summary>
    public enum ScriptType { Unknown, InstrumentMethod, EmergencyMethod, IsOnline }

    /// <summary>Kind of step.</summary>
    public enum StepType { Unresolved, Command, SetProperty, Comment, IfBlock, If, ElseIf, Else, While, Trigger, ExternalSignal }

    /// <summary>Where in a step an error is.</summary>
    public enum ScriptElementErrorLocation { None, Symbol, Sequence, Comment, Condition, ParameterList }

    /// <summary>How an expression text is parsed.</summary>
    [Flags]
    public enum ExpressionParseOptions { None = 0, SkipTypeCheck = 1 }

    /// <summary>How an expression is written as text.</summary>
    [Flags]
    public enum ExpressionFormatOptions { None = 0, Inline = 1 }
}
