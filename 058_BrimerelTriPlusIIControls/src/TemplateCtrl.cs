/*
 * Shows a numbered list of method templates in a list view and reports the chosen one to the host
 * through the ClickItem and DoubleClickItem events. SetData stores the method data and calls
 * SetupUI, which clears the list, the name-to-directory map and the system-directory list. It then
 * either fills a fixed list of resource-named entries or scans the system and user template
 * directories of one or more working modes through AddTemplateForWorkingMode, GetTemplate and
 * AddItemsToList. Header and separator rows have empty first-column text, and the double-click
 * handler, the selection handler and GetData skip them. GetData turns the selected name back into
 * a file path through the map built during the scan, and DeleteTemplate and IsTemplateCanBeDeleted
 * check that path's directory against the system-directory list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;

namespace Brimerel.TriPlusII.Controls
{
    public partial class TemplateCtrl : MethodBaseCtrl
    {

        #region Members

        #region ms_

        /// <summary>
        /// Scratch value holding whichever system or user directory AddTemplateForWorkingMode
        /// resolved most recently.
        /// </summary>
        private string m_templatePath = "";

        /// <summary>
        /// Maps a template name (file name without extension) to the directory it was found in;
        /// filled by GetTemplate and read by GetData to rebuild the full path.
        /// </summary>
        private Dictionary<string, string> m_templateToDirDic = new Dictionary<string, string>();

        /// <summary>
        /// System template directories gathered in the last SetupUI pass; a selected template whose
        /// directory appears here cannot be deleted.
        /// </summary>
        private List<string> m_systemTemplateDirList = new List<string>();

        #endregion

        #region Public

        /// <summary>
        /// When true, SetupUI shows the fixed resource-named list and reads no directories; when
        /// false, it lists template files found on disk.
        /// </summary>
        public bool IsStandardTemplateOnly = true;

        #endregion

        #endregion


        #region Events

        #region DoubleClickItem
        /// <summary>
        /// Raised with null event args when a row other than a header or separator is
        /// double-clicked.
        /// </summary>
        public event EventHandler DoubleClickItem;
        #endregion

        #region ClickItem
        /// <summary>
        /// Raised with null event args on every click and on selection changes that do not land on
        /// a header or separator row.
        /// </summary>
        public event EventHandler ClickItem;
        #endregion

        #endregion


        #region controls events

        #region DoubleClick

        private void ListTemplate_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Header and separator rows are created with empty Text, so a double-click on one
                // raises nothing.
                if (ListTemplate.SelectedItems != null && ListTemplate.SelectedItems.Count > 0 && ListTemplate.SelectedItems[0].Text == "")
                {
                    return;
                }
                if (null != DoubleClickItem)
                {
                    DoubleClickItem(this, null);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }

        }

        #endregion


        #region Click

        /// <summary>
        /// Unlike the selection handler, this one does not check the selected row, so a click on a
        /// header still raises ClickItem.
        /// </summary>
        private void ListTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (null != ClickItem)
                {
                    ClickItem(this, null);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }

        }

        #endregion


        #region SelectedIndexChanged

        private void ListTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When nothing is selected the condition is false and ClickItem is still raised; a
                // single click can therefore raise ClickItem twice, once here and once from
                // ListTemplate_Click.
                if (ListTemplate.SelectedItems != null && ListTemplate.SelectedItems.Count > 0 && ListTemplate.SelectedItems[0].Text == "")
                {
                    return;
                }
                if (null != ClickItem)
                {
                    ClickItem(this, null);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }

        }

        #endregion


        #endregion

        #region interface functons


        #region DeleteTemplate

        /// <summary>
        /// Deletes the selected template file after the user confirms, refusing templates that sit
        /// in a system directory; any exception is logged and not rethrown.
        /// </summary>
        public void DeleteTemplate()
        {
            try
            {
                string name = GetData();

                if (string.IsNullOrEmpty(name)) return;

                string TemplateDir = System.IO.Path.GetDirectoryName(name);

                // GetData returns directory plus name plus TemplateExt, so GetDirectoryName yields
                // the same directory string that AddTemplateForWorkingMode stored for system
                // paths.
                if (m_systemTemplateDirList.Contains(TemplateDir))
                {
                    string msg = ResourceUtility.GetString("TemplateCtrl_ErrorMessage_CannotDeleteSystemTemplate");
                    MessageBox.Show(this, msg, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The prompt shows only the bare template name, taken from the path without its
                // directory or extension.
                if (MessageBox.Show(
                    this,
                    string.Format(ResourceUtility.GetString("TemplateCtrl_ErrorMessage_ConfirmDeleteSystemTemplate"), Path.GetFileNameWithoutExtension(name)),
                    GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Rebuilding the list also rebuilds the name map and system-directory list, so
                    // they stay in step with the files left on disk.
                    FileUtility.DeleteFile(name);
                    // refresh
                    SetupUI(m_dataInfo);
                }


            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }

        }

        #endregion


        #region IsTemplateCanBeDeleted

        /// <summary>
        /// Applies the same checks as DeleteTemplate without prompting: false when nothing usable
        /// is selected or the template lives in a system directory.
        /// </summary>
        public bool IsTemplateCanBeDeleted()
        {
            try
            {
                string name = GetData();

                if (string.IsNullOrEmpty(name)) return false;

                string TemplateDir = System.IO.Path.GetDirectoryName(name);

                if (m_systemTemplateDirList.Contains(TemplateDir))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }

            // Reached both when the checks pass and when an exception was logged inside the try
            // block.
            return true;
        }

        #endregion

        #region GetData()

        /// <summary>
        /// Returns the selected template as a full file path, or as the bare display name when the
        /// name is not in the directory map, or an empty string when no real template row is
        /// selected.
        /// </summary>
        public string GetData()
        {
            string name = string.Empty;
            try
            {
                // Subitem 0 is the number column; header and separator rows leave it empty, which
                // filters them out here.
                if (null != ListTemplate.SelectedItems &&
                ListTemplate.SelectedItems.Count > 0 && ListTemplate.SelectedItems[0].SubItems[0].Text != "")
                {
                    name = ListTemplate.SelectedItems[0].SubItems[1].Text;
                    // Entries from the fixed standard-only list are never added to the map, so for
                    // them the display name itself is returned.
                    if (m_templateToDirDic.ContainsKey(name))
                    {
                        name = Path.Combine(m_templateToDirDic[name], name + GenericUtilities.TemplateExt);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }
            return name;
        }

        #endregion

        #region SetData

        /// <summary>
        /// A null argument leaves the stored data and the list untouched; otherwise the data is
        /// kept for later refreshes by DeleteTemplate.
        /// </summary>
        public override void SetData(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (null != dataInfo)
                {
                    m_Init = true;
                    m_dataInfo = dataInfo;
                    SetupUI(dataInfo);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            { }

        }

        #endregion

        #endregion

        #region Internal Functions


        #region SetupUI

        /// <summary>
        /// Rebuilds the list from scratch; an argument that is not TriPlusIIMethodData makes info
        /// null, and the resulting exception is caught and logged, leaving the list empty.
        /// </summary>
        private void SetupUI(object data)
        {
            try
            {
                ListTemplate.Items.Clear();
                m_templateToDirDic.Clear();
                // All three collections are cleared together because GetData and DeleteTemplate
                // rely on them describing only the rows now shown.
                m_systemTemplateDirList.Clear();

                List<string> itemlist = new List<string>();
                ListViewItem item = null;
                int numItems = 0;

                TriPlusIIMethodData info = data as TriPlusIIMethodData;
                eWorkingMode mode = info.WorkingMode;

                // Any other working mode leaves the list empty.
                if (mode != eWorkingMode.Standard &&
                    mode != eWorkingMode.Deactivate &&
                    mode != eWorkingMode.Ready &&
                    mode != eWorkingMode.PreCondition &&
                    mode != eWorkingMode.Baseline &&
                    mode != eWorkingMode.PeripheralAnalysis)
                    return;

                // This branch sets only FocusedItem and selects no row, so GetData returns empty
                // until the user picks an entry.
                if (IsStandardTemplateOnly)
                {

                    if (info.Configuration.TriPlusType == eTriPlusType.TriPlus)
                    {
                        // generate template list
                        itemlist.Add(ResourceUtility.GetString("General_Liquid"));
                        itemlist.Add(ResourceUtility.GetString("General_HS"));
                        itemlist.Add(ResourceUtility.GetString("General_SPME"));
                        itemlist.Add(ResourceUtility.GetString("General_SPMEArrow"));
                        itemlist.Add(ResourceUtility.GetString("General_ITEX"));

                        numItems = 4;
                        // With five entries and numItems 4, temp starts at 4 - 5 + 1 = 0, so the
                        // rows are labelled 0 through 4.
                        int temp = numItems - itemlist.Count + 1;

                        for (int i = 1; i <= itemlist.Count; i++)
                        {
                            numItems = temp++;
                            item = new ListViewItem(numItems.ToString());
                            item.SubItems.Add(itemlist[i - 1]);
                            ListTemplate.Items.Add(item);
                            if (i == 1)
                            {
                                ListTemplate.FocusedItem = item;
                            }
                        }
                    }
                    else
                    {

                        // generate template list
                        itemlist.Add(ResourceUtility.GetString("General_Liquid"));

                        numItems = 1;
                        // With one entry and numItems 1, temp is 1 - 1 + 1 = 1, so the single row
                        // is labelled 1.
                        int temp = numItems - itemlist.Count + 1;

                        for (int i = 1; i <= itemlist.Count; i++)
                        {
                            numItems = temp++;
                            item = new ListViewItem(numItems.ToString());
                            item.SubItems.Add(itemlist[i - 1]);
                            ListTemplate.Items.Add(item);
                            if (i == 1)
                            {
                                ListTemplate.FocusedItem = item;
                            }
                        }
                     }
                }
                else
                {
                    // These five modes list only their own system and user templates;
                    // PeripheralAnalysis is the only mode that reaches the branches below.
                    if (mode == eWorkingMode.Standard ||
                        mode == eWorkingMode.Deactivate ||
                        mode == eWorkingMode.Ready ||
                        mode == eWorkingMode.PreCondition ||
                        mode == eWorkingMode.Baseline)
                    {
                        numItems = 0;
                        AddTemplateForWorkingMode(mode, ref numItems);
                    }
                    else if (info.Configuration.TriPlusType == eTriPlusType.TriPlus)
                    {
                        // numItems is passed by reference through every call, so numbering
                        // continues across modes, for example 1 to 3 under Standard and then 4
                        // onward under Deactivate; empty rows separate the mode groups.
                        numItems = 0;
                        AddTemplateForWorkingMode(eWorkingMode.Standard, ref numItems);

                        item = new ListViewItem("");
                        item.SubItems.Add("");
                        ListTemplate.Items.Add(item);

                        AddTemplateForWorkingMode(eWorkingMode.Deactivate, ref numItems);

                        item = new ListViewItem("");
                        item.SubItems.Add("");
                        ListTemplate.Items.Add(item);

                        AddTemplateForWorkingMode(eWorkingMode.Ready, ref numItems);

                        item = new ListViewItem("");
                        item.SubItems.Add("");
                        ListTemplate.Items.Add(item);

                        AddTemplateForWorkingMode(eWorkingMode.PreCondition, ref numItems);

                        item = new ListViewItem("");
                        item.SubItems.Add("");
                        ListTemplate.Items.Add(item);

                        AddTemplateForWorkingMode(eWorkingMode.Baseline, ref numItems);
                    }
                    else
                    {
                        numItems = 0;
                        AddTemplateForWorkingMode(eWorkingMode.Standard, ref numItems);
                    }

                    // pre-select
                    if (ListTemplate.Items != null)
                    {
                        // Selects the first row with a number, skipping headers and separators,
                        // which also raises SelectedIndexChanged and so ClickItem.
                        foreach (ListViewItem li in ListTemplate.Items)
                        {
                            if (li.Text != "")
                            {
                                li.Selected = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
            }
        }

        #endregion

        #region AddTemplateForWorkingMode

        /// <summary>
        /// Lists one mode's system templates and then its user templates, each group under a header
        /// row only when it has files, and advances numItems by the number of rows added.
        /// </summary>
        private void AddTemplateForWorkingMode(eWorkingMode eWorkingMode, ref int numItems)
        {
            List<string> itemlist = new List<string>();
            ListViewItem item = null;
            itemlist.Clear();

            // system template
            m_templatePath = GenericUtilities.GetSystemTemplatePath(eWorkingMode.ToString());
            // Because the map is shared across every call in a SetupUI pass, a user template whose
            // name matches a system template, or one from an earlier mode, is left out.
            GetTemplate(ref itemlist, m_templatePath, ref m_templateToDirDic);
            if (itemlist.Count > 0)
            {
                item = new ListViewItem("");
                item.SubItems.Add("--- " + EnumToStringUtility.EnumToString(eWorkingMode) + " System Template ---");
                ListTemplate.Items.Add(item);
            }

            AddItemsToList(ListTemplate, itemlist, ref numItems);

            // The system directory is recorded even when it is missing or empty, so it is never
            // treated as a user directory.
            m_systemTemplateDirList.Add(m_templatePath);

            // user template
            itemlist.Clear();
            m_templatePath = GenericUtilities.GetUserTemplatePath(eWorkingMode.ToString());
            GetTemplate(ref itemlist, m_templatePath, ref m_templateToDirDic);
            if (itemlist.Count > 0)
            {
                item = new ListViewItem("");
                item.SubItems.Add("--- " + EnumToStringUtility.EnumToString(eWorkingMode) + " User Template ---");
                ListTemplate.Items.Add(item);
            }
            AddItemsToList(ListTemplate, itemlist, ref numItems);
        }

        #endregion

        #region GetTemplate

        /// <summary>
        /// Collects names of files in templatePath whose extension equals TemplateExt ignoring
        /// case; a missing directory adds nothing.
        /// </summary>
        private void GetTemplate(ref List<string> items, string templatePath, ref Dictionary<string, string> templateToDir)
        {
            if (Directory.Exists(templatePath))
            {
                string[] files = Directory.GetFiles(templatePath);

                if (null != files)
                {
                    foreach (string file in files)
                    {
                        if (string.Compare(Path.GetExtension(file), GenericUtilities.TemplateExt, true) == 0)
                        {
                            string key = Path.GetFileNameWithoutExtension(file);
                            // The first directory to supply a name keeps it, so each name maps to
                            // exactly one directory and appears once in the list.
                            if (!templateToDir.ContainsKey(key))
                            {
                                items.Add(key);
                                templateToDir.Add(key, templatePath);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region AddItemsToList

        /// <summary>
        /// Sorts the names in place and appends one numbered row per name, continuing from the
        /// caller's counter; for example a counter at 3 with two names produces rows 4 and 5 and
        /// leaves the counter at 5.
        /// </summary>
        private void AddItemsToList(ListView ListTemplate, List<string> items, ref int numItems)
        {
            // sort the result names
            items.Sort();

            ListViewItem item = null;

            for (int i = 1; i <= items.Count; i++)
            {
                numItems++;
                item = new ListViewItem(numItems.ToString());
                item.SubItems.Add(items[i - 1]);
                this.ListTemplate.Items.Add(item);
            }
        }

        #endregion


        #region "Init"

        /// <summary>
        /// Wires the list view handlers and replaces the designer columns with a 50-pixel number
        /// column and a 500-pixel name column; single selection keeps GetData reading just one row.
        /// </summary>
        private void Init()

        {
            try
            {
                ListTemplate.DoubleClick += new EventHandler(ListTemplate_DoubleClick);
                ListTemplate.Click += new EventHandler(ListTemplate_Click);
                ListTemplate.SelectedIndexChanged += new EventHandler(ListTemplate_SelectedIndexChanged);

                ListTemplate.MultiSelect = false;
                ListTemplate.HideSelection = false;

                // Removes the designer column headers so the two columns added below are the only
                // ones, matching the subitem indexes 0 and 1 used elsewhere.
                ListTemplate.Columns.Clear();

                ColumnHeader h1 = ListTemplate.Columns.Add("#", -2, HorizontalAlignment.Left);
                h1.Width = 50;

                ColumnHeader h2 = ListTemplate.Columns.Add("Method template", -2, HorizontalAlignment.Left);
                h2.Width = 500;
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
        }

        #endregion


        #endregion


        #region Constructor/Destructor

        public TemplateCtrl()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates ListTemplate.
            Init();
        }

        /// <summary>
        /// Disposes the designer container when disposing managed resources, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion
    }
}
