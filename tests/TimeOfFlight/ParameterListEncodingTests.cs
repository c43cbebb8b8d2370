using System;
using System.Globalization;
using System.Threading;
using Norrato.TOFDS;
using Xunit;

namespace TimeOfFlight.Tests
{
    public class ParameterListEncodingTests
    {
        [Fact]
        public void Decoding_a_cut_short_buffer_reports_the_error()
        {
            var tpl = new TOFParameterList();
            tpl.Append("lens", "100");
            byte[] cut = new byte[20];
            Array.Copy(tpl.ToByteArray(), cut, cut.Length);
            Assert.ThrowsAny<ArgumentException>(() => new TOFParameterList().DecodeByteArray(cut, cut.Length));
        }

        [Fact]
        public void Float_parameters_keep_their_value_through_the_byte_array_under_a_comma_culture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var tpl = new TOFParameterList();
                tpl.Append("mass", 1.5);
                byte[] buffer = tpl.ToByteArray();
                var copy = new TOFParameterList();
                copy.DecodeByteArray(buffer, buffer.Length);
                Assert.Equal(1.5, copy.ReadDouble("mass", 0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void A_scale_of_a_thousandth_is_kept_in_the_method_string_under_a_comma_culture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var tpl = new TOFParameterList();
                tpl.Append("flow", 2.0, 0.001);
                Assert.Contains("flow scale=0.001", tpl.ToMethodString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
