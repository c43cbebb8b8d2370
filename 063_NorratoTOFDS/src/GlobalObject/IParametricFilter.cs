using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
  /// <summary>
  /// Interfae for creating expression builders - custom methods for filtering peaks; by area, width or time
  /// </summary>
  public interface IParametricFilter
  {
    /// <summary>
    /// Names of the expressions this filter can test or evaluate, which are the valid values for
    /// exprName.
    /// </summary>
    List<string> Expressions { get; }

    /// <summary>
    /// The handler is passed in so the builder form can report when the expression list has
    /// changed.
    /// </summary>
    Form ExpressionBuilder(EventHandler expListModifiedHandler);
    Form ValueExpressionBuilder(EventHandler expListModifiedHandler);

    /// <summary>
    /// Returns a pass or fail for the data; persist lets state carry over between calls for the
    /// same expression.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    bool TestExpression(Dictionary<string, Object> persist, string exprName, object data, double modPeriod);    
    /// <summary>
    /// Numeric form of TestExpression, used where a value rather than a pass or fail is needed.
    /// </summary>
    double EvaluateExpression(Dictionary<string, Object> persist, string exprName, object data, double modPeriod);
  }
}
