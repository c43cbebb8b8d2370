using System;
using System.Globalization;


using CmHelpers.Properties;

using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{

  /// <summary>
  /// The MinMaxConstraintController controls a min and a max property. In an incorrect configuration an error is raised.
  /// 
  /// For example the instrument method editor uses this controller for LowerLimit and UpperLimit properties to control the value
  /// of the user when configuring a device.
  /// The setup wizards of the standard devices uses such properties, too. By default the error is raised.
  /// 
  /// There is a special usage for this controller.
  /// 
  /// At some devices, e.g. eluent manager, pump, etc. a lower and an upper property exists. If a client sets up new instruments,
  /// the user is able to set up the maximum gradient and the maximum flow rate. The internal device implementation uses them to 
  /// ensure the instructions given by the user. If the user sets a higher gradient or a higher flow rate, it is used the maximum
  /// limit. If the user sets a gradient or a flow rate below the lower limit, it is used the lower limit. So it is not harmed when
  /// a user does not set the properties correctly in the instrument method.
  /// However, some clients want in this case not only use the limit. In this case a warning is an error is raised.
  /// </summary>
  public class MinMaxConstraintController : AbstractConstraintController
  {
    /// <summary>
    /// All checks are delegated to this inner controller, which compares min &lt;= max.
    /// </summary>
    private BinaryConstraintController m_BinaryConstraintController;

    /// <summary>
    /// Creates an new MinMaxConstraintController. Property must be of the types: IIntProperty or IDoubleProperty
    /// </summary>
    /// <param name="_struct">The struct which contains LowerLimit and UpperLimit property</param>
    public MinMaxConstraintController(IStruct _struct)
    {
      if (_struct == null)
        throw new ArgumentNullException("_struct");

      // Looked up by the standard LowerLimit and UpperLimit names; children of other types give
      // null.
      var min = _struct.Child(StandardPropertyID.LowerLimit.ToString()) as IProperty;
      var max = _struct.Child(StandardPropertyID.UpperLimit.ToString()) as IProperty;

      // A missing child is reported as a null argument naming the struct.
      if (min == null)
      {
        throw new ArgumentNullException("_struct", "struct does not define property named LowerLimit");
      }
      if (max == null)
      {
        throw new ArgumentNullException("_struct", "struct does not define property named UpperLimit");
      }
      InitConstraintController(min, max);
    }

    /// <summary>
    /// Creates an new MinMaxConstraintController. Properties must be of the types: IIntProperty or IDoubleProperty
    /// </summary>
    /// <param name="minProperty">The property which determines the lower limit</param>
    /// <param name="maxProperty">The property which determines the upper limit</param>
    public MinMaxConstraintController(IProperty minProperty, IProperty maxProperty)
    {
      if (minProperty == null)
        throw new ArgumentNullException("minProperty");

      if (maxProperty == null)
        throw new ArgumentNullException("maxProperty");

      InitConstraintController(minProperty, maxProperty);
    }

    /// <summary>
    /// An description text for the constraint, if it is failed.
    /// </summary>
    public BinaryConstraint Constraint
    {
      get
      {
        if(m_BinaryConstraintController == null)
          return null;
        
        return m_BinaryConstraintController.Constraint;
      }
      set
      {
        if (m_BinaryConstraintController != null)
          m_BinaryConstraintController.Constraint = value;
      }
    }

    /// <summary>
    /// If true the check is executed on each set of step (between sync steps)
    /// </summary>
    public bool ExecuteCheckOnEachTimeStep
    {
      get
      {
        if (m_BinaryConstraintController == null)
          return false;

        return m_BinaryConstraintController.ExecuteCheckOnEachTimeStep;
      }
      set
      {
        if (m_BinaryConstraintController != null)
          m_BinaryConstraintController.ExecuteCheckOnEachTimeStep = value;
      }
    }

    private void InitConstraintController(IProperty minValue, IProperty maxValue)
    {
      // The type of the min property picks integer or double comparison; the max property is cast
      // to the same type.
      if (minValue is IIntProperty)
      {
        // The message names both properties and is built once here, in the current culture.
        BinaryConstraint constraint = new BinaryConstraint(new IntCondition(BinaryConstraint.LowerOrEqualIntConstraint), String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorMinMaxConstraintNotFullFileld,
         PreflightHelper.BuildQualifiedSymbolName(minValue, minValue.Device), PreflightHelper.BuildQualifiedSymbolName(maxValue, maxValue.Device)));

        // A max of a different type becomes null through the as cast.
        m_BinaryConstraintController = new BinaryConstraintController(minValue as IIntProperty, maxValue as IIntProperty, constraint);
      }
      else if (minValue is IDoubleProperty)
      {
        BinaryConstraint constraint = new BinaryConstraint(new DoubleCondition(BinaryConstraint.LowerOrEqualDoubleConstraint), String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorMinMaxConstraintNotFullFileld,
         PreflightHelper.BuildQualifiedSymbolName(minValue, minValue.Device), PreflightHelper.BuildQualifiedSymbolName(maxValue, maxValue.Device)));

        m_BinaryConstraintController = new BinaryConstraintController(minValue as IDoubleProperty, maxValue as IDoubleProperty, constraint);
      }
      else
      {
        throw new ArgumentException("Only IIntProperty and IDoubleProperty are allowed");
      }

      // By default the limits are checked once over the whole program, not per step group.
      m_BinaryConstraintController.ExecuteCheckOnEachTimeStep = false;
    }

    internal override void AttachToEvents()
    {
      if (m_BinaryConstraintController != null)
        m_BinaryConstraintController.AttachToEvents();
    }

    internal override void DetachFromEvents()
    {
      if (m_BinaryConstraintController != null)
        m_BinaryConstraintController.DetachFromEvents();
    }
  }
}
