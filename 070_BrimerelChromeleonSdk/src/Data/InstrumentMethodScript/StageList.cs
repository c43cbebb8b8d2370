/*
 * Lists the stages in a syntax node collection as SDK stages. The name indexer searches only this
 * collection's nodes and matches case-sensitively. Contains and GetOrInsertStage instead ask the
 * context's method for the stage under the current edit context. Enumeration yields only the
 * adapted elements that are stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
  internal class StageList : ElementCollection, IStageList
  {
    public StageList(ScriptContext context, ISyntaxNodeCollection adaptee)
      : base(context, adaptee)
    {}

    public IStage this[ string name ]
    {
      get
      {
        if( name == null )
          throw new ArgumentNullException("name");

        // A null name throws ArgumentNullException and an unmatched name throws
        // ArgumentOutOfRangeException, so the indexer never returns null.
        var stage = FindStage(name);
        if( stage == null )
          throw new ArgumentOutOfRangeException("name");

        return stage;
      }
    }

    public IStage GetOrInsertStage(string name)
    {
      if( name == null )
        throw new ArgumentNullException("name");

      ISyntaxNode cmStage = null;
      // Passing true here, compared with false in Contains, is what separates this call from a
      // pure lookup. The resulting node is then adapted through the element mapper.
      PerformScriptAction(() => cmStage = Context.CmMethod.GetStage(name, true, Context.EditContext));
      return Context.ElementMapper.GetAdapter<IStage>(cmStage);
    }

    public bool Contains ( string name )
    {
      // A non-null node from the method means the stage exists.
      return Context.CmMethod.GetStage(name, false, Context.EditContext) != null;
    }

    // Private members ---------------------------------------------------------------------------

    private IStage FindStage ( string name )
    {
      // Only IStageNode children are considered. Names are compared case-sensitively with
      // invariant culture, and the first match wins.
      IStageNode cmStage = Adaptee.OfType<IStageNode>().FirstOrDefault(node => node.Definition.Name.Equals(name, StringComparison.InvariantCulture));
      return Context.ElementMapper.GetAdapter<IStage>(cmStage);
    }

    public IEnumerator<IStage> GetEnumerator()
    {
      // Adapted elements that are not IStage are skipped.
      return AdapterList.OfType<IStage>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return AdapterList.OfType<IStage>().GetEnumerator();
    }
  }
}
