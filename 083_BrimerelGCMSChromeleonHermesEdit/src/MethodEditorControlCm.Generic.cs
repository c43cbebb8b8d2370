/*
 * Builds the concrete editor control of type T, gives it the inlet or detector location and passes
 * it to the base class to embed and watch. The one-argument constructor uses Location.None for
 * editors not tied to a location.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls.Method;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    internal class MethodEditorControlCm<T> : MethodEditorControlCm where T : MethodEditorControl, new()
    {
        public MethodEditorControlCm(IEditorPlugIn editor) : this(Brimerel.GCMS.GC.Location.None, editor)
        {
        }
        public MethodEditorControlCm(Location location, IEditorPlugIn editor) : base(editor)
        {
            T methodEditor = new T();

            methodEditor.InletDetectorLocation = location;
            this.SetMethodEditorControl(methodEditor);
        }
    }
}
