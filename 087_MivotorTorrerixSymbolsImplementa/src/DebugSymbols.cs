/*
 * Holds two process-wide trace switches, one for XML handling and one for general messages. They
 * are created once when the class is first touched and handed out through static read-only
 * properties.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    public class DebugSymbols
    {
        private static System.Diagnostics.TraceSwitch _xmlSwitch;
        private static System.Diagnostics.TraceSwitch _generalSwitch;

        static DebugSymbols()
        {
            _xmlSwitch = new System.Diagnostics.TraceSwitch("DebugClientSymbolsXML", "Debugging Trace Level");
            _generalSwitch = new System.Diagnostics.TraceSwitch("DebugClientSymbolsGeneral", "Debugging Trace Level");
            // The levels are set in code after construction, so XML tracing starts off and general
            // tracing starts at warnings and errors.
            _xmlSwitch.Level = System.Diagnostics.TraceLevel.Off;
            _generalSwitch.Level = System.Diagnostics.TraceLevel.Warning;
        }

        public static System.Diagnostics.TraceSwitch XML
        {
            get
            {
                return _xmlSwitch;
            }
        }

        public static System.Diagnostics.TraceSwitch General
        {
            get
            {
                return _generalSwitch;
            }
        }
    }
}
