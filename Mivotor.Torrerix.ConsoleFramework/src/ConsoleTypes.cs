using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.InstrumentControls;

namespace Mivotor.Torrerix.ConsoleFramework
{
    /// <summary>
    /// The categories of the console's navigation bar.
    /// </summary>
    public enum ConsoleCategory
    {
        None,
        Data,
        Instruments,
        Eworkflow,
        Dashboard,
        DataConsole = Data,
        InstrumentConsole = Instruments,
        Instrument = Instruments,
        EworkflowsConsole = Eworkflow,
        SequenceExplorer = Data,
    }

    /// <summary>
    /// The jobs a console object may offer; the console hands them on to the object that supports them.
    /// </summary>
    public enum ConsoleFeatures
    {
        None,
        Undo, Redo, Cut, Copy, Paste, Delete, Rename, Refresh, RefreshView, RefreshData, RefreshVault, SaveAs,
        Import, Export, ImportExternalData, OpenFile, SelectItem, Studio, NewFolder, NewQueryDefinition, QueryEditor, QueryEditor2007,
        SequenceWizard, ProcessingMethodWizard, InstrumentMethodWizard, ReportDefinitionWizard, ElectronicReportWizard,
        SpectralLibraryNew, ViewSettingControlNew, NewEworkflow, DataBrowserBrowse, DataBrowserSubset,
        // the New menu asks for these; the console runs the wizards under the names above
        SequenceTemplateNew = SequenceWizard, ProcessingMethodNew = ProcessingMethodWizard, InstrumentMethodNew = InstrumentMethodWizard,
        ReportDefinitionNew = ReportDefinitionWizard, ElectronicReportNew = ElectronicReportWizard,
    }

    /// <summary>
    /// The objects (navigators and views) a console holds.
    /// </summary>
    public enum ConsoleObjectId
    {
        None,
        MainData, MainDataView, MainInjectionQueryDataView, InjectionQueryResultDataBrowser,
        InstrumentNavigator, InstrumentTree, InstrumentViewAndSetup,
        EworkflowNavigator, EworkflowView, EworkflowsDataBrowser,
        DashboardNavigator, DashboardView,
        /// <summary>The data tree: new folders, rename, delete, undo and import of the Data category.</summary>
        DataBrowser = MainData,
        /// <summary>The data view: the items of the selected folder, sequence or vault.</summary>
        DataBrowserSubset = MainDataView,
        /// <summary>The eWorkflow view, which creates and edits eWorkflows.</summary>
        EworkflowEditor = EworkflowView,
    }

    /// <summary>
    /// What the console may ask a console object about its state.
    /// </summary>
    public enum ConsoleObjectStatus
    {
        None, SelectedUrl, ExpandedSelectedUrl, SelectedTab, SelectedDataSource, FocusedBrowserUserControl,
        NavigationReactsOnCurrentState,
    }

    /// <summary>
    /// A navigator or view that the console shows in one of its panes.
    /// </summary>
    public interface IConsoleObject
    {
        ConsoleObjectId ObjectId { get; }

        Control Control { get; }

        bool IsFeatureSupported(ConsoleFeatures feature);

        void InvokeFeature(ConsoleFeatures feature, params object[] arguments);

        object QueryStatus(ConsoleObjectStatus status, params object[] arguments);

        bool CanClose(CloseReason reason);
    }

    /// <summary>
    /// The console as its objects, the shell window and the wizards see it.
    /// </summary>
    public interface IConsoleEnvironment : System.ComponentModel.INotifyPropertyChanged
    {
        ConsoleCategory SelectedCategory { get; set; }
        IDataItem SelectedDataItem { get; set; }
        InstrumentListItem SelectedInstrumentListItem { get; set; }
        IConsoleObject SelectedObject { get; set; }
        IProcedure SelectedEworkflow { get; set; }
        Uri SelectedEworkflowNavigationUri { get; set; }
        FilterBar InstrumentFilterBar { get; set; }
        string StatusText { get; set; }
        bool NavigationPaneWasCollapsed { get; set; }
        bool NavigationPaneNowCollapsed { get; set; }
        bool IsApplicationExiting { get; }
        bool IsConsoleLoading { get; }
        bool IsConsoleClosing { get; set; }
        IEnumerable<Uri> NavigationHistory { get; }
        IMultiMessageBarController MessageBarController { get; }

        event EventHandler SelectedDataItemChanged;
        event EventHandler SelectedInstrumentListItemChanged;
        event EventHandler SelectedEworkflowChanged;

        IConsoleObject GetConsoleObject(ConsoleObjectId objectId);
        void NavigateToItem(Uri url);
        void InvokeFeature(ConsoleFeatures feature, params object[] arguments);
        void CheckVaultStatus(IDataSource dataVault);
    }

    /// <summary>
    /// Gives the console environment of a window or of the running program.
    /// </summary>
    public interface IConsoleEnvironmentProvider
    {
        IConsoleEnvironment ConsoleEnvironment { get; }
    }
}
