/*
 * Turns numeric GC event log codes into message text. The static constructor fills one dictionary
 * once, and callers read it through Table. The templates are composite format strings, so they
 * need as many arguments as their placeholders use. For example, "Syringe 1 due at {0:F6} runs."
 * formatted with 1500.0 gives "Syringe 1 due at 1500.000000 runs.", with the decimal separator set
 * by the formatting culture. The codes run without gaps from 1 to 129.
 */
using System;
using System.Collections.Generic;

namespace GC7890Client
{
    /// <summary>
    /// this class translates GC event log codes into readable text with
    /// format specs embedded that take additional parameters.
    /// </summary>
    public class GCEventLogTranslator
    {
        // Container for the message strings, indexed by the code
        static Dictionary<int, string> m_Table;

        /// <summary>
        /// get for the translation dictionary
        /// </summary>
        public static Dictionary<int, string> Table
        {
            // Returns the live dictionary itself, so a caller that adds or removes entries changes
            // the translations every other caller sees. Indexing it with a code outside 1–129
            // throws KeyNotFoundException, so codes that come from the instrument need TryGetValue
            // or ContainsKey.
            get { return m_Table; }
        }

        // class constructor, builds the translation dictionary
        static GCEventLogTranslator()
        {
            // Runs once, before the first access to Table. A duplicate key in the Add calls below
            // throws ArgumentException, which surfaces as a TypeInitializationException and leaves
            // the class unusable from then on.
            m_Table = new Dictionary<int, string>();
            // Templates without placeholders, like this one, ignore any extra arguments passed to
            // String.Format, so every code can be formatted the same way whether or not it takes a
            // parameter.
            m_Table.Add(1, "7890 power on successful.");
            // Codes 2 to 13 report when a consumable or column is next due, and 14 to 25 the count
            // at which it was reset. Both use F6, which prints the single numeric argument as
            // fixed-point with six decimals, so an integer run count of 200 still shows as
            // "200.000000".
            m_Table.Add(2, "Syringe 1 due at {0:F6} runs.");
            m_Table.Add(3, "Syringe 2 due at {0:F6} runs.");
            m_Table.Add(4, "Fr septum due at {0:F6} runs.");
            m_Table.Add(5, "Bk septum due at {0:F6} runs.");
            m_Table.Add(6, "Fr liner due at {0:F6} runs.");
            m_Table.Add(7, "Bk liner due at {0:F6} runs.");
            m_Table.Add(8, "Column 1 due at {0:F6} runs.");
            m_Table.Add(9, "Column 2 due at {0:F6} runs.");
            m_Table.Add(10, "Column 3 due at {0:F6} runs.");
            m_Table.Add(11, "Column 4 due at {0:F6} runs.");
            m_Table.Add(12, "Column 5 due at {0:F6} runs.");
            m_Table.Add(13, "Column 6 due at {0:F6} runs.");
            m_Table.Add(14, "Syringe 1 reset at {0:F6} runs.");
            m_Table.Add(15, "Syringe 2 reset at {0:F6} runs.");
            m_Table.Add(16, "Fr septum reset at {0:F6} runs.");
            m_Table.Add(17, "Bk septum reset at {0:F6} runs.");
            m_Table.Add(18, "Fr liner reset at {0:F6} runs.");
            m_Table.Add(19, "Bk liner reset at {0:F6} runs.");
            m_Table.Add(20, "Column 1 reset at {0:F6} runs.");
            m_Table.Add(21, "Column 2 reset at {0:F6} runs.");
            m_Table.Add(22, "Column 3 reset at {0:F6} runs.");
            m_Table.Add(23, "Column 4 reset at {0:F6} runs.");
            m_Table.Add(24, "Column 5 reset at {0:F6} runs.");
            m_Table.Add(25, "Column 6 reset at {0:F6} runs.");
            m_Table.Add(26, "7890 power on with exceptions.");
            m_Table.Add(27, "7890 power on with warnings.");
            m_Table.Add(28, "7890 power on in demo mode.");
            m_Table.Add(29, "Front detector adjust failure.");
            m_Table.Add(30, "Back detector adjust failure.");
            m_Table.Add(31, "Front detector flame out.");
            m_Table.Add(32, "Back detector flame out.");
            m_Table.Add(33, "Front detector air shut down.");
            m_Table.Add(34, "Back detector air shut down.");
            m_Table.Add(35, "Aux detector air shut down.");
            m_Table.Add(36, "Front detector fuel shut down.");
            m_Table.Add(37, "Back detector fuel shut down.");
            m_Table.Add(38, "Aux detector fuel shut down.");
            m_Table.Add(39, "Front detector mkup shut down.");
            m_Table.Add(40, "Back detector mkup shut down.");
            m_Table.Add(41, "Aux detector mkup shut down.");
            m_Table.Add(42, "Front inlet pressure shutdown.");
            m_Table.Add(43, "Front inlet flow shutdown.");
            m_Table.Add(44, "Fr inlet septum purge shutdown.");
            m_Table.Add(45, "Back inlet pressure shutdown.");
            m_Table.Add(46, "Back inlet flow shutdown.");
            m_Table.Add(47, "Bk inlet septum purge shutdown.");
            m_Table.Add(48, "PCM A pressure shut down.");
            m_Table.Add(49, "PCM A aux flow shut down.");
            m_Table.Add(50, "PCM A aux pressure shut down.");
            m_Table.Add(51, "PCM B pressure shut down.");
            m_Table.Add(52, "PCM B aux flow shut down.");
            m_Table.Add(53, "PCM B aux pressure shut down.");
            m_Table.Add(54, "PCM C pressure shut down.");
            m_Table.Add(55, "PCM C aux flow shut down.");
            m_Table.Add(56, "PCM C aux pressure shut down.");
            // Codes 57 to 65 share one template, so the text alone does not say which aux channel
            // shut down: the channel must come in as argument {0}. Formatting these without an
            // argument throws FormatException.
            m_Table.Add(57, "Aux epc {0} pressure shut down.");
            m_Table.Add(58, "Aux epc {0} pressure shut down.");
            m_Table.Add(59, "Aux epc {0} pressure shut down.");
            m_Table.Add(60, "Aux epc {0} pressure shut down.");
            m_Table.Add(61, "Aux epc {0} pressure shut down.");
            m_Table.Add(62, "Aux epc {0} pressure shut down.");
            m_Table.Add(63, "Aux epc {0} pressure shut down.");
            m_Table.Add(64, "Aux epc {0} pressure shut down.");
            m_Table.Add(65, "Aux epc {0} pressure shut down.");
            // The config-change events, codes 66 to 71, take no parameters.
            m_Table.Add(66, "Front inlet config changed.");
            m_Table.Add(67, "Back inlet config changed.");
            m_Table.Add(68, "Front detector config changed.");
            m_Table.Add(69, "Back detector config changed.");
            m_Table.Add(70, "Aux detector 1 config changed.");
            m_Table.Add(71, "Aux detector 2 config changed.");
            m_Table.Add(72, "Multipos valve not switching.");
            m_Table.Add(73, "Can't find multi valve setting.");
            m_Table.Add(74, "Oven fan motor fault.");
            m_Table.Add(75, "Line interrupt.");
            m_Table.Add(76, "Zone heater driver fault.");
            m_Table.Add(77, "Heater overcurrent.");
            m_Table.Add(78, "Mux ADC thermal shutdown.");
            m_Table.Add(79, "Auxiliary 1 cryo disabled.");
            m_Table.Add(80, "Auxiliary 2 cryo disabled.");
            m_Table.Add(81, "Invalid line sense.");
            m_Table.Add(82, "Oven shut off.");
            m_Table.Add(83, "Fr detector thermal shut off.");
            m_Table.Add(84, "Bk detector thermal shut off.");
            m_Table.Add(85, "Front inlet thermal shut off.");
            m_Table.Add(86, "Back inlet thermal shut off.");
            m_Table.Add(87, "Thermal aux 1 shut off.");
            m_Table.Add(88, "Thermal aux 2 shut off.");
            m_Table.Add(89, "Oven cryo shutdown.");
            m_Table.Add(90, "Front inlet cryo shutdown.");
            m_Table.Add(91, "Back inlet cryo shutdown.");
            m_Table.Add(92, "Auxiliary 1 cryo shutdown.");
            m_Table.Add(93, "Auxiliary 2 cryo shutdown.");
            m_Table.Add(94, "Thermal shutdown.");
            m_Table.Add(95, "Oven temperature too hot.");
            m_Table.Add(96, "Front detector temp too hot.");
            m_Table.Add(97, "Back detector temp too hot .");
            m_Table.Add(98, "Front inlet temp too hot.");
            m_Table.Add(99, "Back inlet temp too hot.");
            m_Table.Add(100, "Auxiliary l temp too hot.");
            m_Table.Add(101, "Auxiliary 2 temp too hot.");
            m_Table.Add(102, "Oven temperature too cool.");
            m_Table.Add(103, "Front det temp sensor fault.");
            m_Table.Add(104, "Back det temp sensor fault.");
            m_Table.Add(105, "Front inlet temp sensor fault.");
            m_Table.Add(106, "Back inlet temp sensor fault.");
            m_Table.Add(107, "Auxiliary l temp sensor fault.");
            m_Table.Add(108, "Auxiliary 2 temp sensor fault.");
            m_Table.Add(109, "Oven temperature sensor fault.");
            // Codes 110 to 115 repeat the texts of codes 103 to 108 word for word, so a message
            // cannot be mapped back to one code.
            m_Table.Add(110, "Front det temp sensor fault.");
            m_Table.Add(111, "Back det temp sensor fault.");
            m_Table.Add(112, "Front inlet temp sensor fault.");
            m_Table.Add(113, "Back inlet temp sensor fault.");
            m_Table.Add(114, "Auxiliary l temp sensor fault.");
            m_Table.Add(115, "Auxiliary 2 temp sensor fault.");
            m_Table.Add(116, "Oven open sensor.");
            m_Table.Add(117, "Front detector open sensor.");
            m_Table.Add(118, "Back detector open sensor.");
            m_Table.Add(119, "Front inlet open sensor.");
            m_Table.Add(120, "Back inlet open sensor.");
            m_Table.Add(121, "Thermal aux 1 open sensor.");
            m_Table.Add(122, "Thermal aux 2 open sensor.");
            // The {0} here has no format specifier, so whatever value the caller supplies is
            // printed with its default string form.
            m_Table.Add(123, "Firmware updated: {0}.");
            m_Table.Add(124, "Valve 5 shutdown (overcurrent).");
            m_Table.Add(125, "Valve 6 shutdown (overcurrent).");
            m_Table.Add(126, "Oven Cryo Valve missing.");
            m_Table.Add(127, "Front Inlet Cryo Valve missing.");
            m_Table.Add(128, "Back Inlet Cryo Valve missing.");
            // Code 129 is the last entry, and any higher code is absent from the table.
            m_Table.Add(129, "Oven Cryo wrong coolant.");
        } // end static constructor
    } // end class GCEventLogTranslator
} // end namespace GC7890Client
