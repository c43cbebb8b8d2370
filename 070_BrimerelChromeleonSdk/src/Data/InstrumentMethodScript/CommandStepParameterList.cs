/*
 * Presents a command step's parameter collection as an SDK list with lookup by parameter name. A
 * single AdapterList built in the constructor turns each underlying parameter into an
 * IStepParameter through the context's StepParameterMapper. Enumeration, name lookup and the count
 * shown by ToString all go through that one list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Common;

using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
  internal class CommandStepParameterList : ScriptAdapterItem<ICommandStepParameterCollection>, IStepParameterList
  {
    private AdapterList<ICommandStepParameter, IStepParameter, ICommandStepParameterCollection> m_AdapterList; 

    public CommandStepParameterList(ScriptContext context, ICommandStepParameterCollection adaptee)
      : base(context, adaptee)
    {
      // The mapper comes from the context, so parameters adapted here follow the context's adapter
      // mapping rather than being constructed directly by this list.
      m_AdapterList = new AdapterList<ICommandStepParameter, IStepParameter, ICommandStepParameterCollection>(adaptee, context.StepParameterMapper);
    }

    #region IStepParameterList Members

    public IStepParameter this[ string parameterName ]
    {
      get
      {
        // The lookup scans linearly, ignoring case with invariant culture, and the first match
        // wins. For example "Flow" finds a parameter named "FLOW". When nothing matches, an
        // ArgumentOutOfRangeException is thrown instead of returning null.
        var para = m_AdapterList.FirstOrDefault(p => p.Parameter.Name.Equals(parameterName, StringComparison.InvariantCultureIgnoreCase));
        if( para == null )
          throw new ArgumentOutOfRangeException();
        
        return para;
      }
    }

    #endregion

    #region IEnumerable<IStepParameter> Members

    public IEnumerator<IStepParameter> GetEnumerator()
    {
      return m_AdapterList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_AdapterList.GetEnumerator();
    }

    #endregion

    public override string ToString()
    {
      // For example, a list of three parameters gives "Count=3".
      return string.Format("Count={0}", m_AdapterList.Count);
    }
  }
}
