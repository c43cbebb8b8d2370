/*
 * Tests the client symbol types by loading XML into an XmlDocument and handing its root element to
 * Deserialize, or to ClientType.CreateNumeric for the driver's table format. Then they check
 * limits, units, named and legal values, parsing and range text. Parsing results are checked
 * through return values and out errors, and through the OnValueParse events raised before a
 * failure returns or throws. Assert.Throws<Exception> matches only that exact type, so these tests
 * also pin down that failures are thrown as plain System.Exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Implementation;
using Xunit;

namespace Parts.Tests
{
    // Part 087: client-side symbol types read from symbol-table XML (contract from part 095).
    public class SymbolTypesTests
    {
        // the text of EmptyFieldNotAllowed / Symbol_Name_Error in the part's Properties/Resources.resx
        private const string EmptyFieldText = "An empty field is not allowed.";
        /// <summary>
        /// Compared with StartsWith, because ArgumentException appends the parameter name to its
        /// Message.
        /// </summary>
        private const string NameErrorText = "The name is not a valid symbol name.";

        /// <summary>
        /// Returns the root element, so deserializers receive the Property element itself and not
        /// the document.
        /// </summary>
        private static XmlNode Node(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Builds a fresh symbol with the parameterless constructor and fills it only from the
        /// given XML, so no state carries over between calls.
        /// </summary>
        private static T Read<T>(string xml) where T : ISerializableSymbol, new()
        {
            var symbol = new T();
            symbol.Deserialize(Node(xml));
            return symbol;
        }

        /// <summary>
        /// Runs a formatter under the invariant culture so that thousands and decimal separators
        /// are fixed. The finally block puts the thread's previous culture back even when the
        /// formatter throws.
        /// </summary>
        private static string Invariant(Func<string> format)
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                return format();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void TypeDouble_Deserialize_ReadsLimitsDigitsUnitNamedAndLegalValues()
        {
            // Type='enum' in lower case makes NamedValuesOnly true, and the Value-Set entries
            // become LegalValues in document order.
            var type = Read<ClientTypeDouble>(
                "<Property Type='enum' Min='0' Max='100.5' Digits='2' Unit='bar'>" +
                "<Enum-Value Name='Off' Value='0'/><Value-Set Value='1.5'/><Value-Set Value='3'/></Property>");
            Assert.Equal(0.0, type.Minimum);
            Assert.Equal(100.5, type.Maximum);
            Assert.Equal(2, type.Digits);
            Assert.Equal("bar", type.Unit);
            Assert.Equal("Off", type.NamedValues.Find(0.0).Name);
            Assert.Equal(new[] { 1.5, 3.0 }, type.LegalValues);
            Assert.True(type.NamedValuesOnly);
        }

        [Fact]
        public void TypeDouble_Deserialize_LeavesMissingOrUnreadableLimitsOpen()
        {
            // numbers are read in the invariant culture; the Type value is compared case-sensitively
            var type = Read<ClientTypeDouble>("<Property Type='Enum' Min='1,5' Max='oops'/>");
            // '1,5' is no number in the invariant culture and 'oops' none at all, so both limits
            // stay null; a missing Digits gives 0.
            Assert.Null(type.Minimum);
            Assert.Null(type.Maximum);
            Assert.Equal(0, type.Digits);
            Assert.Empty(type.LegalValues);
            Assert.False(type.NamedValuesOnly);
        }

        [Fact]
        public void TypeInt_Deserialize_ReadsWholeNumberLimitsAndTheBoolFlag()
        {
            // '1e3' is accepted in exponent form and becomes the whole number 1000. '2.5' is no
            // whole number, so Maximum stays null. Type='bool' sets Boolean but not
            // NamedValuesOnly.
            var type = Read<ClientTypeInt>(
                "<Property Type='bool' Min='1e3' Max='2.5' Unit='V'><Enum-Value Name='On' Value='1'/><Value-Set Value='7'/></Property>");
            Assert.Equal(1000, type.Minimum);
            Assert.Null(type.Maximum);
            Assert.True(type.Boolean);
            Assert.False(type.NamedValuesOnly);
            Assert.Equal("On", type.NamedValues.Find(1).Name);
            Assert.Equal(new[] { 7 }, type.LegalValues);
        }

        [Fact]
        public void ClientType_FromTheDriversTable_ReadsEnumsAndRefusesWhatTheTypeDoesNotAllow()
        {
            // the driver's form: Type "double"/"int", named values as "value name" lines of Enums
            var temperature = (ITypeDouble)ClientType.CreateNumeric(Node("<Property Type='double' Min='-99' Max='450' Digits='1' Unit='°C' Enums='0 Off&#10;' />"));
            // A trailing unit matching the type's unit is accepted and removed before the number
            // is read.
            Assert.True(temperature.TryParse("260 °C", out double? value, SymbolParseFlags.None, out string error));
            Assert.Equal(260.0, value);
            // Digits='1' makes 260 print as 260.0.
            Assert.Equal("260.0", temperature.ToString(260));
            // Names are matched without regard to case, so off finds Off.
            Assert.True(temperature.TryParse("off", out value, SymbolParseFlags.None, out error));
            Assert.Equal(0.0, value);
            // 999 is above the maximum of 450, so the error starts with the range text.
            Assert.False(temperature.TryParse("999", out value, SymbolParseFlags.None, out error));
            Assert.StartsWith("The value must lie within [", error);
            Assert.False(temperature.TryParse("abc", out value, SymbolParseFlags.None, out error));
            Assert.Equal("\"abc\" is no number.", error);
            // Text of only whitespace counts as empty and gets the resource message.
            Assert.False(temperature.TryParse(" ", out value, SymbolParseFlags.None, out error));
            Assert.Equal(EmptyFieldText, error);

            // The named value 20 lies above Max='15', yet parsing Max yields 20. A named value is
            // accepted outside the range, while the plain number 99 is refused.
            var strokes = (ITypeInt)ClientType.CreateNumeric(Node("<Property Type='int' Min='0' Max='15' Enums='20 Max&#10;' />"));
            Assert.False(strokes.TryParse("2.5", out int? whole, SymbolParseFlags.None, out error));
            Assert.Equal("\"2.5\" is no whole number.", error);
            Assert.True(strokes.TryParse("Max", out whole, SymbolParseFlags.None, out error));
            Assert.Equal(20, whole);
            Assert.Throws<Exception>(() => strokes.Parse("99", SymbolParseFlags.None));
        }

        [Fact]
        public void TypeString_Deserialize_TakesTheLengthFromTheValueAttribute()
        {
            // Length is the character count of the Value attribute: '0123456789' gives 10, and no
            // attribute gives 0.
            Assert.Equal(10, Read<TypeString>("<Property Type='string' Value='0123456789'/>").Length);
            Assert.Equal(0, Read<TypeString>("<Property Type='string'/>").Length);
        }

        [Fact]
        public void TypeString_Parse_TrimsTheTextAndReportsSuccess()
        {
            var type = Read<TypeString>("<Property Type='string' Value='0123456789'/>");
            var events = new List<SymbolEventArgs>();
            type.OnValueParse += (sender, args) => events.Add(args);

            // Both calls trim surrounding whitespace, and success leaves the error as an empty
            // string, not null.
            Assert.Equal("abc", type.Parse("  abc ", SymbolParseFlags.None));
            Assert.True(type.TryParse(" x\t", out string result, SymbolParseFlags.None, out string error));
            Assert.Equal("x", result);
            Assert.Equal("", error);
            Assert.All(events, e => Assert.True(e.Success));
            // Each parse raises exactly one event.
            Assert.Equal(2, events.Count);
        }

        [Fact]
        public void TypeString_EmptyText_IsRejectedWithTheResourceMessage()
        {
            var type = new TypeString();
            var events = new List<SymbolEventArgs>();
            type.OnValueParse += (sender, args) => events.Add(args);

            // the message comes from the embedded resources; a missing resource would throw another type
            Exception thrown = Assert.Throws<Exception>(() => type.Parse("   ", SymbolParseFlags.None));
            Assert.Equal(EmptyFieldText, thrown.Message);
            Assert.False(type.TryParse("", out string result, SymbolParseFlags.None, out string error));
            Assert.Equal(EmptyFieldText, error);
            // listeners hear the error before the throw / false return
            Assert.Equal(2, events.Count);
            Assert.All(events, e => Assert.Equal(EmptyFieldText, e.ErrorMessage));
            Assert.All(events, e => Assert.False(e.Success));
        }

        [Fact]
        public void TypeString_EmptyText_IsAcceptedWithAllowEmpty()
        {
            var type = new TypeString();
            // With AllowEmpty, whitespace-only text yields an empty string, not null, and no
            // error.
            Assert.Equal("", type.Parse("  ", SymbolParseFlags.AllowEmpty));
            Assert.True(type.TryParse(" ", out string result, SymbolParseFlags.AllowEmpty, out string error));
            Assert.Equal("", result);
            Assert.Equal("", error);
        }

        [Fact]
        public void NamedDoubleList_FindsAndParsesByNameOrValue()
        {
            var list = Read<NamedDoubleList>("<Property><Enum-Value Name='Off' Value='0'/><Enum-Value Name='High' Value='2.5'/></Property>");
            // Name lookup ignores case, and Parse also trims, so " HIGH " finds High.
            Assert.Equal(2.5, list.Find("high").Value);
            Assert.Equal("Off", list.Find(0.0).Name);
            Assert.Equal(2.5, list.Parse(" HIGH "));
            Assert.True(list.TryParse(" off", out double value));
            Assert.Equal(0, value);
        }

        [Fact]
        public void NamedDoubleList_UnknownNameOrValue_IsNotFound()
        {
            var list = Read<NamedDoubleList>("<Property><Enum-Value Name='High' Value='0.3'/></Property>");
            Assert.Null(list.Find("Low"));
            // 0.1 + 0.2 is 0.30000000000000004 in double, not 0.3, so lookup by value compares
            // exactly and finds nothing.
            Assert.Null(list.Find(0.1 + 0.2));
            Assert.False(list.TryParse("Low", out double value));
            // A failed TryParse leaves the out value at 0.
            Assert.Equal(0, value);
            Assert.Throws<Exception>(() => list.Parse("Low"));
            // The interface indexer throws for an unknown name instead of returning null.
            Assert.Throws<Exception>(() => ((INamedDoubleList)list)["Low"]);
        }

        [Fact]
        public void NamedIntList_FindsByNameOrValue()
        {
            var list = Read<NamedIntList>("<Property><Enum-Value Name='On' Value='1'/><Enum-Value Name='Off' Value='0'/></Property>");
            Assert.Equal(1, list.Find("ON").Value);
            Assert.Equal("Off", list.Find(0).Name);
            // Find does not trim, so a leading space makes the name miss even though case is
            // ignored.
            Assert.Null(list.Find(" On"));
            Assert.Null(list.Find(2));
            Assert.Throws<Exception>(() => ((INamedIntList)list)["Standby"]);
        }

        [Fact]
        public void NamedValueNames_AllowLettersDigitsAndFewPunctuationMarksOnly()
        {
            // Underscore, percent, period, comma and colon are allowed beside letters and digits,
            // and an empty name is accepted.
            Assert.Equal("Flow_2%.,:", new NamedDouble("Flow_2%.,:", 1).Name);
            Assert.Equal("", new NamedInt("", 0).Name);
            foreach (string bad in new[] { "two words", "a-b", "x/y" })
            {
                ArgumentException error = Assert.Throws<ArgumentException>(() => new NamedDouble(bad, 1));
                // The exception names the constructor's name parameter.
                Assert.Equal("name", error.ParamName);
                Assert.StartsWith(NameErrorText, error.Message);
            }
            Assert.Throws<ArgumentException>(() => new NamedInt("a b", 1));
        }

        [Fact]
        public void ToString_ShowsTheRangeWithDigitsNamedLimitsAndUnit()
        {
            var type = Read<ClientTypeDouble>(
                "<Property Type='float' Min='0' Max='1500' Digits='2' Unit='bar'><Enum-Value Name='Off' Value='0'/></Property>");
            // Minimum 0 is shown by its name Off, and Maximum 1500 with two digits prints as
            // 1,500.00 in the invariant culture. The unit follows after a space.
            Assert.Equal("[Off...1,500.00 bar]", Invariant(type.ToString));
        }

        [Fact]
        public void ToString_LeavesAMissingLimitEmptyAndOmitsAnEmptyUnit()
        {
            // No minimum leaves the left side empty, and no unit leaves no trailing space.
            Assert.Equal("[...5.0]", Invariant(Read<ClientTypeDouble>("<Property Type='float' Max='5' Digits='1'/>").ToString));
            Assert.Equal("[1...On]", Invariant(
                Read<ClientTypeInt>("<Property Type='int' Min='1' Max='3'><Enum-Value Name='On' Value='3'/></Property>").ToString));
            // Without a maximum the right side is empty, but the unit is still appended after a
            // space.
            Assert.Equal("[-2... mA]", Invariant(Read<ClientTypeInt>("<Property Type='int' Min='-2' Unit='mA'/>").ToString));
        }

        [Fact]
        public void Setters_ThrowBecauseTypesAreReadOnlyOnTheClient()
        {
            var type = new ClientTypeDouble();
            // The client types expose setters and AddNamedValue only to throw.
            Assert.Throws<Exception>(() => type.Minimum = 1);
            Assert.Throws<Exception>(() => type.NamedValuesOnly = true);
            Assert.Throws<Exception>(() => type.AddNamedValue("On", 1));
            Assert.Throws<Exception>(() => new ClientTypeInt().AddNamedValue("On", 1));
        }
    }
}
