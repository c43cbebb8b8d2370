/*
 * Logs a component's description and assembly identity at Info level, and its code base and
 * referenced assemblies only when Trace is enabled.
 */
using System.Reflection;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
	public static class ServiceLogging
	{
		public static void LogComponentInformation(Logger logger, string componentDescription, Assembly assembly)
		{
			logger.Info("{0} {1}.", componentDescription, assembly.FullName);
			if (logger.IsTraceEnabled)
			{
				logger.Trace("Codebase: {0}", assembly.CodeBase);
				foreach (var libRef in assembly.GetReferencedAssemblies())
				{
					logger.Trace("\tDependency: {0}", libRef.FullName);
				}
			}
		}
	}
}
