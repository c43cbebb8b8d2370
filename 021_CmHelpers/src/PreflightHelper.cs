using System;
using System.Collections.Generic;
using System.Text;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
    /// <summary>
    /// Helpers for preflight checks: reading the values of program steps and naming symbols in
    /// preflight messages.
    /// </summary>
    [CLSCompliant(true)]
    public static class PreflightHelper
    {
        /// <summary>
        /// Name of the symbol with the names of its owners in front, separated by dots. The walk up
        /// the owners stops below stopSymbol, so a symbol of the device given is named relative to
        /// it. A null symbol gives an empty string.
        /// </summary>
        public static string BuildQualifiedSymbolName(ISymbol symbol, ISymbol stopSymbol)
        {
            if (symbol == null)
            {
                return String.Empty;
            }
            StringBuilder name = new StringBuilder(symbol.Name);
            // The cap guards against an owner chain that loops.
            ISymbol owner = symbol.Owner;
            for (int i = 0; owner != null && owner != stopSymbol && i < 100; owner = owner.Owner, i++)
            {
                name.Insert(0, owner.Name + ".");
            }
            return name.ToString();
        }

        /// <summary>
        /// The symbol a step belongs to: the property of an assignment or a ramp, the command of a
        /// command step; null for other steps (broadcasts, time steps).
        /// </summary>
        public static ISymbol GetSymbolOfProgramStep(IProgramStep step)
        {
            IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
            if (assignment != null)
            {
                return assignment.Property;
            }
            IRampStep ramp = step as IRampStep;
            if (ramp != null)
            {
                return GetPropertyOfRamp(ramp);
            }
            ICommandStep command = step as ICommandStep;
            if (command != null)
            {
                return command.Command;
            }
            return null;
        }

        /// <summary>
        /// The assignment and ramp steps of the given properties, in program order. Null when the
        /// run context has no program steps.
        /// </summary>
        public static IEnumerable<IProgramStep> GetProgramSteps(IRunContext runContext, IProperty[] properties)
        {
            return GetSteps(runContext, properties, false);
        }

        /// <summary>
        /// The steps that belong to no symbol (broadcasts, time steps) together with the assignment
        /// and ramp steps of the given property, in program order. Null when the run context has no
        /// program steps.
        /// </summary>
        public static IEnumerable<IProgramStep> GetSystemAndPropertySteps(IRunContext runContext, IProperty property)
        {
            return GetSteps(runContext, new IProperty[] { property }, true);
        }

        /// <summary>
        /// As GetSystemAndPropertySteps, for several properties.
        /// </summary>
        public static IEnumerable<IProgramStep> GetSystemAndPropertiesSteps(IRunContext runContext, IEnumerable<IProperty> properties)
        {
            return GetSteps(runContext, properties, true);
        }

        public static int? GetIntValueFromPropertyStep(IProgramStep step)
        {
            IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
            IIntPropertyValue value = assignment != null ? assignment.Value as IIntPropertyValue : null;
            return value != null ? value.Value : null;
        }

        public static string GetStringValueFromPropertyStep(IProgramStep step)
        {
            IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
            IStringPropertyValue value = assignment != null ? assignment.Value as IStringPropertyValue : null;
            return value != null ? value.Value : null;
        }

        /// <summary>
        /// The value an assignment step sets, as a double. Null for other steps and for values that
        /// are no number (a formula).
        /// </summary>
        public static double? GetDoubleValueFromPropertyStep(IProgramStep step)
        {
            IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
            return assignment != null ? GetDoubleValueFromPropertyValue(assignment.Value) : null;
        }

        /// <summary>
        /// A double or an int property value as a double; null for anything else.
        /// </summary>
        public static double? GetDoubleValueFromPropertyValue(IPropertyValue value)
        {
            IDoublePropertyValue doubleValue = value as IDoublePropertyValue;
            if (doubleValue != null)
            {
                return doubleValue.Value;
            }
            IIntPropertyValue intValue = value as IIntPropertyValue;
            if (intValue != null)
            {
                return intValue.Value;
            }
            return null;
        }

        /// <summary>
        /// The value the property has in this run: the value of its last assignment in the program,
        /// or, without one, its current value.
        /// </summary>
        public static double? GetPropertyValueAsDouble(IRunContext runContext, IDoubleProperty property)
        {
            if (property == null)
            {
                return null;
            }
            IEnumerable<IProgramStep> steps = GetProgramSteps(runContext, new IProperty[] { property });
            double? result = null;
            bool assigned = false;
            if (steps != null)
            {
                foreach (IProgramStep step in steps)
                {
                    if (step is IPropertyAssignmentStep)
                    {
                        result = GetDoubleValueFromPropertyStep(step);
                        assigned = true;
                    }
                }
            }
            return assigned ? result : property.Value;
        }

        /// <summary>
        /// True when the value lies within the minimum and maximum of the property's type; a type or
        /// a limit that is not set does not restrict. False without a property.
        /// </summary>
        public static bool IsValueInPropertyRange(IDoubleProperty property, double value)
        {
            if (property == null)
            {
                return false;
            }
            return property.DataType == null || ((!property.DataType.Minimum.HasValue || value >= property.DataType.Minimum.Value)
                && (!property.DataType.Maximum.HasValue || value <= property.DataType.Maximum.Value));
        }

        public static bool IsValueInPropertyRange(IIntProperty property, int value)
        {
            if (property == null)
            {
                return false;
            }
            return property.DataType == null || ((!property.DataType.Minimum.HasValue || value >= property.DataType.Minimum.Value)
                && (!property.DataType.Maximum.HasValue || value <= property.DataType.Maximum.Value));
        }

        /// <summary>
        /// Orders retention times ascending; a null time comes first.
        /// </summary>
        public static int CompareRetentionTimes(RetentionTime first, RetentionTime second)
        {
            if ((object)first == null || (object)second == null)
            {
                return ((object)first == null ? 0 : 1) - ((object)second == null ? 0 : 1);
            }
            return first.HundredthSeconds.CompareTo(second.HundredthSeconds);
        }

        private static IProperty GetPropertyOfRamp(IRampStep ramp)
        {
            if (ramp.StartValue != null && ramp.StartValue.Property != null)
            {
                return ramp.StartValue.Property;
            }
            return ramp.EndValue != null ? ramp.EndValue.Property : null;
        }

        private static IEnumerable<IProgramStep> GetSteps(IRunContext runContext, IEnumerable<IProperty> properties, bool withSystemSteps)
        {
            if (runContext == null || runContext.ProgramSteps == null)
            {
                return null;
            }
            List<IProperty> wanted = properties != null ? new List<IProperty>(properties) : new List<IProperty>();
            List<IProgramStep> result = new List<IProgramStep>();
            foreach (IProgramStep step in runContext.ProgramSteps)
            {
                if (step == null)
                {
                    continue;
                }
                IProperty property = null;
                if (step is IPropertyAssignmentStep)
                {
                    property = ((IPropertyAssignmentStep)step).Property;
                }
                else if (step is IRampStep)
                {
                    property = GetPropertyOfRamp((IRampStep)step);
                }
                else if (!(step is ICommandStep))
                {
                    if (withSystemSteps)
                    {
                        result.Add(step);
                    }
                    continue;
                }
                if (property != null && wanted.Contains(property))
                {
                    result.Add(step);
                }
            }
            return result;
        }
    }
}
