using System.Windows.Forms;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.InstrumentMethodEditor;
using Mivotor.Torrerix.Instruments.Client;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using IInstrument = Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument;
using IInstrumentMethod = Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod;
using IInstrumentClient = Mivotor.Torrerix.Instruments.Client.IInstrument;

namespace Brimerel.Torrerix.Sdk.UserInterface
{
    /// <summary>
    /// Implementation of <see cref="IInstrumentMethodWizardDialog"/> for
    /// creating a new instrument method using an instrument method template.
    /// </summary>
    class InstrumentMethodWizardDialog : IInstrumentMethodWizardDialog
    {
        #region Fields

        /// <summary>
        /// This may be null, in which case the wizard is started with no instrument client.
        /// </summary>
        IInstrument m_Instrument;
        InstrumentMethodWizardForm m_WizardForm;

        #endregion

        /// <summary>
        /// Creates a new instance of the InstrumentMethodWizardDialog class.
        /// </summary>
        /// <param name="instrument">The instrument with which the new instrument method should be associated.</param>
        public InstrumentMethodWizardDialog(IInstrument instrument)
        {
            m_Instrument = instrument;
            // The nested initializers set properties on the WizardControl and Options objects the
            // form already holds instead of replacing those objects.
            m_WizardForm = new InstrumentMethodWizardForm
            {
                WizardControl = { Options = { FinishOptions = InstrumentMethodWizardFinishOptions.None } }
            };
        }

        #region IInstrumentMethodWizardDialog

        /// <summary>
        /// Gets the <see cref="IInstrumentMethod"/> created using the wizard.
        /// </summary>
        public IInstrumentMethod InstrumentMethod
        {
            get
            {
                var wrapper = m_WizardForm.WizardControl.DataItem.GetSdkWrapper();
                // This is null when the wrapper does not implement IInstrumentMethod.
                return wrapper as IInstrumentMethod;
            }
        }

        /// <summary>
        /// Shows the dialog box which lets the user to go throught the create instrument method wizard steps.
        /// </summary>
        /// <returns>A valid <see cref="System.Windows.Forms.DialogResult"/> value.</returns>
        public DialogResult ShowDialog()
        {
            // A null owner shows the wizard without an owner window.
            return m_WizardForm.ShowWizard(null, InstrumentAdaptee);
        }

        /// <summary>
        /// Shows the dialog box with a specified owner which lets the user to go throught the create instrument method wizard steps.
        /// </summary>
        /// <param name="window"><see cref="System.Windows.Forms.IWin32Window"/> implemented by the owner of this dialog.</param>
        /// <returns>A valid <see cref="System.Windows.Forms.DialogResult"/> value.</returns>
        public DialogResult ShowDialog(IWin32Window window)
        {
            return m_WizardForm.ShowWizard(window, InstrumentAdaptee);
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Gets the <see cref="IInstrument"/> associated with this dialog.
        /// </summary>
        private IInstrumentClient InstrumentAdaptee
        {
            get
            {
                // A non-null instrument must implement IAdapterItem<IInstrumentClient>. Otherwise
                // the cast yields null and reading Adaptee throws NullReferenceException.
                return m_Instrument == null ?
                    null :(m_Instrument as IAdapterItem<IInstrumentClient>).Adaptee;
            }
        }
        #endregion
    }
}
