/*
 * Contract for a module: Init hands over the driver info, the communication link and the owning
 * DDK device. Status packages and port revocation are pushed in through the On methods.
 * ChildModules lets a module expose nested modules as a tree.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Controls_CL;

#endregion

namespace Brimerel.Vanquish.Utils
{
	#region Modules

	public interface IVanquish_Module
	{
		void Init(IDriverInfo driver, IVanquish_CommunicationLink commLink, Mivotor.Torrerix.Symbols.IDevice owner);

		bool Connect();

		bool Disconnect();

		bool ReadyForInject();

		String ModuleName();
		
		Mivotor.Torrerix.Symbols.IDevice DDKDevice { get; }
		
		void OnStatusChange(VanquishCommPackage package);
		
		void OnRevoked(IPort_User port);

		/// <summary>
		/// Nested modules, each with the same contract.
		/// </summary>
		IEnumerable<IVanquish_Module> ChildModules { get; }
	}
	#endregion
}
