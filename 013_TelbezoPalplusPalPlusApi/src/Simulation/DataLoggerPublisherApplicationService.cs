/*
 * Runs a data-logger publisher's event loop on a background thread and exposes it as an
 * application service. Start creates the thread, which marks the service Running and calls
 * WaitNextEvent repeatedly until that returns false or the state reads Stopped. Stop sets Stopped
 * and stops the publisher. The worker's finally resets the state and clears the thread field,
 * which is what allows a later Start.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Messaging;
using NLog;
using System;
using System.Threading;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    public class DataLoggerPublisherApplicationService : IApplicationService
    {
        private static readonly Logger logger = LogManager.GetLogger(typeof(DataLoggerPublisherApplicationService).FullName);

        private readonly IDataLoggerPublisher dataLoggingPublisher;

        private Thread dataPublisherThread;

        /// <summary>
        /// Written from both the caller's thread and the worker thread with no lock.
        /// </summary>
        private ServiceState serviceState = ServiceState.Stopped;

        public DataLoggerPublisherApplicationService(IDataLoggerPublisher dataLoggingPublisher)
        {
            this.dataLoggingPublisher = dataLoggingPublisher;
            serviceState = ServiceState.Stopped;
        }

        string IApplicationService.Name
        {
            get
            {
                return "DataLoggerPublisher Application Service";
            }
        }

        ServiceState IApplicationService.State
        {
            get
            {
                return serviceState;
            }
        }

        void IApplicationService.Start()
        {
            // The field is cleared only when the worker exits, so calling Start right after Stop
            // can still throw here.
            if (dataPublisherThread != null)
            {
                throw new Telbezo.Palplus.Base.Exceptions.PalOperationFailedException("Publisher already started!");
            }

            dataPublisherThread = new System.Threading.Thread(new ThreadStart(this.RunDataPublisher)) { IsBackground = true };

            dataPublisherThread.Start();
        }

        void IApplicationService.Stop()
        {
            // Does not wait for the worker; the loop sees this flag only after WaitNextEvent
            // returns.
            serviceState = ServiceState.Stopped;
            dataLoggingPublisher.Stop();
        }

        private void RunDataPublisher()
        {
            try
            {
                // Set on the worker, so State can still read Stopped just after Start returns.
                serviceState = ServiceState.Running;

                while (dataLoggingPublisher.WaitNextEvent())
                {
                    if (serviceState == ServiceState.Stopped)
                    {
                        break;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception exception)
            {
                logger.ErrorException("status broker has terminated", exception);
                // The error is logged and the thread ends quietly, so the process keeps running.
                return;
            }
            finally
            {
                // Runs on every exit path, including a normal loop end, so a later Start creates a
                // fresh thread.
                serviceState = ServiceState.Stopped;
                dataPublisherThread = null;
            }
        }
    }
}
