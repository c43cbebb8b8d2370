/*
 * Adapts a client instrument server to the SDK interface, reading address, name and running state
 * straight from the wrapped server. Its instrument list is built lazily as a nested collection
 * that filters the SDK-wide instrument list down to instruments whose server name matches this
 * server, ignoring case. The nested collection keeps itself in step by listening to that list's
 * change event and raises its own event when its contents change.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments
{
	internal class InstrumentServer : AdapterItem<Mivotor.Torrerix.Instruments.Client.IInstrumentServer>, IInstrumentServer
	{
		#region Constructor
		public InstrumentServer(Mivotor.Torrerix.Instruments.Client.IInstrumentServer adaptee)
			: base(adaptee)
		{
		}
		#endregion

		#region Private Fields
		private INotifyCollection<IInstrument> m_Instruments;
		#endregion

		#region IInstrumentServer

		public Uri Address
		{
			get { return Adaptee.Address; }
		}

		public INotifyCollection<IInstrument> Instruments
		{
			get
			{
				// Created on first access and kept, so later calls return the same collection with
				// its single subscription.
				if (m_Instruments == null)
				{
					m_Instruments = new InstrumentServerInstrumentsCollection(this);
				}
				return m_Instruments;
			}
		}

		public string Name
		{
			get { return Adaptee.Name; }
		}

		public bool IsAnyInstrumentRunning
		{
			get { return Adaptee.Running; }
		}

		private class InstrumentServerInstrumentsCollection : INotifyCollection<IInstrument>
		{
			private readonly IInstrumentAccess m_InstrumentAccess;
			private IInstrumentServer m_InstrumentServer;
			private IList<IInstrument> m_Instruments = new List<IInstrument>();
			private object m_Sync = new object();

			public InstrumentServerInstrumentsCollection(IInstrumentServer server)
			{
				m_InstrumentServer = server;
				// The initial fill passes false, so no change event fires while the collection is
				// still being constructed.
				m_InstrumentAccess = CmSdk.GetInstrumentAccess();
				UpdateInstrumentList(false);
				m_InstrumentAccess.Instruments.CollectionModified += OnInstrumentsCollectionModified;
			}

			public event EventHandler CollectionModified;

			public IEnumerator<IInstrument> GetEnumerator()
			{
				return m_Instruments.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return m_Instruments.GetEnumerator();
			}

			private void OnCollectionModified()
			{
				if (CollectionModified != null)
				{
					CollectionModified(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Compares the current list against a fresh filtered snapshot under the lock, removing
			/// entries missing from the snapshot and appending new ones. For example, holding A and
			/// B against a snapshot of B and C removes A, adds C and raises one notification; an
			/// identical snapshot raises none. The event is raised after the lock is released.
			/// </summary>
			private void UpdateInstrumentList(bool fireNotification = true)
			{
				var newInstrumentList = m_InstrumentAccess.Instruments.Where(inst => string.Equals(inst.ServerName, m_InstrumentServer.Name, StringComparison.OrdinalIgnoreCase)).ToList();

				var instrumentUpdated = false;
				lock (m_Sync)
				{
					var redundantInstrumentsToRemove = m_Instruments.Where(inst => !newInstrumentList.Any(newInst => string.Equals(inst.UniqueName, newInst.UniqueName))).ToList();
					if(redundantInstrumentsToRemove.Count >0)
					{
						instrumentUpdated = true;
						foreach (var inst in redundantInstrumentsToRemove)
						{
							m_Instruments.Remove(inst);
						}
					}

					var newDetectedInstruments = newInstrumentList.Where(newInst => !m_Instruments.Any(inst => string.Equals(newInst.UniqueName, inst.UniqueName, StringComparison.OrdinalIgnoreCase))).ToList();
					if (newDetectedInstruments.Count > 0)
					{
						instrumentUpdated = true;
						foreach (var inst in newDetectedInstruments)
						{
							m_Instruments.Add(inst);
						}
					}
				}

				if (instrumentUpdated && fireNotification)
				{
					OnCollectionModified();
				}
			}

			private void OnInstrumentsCollectionModified(object sender, EventArgs e)
			{
				UpdateInstrumentList();
			}
		}
		#endregion
	}
}
