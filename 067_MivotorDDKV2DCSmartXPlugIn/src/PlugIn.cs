/*
 * Plug-in entry for the DC-3000, DC-5000 and DC-6000 drivers. Initialize creates the DC startup
 * first and uses its device node's driver ID to pick the XPath queries: DC6000 model numbers when
 * the ID equals the DC6000 resource string, otherwise the DC3000 suppressor and DC5000 cube
 * models. Each suppressor found gets a startup and a shutdown object. Each cube gets both for its
 * Cube1_TC channel if it has one, otherwise for Cube2_TC. A DCShutdown is created last.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.DDK.V2.DC.SmartXPlugIn.Properties;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    [DriverID("DC-3000"), DriverID("DC-5000"), DriverID("DC-6000")]
    public class PlugIn : IInitSmartXPlugIn
    {
        /// <summary>
        /// Each query selects device symbols whose ModelNo property has the given value.
        /// </summary>
        private const string SuppressorsXPath = @"//Device[Property[@Name='ModelNo' and @Value='DC3000SRS']]";
        private const string Suppressors6000XPath = @"//Device[Property[@Name='ModelNo' and @Value='DC6000SRS']]";
        private const string ICCubesXPath = @"//Device[Property[@Name='ModelNo' and @Value='DC5000CUBE']]";
        private const string ICCubes6000XPath = @"//Device[Property[@Name='ModelNo' and @Value='DC6000CUBE']]";

        #region Constructors
        public PlugIn()
        {
        }
        #endregion Constructors

        #region Methods
        public void Initialize(ISmartXPlugIn plugIn)
        {
            DCStartup startup = new DCStartup(plugIn, plugIn.Symbol);

            IList<ISymbol> suppressors;

            // This is a culture-sensitive, case-sensitive comparison; 0 means the strings are
            // equal.
            if (string.Compare(startup.DeviceNode.DriverID, Resources.DC6000) == 0)
            {
                suppressors = plugIn.Symbol.SelectSymbols(Suppressors6000XPath);
            }
            else
            {
                suppressors = plugIn.Symbol.SelectSymbols(SuppressorsXPath);
            }

            foreach (var suppressor in suppressors)
            {
                // The results are not stored, so any effect comes from the constructors.
                // ICCubeStartup, for example, registers its nodes and tasks.
                new SuppressorStartup(plugIn, suppressor);
                new SuppressorShutdown(plugIn, suppressor);
            }

            IList<ISymbol> cubes;

            if (string.Compare(startup.DeviceNode.DriverID, Resources.DC6000) == 0)
            {
                cubes = plugIn.Symbol.SelectSymbols(ICCubes6000XPath);
            }
            else
            {
                cubes = plugIn.Symbol.SelectSymbols(ICCubesXPath);
            }

            foreach (var cube in cubes)
            {
                // A cube exposing both channels is set up only for Cube1_TC. A cube with neither
                // channel is skipped.
                if (cube.Child("Cube1_TC") != null)
                {
                    new ICCubeStartup(plugIn, cube, "Cube1_TC");
                    new ICCubeShutdown(plugIn, cube, "Cube1_TC");
                }
                else if (cube.Child("Cube2_TC") != null)
                {
                    new ICCubeStartup(plugIn, cube, "Cube2_TC");
                    new ICCubeShutdown(plugIn, cube, "Cube2_TC");
                }
            }

            new DCShutdown(plugIn);
        }
        #endregion Methods
    }
}
