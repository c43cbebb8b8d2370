/*
 * Drives polling on a background thread: every PollInterval it lets the main device run its
 * pending work through ProcessDeviceTask. An ordinary failure marks the device disconnected and
 * closes the USB link, but the loop keeps going. A native fault stops the loop and cleans up the
 * connection.
 */
using System;
using System.Threading;
using System.Diagnostics;

using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.Symbols;

#pragma warning disable CS1591

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class Sender
    {
        private RealCommunication m_Communication;
        private bool m_KeepRunning = true;

        internal Sender(RealCommunication communication)
        {
            m_Communication = communication;
        }

        internal void Stop()
        {
            m_KeepRunning = false;
        }

        /// <summary>
        /// Clearing IsDeviceConnected makes status updates such as CellHeater.UpdateStatus skip
        /// polling until the flag is set again.
        /// </summary>
        internal void OnPollFail(string message)
        {
            Trace.WriteLine("ASE350: OnPollFail");
            if (m_Communication.Driver.MainDevice != null)
            {
                m_Communication.Driver.MainDevice.IsDeviceConnected = false;
                m_Communication.Driver.MainDevice.AuditMessage(AuditLevel.Information, message);
            }
            if (m_Communication.MUsbTcp.IsOpenUSB())
            {
               m_Communication.MUsbTcp.Close();
            }
        }

        internal void ThreadWriteProcedure()
        {
            while (m_KeepRunning)
            {
                try
                {
                    // While MainDevice is null, each pass only sleeps.
                    if (m_Communication.Driver.MainDevice != null)
                    {
                        m_Communication.Driver.MainDevice.ProcessDeviceTask();
                    }
                    Thread.Sleep(Define.PollInterval);
                }
                catch (System.Runtime.InteropServices.SEHException exc)
                {
                    if (m_Communication.Driver.MainDevice != null)
                    {
                        m_Communication.Driver.MainDevice.AuditMessage(AuditLevel.Error, exc.Message);
                        m_Communication.Driver.MainDevice.AuditMessage(AuditLevel.Debug, exc.StackTrace);
                    }
                    Stop();
                    m_Communication.Cleanup(true);
                }
                catch (Exception e)
                {
                    OnPollFail(e.Message);
                }
            }
        }
    }
}
