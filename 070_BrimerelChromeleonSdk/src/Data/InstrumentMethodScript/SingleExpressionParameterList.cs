/*
 * Presents one value expression as a parameter list of exactly one entry with a fixed name. Lookup
 * by name and enumeration both hand out the same parameter object, which is created on first use
 * from the wrapped expression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An adapter for a single step parameter.
    /// </summary>
    /// <remarks>This is actually no list and only needed to fulfill the interface requirements</remarks>
    internal class SingleExpressionParameterList : ScriptAdapterItem<IValueExpression>, IStepParameterList
    {
        private StepParameter m_Parameter;
        /// <summary>
        /// The only name the indexer accepts; set once by the constructor.
        /// </summary>
        private string m_ParameterName;

        #region Ctor

        public SingleExpressionParameterList(ScriptContext context, string parameterName, IValueExpression adaptee)
            : base(context, adaptee)
        {
            m_ParameterName = parameterName;
        }

        #endregion

        #region IStepParameterList

        public IStepParameter this[string parameterName]
        {
            get
            {
                if (parameterName == null)
                {
                    throw new ArgumentNullException("parameterName");
                }
                // The comparison ignores case, so for a list named "Condition" the key "condition"
                // returns the parameter, while "Value" throws.
                if (!parameterName.Equals(m_ParameterName, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ArgumentOutOfRangeException();
                }
                return Parameter;
            }
        }

        #endregion

        #region IEnumerable<IStepParameter>

        public IEnumerator<IStepParameter> GetEnumerator()
        {
            // As an iterator, this creates the parameter only when the enumerator is first
            // advanced, then yields it once.
            yield return this.Parameter;
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield return this.Parameter;
        }

        #endregion

        IStepParameter Parameter
        {
            get
            {
                // Cached so that the indexer, both enumerators and the Step value accessors all
                // work on one parameter instance.
                if (m_Parameter == null)
                {
                    m_Parameter = new StepParameter(Context, null, Adaptee);
                }
                return m_Parameter;
            }
        }

        #region ScriptAdapterItem<T>

        public override string ToString()
        {
            return "Count=1";
        }

        #endregion
    }
}
