/*
 * Appends timestamped lines to a per-device, per-day log file in the temp folder. Each Message
 * overload folds audit level, text and optional exception into one string and hands it to Write,
 * which opens, appends and closes the file on every call.
 */
using System;
using System.IO;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Logging
{
	public class FileLogger
	{
		private string _deviceName;

		public FileLogger(string deviceName)
		{
			// Null or empty names become Unknown, so the file name always has a device part.
			_deviceName = string.IsNullOrEmpty(deviceName) ? "Unknown" : deviceName;
		}

		public void Message(AuditLevel auditLevel, string message, Exception exception)
		{
			Write(string.Format("{0} {1} {2}", auditLevel, message, exception));
		}

		public void Message(AuditLevel auditLevel, string message)
		{
			Write(string.Format("{0} {1}", auditLevel, message));
		}

		public void Message(string message)
		{
			Write(message);
		}

		private void Write(string message)
		{
			string file;
			file = string.Format("{0}\\{1}_{2}.log", Path.GetTempPath(), _deviceName, DateTime.Now.ToString("yyyy-MM-dd"));
			message = string.Format("{0}: {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), message);
			try
			{
				File.AppendAllText(file, System.Environment.NewLine + message);
			}
			catch
			{
				// If the daily file cannot be appended to, a randomly suffixed file for the same
				// day is used; a failure there propagates to the caller.
				file = string.Format("{0}\\{1}_{2}_{3}.log", Path.GetTempPath(), _deviceName, DateTime.Now.ToString("yyyy-MM-dd"), new Random().Next(0, int.MaxValue - 1));
				File.AppendAllText(file, System.Environment.NewLine + message);
			}
		}
	}
}
