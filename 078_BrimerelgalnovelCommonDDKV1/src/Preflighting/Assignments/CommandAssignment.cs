using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	/// <summary>
	/// The CommandAssignment is a assignment by command (i.e. BounceUp).
	/// </summary>
	public class CommandAssignment : Assignment
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandAssignment"/> class.
		/// </summary>
		/// <param name="commandStep">The command step of the CommandAssignment.</param>
		public CommandAssignment(ICommandStep commandStep)
			: base(commandStep.Command, commandStep.Retention)
		{ }

		/// <summary>
		/// Gets the name of the assigned command.
		/// </summary>
		/// <value>
		/// The name of the command.
		/// </value>
		public string Command
		{
			get
			{
				return Symbol.Name;
			}
		}

		/// <summary>
		/// Gets the name of the parent symbol within the original symbol. This can be the device symbol.
		/// </summary>
		/// <value>
		/// The name of the parent symbol within the original symbol.
		/// </value>
		public string ParentSymbolName
		{
			get
			{
				// Throws when the command symbol has no owner.
				return Symbol.Owner.Name;
			}
		}
	}
}
