using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols
{
    /// <summary>A node of an instrument's symbol tree.</summary>
    public interface ISymbol
    {
        string Name { get; }
        string Path { get; }
        ISymbol Parent { get; }
        ISymbolList Children { get; }
        AuditLevel AuditLevel { get; }
        ISymbol FindChild(string symbolPath);
    }

    /// <summary>The child symbols of a symbol.</summary>
    public interface ISymbolList : IEnumerable<ISymbol>
    {
        ISymbol this[string name] { get; }
        ISymbol this[int index] { get; }
        int Count { get; }
        int IndexOf(ISymbol item);
        bool Contains(ISymbol item);
    }

    /// <summary>A device symbol.</summary>
    public interface IDevice : ISymbol
    {
        IProperty DefaultGetProperty { get; }
        IProperty DefaultSetProperty { get; }
        event EventHandler CustomVariablesChanged;
        ISymbolList GetCustomVariables();
    }

    /// <summary>A detector channel symbol.</summary>
    public interface IChannel : IDevice
    {
        ICommand AcquisitionOffCommand { get; }
        ICommand AcquisitionOnCommand { get; }
        bool Is3DChannel { get; }
        ChannelEvaluationType EvaluationType { get; }
        IProperty SignalProperty { get; }
    }

    /// <summary>A structure symbol.</summary>
    public interface IStruct : ISymbol
    {
        IProperty DefaultGetProperty { get; }
        IProperty DefaultSetProperty { get; }
    }

    /// <summary>A command symbol.</summary>
    public interface ICommand : ISymbol
    {
        IParameterList Parameters { get; }
    }

    /// <summary>A property symbol.</summary>
    public interface IProperty : ISymbol
    {
    }

    /// <summary>A numeric property symbol.</summary>
    public interface INumericProperty : IProperty
    {
        ITypeNumeric CmType { get; }
        double? OnlineValue { get; }
        event EventHandler OnlineValueChanged;
    }

    /// <summary>A string property symbol.</summary>
    public interface IStringProperty : IProperty
    {
        ITypeString CmType { get; }
        string OnlineValue { get; }
        event EventHandler OnlineValueChanged;
    }

    /// <summary>A command parameter symbol.</summary>
    public interface IParameter : ISymbol
    {
        bool ByName { get; }
        bool Required { get; }
    }

    /// <summary>A numeric command parameter.</summary>
    public interface INumericParameter : IParameter
    {
        ITypeNumeric CmType { get; }
    }

    /// <summary>A string command parameter.</summary>
    public interface IStringParameter : IParameter
    {
        ITypeString CmType { get; }
    }

    /// <summary>A command parameter that names another symbol.</summary>
    public interface IReferenceParameter : IParameter
    {
        ITypeString CmType { get; }
    }

    /// <summary>The parameters of a command.</summary>
    public interface IParameterList : IEnumerable<IParameter>
    {
        IParameter this[string name] { get; }
        IParameter this[int index] { get; }
        int Count { get; }
        int IndexOf(IParameter item);
        bool Contains(IParameter item);
    }

    /// <summary>How a channel's data are evaluated.</summary>
    public enum ChannelEvaluationType { None, TimeBasedChannel, TimeStampedChannel }
}
