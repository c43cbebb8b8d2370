/*
 * Entry point that SmartX initializes for this detector. It keeps the editor interface, builds the
 * startup and shutdown components, and collects the device's channel symbols. A cached flag
 * records whether the base method uses any of those channels. The flag is recomputed on every
 * base-method change, and the startup and shutdown parts read it through IsAnyChannelUsed.
 */
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.DDK.V2.VFLD.SmartXPlugIn
{
    [DriverID(DriverID.VFLD)]
    public class PlugIn : IInitSmartXPlugIn
    {
        #region Constructor
        public PlugIn()
        {
        }

        #endregion Constructor

        #region properties

        internal ISmartXPlugIn SmartXPlugIn { get; private set; }

        #endregion properties

        #region Data member    
        private List<ISymbol> m_Channels;
        /// <summary>
        /// Stays false until the first BaseMethodChanged event, because nothing else assigns it.
        /// </summary>
        private bool m_IsAnyChannelUsed = false;

        #endregion data members

        #region methods

        public void Initialize(ISmartXPlugIn plugIn)
        {
            SmartXPlugIn = plugIn;
            // SmartXPlugIn must already be assigned at this point because both constructors read
            // it; neither instance is stored in a field.
            new SmartStartup(this);
            new SmartShutdown(this);
            // Filled after the components are built; it is only read when the base method changes.
            m_Channels = new List<ISymbol>(GetAllChannels(plugIn.Symbol));
            plugIn.BaseMethodChanged += PlugIn_BaseMethodChanged;
        }

        internal bool IsAnyChannelUsed() => m_IsAnyChannelUsed;

        private void PlugIn_BaseMethodChanged(object sender, SmartXMethodChangedArgs e)
        {
            m_IsAnyChannelUsed = SmartXPlugIn.BaseMethod.IsAnyChannelUsed(m_Channels);
        }

        #endregion methods

        #region static methods

        /// <summary>
        /// Looks up the child named after the device plus "_FlowCell"; for example, a device named
        /// "FLD" yields "FLD_FlowCell".
        /// </summary>
        internal static ISymbol GetFlowCellSymbol(ISymbol deviceSymbol) => deviceSymbol.Child($"{deviceSymbol.Name}_{SymbolName.FlowCellPostfix}");


        internal static IEnumerable<ISymbol> GetAllChannels(ISymbol deviceSymbol)
        {
            // A child counts if it is an IChannel with an EmWavelength child (detection) or an
            // IDevice with a ScanMode child (3D).
            return new List<ISymbol>(deviceSymbol.Children.Where(channel => IsDetectionChannel(channel) || Is3DChannel(channel)));
        }

        static bool IsDetectionChannel(ISymbol symbol) => symbol is IChannel && symbol.Child(SymbolName.EmWavelength) != null;

        static bool Is3DChannel(ISymbol symbol) => symbol is IDevice && symbol.Child(SymbolName.ScanMode) != null;

        #endregion static methods

    }
}
