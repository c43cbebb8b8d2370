/*
 * Routes messages to the audit trail, per device when one is given, and falls back to a
 * temp-folder FileLogger when auditing throws. In tracing mode messages, with any exception, are
 * also written to the file log; debug messages go only to the file, and only in tracing mode. One
 * lock serialises all logging calls so file appends from several threads do not interleave.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Logging
{
	public class TraceLogger : ITraceLogger
	{
		private bool _isTracingMode;
		private readonly IDDK _ddk;
		private readonly object _logLock = new object();
		public TraceLogger(IDDK ddk)
		{
			if (ddk == null)
			{
				// A null ddk is refused here because every device-less message is audited through
				// it.
				throw new NullReferenceException();
			}
			_ddk = ddk;
		}

		private void Message(AuditLevel auditLevel, string message, IDevice device)
		{
			try
			{
				if (device == null)
				{
					_ddk.AuditMessage(auditLevel, message);
				}
				else
				{
					device.AuditMessage(auditLevel, message);
				}
			}
			catch
			{
				var logger = new FileLogger(device == null ? "" : device.Name);
				logger.Message(auditLevel, message, null);
			}
		}


		public void LogMessage(AuditLevel auditLevel, string message, IDevice device = null, Exception ex = null)
		{

			lock (_logLock)
			{
				Message(auditLevel, message, device);

				if (IsTracingMode)
				{
					var logger = new FileLogger(device == null ? "" : device.Name);
					logger.Message(auditLevel, message, ex);
				}
			}
		}

		public void LogMessageDebug(AuditLevel auditLevel, string message, IDevice device, Exception ex = null)
		{
			lock (_logLock)
			{
				if (IsTracingMode)
				{
					var logger = new FileLogger(device.Name);
					logger.Message(auditLevel, message, ex);
				}
			}
		}

		public bool IsTracingMode
		{
			get { return _isTracingMode; }
			set { _isTracingMode = value; }
		}
	}
}
