/*
 * Tracks runs of failed command responses from a device and reports them through a disconnect
 * callback. HandleResponse is the entry point: it sorts each response by kind, writes an audit
 * message through the device, raises the matching failure counters or clears them on an
 * acknowledgement, and then checks the limits. The counters and the last error code are instance
 * state kept between calls, so one handler should see one device's responses in the order they
 * arrive.
 */
using System;
using Mivotor.Torrerix.Symbols;
using GalleVan.LC200Series.TELNELIX.Properties;

namespace GalleVan.LC200Series.TELNELIX
{
    public delegate void ErrorDisconnect(IDevice dev);

    public class PELCDADErrorHandler
    {
        /// <summary>
        /// Counts of failures in a row; every failure also raises m_succesiveBadResponses, and only
        /// an acknowledgement sets them back to zero.
        /// </summary>
        private Int32 m_successiveTimeouts;
        private Int32 m_successiveRejected;
        private Int32 m_succesiveBadPackages;
        private Int32 m_succesiveBadResponses;
        /// <summary>
        /// Code of the last rejected command, compared in HandleResponse so that a repeat of the
        /// same rejection is not audited again.
        /// </summary>
        private Int32 m_latestErrorCode;
        
        private ErrorDisconnect m_disconnectCallback;

        /// <summary>
        /// Creates a new instance of the PELCDADErrorHandler class.
        /// </summary>
        ///-----------------------------------------------------------------------------
        ///
        /// <param name="callback">
        /// A <see cref="ErrorDisconnect"/> that represents 
        /// the callback function which will be invoked 
        /// when too many bad responses take place.
        /// </param>
        ///-----------------------------------------------------------------------------
        public PELCDADErrorHandler(ErrorDisconnect callback)
        {
            m_successiveTimeouts = 0;
            m_successiveRejected = 0;
            m_succesiveBadPackages = 0;
            m_succesiveBadResponses = 0;
            m_latestErrorCode = 0;

            m_disconnectCallback = callback;
        }

        public void TimeoutOccurred(IDevice dev)
        {
            m_successiveTimeouts++;
            m_succesiveBadResponses++;
        }

        public void CommandRejected(IDevice dev)
        {
            m_successiveRejected++;
            m_succesiveBadResponses++;
        }

        public void BadPackage(IDevice dev)
        {
            m_succesiveBadPackages++;
            m_succesiveBadResponses++;
        }

        /// <summary>
        /// Clears every run counter but not m_latestErrorCode, which HandleResponse sets to 0
        /// itself before calling this.
        /// </summary>
        public void Aknowledged(IDevice dev)
        {
            m_successiveTimeouts = 0;
            m_succesiveBadPackages = 0;
            m_successiveRejected = 0;
            m_succesiveBadResponses = 0;
        }

        /// <summary>
        /// Fires the callback on the fourth timeout, the sixth rejection or the sixth failure of
        /// any kind in a row; bad packages have no limit of their own, so 3 timeouts and 3 bad
        /// packages trip it through the total of 6. Nothing is reset here, so each further failure
        /// fires it again until an acknowledgement arrives.
        /// </summary>
        private void CheckForContinuousErrors(IDevice dev)
        {
            if (m_successiveTimeouts > 3||
                m_successiveRejected > 5 ||
                m_succesiveBadResponses > 5)
            {
                m_disconnectCallback.Invoke(dev);
            }
        }

        public void HandleResponse(IDevice dev, TELNELIXCommandResponse result, string message)
        {
            string errorMessage = null;
            switch (result.Response)
            {
                case CommandResponseEnums.Acknowledged:
                    {
                        m_latestErrorCode = 0;
                        Aknowledged(dev);
                        break;
                    }
                case CommandResponseEnums.PackageError:
                    {
                        if (message != null)
                        {
                            errorMessage = message;
                        }
                        else
                        {
                            errorMessage = Resources.MSG_PEDAD_CORRUPT_RESPONSE;
                        }
                        dev.AuditMessage(AuditLevel.Error, errorMessage);
                        BadPackage(dev);
                        break;
                    }
                case CommandResponseEnums.Timeout:
                    {
                        if (message != null)
                        {
                            errorMessage = message;
                        }
                        else
                        {
                            errorMessage = Resources.MSG_PEDAD_TIMEOUT;
                        }
                        dev.AuditMessage(AuditLevel.Error, errorMessage);
                        TimeoutOccurred(dev);
                        break;
                    }
                case CommandResponseEnums.Error:
                    {
                        if (message != null)
                        {
                            errorMessage = message + " (" + TELNELIXErrorMessage.GetMessage((Int32)result.ErrorCode) + ")";
                        } else
                        {
                            // Without a caller message, a rejection is audited only when it starts
                            // a run or its code differs from the last one; m_successiveRejected is
                            // read before CommandRejected raises it. Codes 3, 3, 5 in a row audit
                            // the first 3 and the 5 only.
                            if (m_successiveRejected == 0 || m_latestErrorCode != (Int32)result.ErrorCode)
                            {
                                errorMessage = TELNELIXErrorMessage.GetMessage((Int32)result.ErrorCode);
                            }
                        }

                        m_latestErrorCode = (Int32)result.ErrorCode;
                        if (errorMessage != null)
                        {
                            dev.AuditMessage(AuditLevel.Error, errorMessage);
                        }
                        CommandRejected(dev);
                        break;
                    }
                // Success and OK alias Acknowledged, so only values outside the named members land
                // here; they count as a rejection with no audit message.
                default:
                    {
                        CommandRejected(dev);
                        break;
                    }
            }
            // Runs after every case; after an acknowledgement the cleared counters cannot trip it.
            CheckForContinuousErrors(dev);
        }
    }
}
