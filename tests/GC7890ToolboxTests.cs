/*
 * Tests the toolbox helpers directly, with no device. They cover unit conversion through a base
 * unit per quantity, reading and writing properties along dotted paths with index segments, round
 * trips through every compression method, packing bytes into 7-bit groups, and splitting text at
 * CDATA end markers. The small private types form an object graph for the property path tests: an
 * order with a customer, a null customer, an array of lines, an int, a string and a nullable int.
 * Each test builds its own inputs, so no state is shared between tests.
 */
using System;
using System.Linq;
using System.Text;
using GC7890Toolbox;
using Xunit;

namespace Parts.Tests
{
    // Part 049: unit conversion, property paths, compression, 7-bit packing and CDATA splitting.
    public class GC7890ToolboxTests
    {
        /// <summary>
        /// The target enum for reading a string property as an enum by name, as in "Second" →
        /// Kind.Second.
        /// </summary>
        private enum Kind { First, Second }

        private class Customer
        {
            public string Name { get; set; }
        }

        private class Line
        {
            public decimal Price { get; set; }
        }

        /// <summary>
        /// Each default serves a test: Nobody stays null to break a path, Lines is an array for
        /// index segments, and Count, Text and Maybe feed the type conversions.
        /// </summary>
        private class Order
        {
            public Customer Customer { get; set; } = new Customer { Name = "A" };
            public Customer Nobody { get; set; }
            public Line[] Lines { get; set; } = { new Line { Price = 1m }, new Line { Price = 2.5m } };
            public int Count { get; set; } = 42;
            public string Text { get; set; } = "7";
            public int? Maybe { get; set; }
        }

        [Fact]
        public void ConvertValue_GoesThroughTheBaseUnit()
        {
            // ConvertToBaseUnit turns 212 F into 100, so temperatures are based on °C.
            // ConvertFromBaseUnit(2, "psi") equals ConvertValue(2, "bar", "psi"), so pressures are
            // based on bar: 2 bar = 29.0075476 psi.
            Assert.Equal(29.0075476, UnitConverter.ConvertValue(2, "bar", "psi"), 7);
            Assert.Equal(100.0, UnitConverter.ConvertToBaseUnit(212, "F"), 9);
            Assert.Equal(29.0075476, UnitConverter.ConvertFromBaseUnit(2, "psi"), 7);
        }

        [Fact]
        public void ConvertValue_EveryUnitHasItsPhysicalSize()
        {
            // Each case is value, source unit, target unit and expected result. The temperature
            // cases (0 °C → 273.15 K, 100 °C → 212 F) show that offsets are applied, not only
            // factors.
            var cases = new[]
            {
                Tuple.Create(1.0, "psi", "Pa", 6894.757),
                Tuple.Create(1.0, "bar", "kPa", 100.0),
                Tuple.Create(1.0, "bar", "dyn/cm^2", 1e6),
                Tuple.Create(0.0, "°C", "K", 273.15),
                Tuple.Create(100.0, "°C", "F", 212.0),
                Tuple.Create(1.0, "l/s", "ml/min", 60000.0),
                Tuple.Create(1.0, "ml/min", "µl/min", 1000.0),
                Tuple.Create(1.0, "ml", "µl", 1000.0),
                Tuple.Create(1.0, "m", "mm", 1000.0),
                Tuple.Create(1.0, "mm", "(1/10)mm", 10.0),
                Tuple.Create(1.0, "mm", "µm", 1000.0),
                Tuple.Create(1.0, "min", "s", 60.0),
                Tuple.Create(1.0, "min", "(1/100)min", 100.0),
                Tuple.Create(1.0, "V", "mV", 1000.0),
            };
            // The tolerance is relative above 1 (1e-6 of the expected value) and absolute 1e-6
            // below, so 1 bar → 1e6 dyn/cm² may be off by up to 1; the message names the case and
            // the value produced.
            foreach (var c in cases)
                Assert.True(Math.Abs(UnitConverter.ConvertValue(c.Item1, c.Item2, c.Item3) - c.Item4) < 1e-6 * Math.Max(1, c.Item4),
                    c.Item1 + " " + c.Item2 + " -> " + c.Item3 + " gave " + UnitConverter.ConvertValue(c.Item1, c.Item2, c.Item3));
        }

