/*
 * A property contract with three events of one handler type, a package-driven update that returns
 * a bool, and an internal symbol name.
 */
using System.Resources;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Controls_CL;

namespace Brimerel.Vanquish.Utils
{
    public interface IVanquish_Property
    {
        event ValueUpdatedEventHandler ValueUpdated;
        event ValueUpdatedEventHandler ValueToUpdate;
        event ValueUpdatedEventHandler PreflightValueToUpdate;
        /// <summary>
        /// Takes a received communication package and reports the outcome as a bool.
        /// </summary>
        bool UpdateParameter(VanquishCommPackage package);
        string InternalSymbolName { get; }
    }
}
