namespace Mivotor.Corona.Config
{
    using System.ComponentModel;

    /// <summary>
    /// The grids' list of property repositories. Mono's data binding takes a list's columns from the type of
    /// its items, not from the items themselves (PropertyRepository describes its properties per instance), so
    /// the list names its columns: those of its first repository.
    /// </summary>
    internal sealed class PropertyRepositoryList : BindingList<PropertyRepository>, ITypedList
    {
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return Count == 0 ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(this[0]);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }
    }
}
