namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    using System.ComponentModel;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The value of a symbol in the edited method (the value of a property step).</summary>
    public partial interface ISymbolValue : INotifyPropertyChanged
    {
        ISymbol Symbol { get; }
        /// <summary>The value as the user enters and sees it (a number, a named value or a string); empty when none.</summary>
        string BindingValue { get; set; }
        bool AllowNullValue { get; set; }
    }

    public interface INumericSymbolValue : ISymbolValue, ISupportConstraintError
    {
        /// <summary>The value as a number; null when none (or when the text is no number).</summary>
        double? Value { get; set; }
    }

    /// <summary>A value that carries a rule's error message, shown beside the control that edits it.</summary>
    public interface ISupportConstraintError
    {
        IConstraintError ConstraintError { get; }
    }

    public interface IConstraintError
    {
        /// <summary>The current message; null when the value breaks no rule.</summary>
        string Message { get; }
        void SetError(string message);
        void ResetError();
    }
}
