using System;

using Mivotor.Torrerix.Symbols;

using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;

namespace Mivotor.Torrerix.ASE350Driver
{
	/// <summary>
	/// Communication with virtual module not mounted
	/// </summary>
	internal class VirtualSender
	{
		VirtualCommunication m_Communication;

		bool m_KeepRunning = true;

		#region Initialize/Connect/Disconnect
		internal VirtualSender(VirtualCommunication communication)
		{
			m_Communication = communication;
		}

		/// <summary>
		/// Stop the sender
		/// </summary>
		internal void Stop()
		{
			m_KeepRunning = false;
		}
		#endregion Initialize/Connect/Disconnect

		#region Sender Thread Implementations
		/// <summary>
		/// Sender thread procedure to process device tasks periodically
		/// </summary>
		internal void ThreadWriteProcedure()
		{
			while (m_KeepRunning)
			{
				try
				{
					// In simulated mode this loop is what drives the device tasks, once per
					// PollInterval.
					m_Communication.Driver.MainDevice.ProcessDeviceTask();
					System.Threading.Thread.Sleep(Define.PollInterval);
				}
				catch (Exception ex)
				{
					// Exceptions are only traced so one failed task does not stop the loop; only
					// Stop ends it.
					System.Diagnostics.Trace.WriteLine(ex.Message);
				}
			}
		}
		#endregion Sender Thread Implementations
	}
}
