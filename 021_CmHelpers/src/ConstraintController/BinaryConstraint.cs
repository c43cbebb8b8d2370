using System;

namespace CmHelpers.ConstraintController {
  /// <summary>
  /// Defines common helper operations for use with binary constraints between two properties
  /// Constraints between two property values may check for equivalence of successive values or for monotone
  /// growth / decay of consecutive values. These are special constraints valid for example for segment programmed flow / pressure channels:
  /// on bump positions should increase strictly monotonically increasing, on dwell positions flow / presure values should be equal.
  /// The use of such constraints simplifies the controller writing operation significantly.
  /// </summary>
  public class BinaryConstraint {
    /// <summary>
    /// Only one condition is set, depending on the constructor. A check of the other type always
    /// passes.
    /// </summary>
    private readonly DoubleCondition m_ConditionDouble;
    private readonly IntCondition m_ConditionInt;
    private string m_ErrorMessage;

    /// <summary>
    /// Base constructor takes integer constraint condition and error message describing it
    /// </summary>
    public BinaryConstraint(IntCondition condition, string errorMessage) {
      m_ConditionInt = condition;
      ErrorMessage = errorMessage;
    }

    /// <summary>
    /// Base constructor takes double value constraint condition and error message describing it
    /// </summary>
    public BinaryConstraint(DoubleCondition condition, string errorMessage) {
      m_ConditionDouble = condition;
      ErrorMessage = errorMessage;
    }

    /// <summary>
    /// Calls the integer constraint condition to evaluate whether arguments pass the test
    /// </summary>
    public bool CheckConstraint(int first, int second) {
      if (m_ConditionInt != null) {
        return m_ConditionInt(first, second);
      }
      return true;
    }

    /// <summary>
    /// Calls the double value constraint condition to evaluate whether arguments pass the test
    /// </summary>
    public bool CheckConstraint(double first, double second, int digits) {
      if (m_ConditionDouble != null) {
        return m_ConditionDouble(first, second, digits);
      }
      return true;
    }

    /// <summary>
    /// Returns / sets error message assoiciated with this constraint
    /// </summary>
    public string ErrorMessage {
      get { return m_ErrorMessage; }
      set {
        // A null or empty message is rejected. This also applies in both constructors.
        if (String.IsNullOrEmpty(value)) {
          throw new ArgumentNullException("value");
        }
        m_ErrorMessage = value;
      }
    }

    /// <summary>
    /// Values equal at the given number of digits are not "lower", so a tiny difference that rounds
    /// away cannot pass a strict check.
    /// </summary>
    public static bool LowerThanDoubleConstraint(double first, double second, int digits) {
      if (EqualsDoubleConstraint(first, second, digits)) {
        return false;
      }
      return first < second;
    }

    /// <summary>
    /// Equality at the given digits is tested first, so a value slightly above the other that
    /// rounds to equal still passes.
    /// </summary>
    public static bool LowerOrEqualDoubleConstraint(double first, double second, int digits) {
      if (EqualsDoubleConstraint(first, second, digits)) {
        return true;
      }
      return first < second;
    }

    public static bool GreaterThanDoubleConstraint(double first, double second, int digits) {
      return (PropertyHelpers.CompareDoubles(first, second, digits) > 0);
    }

    public static bool GreaterOrEqualDoubleConstraint(double first, double second, int digits) {
      return (PropertyHelpers.CompareDoubles(first, second, digits) >= 0);
    }

    public static bool EqualsDoubleConstraint(double first, double second, int digits) {
      return (PropertyHelpers.CompareDoubles(first, second, digits) == 0);
    }

    public static bool LowerThanIntConstraint(int first, int second) {
      return first < second;
    }

    public static bool LowerOrEqualIntConstraint(int first, int second) {
      return first <= second;
    }

    public static bool GreaterThanIntConstraint(int first, int second) {
      return first > second;
    }

    public static bool GreaterOrEqualIntConstraint(int first, int second) {
      return first >= second;
    }

    public static bool EqualsIntConstraint(int first, int second) {
      return first == second;
    }    
  }
}
