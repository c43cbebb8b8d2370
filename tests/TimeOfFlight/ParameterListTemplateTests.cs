using System.Threading.Tasks;
using Norrato.TOFDS;
using Xunit;

namespace TimeOfFlight.Tests
{
    public class ParameterListTemplateTests
    {
        [Fact]
        public void A_template_with_an_unclosed_brace_keeps_the_rest_as_text()
        {
            var tpl = new TOFParameterList();
            tpl.Append("lens", "100");
            var replace = Task.Run(() => tpl.ReplaceMacros("lens", "{value} V {unit"));
            Assert.True(replace.Wait(5000), "ReplaceMacros did not return");
            Assert.Equal("100 V {unit", replace.Result);
        }

        [Fact]
        public void Assigning_keeps_a_limit_entry_whose_parameter_neither_list_holds()
        {
            var master = new TOFParameterList();
            master.Append("lens", "7");
            var tpl = new TOFParameterList();
            tpl.Append("lens", "5");
            tpl.Append("oven max", "200");
            tpl.AssignFrom(master);
            Assert.Equal("7", tpl.ReadString("lens", ""));
            Assert.Equal("200", tpl.ReadString("oven max", ""));
        }

        [Fact]
        public void The_byte_size_of_a_byte_array_parameter_is_the_length_it_serializes_to()
        {
            var tpl = new TOFParameterList();
            tpl.Append("table", new byte[] { 1, 2, 3, 4, 5 });
            Assert.Equal(tpl.ToByteArray(0).Length, tpl.ByteSize(0));
        }
    }
}
