/*
 * Presents concentration level definitions, stored as fields of an underlying collection, by their
 * short names. Add and Remove change the underlying collection and raise ListChanging before and
 * ListChanged after, carrying the item's index. The indexer wraps a field in a
 * ConcentrationLevelDefinition, caches it by name and applies column visibility each time it
 * returns one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using ICustomField = Mivotor.Torrerix.Data.ICustomField;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification =
		"Nothing to fix here.")]
	internal class ConcentrationLevelDefinitionCollection : IConcentrationLevelDefinitionCollection, IListNotifications
	{
		private readonly ColumnVisibilityReader m_ColumnVisibilityReader;
		/// <summary>
		/// Filled by the indexer under the field's short name and by Add under the new adapter's
		/// Name.
		/// </summary>
		private readonly Dictionary<string, IConcentrationLevelDefinition> m_CachedAdapters = new Dictionary<string, IConcentrationLevelDefinition>();

		public ConcentrationLevelDefinitionCollection(Mivotor.Torrerix.Data.IConcentrationLevelCollection concLevelDefCollectionAdaptee, ColumnVisibilityReader columnVisibilityReader)
		{
			ConcLevelDefCollectionAdaptee = concLevelDefCollectionAdaptee;
			m_ColumnVisibilityReader = columnVisibilityReader;
		}

		protected IDictionary<string, IConcentrationLevelDefinition> CachedAdapters { get { return m_CachedAdapters; } }

		protected Mivotor.Torrerix.Data.IConcentrationLevelCollection ConcLevelDefCollectionAdaptee { get; set; }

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

		protected static IConcentrationLevelDefinition GetAdapter(ICustomField field)
		{
			return new ConcentrationLevelDefinition(field);
		}

		/// <summary>
		/// The index is the count before adding, so with 3 definitions both ItemAdding and
		/// ItemAdded report index 3. The underlying collection generates the name, which is passed
		/// as both arguments of its Add. Dictionary.Add throws if that Name is already cached.
		/// </summary>
		public IConcentrationLevelDefinition Add()
		{
			int index = ConcLevelDefCollectionAdaptee.Count;
			OnListChanging(new ListChangingEventArgs(ListChangingType.ItemAdding, index));
			string name = ConcLevelDefCollectionAdaptee.CreateConcentrationLevelName();
			ConcentrationLevelDefinition concentrationLevelDef = new ConcentrationLevelDefinition(ConcLevelDefCollectionAdaptee.Add(name, name));
			CachedAdapters.Add(concentrationLevelDef.Name, concentrationLevelDef);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			return concentrationLevelDef;
		}

		/// <summary>
		/// An exact, case-sensitive match on short name.
		/// </summary>
		public bool Contains(string name)
		{
			return ConcLevelDefCollectionAdaptee.FirstOrDefault(cl => string.Equals(cl.ShortName, name)) != null;
		}

		/// <summary>
		/// Read straight from the underlying collection; the cache plays no part.
		/// </summary>
		public int Count => ConcLevelDefCollectionAdaptee.Count;

		/// <summary>
		/// The index is taken from a snapshot before removal, and the field is removed by its
		/// MappingName rather than its short name. ItemDeleting is raised before the attempt, while
		/// the cache entry is dropped and ItemDeleted is raised only when removal succeeds.
		/// </summary>
		public bool Remove(string name)
		{
			IField field = ConcLevelDefCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
			if (field != null)
			{
				int index = ConcLevelDefCollectionAdaptee.ToList().IndexOf(field);
				OnListChanging(new ListChangingEventArgs(ListChangingType.ItemDeleting, index));
				bool removed = ConcLevelDefCollectionAdaptee.Remove(field.MappingName);
				if (removed)
				{
					CachedAdapters.Remove(name);
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
				}

				return removed;
			}
			return false;
		}
		/// <inheritdoc />
		public IConcentrationLevelDefinition this[string name]
		{
			get
			{
				// An unknown name throws ArgumentException instead of returning null.
				if (!Contains(name))
				{
					throw new ArgumentException("name");
				}

				IConcentrationLevelDefinition concentrationLevelDef = null;
				IField field = ConcLevelDefCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
				if (field != null)
				{
					if (!CachedAdapters.TryGetValue(name, out concentrationLevelDef))
					{
						// The field is cast to ICustomField for the adapter constructor.
						concentrationLevelDef = GetAdapter(field as ICustomField);
						if (concentrationLevelDef != null)
						{
							m_CachedAdapters.Add(name, concentrationLevelDef);
						}
					}
				}
				else
				{
					m_CachedAdapters.Remove(name);
				}
				// Visibility is reapplied on every lookup, cached or new, and is skipped when no
				// reader was supplied.
				m_ColumnVisibilityReader?.ApplyHidden(concentrationLevelDef);
				return concentrationLevelDef;
			}
		}
		/// <inheritdoc />
		public event EventHandler<ListChangedEventArgs> ListChanged;
		/// <inheritdoc />
		public event EventHandler<ListChangingEventArgs> ListChanging;
	}
}
