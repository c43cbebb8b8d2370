using System;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	internal class MsRawDataSupportHandler : Mivotor.Torrerix.Symbols.IMsRawDataSupportHandler
	{
		public MsRawDataSupportHandler(DDK ddk, Mivotor.Torrerix.Symbols.IDevice device)
		{
			m_ddk = ddk;
			m_device = device;
		}

		DDK m_ddk;
		Mivotor.Torrerix.Symbols.IDevice m_device;
		string m_MsRawFilePath;


        #region IMsRawDataSupportHandler Member

        public void UseMSRawFilePath(string path)
        {
            m_MsRawFilePath = path;
        }

        public void RequestRawFilePath(Mivotor.Torrerix.Symbols.IRunContext rc)
        {
            // A raw file path may only be requested during the pre-execution check of a sample
            // run. Other contexts throw before anything is queued.
            if (!rc.IsPreExecCheck)
            {
                throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.RunContextMustBePreExecCheck);
            }

            if (!rc.IsSample)
            {
                throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.RunContextMustBeSample);
            }

            // The preflight fifo to the INSTRUMENT does nothing more than updating
			// the InstrumentInfo.LastRunID, including retriving the raw file path
			// denoted by the LastRunID. 
			// This allows the INSTRUMENT to obtain the raw file path before making
			// the actual acquisition from the method processing phase.
            FifoElement fifoElement = new FifoElement(FifoElement_Type.RequestRawFilepath, 1, m_device.Index);
            m_ddk.WriteToPreflightFifo(fifoElement);
        }

        public string RetrieveRawFilePath(Mivotor.Torrerix.Symbols.IRunContext rc)
        {
            if(!rc.IsPreExecCheck)
            {
                throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.RunContextMustBeOnTransferPreflightToRun);
            }

            // This returns whatever UseMSRawFilePath stored last, or null if it was never called.
            return m_MsRawFilePath;
        }

        public void RawFileAcqHasStarted(string xrawFilePath)
        {
            // The path argument is not sent; the element carries only the event type and the
            // device index.
            FifoElement fifoElement = new FifoElement(FifoElement_Type.RawFileAcqHasStarted, 1, m_device.Index);
            m_ddk.WriteToReplyFifo(fifoElement, m_device.Index); // Writes to the driver's method fifo
        }

        public void RawFileAcqHasStopped(string xrawFilePath)
        {
            FifoElement fifoElement = new FifoElement(FifoElement_Type.RawFileAcqHasStopped, 1, m_device.Index);
            m_ddk.WriteToReplyFifo(fifoElement, m_device.Index); // Writes to the driver's method fifo
        }

        #endregion
    }
}
