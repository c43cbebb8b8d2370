/*
 * Builds the instrument method editor for a GC instrument and loads and saves its method as a
 * serialized blob. Initialize reads the instrument configuration XML from the symbol's attribute,
 * then adds an oven page, one page per supported inlet and detector, optional auxiliary pages and
 * a final events page. Each page control goes into m_editors and receives the configuration.
 * Entering the oven model's device view session deserializes the stored method, reconciles it with
 * the configuration and shows it on every page. Leaving the session commits every page into a new
 * method, warns if it does not validate, and writes the blob and a printable XML form only when
 * something changed. SymbolTable reads numeric and string child properties from symbols.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

using Brimerel.GCMS.Chromeleon.Hermes.Editor;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls;
using DeviceInfo = Brimerel.GCMS.Hermes.DeviceInfo;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    /// <summary>
    /// Associates the plug-in with the driver identified by the DriverID constant.
    /// </summary>
    [DriverID(DriverID)]
    public class HermesEditor : IInitEditorPlugIn
    {
        #region Private Constant Data

        private const string DriverID = "Brimerel.TraceII";
        /// <summary>
        /// Name of the Instrument-category attribute that holds the configuration XML read in
        /// Initialize.
        /// </summary>
        private const string ThirdPartyData = "ThirdPartyData";

        #endregion
        #region Method Keys

        /// <summary>
        /// Key for the blob that holds the serialized method; ReadMethod, SaveMethod and
        /// MethodHasChanged must all use this same key, or saved methods are not found again.
        /// </summary>
        private string MethodKey
        {
            get { return "Brimerel.TraceII.Method"; }
        }

        /// <summary>
        /// Key for the formatted, printable copy of the method that SaveMethod writes next to the
        /// blob.
        /// </summary>
        private string MethodPrintKey
        {
            get { return "Brimerel.TraceII.Method.Print"; }
        }
        #endregion

        #region Private Data Members

        /// <summary>
        /// Set in Initialize and used afterwards to build default methods, to check loaded methods
        /// and to configure every page.
        /// </summary>
        private HermesConfig m_config = null;
        /// <summary>
        /// Every page control created by Initialize, in creation order; SetConfig, ShowMethod,
        /// CommitMethod and the IsModified reset all walk this list in that order.
        /// </summary>
        private List<MethodEditorControlCm> m_editors = new List<MethodEditorControlCm>();

        /// <summary>
        /// Set at the start of Initialize; its Symbol is the root for the configuration attribute
        /// and for the inlet and detector child symbols.
        /// </summary>
        private IEditorPlugIn Editor { get; set; }
        /// <summary>
        /// Taken from the oven model's component; ReadMethod and SaveMethod reach the stored method
        /// data only through it.
        /// </summary>
        private IEditMethod EditMethod { get; set; }
        #endregion

        #region IInitEditorPlugIn Members

        public HermesEditor()
        {
        }

        /// <summary>
        /// Initialize the Editor Plugin - create a page for each Chromeleon Device.
        /// </summary>
        public void Initialize(IEditorPlugIn editor)
        {
            Editor = editor;

            string configXML = Editor.Symbol.GetAttribute(AttributeCategory.Instrument, ThirdPartyData);

            // A null result means the XML could not be used, and the exception aborts
            // initialization before any page is created.
            m_config = HermesConfig.ReadAdjustXML(configXML);
            if (m_config == null)
            {
                throw new Exception(Properties.Resources.Error_ReadConfig);
            }
            IDeviceModel model;
            IEditorDeviceView edview;

            model = Editor.DeviceModels.Add(Editor.Symbol, Properties.Resources.gc_oven);
            // Each group of pages uses the same order value for its editor view and for its wizard
            // pages.
            edview = model.EditorDeviceViews.Add((EditorViewOrder)512);

            // Only the oven model's session events are subscribed, so reading and saving for all
            // pages, including those on other models, is driven from here.
            model.Component.DeviceViewSessionEnterEvent += new EventHandler<SessionEventArgs>(Component_DeviceViewSessionEnterEvent);
            model.Component.DeviceViewSessionLeaveEvent += new EventHandler<SessionEventArgs>(Component_DeviceViewSessionLeaveEvent);

            MethodEditorControlCm editor1 = new OvenControlCm(editor);
            m_editors.Add(editor1);
            IPage page = model.CreatePage(editor1, Properties.Resources.PageTitle_Oven, Editor.Symbol);
            model.WizardPages.Add(page, (WizardPageOrder)512);
            edview.Pages.Add(page);

            // EditMethod must be captured before model is reused for the other page groups.
            EditMethod = model.Component.EditMethod;
            // Clearing model lets the inlet loop create its shared inlet model lazily, on the
            // first qualifying symbol; with no qualifying inlet, no inlet model is added.
            model = null; edview = null;

            // Add pages for each of the instrument's inlets.
            foreach (ISymbol symbol in Editor.Symbol.ChildrenOfType(SymbolType.GcSampleIntroductionDevice))
            {
                // Only inlet symbols whose InletType child is a string property get a page; the
                // others are skipped.
                if (symbol.Child("InletType") is IStringProperty)
                {
                    Location loc = GetDeviceLocation(symbol);
                    string locName = loc.ToStringMsg();
                    // The configured inlet is looked up by the symbol's location, so the location
                    // value must be a valid index into the Inlet array.
                    InletType type = m_config.Inlet[(int)loc].InletType;

                    if (model == null)
                    {
                        model = editor.DeviceModels.Add(Editor.Symbol, Properties.Resources.gc_inlet);
                        edview = model.EditorDeviceViews.Add((EditorViewOrder)1024);
                    }
                    switch (type)
                    {
                        case InletType.SSL:
                            editor1 = new MethodEditorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Inlet.SSLControl>(loc, editor);

                            // The SSL title also carries the subtype name taken from the
                            // configuration, as well as the location name.
                            string sslName = DeviceInfo.Inlet.GetName(type, m_config.Inlet[(int)loc].InletSubtype);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_SSL, sslName, locName), symbol);
                            break;
                        case InletType.PTV:
                            editor1 = new MethodEditorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Inlet.PTVControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_PTV, locName), symbol);
                            break;
                        // Unsupported inlet types leave both values null, and the check below then
                        // skips registration.
                        default:
                            editor1 = null;
                            page = null;
                            break;
                    }
                    if (editor1 != null && page != null)
                    {
                        m_editors.Add(editor1);
                        model.WizardPages.Add(page, (WizardPageOrder)1024);
                        edview.Pages.Add(page);
                    }
                }
            }

            // Reset again so the detectors get their own model instead of sharing the inlet model.
            model = null; edview = null;

            // Add pages for each of the instrument's detectors.

            foreach (ISymbol symbol in Editor.Symbol.ChildrenOfType(SymbolType.GcDetector))
            {
                if (symbol.Child("DetectorType") is IStringProperty)
                {
                    Location loc = GetDeviceLocation(symbol);
                    string locName = loc.ToStringMsg();
                    // As with inlets, the configured detector is indexed by the symbol's location.
                    DetectorType detType = m_config.Detector[(int)loc].DetectorType;

                    if (model == null)
                    {
                        model = editor.DeviceModels.Add(Editor.Symbol, Properties.Resources.gc_generic_detector);
                        edview = model.EditorDeviceViews.Add((EditorViewOrder)1616);
                    }
                    switch (detType)
                    {
                        case DetectorType.FID:
                            editor1 = new DetectorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Detector.FIDControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_FID, locName), symbol);
                            break;
                        case DetectorType.TCD:
                            editor1 = new DetectorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Detector.TCDControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_TCD, locName), symbol);
                            break;
                        case DetectorType.ECD:
                            editor1 = new DetectorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Detector.ECDControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_ECD, locName), symbol);
                            break;
                        case DetectorType.NPD:
                            editor1 = new DetectorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Detector.NPDControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_NPD, locName), symbol);
                            break;
                        case DetectorType.FPD:
                            editor1 = new DetectorControlCm<Brimerel.GCMS.Hermes.Controls.Method.Detector.FPDControl>(loc, editor);
                            page = model.CreatePage(editor1, string.Format(Properties.Resources.PageTitle_FPD, locName), symbol);
                            break;
                        // Unsupported detector types leave both values null, so no page is
                        // registered for them.
                        default:
                            editor1 = null;
                            page = null;
                            break;
                    }
                    if (editor1 != null && page != null)
                    {
                        m_editors.Add(editor1);
                        model.WizardPages.Add(page, (WizardPageOrder)1616);
                        edview.Pages.Add(page);
                    }
                }
            }

            // Aux temperature control/configuration if an HTCU module
            if (m_config.HasAuxControlHeater || m_config.HasValveOvenHeater || m_config.HasAuxCarrierModule1)
            {
                // One auxiliary model is created if any of the three flags is set; each page below
                // depends only on its own subset of those flags.
                model = editor.DeviceModels.Add(Editor.Symbol, Properties.Resources.auxiliary_pressure_gauge);
                edview = model.EditorDeviceViews.Add((EditorViewOrder)1616);

                // only if HTCU module
                if (m_config.HasAuxControlHeater || m_config.HasValveOvenHeater)
                {
                    MethodEditorControlCm editor2 = new MethodEditorControlCm<Brimerel.GCMS.Hermes.Controls.Method.AuxTemperatureControl>(editor);
                    m_editors.Add(editor2);
                    // The title is chosen by HasAuxControlModule, a flag different from the two
                    // that decide whether this page exists.
                    string pageTitle = m_config.HasAuxControlModule ? Properties.Resources.PageTitle_AuxTemperature : Properties.Resources.PageTitle_ValveOven;
                    page = model.CreatePage(editor2, pageTitle, Editor.Symbol);
                    model.WizardPages.Add(page, (WizardPageOrder)1616);
                    edview.Pages.Add(page);
                }

                if (m_config.HasAuxCarrierModule1)
                {
                    MethodEditorControlCm carrierModuleEditor = new MethodEditorControlCm<Brimerel.GCMS.Hermes.Controls.Method.AuxCarrierControl>(editor);
                    m_editors.Add(carrierModuleEditor);
                    page = model.CreatePage(carrierModuleEditor, Properties.Resources.PageTitle_AuxCarrier, Editor.Symbol);
                    model.WizardPages.Add(page, (WizardPageOrder)1616);
                    edview.Pages.Add(page);
                }

            }
            //Events Page
            model = editor.DeviceModels.Add(Editor.Symbol, Properties.Resources.stopwatch);
            // The events page is added unconditionally, so it is always the last entry in
            // m_editors.
            edview = model.EditorDeviceViews.Add((EditorViewOrder)1616);

            //Events
            MethodEditorControlCm instrEditor = new MethodEditorControlCm<Brimerel.GCMS.Hermes.Controls.Method.EventsControl>(editor);
            m_editors.Add(instrEditor);
            page = model.CreatePage(instrEditor, Properties.Resources.PageTitle_RunTable, Editor.Symbol);
            model.WizardPages.Add(page, (WizardPageOrder)1616);
            edview.Pages.Add(page);

            // Runs only after every page exists, so each control, whatever its position in the
            // list, receives the same configuration object.
            foreach (MethodEditorControlCm emc in m_editors)
            {
                emc.SetConfig(m_config);
            }

        }
        #endregion

        #region DeviceViewSession
        /// <summary>
        /// Read the Method from the method data.
        /// </summary>
        void Component_DeviceViewSessionEnterEvent(object sender, SessionEventArgs e)
        {
            // Loads the stored method into all pages whenever the device view session starts.
            ReadMethod();
        }

        void Component_DeviceViewSessionLeaveEvent(object sender, SessionEventArgs e)
        {
            // Saves on leaving the session; any exception thrown by SaveMethod propagates out of
            // this handler.
            SaveMethod();

        }
        #endregion

        #region Symbol table business
        /// <summary>
        /// Reads the numeric Location child, rounds it to an int and casts it; if GetIntProperty
        /// returns no value, reading .Value on the empty nullable throws InvalidOperationException.
        /// </summary>
        private static Location GetDeviceLocation(ISymbol symbol)
        {
            return (Location)SymbolTable.GetIntProperty(symbol, "Location").Value;
        }

        #endregion

        #region File I/O
        private void ReadMethod()
        {
            IMethodData methodData = EditMethod.MethodData;
            // Without method data the pages are left as they are and nothing is shown.
            if (methodData == null)
            {
                return;
            }
            IBlobDataId id = methodData.CreateBlobDataId(MethodKey);
            // A missing blob, or one that Deserialize turns into null, falls through to the
            // default method built below.
            byte[] blobData = methodData.GetBlobData(id);
            HermesMethod method = null;
            if (blobData != null)
            {
                method = HermesMethod.Deserialize(blobData);
                if (method != null)
                {
                    // Only a method that was actually loaded is checked against the configuration;
                    // the default method is built from m_config and is not checked.
                    CheckMethodConfig(method);
                }
            }

            if (method == null)
            {
                method = new HermesMethod(m_config);
            }

            foreach (MethodEditorControlCm emc in m_editors)
            {
                // Every page receives the same method instance.
                emc.ShowMethod(method);
            }
        }

        private bool CommitMethod(out HermesMethod method)
        {
            // A fresh method is built from the configuration, so values that no page commits keep
            // their configuration-based defaults.
            method = new HermesMethod(m_config);

            // Commit the page contents back to the method.
            bool result = true;

            foreach (MethodEditorControlCm emc in m_editors)
            {
                // Every page is asked to commit even after an earlier page fails, and the result
                // is false if any single page failed.
                if (!emc.CommitMethod(method))
                {
                    result = false;
                }

            }
            return result;
        }

        private bool ValidateMethod(HermesMethod method, out string errorMsg)
        {
            ValidateError error = method.Validate();
            // The message is computed even for ValidateError.None; callers use it only when the
            // return value is false.
            errorMsg = HermesMethod.GetValidateMessage(error);
            return (error == ValidateError.None);
        }

        /// <summary>
        /// Save the method into the method data.
        /// </summary>
        private void SaveMethod()
        {
            HermesMethod method;
            // A commit failure throws before validation and before anything is written.
            if (!CommitMethod(out method))
            {
                throw new Exception(Properties.Resources.Error_CommitMethod);
            }
            string errorMsg;
            // A validation failure only shows a warning; the save continues and the method is
            // still stored.
            if (!ValidateMethod(method, out errorMsg))
            {
                MessageBox.Show(Form.ActiveForm != null ? Form.ActiveForm.TopLevelControl : null,
                    errorMsg, Brimerel.GCMS.Chromeleon.Hermes.Editor.Properties.Resources.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // This check comes after commit and validation, so the user may see the validation
            // warning before this exception is thrown.
            IMethodData methodData = EditMethod.MethodData;
            if (methodData == null)
            {
                throw new Exception(Properties.Resources.Error_SaveMethod);
            }

            IBlobDataId id = methodData.CreateBlobDataId(MethodKey);
            // The blob and the printable data are rewritten only when the committed method differs
            // from the stored one.
            if (MethodHasChanged(methodData, method, id))
            {
                byte[] blobData = method.Serialize();
                if (blobData != null)
                {
                    methodData.AddBlobData(id, blobData);

                    // The printable XML is rebuilt from the same method at the same time as the
                    // blob, so the two copies stay in step.
                    HermesMethodFormattedData fmtData = new HermesMethodFormattedData(method, m_config);
                    string formattedMethod = fmtData.ToXML();
                    IFormattedMethodDataId fmtId = methodData.CreateFormattedDataId(MethodPrintKey, null);
                    IFormattedMethodData dataMethod = methodData.CreateFormattedMethodData(fmtId,
                        Properties.Resources.MethodName_Short, Properties.Resources.MethodName_Long,
                        formattedMethod);

                    methodData.AddFormattedMethodData(dataMethod);
                }
            }

            // Modified flags are cleared even when nothing was written because there were no
            // changes.
            foreach (MethodEditorControlCm emc in m_editors)
            {
                emc.IsModified = false;
            }
        }

        private bool MethodHasChanged(IMethodData methodData, HermesMethod newMethod, IBlobDataId id)
        {
            // Compares the newly committed method with whatever is stored under the same key; the
            // change count decides whether SaveMethod writes.
            HermesMethod oldMethod = HermesMethod.Deserialize(methodData.GetBlobData(id));
            var changes = newMethod.GetMethodChanges(oldMethod);

            return (changes.Count > 0);
        }

        private void CheckMethodConfig(HermesMethod method)
        {
            ConfigMismatch cm;
            // On a mismatch the user is warned, the loaded method is adjusted in place to the
            // current configuration, and the edit is marked modified so the adjusted form gets
            // saved.
            if (!method.MatchesConfig(m_config, out cm))
            {
                MessageBox.Show(Form.ActiveForm != null ? Form.ActiveForm.TopLevelControl : null,
                    Brimerel.GCMS.Chromeleon.Hermes.Editor.Properties.Resources.Error_ConfigMethodMismatch, Brimerel.GCMS.Chromeleon.Hermes.Editor.Properties.Resources.Error_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                method.AdjustToConfig(m_config);
                EditMethod.SetModified();
            }
        }
        #endregion
    }

    /// <summary>
    /// Typed readers for a symbol's child properties, layered so that bool reads an int and int
    /// reads a double.
    /// </summary>
    internal static class SymbolTable
    {
        public static bool? GetBoolProperty(ISymbol symbol, string propName)
        {
            int? val = GetIntProperty(symbol, propName);
            // Any non-zero integer maps to true, for example 2 gives true and 0 gives false; a
            // missing value stays null.
            return (!val.HasValue) ? null : (bool?)(val != 0);
        }

        public static int? GetIntProperty(ISymbol symbol, string propName)
        {
            double? val = GetDoubleProperty(symbol, propName);
            // Convert.ToInt32 rounds to the nearest integer, with ties going to the even one, so
            // 2.5 gives 2 and 3.5 gives 4.
            return (!val.HasValue) ? null : (int?)(Convert.ToInt32(val.Value));
        }

        public static double? GetDoubleProperty(ISymbol symbol, string propName)
        {
            // If the child is not an INumericProperty, the as cast yields null and reading Value
            // throws NullReferenceException.
            return (symbol.Child(propName) as INumericProperty).Value;
        }

        public static string GetStringProperty(ISymbol symbol, string propName)
        {
            // If the child is not an IStringProperty, the as cast yields null and reading Value
            // throws NullReferenceException.
            return (symbol.Child(propName) as IStringProperty).Value;
        }
    }
}
