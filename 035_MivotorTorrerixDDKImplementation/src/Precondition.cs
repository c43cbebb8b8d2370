/*
 * Records, when built, one value for each property of a device and of each of its structs. Later
 * lookups return those recorded values, not the properties' current ones.
 */
using Mivotor.Torrerix.Symbols;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for Precondition.
	/// </summary>
	internal class Precondition : IPrecondition
	{

		private Dictionary<IProperty, IPropertyValue> m_propertyValues = new Dictionary<IProperty, IPropertyValue>();

		internal Precondition(Device device)
		{

			foreach (Property property in device.MyProperties)
			{
				m_propertyValues.Add(property, property.PropertyValue);
			}
			foreach (object structB in device.Structs)
			{
				foreach (Property property in ((Device)structB).MyProperties)
				{
					m_propertyValues.Add(property, property.PropertyValue);
				}
			}
		}

		#region IPrecondition Members

		public IPropertyValue PropertyValue(IProperty property)
		{
			// A property that was not recorded at construction throws KeyNotFoundException.
			return m_propertyValues[property];
		}

		#endregion
	}
}
