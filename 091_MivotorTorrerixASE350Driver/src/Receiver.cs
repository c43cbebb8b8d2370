/*
 * Runs a background read loop that pulls framed replies from the USB link into RealCommunication's
 * shared ReceiverBuffer. Each pass reads a 4-byte header, checks the announced length against both
 * buffers, copies the payload after the header and decodes the command id. A frame that matches
 * the last sent command, or that carries a system-command action, sets GotAFrameEvent, and the
 * loop then reads again at once. Otherwise the loop sleeps 10 ms. Stop ends the loop after the
 * current pass.
 */
using System;
using System.Threading;

using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.Symbols;

#pragma warning disable CS1591

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class Receiver
    {
        private RealCommunication m_Communication;
        /// <summary>
        /// This flag is checked once per outer pass; Stop clears it, and the native-fault handler
        /// calls Stop.
        /// </summary>
        private bool m_KeepRunning = true;
        /// <summary>
        /// This is a scratch buffer for reads; the frame itself is assembled in ReceiverBuffer.
        /// </summary>
        private byte[] m_Buffer = new byte[Define.PacketMaxsizeOfReceiver];

        internal Receiver(RealCommunication communication)
        {
            m_Communication = communication;
        }

        internal void Stop()
        {
            m_KeepRunning = false;
        }

        internal void ThreadReadProcedure() 
        {
            while (m_KeepRunning)
            {
                try
                {
                    bool FindReply;
                    do
                    {
                        FindReply = false;
                        uint bytesRead = 0;
                        m_Communication.MUsbTcp.Read(m_Buffer, 1, ref bytesRead);
                        // A frame must start with byte 1, followed by header byte 90. Any other
                        // byte is dropped, and the pass falls through to the sleep.
                        if (bytesRead == 1 && m_Buffer[0] == 1)
                        {
                            m_Communication.ReceiverBuffer[0] = m_Buffer[0]; 
                            bytesRead = 0;
                            m_Communication.MUsbTcp.Read(m_Buffer, 3, ref bytesRead);
                            if (bytesRead == 3)
                            {
                                if (m_Buffer[0] == 90)
                                {
                                    m_Communication.ReceiverBuffer[1] = m_Buffer[0]; 
                                    m_Communication.ReceiverBuffer[2] = m_Buffer[1]; 
                                    m_Communication.ReceiverBuffer[3] = m_Buffer[2]; 
                                    // Header bytes 2 and 3 give the payload length, low byte
                                    // first, plus CrcSize trailing bytes. For example, 0x10 and
                                    // 0x00 give 16 + CrcSize.
                                    ushort byteCount = (ushort)(m_Buffer[2] << 8);
                                    byteCount += (ushort)m_Buffer[1];
                                    byteCount += m_Communication.CrcSize;
                                    // The length is recomputed as an int so that a value near
                                    // 65535 plus CrcSize cannot wrap, as the ushort byteCount can.
                                    // It is then checked against the scratch buffer and against
                                    // ReceiverBuffer after its 4 header bytes.
                                    int frameSize = ((m_Buffer[2] << 8) + m_Buffer[1]) + m_Communication.CrcSize;
                                    if (frameSize > m_Buffer.Length ||
                                        4 + frameSize > m_Communication.ReceiverBuffer.Length)
                                    {
                                        throw new Exception(Error.UsbCommunicationReceivedWrongDataSize);
                                    }
                                    bytesRead = 0;
                                    m_Communication.MUsbTcp.Read(m_Buffer, byteCount,ref bytesRead);
                                    if (bytesRead == byteCount)
                                    {
                                        // The payload lands at ReceiverBuffer[4] onward, after the
                                        // copied header.
                                        for (int i = 0; i < byteCount; i++)
                                        {
                                            m_Communication.ReceiverBuffer[4 + i] = m_Buffer[i];
                                        }
                                        // The command id is 12 bits: the low nibble of byte 5
                                        // above byte 4. For example, bytes 0x23 and 0xA1 give
                                        // 0x123.
                                        ushort commandId = (ushort)((m_Communication.ReceiverBuffer[5] & 0x0F) << 8);
                                        commandId += (ushort)m_Communication.ReceiverBuffer[4];
                                        byte cmdAction = m_Communication.GetSystemCommand((ushort)m_Communication.ReceiverBuffer[5]);
                                        {
                                            // A frame that matches neither condition stays in
                                            // ReceiverBuffer without a signal, and the next frame
                                            // can overwrite it.
                                            if ((byte)Action.SystemCommand == cmdAction || m_Communication.LastSentCommandId == commandId)
                                            {  
                                                if (m_Communication.GotAFrameEvent != null) 
                                                {
                                                    m_Communication.GotAFrameEvent.Set();
                                                }
                                                FindReply = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception(Error.UsbCommunicationReceivedWrongDataSize);
                                    }
                                }
                            }
                        } 
                    } while (FindReply);
                    // The loop reaches this sleep only after a pass that found no matching frame.
                    Thread.Sleep(10);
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
                    if (m_Communication.Driver.MainDevice != null)
                    {
                        m_Communication.Driver.MainDevice.AuditMessage(AuditLevel.Information, e.Message);
                    }
                    if (m_Communication.MUsbTcp.IsOpenUSB())
                    {
                        m_Communication.MUsbTcp.Close();
                    }
                }
            } //While
        }//ThreadReadProcedure
    }
}