        [Fact]
        public void UnitStrings_MatchExactlyAndCaseSensitively()
        {
            // Unit strings are matched exactly: "PSI" and "ml/Min" differ from known units only in
            // case yet map to NoUnit, and null maps to NoUnit without throwing.
            Assert.Equal(UnitConverter.Unit_Type.Distance, UnitConverter.GetUnitType("m"));
            Assert.Equal(UnitConverter.Unit_Type.Time, UnitConverter.GetUnitType("min"));
            Assert.Equal(UnitConverter.Unit_Type.Temperature, UnitConverter.GetUnitType("K"));
            Assert.Equal(UnitConverter.Unit_SubType.MicroLiter, UnitConverter.GetUnitSubType("µl"));
            Assert.Equal(UnitConverter.Unit_Type.NoUnit, UnitConverter.GetUnitType("PSI"));
            Assert.Equal(UnitConverter.Unit_SubType.NoUnit, UnitConverter.GetUnitSubType("ml/Min"));
            Assert.Equal(UnitConverter.Unit_SubType.NoUnit, UnitConverter.GetUnitSubType(null));
        }

        [Fact]
        public void GetUnitSubTypeAsString_GivesTheStringThatMapsBack()
        {
            // Every subtype's string must map back to the same subtype. UnitNotFoundError is kept
            // out of the round trip; its string is its enum name, as asserted after the loop.
            foreach (UnitConverter.Unit_SubType subType in Enum.GetValues(typeof(UnitConverter.Unit_SubType)))
            {
                if (subType != UnitConverter.Unit_SubType.UnitNotFoundError)
                    Assert.Equal(subType, UnitConverter.GetUnitSubType(UnitConverter.GetUnitSubTypeAsString(subType)));
            }
            Assert.Equal("UnitNotFoundError", UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.UnitNotFoundError));
        }

        [Fact]
        public void ConvertValue_PassesValuesOfUnknownUnitsThrough()
        {
            // When a unit is unknown, null or empty, the value is returned unchanged, so 5 stays 5
            // instead of failing.
            Assert.Equal(5.0, UnitConverter.ConvertValue(5, "furlong", "parsec"));
            Assert.Equal(5.0, UnitConverter.ConvertValue(5, null, ""));
        }

        [Fact]
        public void PropertyReflector_ReadsAndWritesAlongTheDottedPath()
        {
            var order = new Order();
            // The type argument is the type values are read as and written from; one reflector
            // serves any path on any object.
            var reflector = new PropertyReflector<string>();
            // Segments are split at dots and walked from the root object; "Lines[1]" indexes the
            // array property before Price is read, giving 2.5.
            Assert.Equal("A", reflector.GetPropertyValueByReflection("Customer.Name", order));
            Assert.True(reflector.AssignPropertyValueByReflection("Customer.Name", order, "B"));
            Assert.Equal("B", order.Customer.Name);
            Assert.Equal(2.5m, new PropertyReflector<decimal>().GetPropertyValueByReflection("Lines[1].Price", order));
            // AssignPropertyValueBySingleReflectionString writes one path, while
            // AssignPropertyValueByReflection also takes a '#'-separated list.
            Assert.True(new PropertyReflector<decimal>().AssignPropertyValueBySingleReflectionString("Lines[0].Price", order, 9m));
            Assert.Equal(9m, order.Lines[0].Price);
        }

        [Fact]
        public void PropertyReflector_ConvertsTheValueReadToTheRequestedType()
        {
            var order = new Order { Text = "Second" };
            // The value read is converted to T: the int 42 reads as "42" or 42L, the string
            // "Second" reads as the enum value of that name, and a null int? reads as null.
            Assert.Equal("42", new PropertyReflector<string>().GetPropertyValueByReflection("Count", order));
            Assert.Equal(42L, new PropertyReflector<long>().GetPropertyValueByReflection("Count", order));
            Assert.Equal(Kind.Second, new PropertyReflector<Kind>().GetPropertyValueByReflection("Text", order));
            Assert.Null(new PropertyReflector<int?>().GetPropertyValueByReflection("Maybe", order));
        }

