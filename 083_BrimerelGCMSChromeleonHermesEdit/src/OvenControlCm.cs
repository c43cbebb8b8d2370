/*
 * Wraps the oven editor and, on the host side, registers the plugin's symbol as a ready-for-inject
 * device and stretches the run stage to cover the method's run. Registration happens at Initialize
 * and again after every successful commit. The run-stage update relies on Initialize having set
 * EditMethod and Page.
 */
using System;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls.Method;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    internal class OvenControlCm : MethodEditorControlCm<OvenControl>
    {
        public OvenControlCm(IEditorPlugIn editor) : base(editor)
        {
        }

        public override bool CommitMethod(HermesMethod method)
        {
			if (base.CommitMethod(method))
            {
                this.AddWaitReadyStep();
                this.UpdateMethodRunTimeSteps(method);
                return true;
            }
            return false;
        }

        private void AddWaitReadyStep()
        {
            IReadyForInjectDeviceCollection devices = this.Page.Component.SystemComponent.InjectorSubsystem.ReadyForInjectDevices;

            // Adds the symbol only when no listed device has the same symbol, so repeated calls
            // never duplicate it.
            if (!System.Linq.Enumerable.Any<IReadyForInjectDevice>(devices, elem => elem.Symbol == this.EditorPlugIn.Symbol))
            {
                devices.Add(this.EditorPlugIn.Symbol);
            }
        }

        private void UpdateMethodRunTimeSteps(HermesMethod method)
        {
            // Takes the longer of oven run time and data acquisition time, e.g. an oven run of 20
            // minutes and acquisition of 25 minutes gives 25.
            TimeSpan runTime =
                method.Oven.RunTime > method.DataAcqTime ?
                method.Oven.RunTime :
                method.DataAcqTime;

            MethodTime runMethodTime = MethodTime.FromMinutes(runTime.TotalMinutes);
            IStage runStage = this.EditMethod.Stages.GetStage(SeparationMethodStage.Run, true);

            // Only lengthens the run stage: a stage already at 30 minutes stays at 30 when the
            // method needs 25, and a null stage is skipped.
            if (null != runStage && runMethodTime > runStage.Time)
            {
                runStage.Time = runMethodTime;
            }
        }

        public override void Initialize(IPage page, IEditMethod editMethod)
        {
            base.Initialize(page, editMethod);
            this.AddWaitReadyStep();
        }
    }
}
