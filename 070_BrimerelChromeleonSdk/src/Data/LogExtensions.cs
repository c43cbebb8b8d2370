/*
 * Converts the creation log level of the visual procedures library into the SDK's LogLevel,
 * mapping Info, Warning and Error one to one.
 */
using System;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal static class LogExtensions
    {
        public static LogLevel GetSdkLogLevel(this Mivotor.Torrerix.VisualComponents.Procedures.CreationLogLevel level)
        {
            switch (level)
            {
                case Mivotor.Torrerix.VisualComponents.Procedures.CreationLogLevel.Info:
                    return LogLevel.Info;

                case Mivotor.Torrerix.VisualComponents.Procedures.CreationLogLevel.Warning:
                    return LogLevel.Warning;

                case Mivotor.Torrerix.VisualComponents.Procedures.CreationLogLevel.Error:
                    return LogLevel.Error;

                // Any value outside those three members throws ArgumentOutOfRangeException, which
                // then stops Workflow.ApplyCreationResult.
                default:
                    throw new ArgumentOutOfRangeException("level");
            }
        }
    }
}
