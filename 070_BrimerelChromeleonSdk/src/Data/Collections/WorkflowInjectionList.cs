/*
 * Presents the procedure samples of a shared child collection as a list of workflow injections,
 * building on ChildCollectionObserver for list access and notifications. It also exposes custom
 * field definitions for injections, created on first request, and forwards property notifications
 * from a private NotificationHelper with itself as sender. Dispose detaches those handlers and
 * unhooks the definitions from the helper, if they were ever created.
 */
using System;
using Mivotor.Torrerix.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Types.Collections;
using ICustomFieldCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
	internal class WorkflowInjectionList :
		ChildCollectionObserver<IProcedureSampleList, IProcedureSample, IWorkflowInjection>,
		IWorkflowInjectionList,
		ICustomFieldCollectionsProvider,
		IPropertyNotifications,
		IDisposable
	{
		/// <summary>
		/// Receives notifications hooked to CustomFieldDefinitions; its events are re-raised by the
		/// two handlers below.
		/// </summary>
		private readonly NotificationHelper m_NotificationHelper = new NotificationHelper();
		private FieldDefinitionCollection m_CustomFieldDefinitionAdapter;
		private bool m_Disposed;
		private readonly ColumnVisibilityReader m_ColumnVisibilityReader;

		public WorkflowInjectionList(IProcedureSampleList adaptee, Mivotor.Torrerix.Data.IParentItem parentItem, ChildCollection collection, ColumnVisibilityReader columnVisibilityReader)
			: base(adaptee, parentItem, collection)
		{
			m_ColumnVisibilityReader = columnVisibilityReader;
			m_NotificationHelper.PropertyChanging += OnNotificationHelperPropertyChanging;
			m_NotificationHelper.PropertyChanged += OnNotificationHelperPropertyChanged;
		}

		private void OnNotificationHelperPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Re-raised with this list as sender, so subscribers never see the helper.
			PropertyChanged?.Invoke(this, e);
		}

		private void OnNotificationHelperPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			PropertyChanging?.Invoke(this, e);
		}

		public IFieldDefinitionCollection CustomFieldDefinitions
		{

			get
			{
				// Created once on first access and hooked to the helper at the same time, so the
				// hook is registered only once.
				if (m_CustomFieldDefinitionAdapter == null)
				{
					m_CustomFieldDefinitionAdapter = new FieldDefinitionCollection(Adaptee.CustomFields, this, FieldDefinitionContext.Injection, m_ColumnVisibilityReader);
					m_NotificationHelper.HookListNotification(m_CustomFieldDefinitionAdapter, () => CustomFieldDefinitions);
				}
				return m_CustomFieldDefinitionAdapter;
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;

		public IEnumerable<ICustomFieldCollection> GetCustomFieldCollections()
		{
			// Lazy projection: evaluated on enumeration, it reads the CustomFields of the items
			// present at that moment.
			return this.Select(workflowInjection => workflowInjection.CustomFields);
		}
		protected virtual void Dispose(bool disposing)
		{
			// Repeat calls are ignored once m_Disposed is set.
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_NotificationHelper != null)
					{
						m_NotificationHelper.PropertyChanging -= OnNotificationHelperPropertyChanging;
						m_NotificationHelper.PropertyChanged -= OnNotificationHelperPropertyChanged;

						if (m_CustomFieldDefinitionAdapter != null)
						{
							// Unhooks only if the definitions were created, since hooking happens
							// only in the CustomFieldDefinitions getter.
							m_NotificationHelper.UnHookListNotification(m_CustomFieldDefinitionAdapter, () => CustomFieldDefinitions);
						}
					}
				}

				m_Disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
