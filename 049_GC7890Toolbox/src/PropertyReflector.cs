using System;
using System.Reflection;

namespace GC7890Toolbox
{
    /// <summary>
    /// Class that provides methods for using reflection on properties
    /// of an object to retrieve nested object and properties.
    /// 
    /// Example:
    /// Person.Info.HairColor
    /// 
    /// Person may have a class based property called Info which has
    /// a property HairColor.
    /// 
    /// The class allows to walk through object hierarchies for
    /// both objects and properties.
    /// 
    /// You can also set properties and objects using an alternate
    /// method that assigns a new value for the property.
    /// </summary>
    /// <typeparam name="T">The class type for the value we are retrieving</typeparam>
    public class PropertyReflector<T>
    {
        /// <summary>
        /// Retrieves a property value of a nested object hierarchy recursively.
        /// </summary>
        /// <param name="sQualifier">A Period Delimited property navigation path: Order.Customer.Address</param>
        /// <param name="Object">Top level object (current class)</param>
        /// <returns>Object of type T</returns>
        public T GetPropertyValueByReflection(string sQualifier, object Object)
        {
            // The last path segment is the property read; the segments before it are walked to
            // reach the object that owns it. "Order.Customer.Address" walks Order and Customer,
            // then reads Address.
            string[] Qualifier = sQualifier.Split('.');
            object Instance = DecodeQualifier(Qualifier, 0, Object);

            // A null instance means the path could not be walked, and the result is then
            // default(T).
            if (Instance != null)
                return GetPropertyValue(Qualifier[Qualifier.Length - 1], Instance);

            return default(T);
        }

        /// <summary>
        /// Sets multiple properties at the end of a hierarchical reflection
        /// string.
        /// 
        /// Fails quietly on property not found conditions so it's extrta tolerant
        /// in setting a value.
        /// </summary>
        /// <param name="sQualifierStringList">
        /// A list of property paths that are separated by a pound #
        /// to set multiple properties on a given object graph.
        /// 
        /// Person.Entered.Date[0]#Person.Entered.Date[1]
        /// </param>
        /// <param name="Object">A value to assign the value to</param>
        /// <param name="NewValue">
        /// The new value to assign to the specified property.
        /// </param>
        /// <returns>bool</returns>
        public bool AssignPropertyValueByReflection(string sQualifierStringList, object Object, object NewValue)
        {
            // Every path is tried even after a failure, because the call comes before the && and
            // so is never short-circuited. The result is true only if all paths succeed.
            string[] QualifierList = sQualifierStringList.Split('#');
            bool lRetVal = true;
            foreach (string sQualifier in QualifierList)
                lRetVal = AssignPropertyValueBySingleReflectionString(sQualifier, Object, NewValue) && lRetVal;

            return lRetVal;
        }

        /// <summary>
        /// Sets a single property at the end of a hierarchical 
        /// reflection string.
        /// 
        /// Fails quietly on property not found conditions so it's extrta tolerant
        /// in setting a value.
        /// </summary>
        /// <param name="sQualifier">A Period Delimited property navigation path: Order.Customer.Address</param>
        /// <param name="Object">A value to assign the value to</param>
        /// <param name="NewValue">The new value to assign to the specified property.</param>
        /// <returns>True if the value was assigned, false if not.</returns>
        public bool AssignPropertyValueBySingleReflectionString(string sQualifier, object Object, object NewValue)
        {
            string[] Qualifier = sQualifier.Split('.');
            bool lRetVal = false;
            try
            {
                object Instance = DecodeQualifier(Qualifier, 0, Object);

                if (Instance != null)
                {
                    SetPropertyValue(Qualifier[Qualifier.Length - 1], Instance, NewValue);
                    lRetVal = HasProperty(Qualifier[Qualifier.Length - 1], Instance);
                }
                else
                    lRetVal = false;
            }
            catch { }


            return lRetVal;
        }

