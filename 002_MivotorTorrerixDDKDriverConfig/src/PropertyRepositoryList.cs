using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// A grid's list of property repositories. Mono's data binding takes a list's columns from the type of
	/// its items, not from the items themselves (PropertyRepository describes its properties per instance), so
	/// the list names its columns: those of its first repository.
	/// </summary>
	public class PropertyRepositoryList : BindingList<PropertyRepository>, ITypedList
	{
		/// <summary>DataGridView.OnDataError, which raises the grid's DataError event.</summary>
		private static readonly MethodInfo s_OnDataError = typeof(DataGridView).GetMethod("OnDataError", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool), typeof(DataGridViewDataErrorEventArgs) }, null);

		/// <summary>The grid that shows the list, where it is named.</summary>
		private readonly DataGridView m_Grid;

		/// <summary>A list whose grid is not named: a cell's value that can't be read ends the grid's painting.</summary>
		public PropertyRepositoryList()
		{
		}

		/// <summary>A list shown by <paramref name="grid"/>, whose DataError event hears of a cell's value that can't be read.</summary>
		public PropertyRepositoryList(DataGridView grid)
		{
			m_Grid = grid;
		}

		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			if (Count == 0)
			{
				return PropertyDescriptorCollection.Empty;
			}
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this[0]);
			return m_Grid == null ? properties : new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Select(property => new ShownProperty(this, property)).ToArray());
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			return string.Empty;
		}

		/// <summary>
		/// A column's property as the grid reads it. A repository may lack a column's property (a signal without a
		/// factor): .NET's grid hands the error of reading such a cell to its DataError event and shows the cell
		/// empty; Mono's grid reads the cell straight from the property, and the error ends the painting.
		/// </summary>
		private sealed class ShownProperty : PropertyDescriptor
		{
			private readonly PropertyRepositoryList m_List;
			private readonly PropertyDescriptor m_Property;

			public ShownProperty(PropertyRepositoryList list, PropertyDescriptor property) : base(property)
			{
				m_List = list;
				m_Property = property;
			}

			public override Type ComponentType { get { return m_Property.ComponentType; } }
			public override bool IsReadOnly { get { return m_Property.IsReadOnly; } }
			public override Type PropertyType { get { return m_Property.PropertyType; } }
			public override bool CanResetValue(object component) { return m_Property.CanResetValue(component); }
			public override void ResetValue(object component) { m_Property.ResetValue(component); }
			public override void SetValue(object component, object value) { m_Property.SetValue(component, value); }
			public override bool ShouldSerializeValue(object component) { return m_Property.ShouldSerializeValue(component); }

			public override object GetValue(object component)
			{
				try
				{
					return m_Property.GetValue(component);
				}
				catch (Exception exception)
				{
					DataGridView grid = m_List.m_Grid;
					DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().First(shown => shown.DataPropertyName == Name);
					DataGridViewDataErrorEventArgs e = new DataGridViewDataErrorEventArgs(exception, column.Index, m_List.IndexOf((PropertyRepository)component), DataGridViewDataErrorContexts.Display);
					s_OnDataError.Invoke(grid, new object[] { true, e });
					if (e.ThrowException)
					{
						throw e.Exception;
					}
					return null;
				}
			}
		}
	}
}