        [Fact]
        public void PropertyReflector_ThrowsInvalidCastForValuesItCannotConvert()
        {
            // All three failed conversions surface as InvalidCastException: null into a
            // non-nullable int, "bogus" into int, and "bogus" as an enum name that does not exist.
            var order = new Order { Text = "bogus" };
            Assert.Throws<InvalidCastException>(() => new PropertyReflector<int>().GetPropertyValueByReflection("Maybe", order));
            Assert.Throws<InvalidCastException>(() => new PropertyReflector<int>().GetPropertyValueByReflection("Text", order));
            Assert.Throws<InvalidCastException>(() => new PropertyReflector<Kind>().GetPropertyValueByReflection("Text", order));
        }

        [Fact]
        public void PropertyReflector_PathsThatCannotBeWalkedFailQuietly()
        {
            var order = new Order();
            var reflector = new PropertyReflector<object>();
            // Reading returns null (the default of object) when a segment names no property or
            // passes through a null value. Assigning returns false for a null on the way, for a
            // dotted step into an array without an index, and for a value of the wrong type (an
            // int for a string). The last assertion shows that the failed assigns left Name
            // unchanged.
            Assert.Null(reflector.GetPropertyValueByReflection("Missing.Name", order));
            Assert.Null(reflector.GetPropertyValueByReflection("Nobody.Name", order));
            Assert.False(reflector.AssignPropertyValueBySingleReflectionString("Nobody.Name", order, "B"));
            Assert.False(reflector.AssignPropertyValueBySingleReflectionString("Lines.Price", order, 3m));
            Assert.False(reflector.AssignPropertyValueBySingleReflectionString("Customer.Name", order, 5));
            Assert.Equal("A", order.Customer.Name);
        }

        [Fact]
        public void PropertyReflector_AssignSetsAnIndexedLastSegmentAndFailsForAMissingProperty()
        {
            var order = new Order();
            var line = new Line { Price = 7m };
            // The last segment may itself be indexed: "Lines[1]" replaces the array element, not a
            // property on it.
            Assert.True(new PropertyReflector<Line>().AssignPropertyValueByReflection("Lines[1]", order, line));
            Assert.Same(line, order.Lines[1]);
            // A property that does not exist on the last object makes the assign return false.
            Assert.False(new PropertyReflector<string>().AssignPropertyValueBySingleReflectionString("Customer.Age", order, "B"));
        }

        [Fact]
        public void AssignList_TriesEveryPathAndFailsIfOneFails()
        {
            var order = new Order();
            // The '#'-separated list is assigned path by path, and one failure does not stop the
            // rest: "Nobody.Name" fails, "Customer.Name" is still set to "B", and the result is
            // false because one path failed.
            Assert.False(new PropertyReflector<string>().AssignPropertyValueByReflection("Nobody.Name#Customer.Name", order, "B"));
            Assert.Equal("B", order.Customer.Name);
        }

        [Fact]
        public void Compressor_RoundTripsTextWithEveryMethod()
        {
            // The text mixes non-ASCII characters with a CDATA end marker, and every value of
            // CompressionMethod is tried, Default included.
            const string text = "Säule 30 m × 0,25 mm — µl/min ]]>";
            foreach (Compressor.CompressionMethod method in Enum.GetValues(typeof(Compressor.CompressionMethod)))
                Assert.Equal(text, Compressor.DecompressToString(Compressor.Compress(text, method), method));
        }

        [Fact]
        public void Compressor_DefaultMeansGZip()
        {
            // GZip streams start with the bytes 0x1F 0x8B, so Default producing them and
            // decompressing as GZip shows that Default is GZip.
            byte[] packed = Compressor.Compress("abc", Compressor.CompressionMethod.Default);
            Assert.Equal(new byte[] { 0x1F, 0x8B }, packed.Take(2));
            Assert.Equal("abc", Compressor.DecompressToString(packed, Compressor.CompressionMethod.GZip));
        }

        [Fact]
        public void Compressor_RoundTripsDataMuchLargerThanItsCompressedForm()
        {
            // 200000 bytes cycling 0..6 must pack below one twentieth of their size (under 10000
            // bytes), and decompression must return the whole array, far longer than its input;
            // empty input round trips to an empty array.
            byte[] data = Enumerable.Range(0, 200000).Select(i => (byte)(i % 7)).ToArray();
            foreach (var method in new[] { Compressor.CompressionMethod.GZip, Compressor.CompressionMethod.Deflate })
            {
                byte[] packed = Compressor.Compress(data, method);
                Assert.True(packed.Length * 20 < data.Length);
                Assert.Equal(data, Compressor.DecompressToByteArray(packed, method));
            }
            Assert.Empty(Compressor.DecompressToByteArray(Compressor.Compress(new byte[0], Compressor.CompressionMethod.GZip), Compressor.CompressionMethod.GZip));
        }

