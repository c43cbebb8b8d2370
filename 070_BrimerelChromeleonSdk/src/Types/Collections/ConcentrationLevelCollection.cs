/*
 * Presents a collection of custom field values as concentration level adapters, keyed by each
 * field's short name. The indexer and the enumerator wrap a value in a ConcentrationLevel the
 * first time it is reached, cache it by short name and subscribe to its property notifications.
 * Those notifications come back out as item-level ListChanging and ListChanged events, whose index
 * is the value's position in the underlying collection. Whenever the value collection is null,
 * every public entry point unhooks and clears the cache and reports nothing. The definition
 * collection given to the constructor is passed to each adapter it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using IConcentrationLevelCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IConcentrationLevelCollection;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification =
		"Nothing to fix here.")]
	internal class ConcentrationLevelCollection : IConcentrationLevelCollection, IListNotifications
	{
		/// <summary>
		/// Not read here except to pass, unchanged, to every adapter built by GetAdapter.
		/// </summary>
		private readonly IConcentrationLevelDefinitionCollection m_ConcLevelDefinitionCollection;
		/// <summary>
		/// Keyed by the custom field's short name; adapters are hooked for notifications before
		/// being added here.
		/// </summary>
		private readonly Dictionary<string, IConcentrationLevel> m_CachedAdapters = new Dictionary<string, IConcentrationLevel>();

		public ConcentrationLevelCollection(IConcentrationLevelDefinitionCollection concLevelDefinitionCollection,
			ICustomFieldValueCollection concLevelValueCollectionAdaptee)
		{
			m_ConcLevelDefinitionCollection = concLevelDefinitionCollection;
			ConcLevelValueCollectionAdaptee = concLevelValueCollectionAdaptee;
		}

		protected IDictionary<string, IConcentrationLevel> CachedAdapters { get { return m_CachedAdapters; } }

		/// <summary>
		/// A null value means there are no values; the next lookup, Contains or enumeration then
		/// empties the cache.
		/// </summary>
		protected ICustomFieldValueCollection ConcLevelValueCollectionAdaptee { get; set; }

		public IConcentrationLevel this[string name]
		{
			get
			{
				// With no value collection, cached adapters are unhooked and dropped so they stop
				// raising list events, and the lookup yields null.
				if (ConcLevelValueCollectionAdaptee == null)
				{
					foreach (IConcentrationLevel concentrationLevel in CachedAdapters.Values)
					{
						UnHookPropertyNotification(concentrationLevel);
					}

					CachedAdapters.Clear();
					return null;
				}

				IConcentrationLevel concentrationLevelFound = null;
				// An exact, case-sensitive match on short name, whereas the property-change
				// handlers match the definition name ignoring case.
				ICustomFieldValue existingConcInLevel = ConcLevelValueCollectionAdaptee.FirstOrDefault(cl => string.Equals(cl.CustomField.ShortName, name));
				if (existingConcInLevel != null)
				{
					// found and not cached
					if (!CachedAdapters.TryGetValue(name, out concentrationLevelFound))
					{
						// The new adapter is hooked before it is cached, so its later property
						// changes surface as list events.
						concentrationLevelFound = GetAdapter(m_ConcLevelDefinitionCollection, existingConcInLevel);
						if (concentrationLevelFound != null)
						{
							HookPropertyNotification(concentrationLevelFound);
							CachedAdapters.Add(name, concentrationLevelFound);
						}
					}
				}
				else
				{
					// Not found any way, remove from cache if present
					if (CachedAdapters.TryGetValue(name, out IConcentrationLevel concentrationLevel))
					{
						UnHookPropertyNotification(concentrationLevel);
					}
					// Remove is a no-op when the name was never cached.
					CachedAdapters.Remove(name);
				}

				// Null when the name has no matching value.
				return concentrationLevelFound;
			}
		}

		public bool Contains(string name)
		{
			if (ConcLevelValueCollectionAdaptee == null)
			{
				foreach (IConcentrationLevel concentrationLevel in CachedAdapters.Values)
				{
					UnHookPropertyNotification(concentrationLevel);
				}
				CachedAdapters.Clear();
				return false;
			}
			// Only the underlying values are checked; the cache is neither read nor updated.
			return ConcLevelValueCollectionAdaptee.FirstOrDefault(cl => string.Equals(cl.CustomField.ShortName, name)) != null;
		}

		/// <summary>
		/// A lazy iterator, so the null check and cache upkeep run when enumeration begins, not
		/// when this method is called. It yields in the value collection's order, reusing cached
		/// adapters and creating, hooking and caching them for uncached short names.
		/// </summary>
		public IEnumerator<IConcentrationLevel> GetEnumerator()
		{
			if (ConcLevelValueCollectionAdaptee == null)
			{
				foreach (IConcentrationLevel concentrationLevel in CachedAdapters.Values)
				{
					UnHookPropertyNotification(concentrationLevel);
				}
				CachedAdapters.Clear();
				yield break;
			}
			foreach (ICustomFieldValue customFieldValue in ConcLevelValueCollectionAdaptee)
			{
				IConcentrationLevel concentrationLevel = null;
				if (!CachedAdapters.TryGetValue(customFieldValue.CustomField.ShortName, out concentrationLevel))
				{
					concentrationLevel = GetAdapter(m_ConcLevelDefinitionCollection, customFieldValue);
					if (concentrationLevel != null)
					{
						HookPropertyNotification(concentrationLevel);
						CachedAdapters.Add(customFieldValue.CustomField.ShortName, concentrationLevel);
					}
				}
				if (concentrationLevel == null)
				{
					continue;
				}
				yield return concentrationLevel;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Drops only the cached adapter for the name; the value collection is untouched and the
		/// adapter's notifications stay subscribed. It returns false when the name was not cached.
		/// </summary>
		internal bool Remove(string name)
		{
			return CachedAdapters != null // should never happen but no note so be safe
				&& CachedAdapters.ContainsKey(name)
				&& CachedAdapters.Remove(name); // remove only form cache!!
		}
		#region List changes

		/// <summary>
		/// Must undo exactly what HookPropertyNotification subscribes; adapters without
		/// IPropertyNotifications are skipped.
		/// </summary>
		protected void UnHookPropertyNotification(IConcentrationLevel concentrationLevel)
		{
			IPropertyNotifications propChanges = concentrationLevel as IPropertyNotifications;
			if (propChanges != null)
			{
				propChanges.PropertyChanging -= OnConcentrationLevelPropertyChanging;
				propChanges.PropertyChanged -= OnConcentrationLevelPropertyChanged;
			}
		}

		/// <summary>
		/// Adapters that do not implement IPropertyNotifications are still cached but never produce
		/// list events.
		/// </summary>
		protected void HookPropertyNotification(IConcentrationLevel concentrationLevel)
		{
			IPropertyNotifications propChanges = concentrationLevel as IPropertyNotifications;
			if (propChanges != null)
			{
				propChanges.PropertyChanging += OnConcentrationLevelPropertyChanging;
				propChanges.PropertyChanged += OnConcentrationLevelPropertyChanged;
			}
		}

		/// <inheritdoc />
		public event EventHandler<ListChangedEventArgs> ListChanged;

		/// <inheritdoc />
		public event EventHandler<ListChangingEventArgs> ListChanging;

		/// <summary>
		/// Raises the <see cref="ListChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="ListChangedEventArgs"/> to pass to the
		/// <see cref="ListChanged"/> event handlers.</param>
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			ListChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ListChanging"/> event.
		/// </summary>
		/// <param name="e">The <see cref="ListChangingEventArgs"/> to pass to the
		/// <see cref="ListChanging"/> event handlers.</param>
		protected virtual void OnListChanging(ListChangingEventArgs e)
		{
			ListChanging?.Invoke(this, e);
		}

		/// <summary>
		/// Turns an adapter's property change into an ItemChanged event. The index comes from a
		/// snapshot of the values, matched case-insensitively on short name against the adapter's
		/// definition name: with values A, B, C, a change on B gives index 1. No event is raised
		/// when nothing matches.
		/// </summary>
		private void OnConcentrationLevelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is IConcentrationLevel concentrationLevel)
			{
				List<ICustomFieldValue> concLevelValues = ConcLevelValueCollectionAdaptee.ToList();
				ICustomFieldValue existingConcInLevel = concLevelValues.FirstOrDefault(fv => string.Equals(fv.CustomField.ShortName, concentrationLevel.Definition.Name, StringComparison.InvariantCultureIgnoreCase));
				if (existingConcInLevel != null)
				{
					int index = concLevelValues.IndexOf(existingConcInLevel);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
				}
			}
		}

		/// <summary>
		/// Mirrors the changed handler, raising ItemChanging with the same index lookup before the
		/// property changes.
		/// </summary>
		private void OnConcentrationLevelPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (sender is IConcentrationLevel concentrationLevel)
			{
				List<ICustomFieldValue> concLevelValues = ConcLevelValueCollectionAdaptee.ToList();
				ICustomFieldValue existingConcInLevel = concLevelValues.FirstOrDefault(fv => string.Equals(fv.CustomField.ShortName, concentrationLevel.Definition.Name, StringComparison.InvariantCultureIgnoreCase));
				if (existingConcInLevel != null)
				{
					int index = concLevelValues.IndexOf(existingConcInLevel);
					OnListChanging(new ListChangingEventArgs(ListChangingType.ItemChanging, index));
				}
			}
		}
		#endregion
		/// <summary>
		/// Builds a new adapter on every call; callers cache the result so each short name keeps
		/// one adapter while it stays cached.
		/// </summary>
		protected static IConcentrationLevel GetAdapter(IConcentrationLevelDefinitionCollection concLevelDefinitionCollection, ICustomFieldValue fieldValue)
		{
			return new ConcentrationLevel(concLevelDefinitionCollection, fieldValue);
		}
	}
}
