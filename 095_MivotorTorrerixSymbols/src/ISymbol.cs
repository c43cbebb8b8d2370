using System;
using System.Xml.Serialization;
namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Object reperesentaion of a Chromeleon symbol, that exists for every driver and device
	/// or property that is a point that may be controlled by time programs.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ISymbol
	{
		/// <summary>
		/// Type of this symbol.
		/// </summary>
		SymbolType Type { get; }
		
		/// <summary>
		/// Name of this symbol.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Help text for this symbol to be displayed in HTML.
		/// </summary>
		string HelpText { get; set; }

		/// <summary>
		/// Index of this property relevant for generic drivers.
		/// </summary>
		int Index { get; }

		/// <summary>
		/// Test mode as a means to store important information about a symbol.
		/// </summary>
		string GetAdditionalInformation( );

		/// <summary>
		/// Store test mode information about a symbol if the device driver writer
		/// feels differences in current values like individual flow calibrations
		/// that should be recorded.
		/// Note the program does not retrn a value for read back and will not
		/// permit direct change over the graphical user interface.
		/// Driver and a debugger are able to check target device consistency.
		/// The AddInformation method returns true if the symbol was found
		/// and the information written false otherwise.
		/// </summary>
		bool StoreAdditionalInformation( string information );

		/// <summary>
		/// Store test mode information about a symbol only if the symbol already exists.
		/// </summary>
		bool UpdateAdditionalInformation( string information );
		/// <summary>
		/// Some prototype test driver may want to show some names and pics in the
		/// product tree view. This object belongs to no one, not even the program.
		/// </summary>
		object CustomData { get; set; }

		/// <summary>
		/// Owning device of this symbol or NULL if not a device or driver ownership
		/// directly. This is now ignored.
		/// </summary>
		ISymbol Owner { get; }

		/// <summary>
		/// Access one child symbol by its name.
		/// </summary>
		ISymbol Child( string name );

		/// <summary>
		/// Access one child symbol by its type.
		/// </summary>
		ISymbol Child( string name, SymbolType type );

		/// <summary>
		/// Access one grandchild symbol by its parent and grandchild name. Do not use this method.
		/// It is error prone, inefficient and causes the need to write essential code twice.
		/// </summary>
		ISymbol GrandChild( string childName, string grandChildName );

		/// <summary>
		/// Access a symbol by its xml path. Do not use this method.
		/// It is error prone, inefficient and causes the need to write essential code twice.
		/// Especially during incremental development stages that lack detail, the playing with
		/// paths causes much trouble.
		/// </summary>
		ISymbol FindChild( string xmlPath );

		/// <summary>
		/// Access a list of child symbols (may be read only)
		/// </summary>
		ISymbolList Children { get; }

		/// <summary>
		/// Returns all children which match the given type.
		/// </summary>
		ISymbolList ChildrenOfType( SymbolType type );

		/// <summary>
		/// Return the first direct or implicit child symbol with the respective symbol type. This may be useful,
		/// if the name of the device is not known.
		/// </summary>
		ISymbol FirstChild();

		/// <summary>
		/// Return the next symbol of the same type.
		/// </summary>
		ISymbol Next();

		/// <summary>
		/// Return the previous symbol of the same type.
		/// </summary>
		ISymbol Previous();

		/// <summary>
		/// Allows the custom validation time programs for specific drivers.
		/// Declare the symbol to be written as if it were a precondition matlab/pointe file
		/// to populate the time program with additional custom variables to be read back in
		/// in a preflight callback.
		/// If a driver needs more variables to construct its required settings at the point in time
		/// where the symbol is translated into its own command set. All required arguments of the method
		/// call need to be available with the execution context of the driver if the driver sets this
		/// variable to be true. NOT ALL required arguments must be available to the context. What that means is
		/// that you may open portions required only in some type of context like real manual mode etc.. but you
		/// must make sure that arguments must be available in the contexts where tgey are required.
		/// 
		/// Alll arguments may define a custom control mode preflight macro language.
		/// </summary>
		bool IsRampSyntax { get; }

		/// <summary>
		/// Indicates whether the HMI will 
		/// </summary>
		bool ImmediateNotReady { get; set; }

		/// <summary>
		/// A driver can tell the instrument method observer to log and display all actions that are published by the instrument
		/// method observer for the selected symbol.
		/// </summary>
		AuditLevel AuditLevel { get; set; }

		/// <summary>
		/// A driver can exclude this symbol from the HMI controllable points
		/// </summary>
		bool ExcludeFromSymbolTable { get; set; }
	}

	/// <summary>
	/// List of symbols. Eg. children of another symbol. Abstract interface alows the
	//data model to offer names in different order to HMI
	/// </summary>
	public interface ISymbolList : System.Collections.Generic.IEnumerable<ISymbol> {
		/// <summary>
		/// Access the symbol by its name.
		/// </summary>
		ISymbol this[ string index ] { get; }
	}
}
