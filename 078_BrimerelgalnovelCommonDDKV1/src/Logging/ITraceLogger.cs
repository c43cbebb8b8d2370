/*
 * Contract for audit logging with an optional device target and a switchable tracing mode for
 * extra file output.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Logging
{
	public interface ITraceLogger
	{
		void LogMessage(AuditLevel auditLevel, string message, IDevice device = null, Exception ex = null);
		void LogMessageDebug(AuditLevel auditLevel, string message, IDevice device, Exception ex = null);
		bool IsTracingMode { get; set; }
	}
}
