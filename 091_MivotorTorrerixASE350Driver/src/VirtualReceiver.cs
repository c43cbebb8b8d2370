using System;

using Mivotor.Torrerix.Symbols;

using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;

namespace Mivotor.Torrerix.ASE350Driver
{
	/// <summary>
	/// Communication with virtual module not mounted
	/// </summary>
	internal class VirtualReceiver
	{
		VirtualCommunication m_Communication;

		bool m_KeepRunning = true;

		#region Initialize/Connect/Disconnect
		internal VirtualReceiver(VirtualCommunication communication)
		{
			m_Communication = communication;
		}

		/// <summary>
		/// Stop the receiver
		/// </summary>
		internal void Stop()
		{
			m_KeepRunning = false;
		}
		#endregion Initialize/Connect/Disconnect

		#region Receive Thread Implementations 
		/// <summary>
		/// Receiver thread procedure to receive data
		/// Cleanup for disconnection if error occurs.
		/// </summary>
		internal void ThreadReadProcedure()
		{
			// The loop only idles in simulated mode; clearing m_KeepRunning from Stop ends it
			// after at most one PollInterval sleep.
			while (m_KeepRunning)
			{
				try
				{
					System.Threading.Thread.Sleep(Define.PollInterval);
				}
				catch (System.IO.EndOfStreamException eofEx)
				{
					m_Communication.Driver.MainDevice.Device.AuditMessage(AuditLevel.Error, eofEx.Message);
				}
				catch (Exception ex)
				{
					// Any other failure ends this loop and disconnects the driver, while an
					// end-of-stream error is only audited and polling continues.
					m_Communication.Driver.MainDevice.Device.AuditMessage(AuditLevel.Abort, ex.Message);
					Stop();
					m_Communication.Driver.DDK.Disconnect();
				}
			}
		}
		#endregion Receiver Thread Implementations
	}
}
