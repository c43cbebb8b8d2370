/*
 * Declares the SDK's collection contracts over data items: cells addressed by row and column,
 * child items added by copy, link or move, and sheets looked up by name or position. It also
 * covers components, injections and workflow injections, each with their custom field definitions.
 * Most lists raise ListChanged. The injection lists also raise property change events and are
 * IDisposable, so whoever holds one must dispose it.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data.Collections
{
    /// <summary>SDK enumeration AddOperation.</summary>
    public enum AddOperation
    {
        Copy,
        Link,
        Move,
        /// <summary>
        /// None is an alias of Copy, so both share the value 0. A switch cannot have separate cases
        /// for them, and formatting the value may print either name.
        /// </summary>
        None = Copy,
        Overwrite
    }

    /// <summary>SDK interface ICellCollection.</summary>
    public interface ICellCollection
    {
        /// <summary>Gets a cell at a given one-based row and column index.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ICell this[int rowIndex, int columnIndex] { get; }
    }

    /// <summary>SDK interface IChildCollection.</summary>
    public interface IChildCollection : global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem>, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem>
    {
        /// <summary>
        /// Uses the generic EventHandler with ListChangedEventArgs, so handlers take (object
        /// sender, ListChangedEventArgs e) rather than the ListChangedEventHandler delegate.
        /// </summary>
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
        /// <summary>
        /// An implementation supplies three Add forms: the IList Add it inherits and these two,
        /// which let the caller choose through AddOperation how the item joins the list.
        /// </summary>
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem item, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        /// <summary>Adds through the item itself instead of the list.</summary>
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem item, string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
    }

    /// <summary>SDK interface IComponentList.</summary>
    public interface IComponentList : global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent>
    {
        /// <summary>
        /// This list has no Count and no IList members; only enumeration and the indexer below give
        /// access to components.
        /// </summary>
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
        /// <summary>Gets the concentration level definition collection</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IConcentrationLevelDefinitionCollection ConcentrationLevelDefinitions { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IFieldDefinitionCollection CustomFieldDefinitions { get; }
        /// <summary>Gets the item at the specified index.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent this[int index] { get; }
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IInjectionList.</summary>
    public interface IInjectionList : global::System.IDisposable, global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection>
    {
        /// <summary>
        /// Takes the field's name together with a data vault and reports the outcome through the
        /// returned IUpdateFieldDefinitionResult.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IUpdateFieldDefinitionResult UpdateFieldDefinition(string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault dataVault);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IFieldDefinitionCollection CustomFieldDefinitions { get; }
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }

    /// <summary>SDK interface ISheetCollection.</summary>
    public interface ISheetCollection : global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISheet>
    {
        /// <summary>
        /// A string argument selects by name and an int argument by position, so the two indexers
        /// never clash at a call site.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISheet this[string name] { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISheet this[int index] { get; }
    }

    /// <summary>SDK interface IWorkflowInjectionList.</summary>
    public interface IWorkflowInjectionList : global::System.IDisposable, global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflowInjection>
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IFieldDefinitionCollection CustomFieldDefinitions { get; }
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection> GetCustomFieldCollections();
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }
}
