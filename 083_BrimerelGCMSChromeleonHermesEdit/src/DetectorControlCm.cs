/*
 * Wraps a detector editor control for a host method-editor page and, after each successful commit,
 * copies the detector's acquire-data setting into a host channel editor. Initialize must run
 * before CommitMethod, because it creates the channel editor that the commit step writes to and
 * sets the EditMethod that the step reads.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls.Method;
using Brimerel.GCMS.Hermes.Controls.Method.Detector;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    internal class DetectorControlCm<T> : MethodEditorControlCm<T> where T : MethodEditorControl, new()
    {
        public DetectorControlCm(Location location, IEditorPlugIn editor) : base(location, editor)
        {
        }

        protected IChannelEditor ChannelEditor { get; private set; }
        
        public override bool CommitMethod(HermesMethod method)
        {
            if (base.CommitMethod(method))
            {
                this.UpdateChannelAcquisitionSteps(method);
                return true;
            }
            return false;
        }

        private void UpdateChannelAcquisitionSteps(HermesMethod method)
        {
            // Indexes the method's detector array by the location cast to int, so the location
            // given to the constructor must map to a valid detector slot; the channel is active
            // exactly when that detector acquires data.
            ChannelEditor.Activated = method.Detector[(int)this.MethodEditor.InletDetectorLocation].AcquireData;

            // Only in default edit mode does an active channel get reset: acquisition-on goes to
            // its default and acquisition-off to the method's acquisition time in minutes, e.g.
            // 12.5 minutes gives 12.5.
            if (ChannelEditor.Activated && EditMethod.Mode == EditMode.Default)
            {
                ChannelEditor.AcquisitionOnEditor.SetDefault();
                ChannelEditor.AcquisitionOffEditor.AcquisitionTimeValue.Value = method.DataAcqTime.TotalMinutes;
            }
        }

        public override void Initialize(IPage page, IEditMethod editMethod)
        {
            base.Initialize(page, editMethod);
            IChannelDescription description = page.Component.SystemComponent.DataAcquisition.CreateChannelDescription(page.Component.Symbol);

            // The channel starts inactive; commits set its activation from the method.
            description.InitiallyActivated = false;
            ChannelEditor = description.CreateChannelEditor(page.Component);
        }
    }
}
