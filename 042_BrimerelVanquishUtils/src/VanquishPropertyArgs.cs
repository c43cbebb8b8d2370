/*
 * Handler shape shared by the property value events.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;

namespace Brimerel.Vanquish.Utils
{
    public delegate void ValueUpdatedEventHandler(object sender, ValueUpdatedEventArgs args);
}
