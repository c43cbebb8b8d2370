namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;

    public partial class ControlledPropertyControl
    {
        private IEditorComponent m_EditorComponent;

        /// <summary>The control's own component (below the page's) for its property, once the editor has bound it; null before.</summary>
        public IEditorComponent EditorComponent
        {
            get
            {
                if (m_EditorComponent == null && Controller != null)
                    m_EditorComponent = Controller.EditorComponent.CreateComponent(Property);
                return m_EditorComponent;
            }
        }

        public CheckState CheckState
        {
            get { return PropertyCheckBox.CheckState; }
        }

        /// <summary>Calls <paramref name="handler"/> whenever the check box changes (sender: the check box).</summary>
        public void AttachToCheckChanged(EventHandler handler)
        {
            PropertyCheckBox.CheckStateChanged += handler;
        }
    }
}