        [Fact]
        public void Code128_PacksEveryLengthOfUpToTwoGroupsToSevenBitsAndBack()
        {
            var random = new Random(128);
            // Lengths 0 to 15 cover empty, partial, full and more than one group. The packed
            // length is 8 bytes per full group of 7, plus r + 1 bytes for a remainder r: 15 bytes
            // give 2 × 8 + 2 = 18, 7 give 8, 0 give 0.
            for (int length = 0; length <= 15; length++)
            {
                byte[] data = new byte[length], packed, unpacked;
                random.NextBytes(data);
                Code128.ConvertToCode128(data, out packed);
                Assert.Equal(length / 7 * 8 + (length % 7 == 0 ? 0 : length % 7 + 1), packed.Length);
                // Every packed byte lies below 0x80, so it uses only 7 bits.
                Assert.All(packed, b => Assert.True(b < 0x80));
                Code128.ConvertFromCode128(packed, out unpacked);
                Assert.Equal(data, unpacked);
            }
        }

        [Fact]
        public void Code128_PutsTheHighBitsAfterEachGroupFirstByteHighest()
        {
            byte[] packed;
            // Each group's seven low-bit bytes come first, then one byte holding their high bits,
            // with the first byte's bit at 0x40. Here 0x80 at position 0 gives 0x40, and 0x81 at
            // position 6 gives 0x01 both among the low bits and in the tail, so the tail is 0x41.
            // A short group {0x80, 0x01} keeps the same weights, so its tail is 0x40.
            Code128.ConvertToCode128(new byte[] { 0x80, 0, 0, 0, 0, 0, 0x81 }, out packed);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0x01, 0x41 }, packed);
            Code128.ConvertToCode128(new byte[] { 0x80, 0x01 }, out packed);
            Assert.Equal(new byte[] { 0, 0x01, 0x40 }, packed);
        }

        [Fact]
        public void XmlCData_SplitsAtTheMarkerAndStandsAnEmptyPacketForIt()
        {
            // Each "]]>" ends a piece and stands as its own empty entry, so "a]]>b" becomes "a",
            // "", "b". CDataPackets hold the same pieces as byte arrays, one byte per character,
            // and the byte-array constructor splits the same way.
            var split = new XmlCData("a]]>b");
            Assert.Equal(new[] { "a", "", "b" }, split.CDataStrings);
            Assert.Equal(new[] { new byte[] { (byte)'a' }, new byte[0], new byte[] { (byte)'b' } }, split.CDataPackets);
            Assert.Equal(split.CDataStrings, new XmlCData(Encoding.ASCII.GetBytes("a]]>b")).CDataStrings);
        }

        [Fact]
        public void XmlCData_HandlesMarkersAtTheEdgesAndInARow()
        {
            // A leading marker gives an empty first piece, a trailing one an empty last piece, and
            // two in a row give two empty entries. Text that only resembles the marker, like "]]"
            // or "a]>]]b", stays whole, and empty text gives no pieces.
            Assert.Equal(new[] { "", "b" }, new XmlCData("]]>b").CDataStrings);
            Assert.Equal(new[] { "a", "" }, new XmlCData("a]]>").CDataStrings);
            Assert.Equal(new[] { "a", "", "", "b" }, new XmlCData("a]]>]]>b").CDataStrings);
            Assert.Equal(new[] { "]]" }, new XmlCData("]]").CDataStrings);
            Assert.Equal(new[] { "a]>]]b" }, new XmlCData("a]>]]b").CDataStrings);
            Assert.Empty(new XmlCData("").CDataStrings);
        }

        [Fact]
        public void XmlCData_KeepsLatin1CharsAndRejectsWiderOnes()
        {
            Assert.Equal(new[] { "é\u00FF", "" }, new XmlCData("é\u00FF]]>").CDataStrings);
            Assert.Throws<OverflowException>(() => new XmlCData("€"));
        }
    }
}
