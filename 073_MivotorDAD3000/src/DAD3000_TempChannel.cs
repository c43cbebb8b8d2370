/*
 * Adds nothing to the debug channel; the base does all work.
 */
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal class DAD3000_TempChannel : DAD3000_DebugChannel
    {
        public DAD3000_TempChannel(Driver driver) : base(driver)
        {
        }
    }
}
