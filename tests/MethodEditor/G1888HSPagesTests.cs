using Mivotor.DDK.V2.G1888HS.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Xunit;

namespace MethodEditor.Tests
{
    // Part 107: the headspace sampler's method pages on the symbol table of the running sampler driver (029).
    public class G1888HSPagesTests
    {
        private static Editing Open()
        {
            return new Editing(new PlugIn(), "Mivotor.Agilent.G1888.Sampler", SamplerDriver.SymbolTable());
        }

        // The main page edits the sampler's method values (also the temperatures' nominal values); a cycle time
        // not longer than the step times plus 0.5 min is an error on the cycle time that keeps the page from being left.
        [Fact]
        public void MainPage_BindsTheSamplerValues_AndRejectsACycleTimeShorterThanTheSteps()
        {
            var editing = Open();
            IPage main = editing.Page("Headspace");
            Assert.Equal(HelpTopicId.G1888HSOptionsMainPage, ((IPageHelpSupport)main).TopicId);
            editing.Editor.Enter(main);
            Editing.Type(main.Control, "OvenTemp.Nominal", "80");
            foreach (var step in new[] { new[] { "PressurizationTime", "1" }, new[] { "PressurizationEqTime", "0.5" }, new[] { "LoopFillTime", "0.2" }, new[] { "LoopEquilibrationTime", "0.1" }, new[] { "InjectTime", "0.5" } })
                Editing.Type(main.Control, step[0], step[1]);
            Editing.Type(main.Control, "GCCycleTime", "2.8");

            string error = editing.ErrorOf("GCCycleTime");
            Assert.NotNull(error);
            Assert.Equal(error, editing.Editor.Leave(main));

            Editing.Type(main.Control, "GCCycleTime", "2.9");
            Assert.Null(editing.ErrorOf("GCCycleTime"));
            Assert.Null(editing.Editor.Leave(main));
            Assert.Equal("80", editing.ValueOf("OvenTemp.Nominal"));
            Assert.Contains("Sampler.GCCycleTime = 2.9", editing.Editor.Method.ToText());
        }

        // A value typed for a symbol is read by its type: out of the range or no number, the page is not left.
        [Fact]
        public void MainPage_RefusesAValueOutsideTheRangeOfItsSymbol()
        {
            var editing = Open();
            IPage main = editing.Page("Headspace");
            editing.Editor.Enter(main);
            Editing.Type(main.Control, "OvenTemp.Nominal", "300");
            Assert.StartsWith("The value must lie within [40", editing.Editor.Leave(main));
            Editing.Type(main.Control, "OvenTemp.Nominal", "abc");
            Assert.Equal("\"abc\" is no number.", editing.Editor.Leave(main));
            Editing.Type(main.Control, "OvenTemp.Nominal", "80");
            Assert.Null(editing.Editor.Leave(main));
        }

        // Multiple headspace extraction excludes the parameter increments, and the two increments
        // exclude each other; each error sits on the values that break the rule and goes once they are mended.
        [Fact]
        public void AdvancedPage_FlagsIncrementsThatExtractionModeOrTheOtherIncrementExcludes()
        {
            var editing = Open();
            IPage advanced = editing.Page("Headspace Options");
            Assert.Equal(HelpTopicId.Method_editor_window_IHModules_advanced_options, ((IPageHelpSupport)advanced).TopicId);
            editing.Editor.Enter(advanced);

            Editing.Type(advanced.Control, "MHEConcMode", "1");
            Assert.Null(editing.ErrorOf("MHEConcMode"));
            Editing.Type(advanced.Control, "ParIncOvenTempStep", "5");
            string mheError = editing.ErrorOf("MHEConcMode");
            Assert.NotNull(mheError);
            Assert.NotNull(editing.ErrorOf("ParIncOvenTempStep"));
            Assert.NotEqual(mheError, editing.ErrorOf("ParIncOvenTempStep"));
            Assert.NotNull(editing.Editor.Leave(advanced));

            Editing.Type(advanced.Control, "ParIncVialEquilibrationStep", "2");
            string exclusive = editing.ErrorOf("ParIncOvenTempStep");
            Assert.Equal(exclusive, editing.ErrorOf("ParIncVialEquilibrationStep"));
            Assert.NotEqual(mheError, exclusive);

            Editing.Type(advanced.Control, "MHEConcMode", "0");
            Editing.Type(advanced.Control, "ParIncVialEquilibrationStep", "0");
            Assert.Null(editing.ErrorOf("MHEConcMode"));
            Assert.Null(editing.ErrorOf("ParIncOvenTempStep"));
            Assert.Null(editing.Editor.Leave(advanced));
        }
    }
}
