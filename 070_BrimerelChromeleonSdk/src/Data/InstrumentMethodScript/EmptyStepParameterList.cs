/*
 * Serves as the parameter list of steps that take no parameters: enumerating it yields nothing and
 * looking up a parameter by any name throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IStepParameterList"/> for a step without parameters.
    /// </summary>
    internal class EmptyStepParameterList : IStepParameterList
    {
        #region Public

        public IStepParameter this[string parameterName]
        {
            get
            {
                // Every name, null included, fails here because the list never holds a parameter.
                throw new ArgumentOutOfRangeException("No step parameter available");
            }
        }

        #endregion

        #region IEnumerable<IStepParameter>

        /// <summary>
        /// Both enumerators go through the same cached empty sequence, so each returns an
        /// enumerator that ends at once.
        /// </summary>
        public IEnumerator<IStepParameter> GetEnumerator()
        {
            return this.Parameters.GetEnumerator();
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Parameters.GetEnumerator();
        }

        #endregion

        #region Helpers

        private IEnumerable<IStepParameter> Parameters
        {
            get
            {
                // The empty sequence is created on first enumeration and kept for later calls.
                if (m_Parameters == null)
                {
                    m_Parameters = Enumerable.Empty<IStepParameter>();
                }
                return m_Parameters;
            }
        }

        IEnumerable<IStepParameter> m_Parameters;

        #endregion
    }
}
