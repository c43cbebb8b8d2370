using System;
using System.Windows.Forms;
using Mivotor.Torrerix.UserInterface.InstrumentControls;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.UserInterface
{
    /// <summary>
    /// Implementation of <see cref="IDialog"/> and IInstrumentCommandDialogfor executing instrument commands.
    /// </summary>
    class InstrumentCommandDialog : IInstrumentCommandDialog
    {
        #region Fields

        bool m_Disposed;
        /// <summary>
        /// The controller is added to this form's Controls, so the form's lifetime covers it.
        /// </summary>
        readonly Form m_Form = new Form();
        readonly InstrumentController m_InstrumentController = new InstrumentController();

        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="InstrumentCommandDialog"/> class.
        /// </summary>
        public InstrumentCommandDialog()
        {
            // Fill keeps the controller sized to the form's client area as the form is resized.
            m_InstrumentController.Dock = DockStyle.Fill;
            m_Form.Controls.Add(m_InstrumentController);
            // No icon and no taskbar entry, so the form appears only as a window of its owner.
            m_Form.ShowIcon = false;
            m_Form.ShowInTaskbar = false;
        }

        #region IDialog

        /// <summary>
        /// Gets or sets the displayed <see cref="T:System.String"/> in the title bar of the dialog.
        /// </summary>
        public string Title
        {
            get
            {
                return m_Form.Text;
            }
            set
            {
                m_Form.Text = value;
            }
        }

        /// <summary>
        /// Shows the dialog with a specified owner.
        /// </summary>
        /// <param name="window"><see cref="T:System.Windows.Forms.IWin32Window"/> implemented by the owner of this dialog.</param>
        /// <exception cref="ObjectDisposedException">Thrown if this object has been disposed.</exception>
        public void Show(IWin32Window window)
        {
            UserInterfaceExtensions.PerformAction(() => m_Form.Show(window));
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if this object has been disposed.</exception>
        public void Show()
        {
            UserInterfaceExtensions.PerformAction(() => m_Form.Show());
        }

        /// <summary>
        /// Shows the dialog as a modal dialog with a specified owner.
        /// </summary>
        /// <param name="window"><see cref="T:System.Windows.Forms.IWin32Window"/> implemented by the owner of this dialog.</param>
        /// <returns>A <see cref="DialogResult"/> value.</returns>
        /// <exception cref="ObjectDisposedException">Thrown if this object has been disposed.</exception>
        public DialogResult ShowDialog(IWin32Window window)
        {
            // Cancel is returned unless the lambda runs to completion and assigns the form's
            // result.
            DialogResult result = DialogResult.Cancel;
            UserInterfaceExtensions.PerformAction(() => result = m_Form.ShowDialog(window));
            return result;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns>A <see cref="DialogResult"/> value.</returns>
        /// <exception cref="ObjectDisposedException">Thrown if this object has been disposed.</exception>
        public DialogResult ShowDialog()
        {
            DialogResult result = DialogResult.Cancel;
            UserInterfaceExtensions.PerformAction(() => result = m_Form.ShowDialog());
            return result;
        }

        #endregion

        #region IInstrumentCommandDialog

        /// <summary>
        /// The getter resolves the instrument from the controller's URI on each read instead of
        /// keeping the assigned object. It yields null when the instrument access is not an
        /// IInstrumentAccessHelper or when no URI has been set.
        /// </summary>
        public IInstrument Instrument
        {
            get
            {
                var accessHelper = CmSdk.GetInstrumentAccess() as IInstrumentAccessHelper;
                if (accessHelper != null && m_InstrumentController.InstrumentUri != null)
                {
                    return accessHelper.GetOrCreateInstrument(m_InstrumentController.InstrumentUri);
                }
                return null;
            }
            set
            {
                // Null is ignored, so the previous title and URI stay in place.
                if (value != null)
                {
                    // The title follows the instrument's unique name on every non-null assignment.
                    Title = value.UniqueName;
                    m_InstrumentController.InstrumentUri = value.ApplicationUri;
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// The m_Disposed flag makes repeated calls do nothing after the first. With disposing
        /// false, no managed objects are touched and the object is only marked as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // The form goes first, and the controller is one of its child controls.
                    m_Form?.Dispose();
                    m_InstrumentController?.Dispose();
                }
                m_Disposed = true;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
