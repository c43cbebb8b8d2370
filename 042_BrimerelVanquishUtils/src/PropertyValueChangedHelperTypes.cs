/*
 * Callback type that receives only the change event args.
 */
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    public delegate void PropertyValueChangedDelegate(PropertyValueChangedEventArgs args);
}