        /// <summary>
        /// Recursive function to walk through a property hierarchy tree.
        /// The final object is then used to retrieve or set the property
        /// value if it exists.
        /// </summary>
        /// <param name="Qualifier">String array of properties to navigate separated by the '.' character</param>
        /// <param name="QualifierIndex">Index into Qualifier array</param>
        /// <param name="Object">Top level object (ourselves in most cases)</param>
        /// <returns>object</returns>
        protected object DecodeQualifier(string[] Qualifier, int QualifierIndex, object Object)
        {
            // Stops one segment before the end, returning the owner of the final property, not its
            // value.
            if (Qualifier.Length - 1 == QualifierIndex)
                return Object;

            Type ObjectType = Object.GetType();

            // Value types are not walked, so a struct in the middle of a path ends the walk with
            // null.
            if (!ObjectType.IsClass)
                return null;

            PropertyInfo[] Properties =
                ObjectType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo Property in Properties)
            {

                // Matching ignores any "[n]" suffix and is case-sensitive. For array properties
                // the index is then taken from that suffix.
                if (Property.Name == StrippedName(Qualifier[QualifierIndex]))
                {
                    object NestedObject = Property.GetValue(Object, null);
                    if (NestedObject == null)
                        return null;

                    // *** Check to see if the actual property is an array field
                    if (Property.PropertyType.IsArray)
                    {
                        int Index = IndexOfArrayElement(Qualifier[QualifierIndex]);
                        // A missing "[n]" on an array property makes the index parse throw, which
                        // the assign path catches but the get path does not.
                        NestedObject = ((System.Array)NestedObject).GetValue(Index);
                    }

                    return DecodeQualifier(Qualifier, ++QualifierIndex, NestedObject);
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves a property from an Object by name and assigns it to a
        /// specific type.
        /// </summary>
        /// <returns>Instance of T</returns>
        protected T GetPropertyValue(string sProperty, object Object)
        {
            Type oType = Object.GetType();

            PropertyInfo[] Properties = oType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo Property in Properties)
            {
                if (Property.Name == StrippedName(sProperty))
                {
                    object Value;
                    // *** Check to see if the actual property is an array field
                    if (Property.PropertyType.IsArray)
                        Value = ((System.Array)Property.GetValue(Object, null)).GetValue(IndexOfArrayElement(sProperty));
                    else
                        Value = Property.GetValue(Object, null);

                    // Converts through CastHelper, so for example a numeric property can be read
                    // as a string or as another numeric type.
                    return CastHelper.Cast<T>(Value);
                }
            }

            return default(T);
        }

        /// <summary>
        /// Assigns a new value to a property on a given object as specified
        /// by the passed in property.
        /// </summary>
        /// <returns>T</returns>
        protected T SetPropertyValue(string sProperty, object Object, object NewValue)
        {

            Type oType = Object.GetType();

            PropertyInfo[] Properties = oType.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (PropertyInfo Property in Properties)
            {
                // As in the get path, the name is compared with any "[n]" suffix stripped, and an
                // indexed array segment sets that element.
                if (Property.Name == StrippedName(sProperty))
                {
                    object Value;
                    if (Property.PropertyType.IsArray && sProperty.Contains("["))
                    {
                        System.Array Items = (System.Array)Property.GetValue(Object, null);
                        Items.SetValue(NewValue, IndexOfArrayElement(sProperty));
                        Value = Items.GetValue(IndexOfArrayElement(sProperty));
                    }
                    else
                    {
                        Property.SetValue(Object, NewValue, null);
                        Value = Property.GetValue(Object, null);
                    }
                    // Reads back the value, giving default(T) when it is not of type T.
                    return Value is T ? (T)Value : default(T);
                }
            }

            return default(T);
        }



        /// <summary>
        /// Strips the name out of
        /// Customer[1];
        /// </summary>
        private string StrippedName(string sSource)
        {
            return sSource.Split('[')[0];
        }

        /// <summary>
        /// Returns true if the object has a public instance property with the
        /// given name, ignoring any "[n]" suffix.
        /// </summary>
        private bool HasProperty(string sProperty, object Object)
        {
            foreach (PropertyInfo Property in Object.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (Property.Name == StrippedName(sProperty))
                    return true;
            return false;
        }

        /// <summary>
        /// Parses an array element index value from a string in the format of:
        /// Lines[0]
        /// </summary>
        private int IndexOfArrayElement(string sSource)
        {
            return int.Parse(sSource.Split('[')[1].Split(']')[0]);
        }
    }
}
