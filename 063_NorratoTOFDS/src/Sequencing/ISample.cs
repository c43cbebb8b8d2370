using System;
using System.Collections.Generic;

using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS.Sequencing
{
/// <summary>
/// Sample interface
/// </summary>
  public interface ISample
  {
  /// <summary>
  /// Variables
  /// </summary>
  Dictionary<string, string> Variables { get; }

  /// <summary>
  /// Type
  /// </summary>
  SampleType Type { get; set; }

  /// <summary>
  /// Sample report
  /// </summary>
  Dictionary<string, string> SampleReport { get; }


  /// <summary>
  /// Reports identifier
  /// </summary>
  string ReportId{ get; set; }

  /// <summary>
  /// Copy the sample
  /// </summary>
  /// <returns></returns>
  ISample CopySample();
  }
}
