using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

//
// Provisional tracing class used in gcvtEmpower.
//

namespace Brimerel.Converters
{
	internal class Dbg
	{
		const string ModuleName = "gcvtEmpower3App";

		//
		// Private data members.
		//
		private readonly bool            _tracingInitialized = false;
		private readonly int             _traceLevel;
		private readonly string          _traceFile;
		private readonly string          _processId = string.Empty;

		//
		// Constructor - read the Registry for the tracing level.
		//
		public Dbg()
		{
			try
			{
				RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Brimerel\GRAMS Suite\Tracing");
				if (Key != null)
				{
					// A missing TraceLevel or TraceFile value makes GetValue return null, so
					// ToString throws and the catch leaves tracing off.
					string LevelStr = Key.GetValue("TraceLevel").ToString();
					if (!string.IsNullOrEmpty(LevelStr))
					{
						// A non-numeric level throws here, so tracing stays off. An empty level
						// keeps level 0, where only Trace writes.
						_traceLevel = Convert.ToInt32(LevelStr);
					}
					_traceFile = Key.GetValue("TraceFile").ToString();
					// This is set only after both values were read, so DoTrace never runs without
					// a trace file.
					_tracingInitialized = true;
					_processId = Process.GetCurrentProcess().Id.ToString();
				}
			}
			catch
			{
				//Ignore non-existent tracing keys for now.  Most end users are not expected to make use of Tracing.
			}
		}

		/// <summary>
		/// This writes at any level, even 0, unlike Trace1 to Trace4.
		/// </summary>
		public void Trace (string message)
		{
			if (_tracingInitialized)
			{
				DoTrace(message);
			}
		}

		public void Trace1 (string message)
		{
			if( _tracingInitialized &&  _traceLevel >= 1 )
			{
				DoTrace(message);
			}
		}

		//
		// Macros to emulate gcvtTrace
		//
		public void Trace2 (string message)
		{
			if( _tracingInitialized &&  _traceLevel >= 2 )
			{
				DoTrace(message);
			}
		}

		public void Trace3 (string message)
		{
			if( _tracingInitialized && _traceLevel >= 3 )
			{
				DoTrace(message);
			}
		}

		public void Trace4 (string message)
		{
			if( _tracingInitialized && _traceLevel >= 4 )
			{
				DoTrace(message);
			}
		}

		//
		// The work horse.
		//
		private void DoTrace(string message)
		{
			try
			{
				DateTime date = DateTime.Now;
				string TimeZone = date.ToString("yyyy/MM/dd HH:mm:ss:fff") + " ";
				string ProcessStr = "(" + _processId + ") ";
				string Module = "{" + ModuleName + ") ";
				// A failed append is dropped, so the caller never sees an exception.
				File.AppendAllText(_traceFile,TimeZone+ProcessStr+Module+message+"\n");
			}
			catch
			{
			}
		}
	}
}
