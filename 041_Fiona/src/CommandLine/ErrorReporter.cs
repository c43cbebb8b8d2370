namespace CommandLine
{
	/// <summary>
	/// Provides a delegate used by the Parser class to report errors. 
	/// </summary>
	/// <remarks>
	/// You can pass an instance of one of the concrete classes which implement this 
	/// delegate(that is to say of a function with this signature) to the constructor 
	/// of the Parser class or directly pass a function with this signature as an 
	/// argument to the constructor of the Parser class.
	/// </remarks>
	public delegate void ErrorReporter(string message);

}
