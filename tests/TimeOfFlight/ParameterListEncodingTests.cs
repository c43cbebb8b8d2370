using System;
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
    }
}
