namespace Mivotor.Torrerix.Shell.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Chromeleon.Shell.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AddRemoveButtons {
            get {
                return ResourceManager.GetString("AddRemoveButtons", resourceCulture);
            }
        }
        
        internal static string AllRightsReserved {
            get {
                return ResourceManager.GetString("AllRightsReserved", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Back_16x16 {
            get {
                object obj = ResourceManager.GetObject("Back_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ChromatographyDataSystem {
            get {
                return ResourceManager.GetString("ChromatographyDataSystem", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Torrerix7Logo {
            get {
                object obj = ResourceManager.GetObject("Torrerix7Logo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon ChromLach {
            get {
                object obj = ResourceManager.GetObject("ChromLach", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string CloseLockedClientMessage {
            get {
                return ResourceManager.GetString("CloseLockedClientMessage", resourceCulture);
            }
        }
        
        internal static string ConsoleWindowTitle {
            get {
                return ResourceManager.GetString("ConsoleWindowTitle", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Copy_16x16 {
            get {
                object obj = ResourceManager.GetObject("Copy_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CreateElectronicReportToolTip {
            get {
                return ResourceManager.GetString("CreateElectronicReportToolTip", resourceCulture);
            }
        }
        
        internal static string DashboardCategoryText {
            get {
                return ResourceManager.GetString("DashboardCategoryText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon Data {
            get {
                object obj = ResourceManager.GetObject("Data", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string DatabaseOnHost {
            get {
                return ResourceManager.GetString("DatabaseOnHost", resourceCulture);
            }
        }
        
        internal static string DatabaseSizeLimitCheckFailed {
            get {
                return ResourceManager.GetString("DatabaseSizeLimitCheckFailed", resourceCulture);
            }
        }
        
        internal static string DatabaseSizeLimitReached {
            get {
                return ResourceManager.GetString("DatabaseSizeLimitReached", resourceCulture);
            }
        }
        
        internal static string DatabaseSizeLimitReachedAuditTrail {
            get {
                return ResourceManager.GetString("DatabaseSizeLimitReachedAuditTrail", resourceCulture);
            }
        }
        
        internal static string DataCategoryText {
            get {
                return ResourceManager.GetString("DataCategoryText", resourceCulture);
            }
        }
        
        internal static string DataClientMissingText {
            get {
                return ResourceManager.GetString("DataClientMissingText", resourceCulture);
            }
        }
        
        internal static string DataMissingReceivedUrl {
            get {
                return ResourceManager.GetString("DataMissingReceivedUrl", resourceCulture);
            }
        }
        
        internal static string DataVaultConnecting {
            get {
                return ResourceManager.GetString("DataVaultConnecting", resourceCulture);
            }
        }
        
        internal static string DataVaultNotAvailable {
            get {
                return ResourceManager.GetString("DataVaultNotAvailable", resourceCulture);
            }
        }
        
        internal static string DataVaultPlannedToBeDown {
            get {
                return ResourceManager.GetString("DataVaultPlannedToBeDown", resourceCulture);
            }
        }
        
        internal static string DataVaultSelected {
            get {
                return ResourceManager.GetString("DataVaultSelected", resourceCulture);
            }
        }
        
        internal static string DataVaultUrlNotAccessible {
            get {
                return ResourceManager.GetString("DataVaultUrlNotAccessible", resourceCulture);
            }
        }
        
        internal static string DayPluralText {
            get {
                return ResourceManager.GetString("DayPluralText", resourceCulture);
            }
        }
        
        internal static string DayText {
            get {
                return ResourceManager.GetString("DayText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap ElectronicReport_16x16 {
            get {
                object obj = ResourceManager.GetObject("ElectronicReport_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Err_CannotCreateEReportWithPendingChanges {
            get {
                return ResourceManager.GetString("Err_CannotCreateEReportWithPendingChanges", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Error_32x32 {
            get {
                object obj = ResourceManager.GetObject("Error_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string eWorkflowCategoryText {
            get {
                return ResourceManager.GetString("eWorkflowCategoryText", resourceCulture);
            }
        }
        
        internal static string EworkflowEditorText {
            get {
                return ResourceManager.GetString("EworkflowEditorText", resourceCulture);
            }
        }
        
        internal static string eWorkflowSelected {
            get {
                return ResourceManager.GetString("eWorkflowSelected", resourceCulture);
            }
        }
        
        internal static string EworkflowsText {
            get {
                return ResourceManager.GetString("EworkflowsText", resourceCulture);
            }
        }
        
        internal static string ExitUnhandledExceptionText {
            get {
                return ResourceManager.GetString("ExitUnhandledExceptionText", resourceCulture);
            }
        }
        
        internal static string ExpandButtonToolTip {
            get {
                return ResourceManager.GetString("ExpandButtonToolTip", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Folder_16x16 {
            get {
                object obj = ResourceManager.GetObject("Folder_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FolderSelected {
            get {
                return ResourceManager.GetString("FolderSelected", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Forward_16x16 {
            get {
                object obj = ResourceManager.GetObject("Forward_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GroupBarCollapsedText {
            get {
                return ResourceManager.GetString("GroupBarCollapsedText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Help_16x16 {
            get {
                object obj = ResourceManager.GetObject("Help_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string HourPluralText {
            get {
                return ResourceManager.GetString("HourPluralText", resourceCulture);
            }
        }
        
        internal static string HourText {
            get {
                return ResourceManager.GetString("HourText", resourceCulture);
            }
        }
        
        internal static string ImportDialogFilterFormat {
            get {
                return ResourceManager.GetString("ImportDialogFilterFormat", resourceCulture);
            }
        }
        
        internal static string InactiveCloseDescription {
            get {
                return ResourceManager.GetString("InactiveCloseDescription", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap info_48x48 {
            get {
                object obj = ResourceManager.GetObject("info_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InstrumentCategoryText {
            get {
                return ResourceManager.GetString("InstrumentCategoryText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap InstrumentMethod_16x16 {
            get {
                object obj = ResourceManager.GetObject("InstrumentMethod_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InstrumentMethodsText {
            get {
                return ResourceManager.GetString("InstrumentMethodsText", resourceCulture);
            }
        }
        
        internal static string InstrumentMethodWizardText {
            get {
                return ResourceManager.GetString("InstrumentMethodWizardText", resourceCulture);
            }
        }
        
        internal static string InstrumentMissingReceivedUrl {
            get {
                return ResourceManager.GetString("InstrumentMissingReceivedUrl", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap InstrumentOnline_16x16 {
            get {
                object obj = ResourceManager.GetObject("InstrumentOnline_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InstrumentOperationMissingText {
            get {
                return ResourceManager.GetString("InstrumentOperationMissingText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon Instruments {
            get {
                object obj = ResourceManager.GetObject("Instruments", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string InstrumentSelected {
            get {
                return ResourceManager.GetString("InstrumentSelected", resourceCulture);
            }
        }
        
        internal static string InvalidReceivedUrl {
            get {
                return ResourceManager.GetString("InvalidReceivedUrl", resourceCulture);
            }
        }
        
        internal static string LicenseExpirationWarningText {
            get {
                return ResourceManager.GetString("LicenseExpirationWarningText", resourceCulture);
            }
        }
        
        internal static string LicensesNotGrantedText {
            get {
                return ResourceManager.GetString("LicensesNotGrantedText", resourceCulture);
            }
        }
        
        internal static string LicenseState {
            get {
                return ResourceManager.GetString("LicenseState", resourceCulture);
            }
        }
        
        internal static string LicenseSubscriptionExpiredWarningText {
            get {
                return ResourceManager.GetString("LicenseSubscriptionExpiredWarningText", resourceCulture);
            }
        }
        
        internal static string LoadDashboardNavigationText {
            get {
                return ResourceManager.GetString("LoadDashboardNavigationText", resourceCulture);
            }
        }
        
        internal static string LoadDashboardViewText {
            get {
                return ResourceManager.GetString("LoadDashboardViewText", resourceCulture);
            }
        }
        
        internal static string LoadDataNavigationText {
            get {
                return ResourceManager.GetString("LoadDataNavigationText", resourceCulture);
            }
        }
        
        internal static string LoadDataViewText {
            get {
                return ResourceManager.GetString("LoadDataViewText", resourceCulture);
            }
        }
        
        internal static string LoadEworkflowNavigationText {
            get {
                return ResourceManager.GetString("LoadEworkflowNavigationText", resourceCulture);
            }
        }
        
        internal static string LoadEworkflowViewText {
            get {
                return ResourceManager.GetString("LoadEworkflowViewText", resourceCulture);
            }
        }
        
        internal static string LoadInstrumentNavigationText {
            get {
                return ResourceManager.GetString("LoadInstrumentNavigationText", resourceCulture);
            }
        }
        
        internal static string LoadInstrumentViewText {
            get {
                return ResourceManager.GetString("LoadInstrumentViewText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Lock_48x48 {
            get {
                object obj = ResourceManager.GetObject("Lock_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LockedAccountErrorText {
            get {
                return ResourceManager.GetString("LockedAccountErrorText", resourceCulture);
            }
        }
        
        internal static string LockRestartText {
            get {
                return ResourceManager.GetString("LockRestartText", resourceCulture);
            }
        }
        
        internal static string MinimizeButtonToolTip {
            get {
                return ResourceManager.GetString("MinimizeButtonToolTip", resourceCulture);
            }
        }
        
        internal static string MinutePluralText {
            get {
                return ResourceManager.GetString("MinutePluralText", resourceCulture);
            }
        }
        
        internal static string MinuteText {
            get {
                return ResourceManager.GetString("MinuteText", resourceCulture);
            }
        }
        
        internal static string MWLogInErrorDialogMessage {
            get {
                return ResourceManager.GetString("MWLogInErrorDialogMessage", resourceCulture);
            }
        }
        
        internal static string MWLogInErrorDialogTitle {
            get {
                return ResourceManager.GetString("MWLogInErrorDialogTitle", resourceCulture);
            }
        }
        
        internal static string NavigationOptions {
            get {
                return ResourceManager.GetString("NavigationOptions", resourceCulture);
            }
        }
        
        internal static string NavigationPaneTooltip {
            get {
                return ResourceManager.GetString("NavigationPaneTooltip", resourceCulture);
            }
        }
        
        internal static string NoBreakLockErrorText {
            get {
                return ResourceManager.GetString("NoBreakLockErrorText", resourceCulture);
            }
        }
        
        internal static string NoInstrumentOperationLicenseWarning {
            get {
                return ResourceManager.GetString("NoInstrumentOperationLicenseWarning", resourceCulture);
            }
        }
        
        internal static string NoValidLicenseFound {
            get {
                return ResourceManager.GetString("NoValidLicenseFound", resourceCulture);
            }
        }
        
        internal static string OnRestoreFileTypeNotValid {
            get {
                return ResourceManager.GetString("OnRestoreFileTypeNotValid", resourceCulture);
            }
        }
        
        internal static string OnRestoreFileTypeNotValidTitle {
            get {
                return ResourceManager.GetString("OnRestoreFileTypeNotValidTitle", resourceCulture);
            }
        }
        
        internal static string PendingActivationWarningText {
            get {
                return ResourceManager.GetString("PendingActivationWarningText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Presentation_16x16 {
            get {
                object obj = ResourceManager.GetObject("Presentation_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Procedure_16x16 {
            get {
                object obj = ResourceManager.GetObject("Procedure_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon Procedures {
            get {
                object obj = ResourceManager.GetObject("Procedures", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ProcessingMethod_16x16 {
            get {
                object obj = ResourceManager.GetObject("ProcessingMethod_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ProductVersion {
            get {
                return ResourceManager.GetString("ProductVersion", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Query_16x16 {
            get {
                object obj = ResourceManager.GetObject("Query_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string QuerySelected {
            get {
                return ResourceManager.GetString("QuerySelected", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap ReportDefinition_16x16 {
            get {
                object obj = ResourceManager.GetObject("ReportDefinition_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RequestedLicensesMissingText {
            get {
                return ResourceManager.GetString("RequestedLicensesMissingText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Sequence_16x16 {
            get {
                object obj = ResourceManager.GetObject("Sequence_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SequenceSelected {
            get {
                return ResourceManager.GetString("SequenceSelected", resourceCulture);
            }
        }
        
        internal static string SequencesText {
            get {
                return ResourceManager.GetString("SequencesText", resourceCulture);
            }
        }
        
        internal static string SequenceWizardText {
            get {
                return ResourceManager.GetString("SequenceWizardText", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap SpectralLibrary_16x16 {
            get {
                object obj = ResourceManager.GetObject("SpectralLibrary_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Splash {
            get {
                object obj = ResourceManager.GetObject("Splash", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string StartAnotherTorrerix {
            get {
                return ResourceManager.GetString("StartAnotherTorrerix", resourceCulture);
            }
        }
        
        internal static string UnlockInfoText {
            get {
                return ResourceManager.GetString("UnlockInfoText", resourceCulture);
            }
        }
        
        internal static string UnrecoverableErrorText {
            get {
                return ResourceManager.GetString("UnrecoverableErrorText", resourceCulture);
            }
        }
        
        internal static string UponConfirmation {
            get {
                return ResourceManager.GetString("UponConfirmation", resourceCulture);
            }
        }
        
        internal static string UserManagementNotAvailableError {
            get {
                return ResourceManager.GetString("UserManagementNotAvailableError", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Warning_32x32 {
            get {
                object obj = ResourceManager.GetObject("Warning_32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
