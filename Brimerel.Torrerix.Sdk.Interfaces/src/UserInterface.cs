using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.UserInterface
{
    /// <summary>SDK interface IElectronicReportDialog.</summary>
    public interface IElectronicReportDialog
    {
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        global::System.Windows.Forms.DialogResult ShowDialog();
        /// <summary>Gets/sets the title of the dialog.</summary>
        string Title { get; set; }
        /// <summary>Gets the electronic report item created by the dialog.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport ElectronicReport { get; }
    }

    /// <summary>SDK interface IExportDialog.</summary>
    public interface IExportDialog : global::System.IDisposable
    {
        /// <summary>Gets the serialized export settings.</summary>
        string ExportSettings { get; }
        /// <summary>Shows the dialog box.</summary>
        void Show(global::System.Windows.Forms.IWin32Window window);
        /// <summary>Shows the dialog box.</summary>
        void Show();
        /// <summary>Shows the dialog box modally.</summary>
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        /// <summary>Shows the dialog box modally.</summary>
        global::System.Windows.Forms.DialogResult ShowDialog();
        /// <summary>Gets or sets the title of the dialog box.</summary>
        string Title { get; set; }
    }

    /// <summary>SDK interface IInstrumentCommandDialog.</summary>
    public interface IInstrumentCommandDialog
    {
        /// <summary>Gets or sets the displayed String in the title bar of the dialog.</summary>
        string Title { get; set; }
        /// <summary>Shows the dialog with a specified owner.</summary>
        void Show(global::System.Windows.Forms.IWin32Window window);
        /// <summary>Shows the dialog.</summary>
        void Show();
        /// <summary>Shows the dialog as a modal dialog with a specified owner.</summary>
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        /// <summary>Shows the dialog.</summary>
        global::System.Windows.Forms.DialogResult ShowDialog();
        global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument Instrument { get; set; }
        void Dispose();
    }

    /// <summary>SDK interface IInstrumentMethodWizardDialog.</summary>
    public interface IInstrumentMethodWizardDialog
    {
        /// <summary>Shows the dialog box which lets the user to go throught the create instrument method wizard steps.</summary>
        global::System.Windows.Forms.DialogResult ShowDialog();
        /// <summary>Shows the dialog box with a specified owner which lets the user to go throught the create instrument method...</summary>
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod InstrumentMethod { get; }
    }

    /// <summary>SDK interface IInstrumentSelectorDialog.</summary>
    public interface IInstrumentSelectorDialog
    {
        string Title { get; set; }
        void Show(global::System.Windows.Forms.IWin32Window window);
        void Show();
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        global::System.Windows.Forms.DialogResult ShowDialog();
        global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument SelectedInstrument { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument> SelectedInstruments { get; }
        bool MultiSelect { get; set; }
        void Dispose();
    }

    /// <summary>SDK interface IObjectPickerDialog.</summary>
    public interface IObjectPickerDialog
    {
        string Title { get; set; }
        void Show(global::System.Windows.Forms.IWin32Window window);
        void Show();
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        global::System.Windows.Forms.DialogResult ShowDialog();
        global::System.Uri InitialUrl { get; set; }
        void AddFilter(global::System.Type itemType);
        string SelectedChannel { get; }
        global::System.Uri SelectedParentUrl { get; }
        global::System.Collections.Generic.IEnumerable<global::System.Uri> SelectedUrls { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.ObjectPickerView DefaultView { get; set; }
        bool HideLockedObjects { get; set; }
        bool HideReadOnlyDataVaults { get; set; }
        bool MultiSelect { get; set; }
        bool OverwritePrompt { get; set; }
        string PickButtonText { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.ObjectPickerMode PickerMode { get; set; }
        void Dispose();
    }

    /// <summary>SDK interface IPrintDialog.</summary>
    public interface IPrintDialog
    {
        string PrintSettings { get; }
        void Show(global::System.Windows.Forms.IWin32Window window);
        void Show();
        global::System.Windows.Forms.DialogResult ShowDialog(global::System.Windows.Forms.IWin32Window window);
        global::System.Windows.Forms.DialogResult ShowDialog();
        string Title { get; set; }
        void Dispose();
    }

    /// <summary>SDK interface IUserInterfaceFactory.</summary>
    public interface IUserInterfaceFactory
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IObjectPickerDialog CreateObjectPickerDialog();
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IPrintDialog CreatePrintDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IPrintDialog CreatePrintDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, bool printOnClose);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IExportDialog CreateExportDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IExportDialog CreateExportDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, bool exportOnClose);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IElectronicReportDialog CreateElectronicReportDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IInstrumentMethodWizardDialog CreateInstrumentMethodWizardDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument);
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IInstrumentSelectorDialog CreateInstrumentSelectorDialog();
        global::Brimerel.Torrerix.Sdk.Interfaces.UserInterface.IInstrumentCommandDialog CreateInstrumentCommandDialog(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument);
    }

    /// <summary>SDK enumeration ObjectPickerMode.</summary>
    public enum ObjectPickerMode
    {
        BrowseMode,
        Exploratory,
        RestrictedBrowseMode,
        SimpleSelection
    }

    /// <summary>SDK enumeration ObjectPickerView.</summary>
    public enum ObjectPickerView
    {
        Details,
        List,
        Tree
    }
}
