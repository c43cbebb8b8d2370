/*
 * Immutable log entry: level and message are set once in the constructor and only read afterwards.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class LogItem : ILogItem
  {
    public LogItem(LogLevel level, string info)
    {
      Level = level;
      Message = info;
    }

    public string Message { get; private set; }

    public LogLevel Level { get; private set; }
  }
}
