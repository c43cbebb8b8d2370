namespace Brimerel.DataImporter.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brimerel.DataImporter.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap Add16 {
            get {
                object obj = ResourceManager.GetObject("Add16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AddDatabase {
            get {
                object obj = ResourceManager.GetObject("AddDatabase", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AddFile16 {
            get {
                object obj = ResourceManager.GetObject("AddFile16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AddFolder16 {
            get {
                object obj = ResourceManager.GetObject("AddFolder16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string AddSequence {
            get {
                return ResourceManager.GetString("AddSequence", resourceCulture);
            }
        }

        internal static string ButtonTextClose {
            get {
                return ResourceManager.GetString("ButtonTextClose", resourceCulture);
            }
        }

        internal static string CancelImportCaption {
            get {
                return ResourceManager.GetString("CancelImportCaption", resourceCulture);
            }
        }

        internal static string CancelImportPrompt {
            get {
                return ResourceManager.GetString("CancelImportPrompt", resourceCulture);
            }
        }

        internal static string ConfirmDeleteCaption {
            get {
                return ResourceManager.GetString("ConfirmDeleteCaption", resourceCulture);
            }
        }

        internal static string ConfirmDeleteMessage {
            get {
                return ResourceManager.GetString("ConfirmDeleteMessage", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon data_importer {
            get {
                object obj = ResourceManager.GetObject("data_importer", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Database16 {
            get {
                object obj = ResourceManager.GetObject("Database16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string DataImporterApplication_FilesFound {
            get {
                return ResourceManager.GetString("DataImporterApplication_FilesFound", resourceCulture);
            }
        }

        internal static string DataImporterApplication_FilesFoundSeparator {
            get {
                return ResourceManager.GetString("DataImporterApplication_FilesFoundSeparator", resourceCulture);
            }
        }

        internal static string DataImporterApplication_ImportedFromFormat {
            get {
                return ResourceManager.GetString("DataImporterApplication_ImportedFromFormat", resourceCulture);
            }
        }

        internal static string DataImporterApplication_ImportSuccessfulFormat {
            get {
                return ResourceManager.GetString("DataImporterApplication_ImportSuccessfulFormat", resourceCulture);
            }
        }

        internal static string DataImporterApplication_Main_Error {
            get {
                return ResourceManager.GetString("DataImporterApplication_Main_Error", resourceCulture);
            }
        }

        internal static string DataImporterApplication_Main_Failed_to_initialize {
            get {
                return ResourceManager.GetString("DataImporterApplication_Main_Failed_to_initialize", resourceCulture);
            }
        }

        internal static string DataImporterApplication_Main_Failed_to_log_on {
            get {
                return ResourceManager.GetString("DataImporterApplication_Main_Failed_to_log_on", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Directory16 {
            get {
                object obj = ResourceManager.GetObject("Directory16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Down16 {
            get {
                object obj = ResourceManager.GetObject("Down16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string EnterAName {
            get {
                return ResourceManager.GetString("EnterAName", resourceCulture);
            }
        }

        internal static string EnterNewName {
            get {
                return ResourceManager.GetString("EnterNewName", resourceCulture);
            }
        }

        internal static string EnterUniqueName {
            get {
                return ResourceManager.GetString("EnterUniqueName", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Error {
            get {
                object obj = ResourceManager.GetObject("Error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap File16 {
            get {
                object obj = ResourceManager.GetObject("File16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string FileSearchForm_CurrentStageFormat {
            get {
                return ResourceManager.GetString("FileSearchForm_CurrentStageFormat", resourceCulture);
            }
        }

        internal static string FileSearchForm_FoundFilesFormat {
            get {
                return ResourceManager.GetString("FileSearchForm_FoundFilesFormat", resourceCulture);
            }
        }

        internal static string GeneralErrorMessage {
            get {
                return ResourceManager.GetString("GeneralErrorMessage", resourceCulture);
            }
        }

        internal static string GetCommentImportedSingleFile {
            get {
                return ResourceManager.GetString("GetCommentImportedSingleFile", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Info {
            get {
                object obj = ResourceManager.GetObject("Info", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Injection16 {
            get {
                object obj = ResourceManager.GetObject("Injection16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Left16 {
            get {
                object obj = ResourceManager.GetObject("Left16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Minus16 {
            get {
                object obj = ResourceManager.GetObject("Minus16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string NoFilesSelected {
            get {
                return ResourceManager.GetString("NoFilesSelected", resourceCulture);
            }
        }

        internal static string NoImportAddinsPresentCaption {
            get {
                return ResourceManager.GetString("NoImportAddinsPresentCaption", resourceCulture);
            }
        }

        internal static string NoImportAddinsPresentText {
            get {
                return ResourceManager.GetString("NoImportAddinsPresentText", resourceCulture);
            }
        }

        internal static string NumberedSequenceFormat {
            get {
                return ResourceManager.GetString("NumberedSequenceFormat", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Progress {
            get {
                object obj = ResourceManager.GetObject("Progress", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ProgressDialog_Import_complete {
            get {
                return ResourceManager.GetString("ProgressDialog_Import_complete", resourceCulture);
            }
        }

        internal static string ProgressDialogCurrentItem {
            get {
                return ResourceManager.GetString("ProgressDialogCurrentItem", resourceCulture);
            }
        }

        internal static string ProgressDialogSingleItem {
            get {
                return ResourceManager.GetString("ProgressDialogSingleItem", resourceCulture);
            }
        }

        internal static string ProgressDialogTitle {
            get {
                return ResourceManager.GetString("ProgressDialogTitle", resourceCulture);
            }
        }

        internal static string ProgressDialogTotalItems {
            get {
                return ResourceManager.GetString("ProgressDialogTotalItems", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap ProgressLarge {
            get {
                object obj = ResourceManager.GetObject("ProgressLarge", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string RenameSequence {
            get {
                return ResourceManager.GetString("RenameSequence", resourceCulture);
            }
        }

        internal static string RetryMessageCaption {
            get {
                return ResourceManager.GetString("RetryMessageCaption", resourceCulture);
            }
        }

        internal static string RetryMessageText {
            get {
                return ResourceManager.GetString("RetryMessageText", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Right16 {
            get {
                object obj = ResourceManager.GetObject("Right16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Select_Destination_Parent {
            get {
                return ResourceManager.GetString("Select_Destination_Parent", resourceCulture);
            }
        }

        internal static string Select_the_files_to_add {
            get {
                return ResourceManager.GetString("Select_the_files_to_add", resourceCulture);
            }
        }

        internal static string Select_the_folder_to_add {
            get {
                return ResourceManager.GetString("Select_the_folder_to_add", resourceCulture);
            }
        }

        internal static string SelectItemForSettings {
            get {
                return ResourceManager.GetString("SelectItemForSettings", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Sequence16 {
            get {
                object obj = ResourceManager.GetObject("Sequence16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string SequenceNameFormat {
            get {
                return ResourceManager.GetString("SequenceNameFormat", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Sort16 {
            get {
                object obj = ResourceManager.GetObject("Sort16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Tick {
            get {
                object obj = ResourceManager.GetObject("Tick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Up16 {
            get {
                object obj = ResourceManager.GetObject("Up16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Warning {
            get {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
