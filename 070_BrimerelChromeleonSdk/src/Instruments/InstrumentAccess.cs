/*
 * Wraps a lower-level instrument access client and exposes SDK instruments, servers and their
 * collections. The constructor builds two caches, unwraps the discovery adapter, creates the
 * client and blocks until initialization finishes, fails or times out. Each public lookup goes
 * through Invoke, which under one lock rejects use after disposal, reruns initialization if it has
 * not finished or had failed, and then runs the work. Client objects are turned into SDK wrappers
 * through caches keyed by name, so repeated lookups return the same wrapper. Dispose resets the
 * client, disposes the live collections and empties both caches.
 */
using System;
using System.Globalization;
using System.Threading;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments
{
	internal class InstrumentAccess : IInstrumentAccess, IInstrumentAccessHelper
	{
		#region Constructor
		public InstrumentAccess(IDiscoveryAccess discoveryAccess)
		{
			InstrumentCache = new ItemCache<string, IInstrument>();
			ServerCache = new ItemCache<string, IInstrumentServer>();
			// The client is built from the wrapped discovery object, so only a discovery access
			// that is an adapter can be used here; anything else throws.
			var accessor = discoveryAccess as IAdapterItem<Mivotor.Torrerix.Discovery.Client.IDiscoveryAccess>;
			if (accessor == null)
			{
				// very unlikely, but better be safe than sorry
				throw new Interfaces.Common.SdkException(Sdk.Properties.ImplResources.InternalError);
			}
			Adaptee = new Mivotor.Torrerix.Instruments.Client.InstrumentAccess(accessor.Adaptee);
			// Status has to start as Uninitialized, because AssureInitialized only starts work
			// from Uninitialized or Error.
			Status = AccessStatus.Uninitialized;
			AssureInitialized();
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// Held weakly so the collection wrappers can be collected when no caller keeps them; the
		/// Instruments and Servers getters rebuild them on demand.
		/// </summary>
		private Sdk.Common.WeakReference<InstrumentCollection> m_Instruments;
		private Sdk.Common.WeakReference<InstrumentServerCollection> m_InstrumentServers;
		private readonly object m_SyncLock = new object();
		private static readonly ILog s_Logger = LogManager.GetLogger(typeof (InstrumentAccess));
		#endregion

		#region Internal Properties
		internal ItemCache<string, IInstrument> InstrumentCache
        {
            get;
            private set;
        }

        internal ItemCache<string, IInstrumentServer> ServerCache
        {
            get;
            private set;
        }

		private Mivotor.Torrerix.Instruments.Client.IInstrumentAccess Adaptee
		{
			get;
			set;
		}
		#endregion

		#region IInstrumentAccess
		public bool Disposed
		{
			get { return Status == AccessStatus.Disposed; }
		}

		/// <summary>
		/// Runs only from Uninitialized or Error, so a failed start is retried on the next call. A
		/// thread-pool work item starts the client while this thread waits on the event. The event
		/// is set either by the InitializationComplete handler, which sets Status to Initialized,
		/// or right after Initialize when the client reports an exception, which sets Status to
		/// Error. The wait is bounded by the configured seconds: a setting of 30 gives a 30 second
		/// timeout.
		/// </summary>
		private void AssureInitialized()
		{
			lock (m_SyncLock)
			{
				if (Status == AccessStatus.Uninitialized || Status == AccessStatus.Error)
				{
					InstrumentExtensions.PerformAction(() =>
					{
						var timeOut = TimeSpan.FromSeconds(SdkConfiguration.Instance.InstrumentAccessInitializationTimeoutSeconds);
						var resetEvent = new ManualResetEvent(false);

						EventHandler handler = null;
						handler = ((sender, args) =>
						{
							Status = AccessStatus.Initialized;
							s_Logger.Info("Instrument access initialized");
							resetEvent.Set();
							// The handler removes itself after the first completion.
							Adaptee.InitializationComplete -= handler;
						});

						InstrumentException initializeException = null;

						ThreadPool.QueueUserWorkItem(work =>
						{
							s_Logger.Info("Instrument access initializing");
							Status = AccessStatus.Initializing;
							Adaptee.InitializationComplete += handler;
							Adaptee.Initialize();
							if (Adaptee.Exception != null)
							{
								Status = AccessStatus.Error;
								initializeException = new InstrumentException(Adaptee.Exception.Message, Adaptee.Exception);
								resetEvent.Set();
							}
						});

						// On timeout the handler is detached and an InstrumentException carrying
						// the timeout value is thrown.
						if (!resetEvent.WaitOne(timeOut))
						{
							var message = string.Format(CultureInfo.CurrentCulture, Sdk.Properties.ImplResources.InstrumentAccessInitializationFailed, timeOut);
							s_Logger.Error(message);
							Adaptee.InitializationComplete -= handler;
							throw new InstrumentException(message);
						}
						Adaptee.InitializationComplete -= handler;

						// The client's failure is captured in the work item and rethrown here, so
						// it reaches the calling thread.
						if (initializeException != null)
						{
							throw initializeException;
						}
					});
				}
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Keys join the server and instrument names, upper-cased with the invariant culture, so
		/// lab1 and Hplc give LAB1\HPLC and names differing only in case share one entry. A cached
		/// wrapper that is already disposed is removed and replaced by a fresh one, so it is not
		/// handed out again.
		/// </summary>
		internal IInstrument GetInstrumentFromCache (Mivotor.Torrerix.Instruments.Client.IInstrument internalInstrument)
		{
		    return Invoke(() =>
		    {
		        var key = internalInstrument.ServerName.ToUpper(CultureInfo.InvariantCulture) + @"\" + internalInstrument .Name.ToUpper(CultureInfo.InvariantCulture);
		        IInstrument instrument;
		        if (!InstrumentCache.TryGetCachedItem(key, out instrument))
		        {
		            instrument = new Instrument(internalInstrument);
		            InstrumentCache.AddItemToCache(key, instrument);

		        }
		        else
		        {
		            var disposedInstrument = instrument as Instrument;
		            if (disposedInstrument != null && disposedInstrument.IsDisposed)
		            {
		                s_Logger.Warn("SDK instrument already disposed - so we create a new one");
		                InstrumentCache.RemoveCachedItem(key);
		                instrument = new Instrument(internalInstrument);
		                InstrumentCache.AddItemToCache(key, instrument);
		            }
		        }
		        return instrument;
		    });
		}

		/// <summary>
		/// Servers are keyed by their name as given, without case folding; the first wrapper made
		/// for a name is reused afterwards.
		/// </summary>
		internal IInstrumentServer GetInstrumentServerFromCache(Mivotor.Torrerix.Instruments.Client.IInstrumentServer internalInstrumentServer)
		{
			return Invoke(() =>
			{
							IInstrumentServer instrumentServer;
							if (!ServerCache.TryGetCachedItem(internalInstrumentServer.Name, out instrumentServer))
							{
								instrumentServer = new InstrumentServer(internalInstrumentServer);
								ServerCache.AddItemToCache(internalInstrumentServer.Name, instrumentServer);
							}

							return instrumentServer;
			});
		}

		/// <summary>
		/// Passes the function's result out through a captured local, so the value form shares the
		/// locking and checks of the action form.
		/// </summary>
		private T Invoke<T>(Func<T> function)
		{
			T value = default(T);
			Invoke(() =>
			       {
			       		value = function.Invoke();
			       });
			return value;
		}

		/// <summary>
		/// C# locks are re-entrant, so nested calls such as FindServer into
		/// GetInstrumentServerFromCache take the same lock again without blocking. Disposal is
		/// checked before initialization so a disposed object does not restart the client.
		/// </summary>
		private void Invoke(Action action)
		{
			lock (m_SyncLock)
			{
				if (Disposed)
				{
					throw new ObjectDisposedException(typeof(InstrumentAccess).FullName, Sdk.Properties.ImplResources.InstrumentAccessDisposed);
				}
				AssureInitialized();
				InstrumentExtensions.PerformAction(action);
			}
		}
		#endregion

		#region IInstrumentAccessHelper
		public IReadyCheckResultItem CreateReadyCheckResultItem(string message, AuditLevel level, Uri sourceUrl, string deviceName)
		{
			return new ReadyCheckResultItem(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(message, level.GetAdaptee(), sourceUrl, deviceName));
		}
		#endregion

		#region IInstrumentAccess

		public AccessStatus Status { get; private set; }

		public IInstrumentServer FindServer(string hostName)
		{
			return Invoke(() =>
			{
				var internalInstrumentServer = Adaptee.FindServer(hostName);
				return GetInstrumentServerFromCache(internalInstrumentServer);
			});
		}

		/// <summary>
		/// Rebuilt from the client's list when no collection exists yet or the weak target is no
		/// longer alive; otherwise the same collection object is returned.
		/// </summary>
		public INotifyCollection<IInstrument> Instruments
		{
			get
			{
				return Invoke(() =>
				              {
				              	if ((m_Instruments == null || !m_Instruments.IsAlive) || m_Instruments == null)
				              	{
				              		m_Instruments = new Sdk.Common.WeakReference<InstrumentCollection>(new InstrumentCollection(Adaptee.Instruments));
				              	}
				              	return m_Instruments.Target;
				              });
			}
		}

		public INotifyCollection<IInstrumentServer> Servers
		{
			get
			{
				return Invoke(() =>
				              {
				              	if((m_InstrumentServers == null || !m_InstrumentServers.IsAlive)||m_InstrumentServers == null)
                                {
									m_InstrumentServers = new Sdk.Common.WeakReference<InstrumentServerCollection>(new InstrumentServerCollection(Adaptee.Servers));
                                }
				              	return m_InstrumentServers.Target;
				              });
			}
		}

		/// <summary>
		/// The out value is assigned after the lock is released, from locals written inside it; on
		/// a miss it is null and false is returned.
		/// </summary>
		public bool TryFindInstrument(Uri address, out IInstrument requestedInstrument)
		{
			var result = false;
			IInstrument foundInstrument = null;

			Invoke(() =>
			       {
			       		Mivotor.Torrerix.Instruments.Client.IInstrument internalInstrument;
			       		if (Adaptee.TryFindInstrument(address, out internalInstrument))
			       		{
			       			foundInstrument = GetInstrumentFromCache(internalInstrument);
			       			result = true;
			       		}
			       });

			requestedInstrument = foundInstrument;
			return result;
		}

		public bool TryFindServer(string hostName, out IInstrumentServer requestedServer)
		{
			var result = false;
			IInstrumentServer foundServer = null;

			Invoke(() =>
			       {
			       		Mivotor.Torrerix.Instruments.Client.IInstrumentServer internalInstrumentServer;

			       		if (Adaptee.TryFindServer(hostName, out internalInstrumentServer))
			       		{
			       			foundServer = GetInstrumentServerFromCache(internalInstrumentServer);
			       			result = true;
			       		}
			       });

			requestedServer = foundServer;
			return result;
		}

		/// <summary>
		/// Guarded by Disposed, so a second call does nothing. The client is reset before the
		/// collections and caches are released, and all of them are set to null afterwards, so a
		/// later Invoke is stopped by the ObjectDisposedException check.
		/// </summary>
		private void Dispose(bool disposing)
		{
			lock (m_SyncLock)
			{
				if (!Disposed)
				{
					if (disposing)
					{
						Adaptee?.Reset();
						Adaptee = null;

						m_Instruments?.Target?.Dispose();
						m_Instruments = null;
						InstrumentCache.CleanUpCache(true); 
						InstrumentCache = null;

						m_InstrumentServers?.Target?.Dispose();
						m_InstrumentServers = null;
						ServerCache.CleanUpCache(true);
						ServerCache = null;
					}
					Status = AccessStatus.Disposed;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Unlike TryFindInstrument, this asks the client to get the instrument for the address and
		/// wraps whatever it returns through the instrument cache.
		/// </summary>
		public IInstrument GetOrCreateInstrument(Uri address)
		{
			return Invoke(() =>
			              {
			              	var instrument = Adaptee.GetInstrument(address);
			              	return GetInstrumentFromCache(instrument);
			              });
		}
		#endregion
	}
}
