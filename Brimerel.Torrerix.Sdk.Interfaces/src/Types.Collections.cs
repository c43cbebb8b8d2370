/*
 * Declares the collection contracts of the types namespace: lookups by name over concentration
 * levels and their definitions, custom fields and field definitions. Each raises ListChanged with
 * the standard ListChangedEventArgs, so a bound view can follow changes. The definition
 * collections create entries through Add and delete them by name. The field collections split into
 * a read-only ICustomFieldCollection and an IParentCustomFieldCollection that adds typed Add
 * overloads and Remove.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Types.Collections
{
    /// <summary>SDK interface IConcentrationLevelCollection.</summary>
    public interface IConcentrationLevelCollection : global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IConcentrationLevel>
    {
        /// <summary>
        /// Lookup is by name only. This collection has no Add, Remove or Count, unlike the
        /// definition collection below.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IConcentrationLevel this[string name] { get; }
        bool Contains(string name);
        /// <summary>
        /// ListChanged uses System.ComponentModel.ListChangedEventArgs, the standard arguments for
        /// list changes, so one handler shape fits every collection here.
        /// </summary>
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }

    /// <summary>SDK interface IConcentrationLevelDefinitionCollection.</summary>
    public interface IConcentrationLevelDefinitionCollection
    {
        /// <summary>
        /// Add takes no name or arguments and returns the new IConcentrationLevelDefinition. After
        /// that, entries are reached by name through the indexer, Contains and Remove.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IConcentrationLevelDefinition Add();
        bool Contains(string name);
        /// <summary>
        /// This interface does not extend IEnumerable, so its entries cannot be walked with
        /// foreach; only Count and name lookups reach them.
        /// </summary>
        int Count { get; }
        bool Remove(string name);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IConcentrationLevelDefinition this[string name] { get; }
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }

    /// <summary>SDK interface ICustomFieldCollection.</summary>
    public interface ICustomFieldCollection : global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField>
    {
        /// <summary>
        /// Fields are reachable both by position, from 0 to Count - 1, and by name through the
        /// second indexer.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField this[int index] { get; }
        int Count { get; }
        bool Contains(string name);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField this[string name] { get; }
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }

    /// <summary>SDK interface IFieldDefinitionCollection.</summary>
    public interface IFieldDefinitionCollection : global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition>
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition this[int index] { get; }
        /// <summary>
        /// There is one Add overload per field type object. The compiler picks the overload from
        /// the static type of the third argument, and each returns the new definition.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString typeString);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric typeNumeric);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime typeDateTime);
        bool Contains(string name);
        /// <summary>Returns false with no events when no field has this short name.</summary>
        bool Remove(string name);
        int Count { get; }
        /// <summary>Returns null for an unknown name.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition this[string name] { get; }
        event global::System.EventHandler<global::System.ComponentModel.ListChangedEventArgs> ListChanged;
    }

    /// <summary>SDK interface IParentCustomFieldCollection.</summary>
    public interface IParentCustomFieldCollection : ICustomFieldCollection
    {
        /// <summary>
        /// Unlike IFieldDefinitionCollection.Add these return nothing. The value type follows the
        /// field type: double? for numeric, string for string and DateTime? for date-time.
        /// </summary>
        void Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric typeNumeric, double? value);
        void Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString typeString, string value);
        void Add(string name, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime typeDateTime, global::System.DateTime? value);
        /// <summary>
        /// Remove is declared only here, so code holding a plain ICustomFieldCollection can read
        /// fields but not delete them.
        /// </summary>
        bool Remove(string name);
    }
}
