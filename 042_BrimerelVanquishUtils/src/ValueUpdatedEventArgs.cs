using System;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Arguments of the value events of IVanquish_Property (ValueUpdatedEventHandler): the run context of the
    /// change (null when the instrument reported it) and whether the instrument sent it unasked.
    /// </summary>
    public class ValueUpdatedEventArgs : EventArgs
    {
        public ValueUpdatedEventArgs(IRunContext runContext, bool isUnsolicited)
        {
            RunContext = runContext;
            IsUnsolicited = isUnsolicited;
        }

        public IRunContext RunContext { get; }

        public bool IsUnsolicited { get; }
    }

    public class ValueUpdatedEventArgsInt : ValueUpdatedEventArgs
    {
        public ValueUpdatedEventArgsInt(int value, IRunContext runContext, bool isUnsolicited)
            : base(runContext, isUnsolicited)
        {
            Value = value;
        }

        public int Value { get; }
    }

    public class ValueUpdatedEventArgsDouble : ValueUpdatedEventArgs
    {
        public ValueUpdatedEventArgsDouble(double value, IRunContext runContext, bool isUnsolicited)
            : base(runContext, isUnsolicited)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class ValueUpdatedEventArgsString : ValueUpdatedEventArgs
    {
        public ValueUpdatedEventArgsString(string value, IRunContext runContext, bool isUnsolicited)
            : base(runContext, isUnsolicited)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
