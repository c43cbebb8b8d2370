using System.Linq;
using Mivotor.DDK.V2.CD3000.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;

namespace MethodEditorIc.Tests
{
    // Part 084: the conductivity detector's options page, made by the plug-in class the part lacked.
    public class CD3000EditorTests
    {
        // Finishing the wizard (the configuration mode) writes the autozero into the run and the cell heater's
        // mode before its temperature in the instrument setup; the typed temperature lands in the method.
        [Fact]
        public void WizardFinish_WritesAutozero_AndTheCellHeaterMode()
        {
            var editing = new Editing(new PlugIn(), "CD-3000", "CD-3000.xml");
            IPage page = editing.Page("CD Options");
            editing.Editor.Enter(page);
            editing.Type(page, "CellHeater.TemperatureSet", "40");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Null(editing.Editor.FinishWizard());

            ITimeStep run = editing.Editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Method);
            Assert.Contains(run.SymbolSteps, step => step.Symbol == editing.Device.Child("Autozero"));
            Assert.Contains(run.SymbolSteps, step => step.Symbol == editing.Device.Child("CD_1.AcqOn"));
            ITimeStep setup = editing.Editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
            var steps = setup.SymbolSteps.Select(step => step.Symbol.Path).ToList();
            Assert.True(steps.IndexOf("CD.CellHeater.Mode") >= 0 && steps.IndexOf("CD.CellHeater.Mode") < steps.IndexOf("CD.CellHeater.TemperatureSet"));
            Assert.EndsWith("min  CD.CellHeater.TemperatureSet = 40", editing.Lines("CellHeater.TemperatureSet").Single());
        }
    }
}
