using System;


using CmHelpers.Properties;

using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// The MinMaxNominalControcontroller controls a min, a max, and a nominal property. In an incorrect configuration a warning or an error is raised.
  /// 
  /// For example the setup wizards of the standard detectors need such a property to check whether the user has configured the wavelength values
  /// like it is intended by the manifacturer. By default an error is raised.
  /// </summary>
  public class MinMaxNominalController : AbstractConstraintController
  { 
    /// <summary>
    /// Each pair is checked as min &lt;= max: lower &lt;= upper, lower &lt;= nominal, nominal &lt;=
    /// upper.
    /// </summary>
    private MinMaxConstraintController m_MinMaxConstraint;
    private MinMaxConstraintController m_MinNominalConstraint;
    private MinMaxConstraintController m_MaxNominalConstraint; 

    /// <summary>
    /// Creates a new MinMaxNominalControcontroller
    /// </summary>
    /// <param name="minProperty">The property which determines the lower limit</param>
    /// <param name="maxProperty">The property which determines the upper limit</param>
    /// <param name="nominalProperty">The property which determines the nominal values</param>
    public MinMaxNominalController(IProperty minProperty, IProperty maxProperty, IProperty nominalProperty)
    {
      if (minProperty == null)
        throw new ArgumentNullException("minProperty");

      if (maxProperty == null)
        throw new ArgumentNullException("maxProperty");

      if (nominalProperty == null)
        throw new ArgumentNullException("nominalProperty");

      Init(minProperty, maxProperty, nominalProperty);
    }

    /// <summary>
    /// Creates a new MinMaxNominalControcontroller
    /// </summary>
    /// <param name="_struct">The struct which contains LowerLimit, UpperLimit, and Nominal or a DefaultSetProperty instead of Nominal property</param>
    public MinMaxNominalController(IStruct _struct)
    {
      if (_struct == null)
        throw new ArgumentNullException("_struct");

      var min = _struct.Child(StandardPropertyID.LowerLimit.ToString()) as IProperty;
      var max = _struct.Child(StandardPropertyID.UpperLimit.ToString()) as IProperty;
      // A default set property takes precedence over a child named Nominal.
      IProperty nominal = _struct.DefaultSetProperty;
      if (nominal == null)
      {
        nominal = _struct.Child(StandardPropertyID.Nominal.ToString()) as IProperty;
        if (nominal == null)
        {
          throw new ArgumentNullException("_struct", "struct does not define a defaul set property or a property named nominal");
        }
      }

      if (min == null)
      {
        throw new ArgumentNullException("_struct", "struct does not define property named LowerLimit");
      }
      if (max == null)
      {
        throw new ArgumentNullException("_struct", "struct does not define property named UpperLimit");
      }
      Init(min, max, nominal);
    }

    /// <summary>
    /// The null checks matter only if callers pass null; both constructors reject nulls first.
    /// </summary>
    private void Init(IProperty minProperty, IProperty maxProperty, IProperty nominalProperty)
    {
      if (minProperty != null && maxProperty != null)
      {
        m_MinMaxConstraint = new MinMaxConstraintController(minProperty, maxProperty);
        // Each pair is checked once over the whole program rather than per step group.
        m_MinMaxConstraint.ExecuteCheckOnEachTimeStep = false;
      }
      if (minProperty != null && nominalProperty != null)
      {
        m_MinNominalConstraint = new MinMaxConstraintController(minProperty, nominalProperty);
        m_MinNominalConstraint.ExecuteCheckOnEachTimeStep = false;
      }
      if (nominalProperty != null && maxProperty != null)
      {
        m_MaxNominalConstraint = new MinMaxConstraintController(nominalProperty, maxProperty);
        m_MaxNominalConstraint.ExecuteCheckOnEachTimeStep = false;
      }
    }

    internal override void AttachToEvents()
    {
      if (m_MinMaxConstraint != null)
        m_MinMaxConstraint.AttachToEvents();

      if (m_MinNominalConstraint != null)
        m_MinNominalConstraint.AttachToEvents();

      if (m_MaxNominalConstraint != null)
        m_MaxNominalConstraint.AttachToEvents();
    }

    internal override void DetachFromEvents()
    {
      if (m_MinMaxConstraint != null)
        m_MinMaxConstraint.DetachFromEvents();

      if (m_MinNominalConstraint != null)
        m_MinNominalConstraint.DetachFromEvents();

      if (m_MaxNominalConstraint != null)
        m_MaxNominalConstraint.DetachFromEvents();
    }
  }
}
