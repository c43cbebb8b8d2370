using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
/// <summary>
/// Field validation for sequences
/// </summary>
  public interface ISequenceFieldValidator
    {
    /// <summary>
    /// Validation limits
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_variables"></param>
    /// <returns></returns>
    KeyValuePair<double, double> ValidationLimits(string _data, Dictionary<string,string> _variables);
    }
}
