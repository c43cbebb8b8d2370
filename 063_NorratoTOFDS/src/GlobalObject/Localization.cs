#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

#endregion

namespace Norrato.TOFDS.GlobalObject
{
    public partial class Localization
    {
        #region private fields

        /// <summary>
        /// Keyed by the assembly file name without extension, so each assembly builds its manager
        /// once and keeps the language it had at that time.
        /// </summary>
        private static Dictionary<string, MiResourceManager> s_loadedManagers = new Dictionary<string, MiResourceManager>();

        #endregion private fields

        /// <summary>
        /// Omit the value of Your Base Class from the call to LocalizeString to allow function to use the local class possibly?
        /// </summary>
        static private Type BaseClass
        {   // the possibility that this can change makes it dangerous to cache... which is to bad...
            // The stack is walked on every read because the calling class depends on who calls; it
            // is never cached.
            get
            { // if they are going to use it more than once they should cache it manually
                StackTrace st = new StackTrace();
                Type thisClassType = null;

                // walk up the stack past Localization and take the class.
                for (int iFrame = 0; iFrame < st.FrameCount; ++iFrame)
                {
                    // Frame 0 is this getter, so the walk stops at the first frame whose declaring
                    // type differs from Localization's.
                    thisClassType = st.GetFrame(iFrame).GetMethod().DeclaringType;
                    // A frame with no declaring type and no method name takes the type of its
                    // first parameter instead, which is what makes a RuntimeMethodHandle come back
                    // as the class.
                    if (thisClassType == null
                        && String.IsNullOrEmpty(st.GetFrame(iFrame).GetMethod().Name))
                    {
                        ParameterInfo[] rgParamInfo = st.GetFrame(iFrame).GetMethod().GetParameters();
                        if (rgParamInfo.Length > 0) // This is only for ILReflection stuff for "Enum?" methodhandle error...
                            thisClassType = rgParamInfo[0].ParameterType;
                    }

                    // this leaves the class with the same starting type name whatever that is.
                    if (thisClassType != st.GetFrame(0).GetMethod().DeclaringType)
                        break;
                }

                // If every frame belongs to Localization, the type of the last frame is returned;
                // a null result is possible and is not checked here.
                return thisClassType;
            }
        }

        /// <summary>
        /// Get a handle to the localization resource manager for the assembly of the target class of the
        /// call stack
        /// Note that this is cached in memory though could potentially cause trouble if the first time is an
        /// unintended language file?.
        /// </summary>
        /// <param name="asmTarget"></param>
        /// <returns></returns>
        static private MiResourceManager AssemblyResourceManager(Assembly asmTarget)
        {
            MiResourceManager rm = null;

            string location = Preferences.AssemblyLocation(asmTarget);
            string assemblyName = Path.GetFileNameWithoutExtension(location);

            // The lookup and insert are done under one lock so that two threads cannot build two
            // managers for the same assembly.
            lock (s_loadedManagers)
            {
                if (s_loadedManagers.ContainsKey(assemblyName))
                {
                    rm = s_loadedManagers[assemblyName];
                }
                else
                {
                    // Preferences.Language is read only here, so a later language change does not
                    // reach an assembly that already has a manager.
                    rm = new MiResourceManager(asmTarget, location, Preferences.Language);
                    s_loadedManagers[assemblyName] = rm;
                }
            }

            return rm;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        static private bool GetDefaultDialogResponse(string _keyName, out DialogResult _dialogResult)
        {
            // The out value is None whenever false is returned.
            _dialogResult = DialogResult.None;

            // Maybe exists already
            string sResult = UserManager.GetUserConfigValue(_keyName);
            // A key with no stored value means no remembered answer, so the dialog has to be
            // shown.
            if (sResult == null)
                return false;

            Int32 iResult = 0;
            // A stored value that is not a number leaves zero, which is DialogResult.None.
            Int32.TryParse(sResult, out iResult);

            IAntiNag[] antiNag = Preferences.AntiNagItems;

            // A stored value is used only if some anti nag item still names this key, so an answer
            // saved for a key no longer listed is ignored.
            for (int i = 0; i < antiNag.Length; ++i)
            {
                // This is actually an easy way to check without needing Linq or anything that fancy...
                foreach (AntiNagItem it in antiNag[i].Items)
                {
                    if (it.ItemKey.ToString() == _keyName)
                    {
                        _dialogResult = (DialogResult)iResult; return true;
                    }
                }
            }
            return false;
        }

        // for every active Superclass of IAntiNag take it's ANTI_NAG map enums etc.
        static private void SetDefaultDialogResponse(string _keyName, DialogResult _dialogResult)
        {
            IAntiNag[] antiNag = Preferences.AntiNagItems;

            for (int i = 0; i < antiNag.Length; ++i)
            {
                // This is actually an easy way to check without needing Linq or anything that fancy...
                foreach (AntiNagItem it in antiNag[i].Items)
                {
                    if (it.ItemKey.ToString() == _keyName)
                    {
                        // Disallow forces the answer that gets stored; for Retry, Ignore and Abort
                        // the caller's answer is kept as given.
                        switch (it.Disallow)
                        {
                            case DialogDisallow.AlwaysCancel:
                                {
                                    _dialogResult = DialogResult.Cancel;
                                    break;
                                }
                            case DialogDisallow.AlwaysOK:
                                {
                                    _dialogResult = DialogResult.OK;
                                    break;
                                }
                            case DialogDisallow.AlwaysRetry:
                                {
                                    break;
                                }
                            case DialogDisallow.AlwaysIgnore:
                                {
                                    break;
                                }
                            case DialogDisallow.AlwaysAbort:
                                {
                                    break;
                                }
                            case DialogDisallow.AlwaysNo:
                                {
                                    _dialogResult = DialogResult.No;
                                    break;
                                }
                            case DialogDisallow.AlwaysYes:
                                {
                                    _dialogResult = DialogResult.Yes;
                                    break;
                                }
                        }

                        // The result is stored as its integer value, which
                        // GetDefaultDialogResponse parses back.
                        UserManager.SetUserConfigValue(it.ItemKey, (Int32)_dialogResult);
                        // Only the first matching item in each anti nag group is stored; other
                        // groups are still searched.
                        break;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// The actual resource retrieving code used for enum type values, and CCID/String Keys
        /// </summary>
        /// <param name="sMsgId">The string ID aka resource key to use</param>
        /// <param name="tBase">The Class at the root of the stack.</param>
        /// <param name="params">Any string formatting parameters.</param>
        /// <returns>The found localized string or null.</returns>
        static private string IntLocalizeString(string sMsgId, Type tBase, params object[] @params)
        {
            string result = null;
            // The manager comes from the class's assembly and the key is prefixed with the class
            // name, e.g. class "MainForm" and id "Saved" look up "MainForm_Saved".
            MiResourceManager rm = AssemblyResourceManager(tBase.Assembly);
            try
            {
                result = null;
                result = rm.GetString(tBase.Name + "_" + sMsgId);
                if (result != null)
                    result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                // Formatting happens only when arguments are given, so a string with literal
                // braces passes through untouched when there are none.
                if (!String.IsNullOrEmpty(result) && @params != null && @params.Length > 0)
                    result = String.Format(result, @params);
                if (!String.IsNullOrEmpty(result))
                    result = result.Replace(@"\r", "\r").Replace(@"\n", "\n").Replace(@"\t", "\t").Replace("\"", "");
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a bad format string, is swallowed; the caller gets null or
                // whatever was built so far.
                _ = ex;
            }
            return result;
        }

        /// <summary>
        /// From the passed in parameters use recurral for all controls to check whether the control name has a localization
        /// property and if so set it... missing keys are traced and the text is marked with an asterisk.
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="toolTips"></param>
        private static void IntLocalize(Control ctl, ToolTip toolTips, String sBase, MiResourceManager rm)
        {
            string result;
            Type myTracerType = Preferences.TracerType;
            MethodInfo miTracer = null;
            bool bNeedsLocalized = false;
            if (myTracerType != null)
            {
                double value;
                // Only non empty text that is not a number counts as needing a translation, so
                // numeric labels never get an asterisk.
                bNeedsLocalized = !String.IsNullOrEmpty(ctl.Text) && !Double.TryParse(ctl.Text, out value);
                miTracer = myTracerType.GetMethod("Info", BindingFlags.Static | BindingFlags.Public);
            }

            if (!String.IsNullOrEmpty(ctl.Name))
            {
                // Set the text values from the localized resources
                try
                {
                    result = null;
                    // Control keys take the form Base_Name_Text, e.g. "MainForm_btnOk_Text".
                    result = rm.GetString(sBase + "_" + ctl.Name + "_Text");
                    if (result != null)
                    {
                        result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                        ctl.Text = result;
                    }
                    else if (!(ctl is ComboBox) && ctl.Name != "TitleBar" && ctl.Name != "PanelLabel"
                        && bNeedsLocalized)
                    {
                        if (miTracer != null && !String.IsNullOrEmpty(ctl.Name))
                            miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                                + sBase + "_" + ctl.Name
                                + "_Text\t" + ctl.Text });
                        // The asterisk is added once, so localizing the same control again does
                        // not stack asterisks.
                        if (ctl.Text.EndsWith("*") == false)
                            ctl.Text += "*";
                    }
                }
                catch (System.Exception ex)
                {
                    _ = ex;
                }

                // Set the Tool Tip values from the localized resources
                if (toolTips != null)
                {
                    try
                    {
                        result = null;
                        result = rm.GetString(sBase + "_" + ctl.Name + "_ToolTipText");
                        if (result != null)
                            toolTips.SetToolTip(ctl, result);
                        else if (!String.IsNullOrEmpty(toolTips.GetToolTip(ctl)))
                        {
                            if (miTracer != null && !String.IsNullOrEmpty(ctl.Name))
                                miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                                    + sBase + "_" + ctl.Name
                                    + "_ToolTipText\t" + toolTips.GetToolTip(ctl) });
                            // The tooltip gets an asterisk only when the control's own text needed
                            // a translation.
                            if (bNeedsLocalized && toolTips.GetToolTip(ctl).EndsWith("*") == false)
                                toolTips.SetToolTip(ctl, toolTips.GetToolTip(ctl) + "*");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _ = ex;
                    }
                }
            }
            if (ctl.HasChildren)
                foreach (object childCtl in ctl.Controls)
                {
                    // Children that are ILocalisedControl are skipped together with their whole
                    // subtree.
                    if (!(childCtl is ILocalisedControl))
                        IntLocalize((Control)childCtl, toolTips, sBase, rm);
                }
            // ToolStrip items are not in Controls, so their text and tooltips are looked up here
            // separately.
            if (ctl is ToolStrip)
            {
                foreach (object objItem in ((ToolStrip)ctl).Items)
                {
                    try
                    {
                        result = null;
                        result = rm.GetString(sBase + "_" + ((ToolStripItem)objItem).Name + "_Text");
                        if (result != null)
                        {
                            result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                            ((ToolStripItem)objItem).Text = result;
                        }
                        else if (!String.IsNullOrEmpty(((ToolStripItem)objItem).Text))
                        {
                            if (miTracer != null && !String.IsNullOrEmpty(((ToolStripItem)objItem).Name))
                                miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                                    + sBase + "_" + ((ToolStripItem)objItem).Name
                                    + "_Text\t" + ((ToolStripItem)objItem).Text });
                            if (((ToolStripItem)objItem).Text.EndsWith("*") == false)
                                ((ToolStripItem)objItem).Text += "*";
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _ = ex;
                    }

                    try
                    {
                        result = null;
                        result = rm.GetString(sBase + "_" + ((ToolStripItem)objItem).Name + "_ToolTipText");
                        if (result != null)
                            ((ToolStripItem)objItem).ToolTipText = result;
                        else if (!String.IsNullOrEmpty(((ToolStripItem)objItem).ToolTipText))
                        {
                            if (miTracer != null && !String.IsNullOrEmpty(((ToolStripItem)objItem).Name))
                                miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                                    + sBase + "_" + ((ToolStripItem)objItem).Name
                                    + "_ToolTipText\t" + ((ToolStripItem)objItem).ToolTipText });
                            if (((ToolStripItem)objItem).ToolTipText.EndsWith("*") == false)
                                ((ToolStripItem)objItem).ToolTipText += "*";
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _ = ex;
                    }
                }
            }
            // Do anything for DataGridView?
            if (ctl is DataGridView)
            {

                // Column headers use the same Base_Name_Text key pattern as controls, with the
                // column name.
                foreach (object objCol in ((DataGridView)ctl).Columns)
                {
                    try
                    {
                        result = null;
                        result = rm.GetString(sBase + "_" + ((DataGridViewColumn)objCol).Name + "_Text");
                        if (result != null)
                        {
                            result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                            ((DataGridViewColumn)objCol).HeaderText = result;
                        }
                        else if (!String.IsNullOrEmpty(((DataGridViewColumn)objCol).HeaderText))
                        {
                            if (miTracer != null && !String.IsNullOrEmpty(((DataGridViewColumn)objCol).Name))
                                miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                                    + sBase + "_" + ((DataGridViewColumn)objCol).Name
                                    + "_Text\t" + ((DataGridViewColumn)objCol).HeaderText });
                            if (((DataGridViewColumn)objCol).HeaderText.EndsWith("*") == false)
                                ((DataGridViewColumn)objCol).HeaderText += "*";
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _ = ex;
                    }
                }
            }
        }

        /// <summary>
        /// For the non-recursively call able IntLocalize ( MenuItem ) type to do class wide search for MenuItems
        /// </summary>
        /// <param name="item"></param>
        private static void IntLocalize(MenuItem item, String sBase, MiResourceManager rm)
        {
            // The tracer is looked up only for text that is not empty, not "-" and not a number,
            // so separators and numbers never produce a trace.
            Type myTracerType = Preferences.TracerType;
            MethodInfo miTracer = null;
            if (myTracerType != null && !String.IsNullOrEmpty(item.Text) && item.Text != "-")
            {
                double value;
                if (!Double.TryParse(item.Text, out value))
                    miTracer = myTracerType.GetMethod("Info", BindingFlags.Static | BindingFlags.Public);
            }
            try
            {
                string result = null;
                result = rm.GetString(sBase + "_" + item.Name + "_Text");
                if (result != null)
                {
                    result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                    item.Text = result;
                }
                else if (!String.IsNullOrEmpty(item.Name))
                {
                    if (miTracer != null)
                        miTracer.Invoke(null, new object[] { "Missing localization string:\r\n"
                            + sBase + "_" + item.Name
                            + "_Text\t" + item.Text });
                    // Separators ("-") and numeric captions are never marked with an asterisk.
                    if (!String.IsNullOrEmpty(item.Text) && item.Text != "-")
                    {
                        double value;
                        if (!Double.TryParse(item.Text, out value) && item.Text.EndsWith("*") == false)
                            item.Text += "*";
                    }
                }
                // Submenus are visited after the item's own text; a failure on this item skips its
                // whole subtree.
                foreach (MenuItem subItem in item.MenuItems)
                    IntLocalize(subItem, sBase, rm);
            }
            catch (System.Exception ex)
            {
                _ = ex;
            }
        }

        #region Public members - Methods + Properties + Events - Not Visibility specific
        #region Static Methods
        /// <summary>
        /// This function will build a list of all strings in the enum type in ascending order of the enums' values
        /// ( although this is general purpose it was specifically intended for the ListBox type )
        /// Use get the language file for the appropriate assembly to call on the enum type
        /// Use the other int cast enums for a relevant method of determining if and whether that list is in order.
        /// </summary>
        /// <param name="T">The enum type</param>
        /// <returns>The array of strings.</returns>
        static public String[] AllEnumStrings(Type T)
        {
            MiResourceManager rm = AssemblyResourceManager(T.Assembly);
            List<String> rgOutput = new List<String>();

            // GetFields on an enum yields the instance field value__ plus one static field per
            // member; the only field whose type is not the enum is the value__ field used to read
            // numbers.
            FieldInfo[] afi = T.GetFields();
            FieldInfo fiVal = afi[0];
            int iLen = afi.Length;
            // Fewer than two fields means the enum has no members.
            if (iLen < 2)
                throw new Exception(T.FullName + ":enumeration is empty.");

            int iEnum = 1;
            do
            {
                // The search starts at index 1 and falls back to index 0, so value__ is found
                // wherever it sits.
                if (afi[iEnum].FieldType != T)
                    fiVal = afi[iEnum];
                ++iEnum;
            } while (iEnum < afi.Length);
            if (fiVal.FieldType == T)
                throw new Exception(T.FullName + ":unable to find numeric cast.");

            // Using an int list here allows for example the reset of the enums
            List<int> rgValues = new List<int>();

            for (int ifi = 0; ifi < afi.Length; ifi++)
            {

                if (afi[ifi].FieldType == T)
                {
                    Object fiEnum = afi[ifi].GetValue(null);
                    // The underlying value is read as Int32, so this needs an int based enum.
                    int iFiEnum = (Int32)fiVal.GetValue(fiEnum);
                    rgValues.Add(iFiEnum);
                }
            }

            // The strings are ordered by numeric value, not by declaration order; for values 5, 1,
            // 3 the keys are Enum_T_1, Enum_T_3, Enum_T_5.
            rgValues.Sort();
            foreach (int i in rgValues)
            {
                string result;
                result = "Enum_" + T.Name + "_" + i.ToString();
                result = rm.GetString(result);
                if (result != null)
                    result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                // A value with no resource adds null, so the array keeps one entry per member.
                rgOutput.Add(result);
            }
            return rgOutput.ToArray();
        }

        /// <summary>
        /// Get the correct enumeration entry that corresponds to the passed in string.
        /// Note that certain enum values could collide i.e. All and Unknown, if there is a clash this will fail.
        /// </summary>
        /// <param name="T">Can take any enum type</param>
        /// <param name="s">The String Resource of the given enum item to search for</param>
        /// <returns>The enum value which resolves the given string (or exception if not found)</returns>
        static public Enum LocalizeEnum(Type T, string s)
        {
            MiResourceManager rm = AssemblyResourceManager(T.Assembly);
            int cast, i;
            System.Enum e;
            string result;
            if (!T.IsEnum)
                throw new Exception(T.FullName + " is not an enumeration.");

            FieldInfo[] afi = T.GetFields();
            // e starts as the first member so it holds a value before the search loop runs.
            FieldInfo fiEnum = afi[0]; // Maybe this index is fairly arbitrary...
            FieldInfo fiVal = fiEnum;
            if (afi.Length < 2)
                throw new Exception(T.FullName + ":enumeration is empty.");
            if (fiEnum.FieldType == T)
                e = (System.Enum)afi[0].GetValue(null);
            else
                e = (System.Enum)afi[1].GetValue(null);

            for (cast = 1; cast < afi.Length; cast++)
            {
                if (afi[cast].FieldType != T)
                    fiVal = afi[cast];
            }
            if (fiVal.FieldType == T)
                throw new Exception(T.FullName + ":unable to find numeric cast.");

            for (i = 0; i < afi.Length; i++)
            {
                if (afi[i].FieldType == T)
                {
                    e = (System.Enum)afi[i].GetValue(null);     // type of enum
                    // Keys take the form Enum_Type_Value, e.g. Enum_Mode_2.
                    result = "Enum_" + T.Name + "_" + ((int)fiVal.GetValue(e)).ToString();
                    result = rm.GetString(result);
                    if (result != null)
                        result = result.Replace("&lt;", "<").Replace("&gt;", ">");
                    // The first member whose string matches exactly wins, so members that share a
                    // string always resolve to the earlier field.
                    if (String.Compare(result, s) == 0)
                        break;
                }
            }

            // The loop reached the end only if no member matched, which throws.
            if (i == afi.Length)
                throw new Exception(T.FullName + ":unable to find element corresponding to '" + s + "'");

            return e;
        }

        /// <summary>
        /// Resturns the localized string corresponding to the passed in enum value
        /// this is cast to an int for resource access, so it can be both private or public value types...
        /// </summary>
        /// <param name="objEnum">The enum value to get the localized string for</param>
        /// <returns>The localized string corresponding to the enum value</returns>
        static public string EnumString(Object objEnum)
        {
            string result = "";

            Type tEnum = objEnum.GetType();
            MiResourceManager rm = AssemblyResourceManager(tEnum.Assembly);

            FieldInfo[] afi = tEnum.GetFields();
            FieldInfo fiEnum = afi[0];
            FieldInfo fiVal = fiEnum;
            if (afi.Length < 2)
                throw new Exception(tEnum.FullName + ":enumeration is empty.");
            for (int cast = 1; cast < afi.Length; cast++)
            {
                if (afi[cast].FieldType != tEnum)
                    fiVal = afi[cast];
            }
            if (fiVal.FieldType == tEnum)
                throw new Exception(tEnum.FullName + ":unable to find numeric cast.");

            // The enum's number is read through value__ so the key uses the value, not the
            // member's name.
            int iRet = (Int32)fiVal.GetValue(objEnum);

            if (rm != null)
                result = rm.GetString("Enum_" + tEnum.Name + "_" + iRet.ToString());

            if (result != null)
                result = result.Replace("&lt;", "<").Replace("&gt;", ">");
            // Without a resource the member's name is returned.
            if (result == null)
                result = objEnum.ToString();
            return result;
        }
        /// <summary>
        /// Returns the localized string corresponding to the passed in enum value.
        /// This needs the type of the referenced enum, since it takes only the int value there is no implicit casting to an enum.
        /// </summary>
        /// <param name="tEnum">The Type associated with the passed in enum value</param>
        /// <param name="iValue">The enum value to get the localized string for</param>
        /// <returns>The localized string corresponding to the enum value</returns>
        static public string EnumString(Type tEnum, int iValue)
        {
            string sResult = "";
            MiResourceManager rm = AssemblyResourceManager(tEnum.Assembly);

            // The resource is tried first; the reflection below runs only when no string was
            // found.
            if (rm != null)
                sResult = rm.GetString("Enum_" + tEnum.Name + "_" + iValue.ToString());

            // if there is no string representation of the enum in the localization resource file
            // then take the enum name instead
            if (sResult == null)
            {
                if (!tEnum.IsEnum)
                    throw new Exception(tEnum.FullName + " is not an enumeration.");

                FieldInfo[] afi = tEnum.GetFields();
                FieldInfo fiEnum = afi[0];
                FieldInfo fiVal = fiEnum; // Maybe this index is fairly arbitrary...
                if (afi.Length < 2)
                    throw new Exception(tEnum.FullName + ":enumeration is empty.");

                if (fiEnum.FieldType == tEnum)
                {
                    System.Enum realTest = (System.Enum)afi[0].GetValue(null);
                }
                else
                {
                    System.Enum realTest = (System.Enum)afi[1].GetValue(null);
                }

                int cast;
                for (cast = 1; cast < afi.Length; cast++)
                {
                    if (afi[cast].FieldType != tEnum)
                        fiVal = afi[cast];
                }
                if (fiVal.FieldType == tEnum)
                    throw new Exception(tEnum.FullName + ":unable to find numeric cast.");

                int i;
                for (i = 0; i < afi.Length; i++)
                {
                    if (afi[i].FieldType == tEnum)
                    {
                        System.Enum e = (System.Enum)afi[i].GetValue(null);     // type of enum
                        // The first member with this number supplies the name, so with duplicate
                        // values the earlier field is used.
                        if ((Int32)fiVal.GetValue(e) == iValue)
                        {
                            sResult = e.ToString();
                            break;
                        }
                    }
                }
                // A number that matches no member throws rather than returning a default.
                if (i == afi.Length)
                    throw new Exception(tEnum.FullName + ":unable to find element corresponding to '" + iValue.ToString() + "'");
            }
            return sResult;
        }
        #endregion Static Methods
        /// <summary>
        /// Localize a string key against the resources of the assembly of the given declaring type,
        /// using that type's name as the key prefix.
        /// </summary>
        /// <param name="declaringType">The class whose resources and name are used.</param>
        /// <param name="sMsgId">The CCID value in the resources to return.</param>
        /// <param name="params">Any number of formatting elements to use for the resource if it contains formatting strings.</param>
        /// <returns>The request string</returns>
        static public string LocalizeString(Type declaringType, String sMsgId, params object[] @params)
        {
            return IntLocalizeString(sMsgId, declaringType, @params);
        }
        static public string LocalizeString(Type declaringType, System.Enum enumValue, params object[] @params)
        {
            return IntLocalizeString(enumValue.ToString(), declaringType, @params);
        }

        /// <summary>
        /// Localize a string in the code by returning the replacement string from the relevant language file
        /// given by the Assembly where the base class of the call stack is found.
        /// </summary>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public string LocalizeString(string sMsgId, params object[] @params)
        {
            return IntLocalizeString(sMsgId, BaseClass, @params);
        }
        /// <summary>
        /// Called the same as the string version Localize String but instead the enum value can be
        /// passed in directly and once again the chopping is performed up until the Localization object
        /// before the class object is used, to localize.
        /// This is the default recommended usage for Localization.
        /// </summary>
        /// <param name="enumValue">The enum value of the string (resource name) desired.</param>
        /// <param name="params">Any number of formatting elements to use for the resource if it contains formatting strings.</param>
        /// <returns>The request string</returns>
        static public string LocalizeString(Enum enumValue, params object[] @params)
        {
            // BaseClass is read once and reused, because every read walks the stack again.
            Type thisClassType = BaseClass;

            // A RuntimeMethodHandle or null class means the walk did not reach the caller, so the
            // stack is traced before the lookup; the lookup is still tried with that type.
            if (typeof(System.RuntimeMethodHandle) == thisClassType || thisClassType == null)
            {
                if (Preferences.InfoTrace != null)
                {
                    Preferences.InfoTrace("RuntimeMethodHandle");
                    Preferences.InfoTrace("Possible inline optimization broke call stack for " + enumValue.ToString());
                    StackTrace the_stack = new StackTrace();
                    for (int i = 0; i < the_stack.FrameCount; ++i)
                    {
                        // This assumes every frame has a declaring type; a frame without one would
                        // throw here.
                        Preferences.InfoTrace("Type " + i.ToString() + " " + the_stack.GetFrame(i).GetMethod().DeclaringType.ToString());
                    }
                }
            }

            return IntLocalizeString(enumValue.ToString(), thisClassType, @params);
        }

        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, string sMsgId, params object[] @params)
        {
            // The caption key is always "MBCaption" when no caption enum is given.
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", sMsgId, BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumCap, Enum enumValue, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumValue, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", enumValue.ToString(), BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, string sMsgId, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", sMsgId, BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumCap, Enum enumValue, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumValue, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", enumValue.ToString(), BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, string sMsgId, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", sMsgId, BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumCap, Enum enumValue, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumValue, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", enumValue.ToString(), BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, string sMsgId, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", sMsgId, BaseClass, MessageBoxButtons.OK, mbi, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumCap, Enum enumValue, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, MessageBoxButtons.OK, mbi, @params);
        }
        /// <summary>
        /// A recommended version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBoxExtra(List<ExtraDialogButton> _extraButtons, Form frmParent, Enum enumValue, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(_extraButtons, frmParent, "MBCaption", enumValue.ToString(), BaseClass, MessageBoxButtons.OK, mbi, @params);
        }



        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, string sMsgId, params object[] @params)
        {
            // The legacy overloads pass no extra buttons and otherwise behave like the Extra ones.
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", sMsgId, BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumCap, Enum enumValue, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumValue, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", enumValue.ToString(), BaseClass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, string sMsgId, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", sMsgId, BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumCap, Enum enumValue, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumValue, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", enumValue.ToString(), BaseClass, mbb, mbi, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, string sMsgId, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", sMsgId, BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumCap, Enum enumValue, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumValue, MessageBoxButtons mbb, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", enumValue.ToString(), BaseClass, mbb, MessageBoxIcon.Asterisk, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, string sMsgId, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", sMsgId, BaseClass, MessageBoxButtons.OK, mbi, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumCap, Enum enumValue, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, enumCap.ToString(), enumValue.ToString(), BaseClass, MessageBoxButtons.OK, mbi, @params);
        }
        /// <summary>
        /// A legacy/reference version of this function that returns the requested Message Box string and parameterizes as well for
        /// both a user and remembered choice times.
        /// </summary>
        /// <param name="frmParent"></param>
        /// <param name="sMsgId"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        static public DialogResult LocalizeMsgBox(Form frmParent, Enum enumValue, MessageBoxIcon mbi, params object[] @params)
        {
            return IntLocalizeMsgBox(null, frmParent, "MBCaption", enumValue.ToString(), BaseClass, MessageBoxButtons.OK, mbi, @params);
        }

        /// <summary>
        /// Carry out localization of complete menus and toolbars quickly using
        /// this class as a convenience
        /// </summary>
        /// <param name="menu"></param>
        static public void Localize(ContextMenu menu)
        {
            // the Localization is patrimonial at this sequencing, though we would choose to use
            // the frame count to find the base function to operate...
            Type c = BaseClass;

            // This exists because only Control has the name associated with the meta data at the class
            MiResourceManager rm = AssemblyResourceManager(c.Assembly);
            // Menu keys use the name of the calling class, since a menu carries no class of its
            // own.
            foreach (MenuItem thisMenuItem in menu.MenuItems)
                IntLocalize(thisMenuItem, c.Name, rm);
        }


        /// <summary>
        /// For this version it's also necessary to verbatim state the class name which is not only a potential point of
        /// name confusiion, but a maintenance problem areas of which are using that class are needed.
        /// </summary>
        /// <param name="ctl">Any Control otr MenuItem or ToolStruct to Localize</param>
        /// <param name="base">The Class of the Control, Menu or ToolStrip</param>
        static public void Localize(Control ctl, Type @base, ToolTip toolTips)
        {
            //=============================================================================
            //this procedure loops through a single form and localizes any captions
            //it is passed a reference to the form, a reference to the resource manager class, to the base class name to search the resources
            //=============================================================================
            //THIS FUNCTION CAN BE CALLED RECURSIVELY -- BE CAREFUL!! ONLY NON-STRUCTURAL
            //CHANGES SHOULD BE MADE BEFORE THE RECURSION OR AFTER THE RECURSION (AFTER IS SAFER)
            //=============================================================================

            MiResourceManager rm = AssemblyResourceManager(@base.Assembly);

            // The given type decides both the assembly searched and the key prefix, regardless of
            // the control's own type.
            IntLocalize(ctl, toolTips, @base.Name, rm);
        }
        static public void Localize(Control ctl, ToolTip toolTips)
        {
            //=============================================================================
            //this procedure loops through a single form or tabcontrol and localizes any captions
            //it is passed a reference to the base class, a reference to the form, a collection of
            //captions, and a collection of tooltips
            //=============================================================================
            //THIS FUNCTION CALLS ITSELF REPEATEDLY -- BE CAREFUL!! ONLY NON-STRUCTURAL
            //CHANGES SHOULD BE MADE BEFORE THE RECURSION OR AFTER THE RECURSION (AFTER IS SAFER)
            //=============================================================================

            Type c = ctl.GetType();
            // The control's runtime type decides the assembly and key prefix, so a derived form is
            // looked up under the derived class's name.
            MiResourceManager rm = AssemblyResourceManager(c.Assembly);

            IntLocalize(ctl, toolTips, c.Name, rm);
        }
        #endregion Public members - Methods + Properties + Events - Not Visibility specific

        /// <summary>
        /// Holds the resources of an assembly merged with those of its english, neutral language
        /// and specific culture satellite assemblies, later ones overriding earlier ones.
        /// </summary>
        private class MiResourceManager
        {
            /// <summary>
            /// Maps every resource key to its value after all satellites are merged; it is filled
            /// only in the constructor.
            /// </summary>
            private Dictionary<string, object> m_resources;

            private void AddResourcesToMap(Assembly _asmTarget, string _language)
            {
                string[] rgNames = _asmTarget.GetManifestResourceNames();
                string sResourceName = String.Empty;
                // With no language this matches the main assembly's "X.Resources.resources"; with
                // a language, e.g. "de", it matches "X.Resources.de.resources" in a satellite.
                string sSuffix = ".Resources.resources";
                if (!String.IsNullOrEmpty(_language))
                    sSuffix = ".Resources." + _language + ".resources";

                // prefer the Properties resources if there are several candidates
                for (int i = 0; i < rgNames.Length; ++i)
                {
                    // A later match replaces an earlier one, so without a ".Properties" candidate
                    // the last matching name is the one that is read.
                    if (rgNames[i].EndsWith(sSuffix))
                    {
                        sResourceName = rgNames[i];
                        if (rgNames[i].EndsWith(".Properties" + sSuffix))
                            break;
                    }
                }
                // When nothing ends with the suffix the first manifest resource is read instead,
                // whatever its kind.
                if (String.IsNullOrEmpty(sResourceName) && rgNames.Length > 0)
                    sResourceName = rgNames[0];
                if (String.IsNullOrEmpty(sResourceName))
                    return;

                ResourceReader reader = new ResourceReader(_asmTarget.GetManifestResourceStream(sResourceName));
                IDictionaryEnumerator en = reader.GetEnumerator();
                while (en.MoveNext())
                {
                    string sKey = en.Key.ToString();
                    // A replaced value that holds resources is disposed before it is overwritten,
                    // so a key shared by two satellites keeps only the later object alive.
                    if (m_resources.ContainsKey(sKey))
                    {
                        IDisposable oldValue = m_resources[sKey] as IDisposable;
                        if (oldValue != null)
                            oldValue.Dispose();
                    }
                    // The indexer adds new keys and overwrites duplicates; the last satellite
                    // merged decides the value.
                    m_resources[sKey] = en.Value;
                }
                reader.Close();
            }

            public MiResourceManager(Assembly _asmTarget, string _location, string _language)
            {
                m_resources = new Dictionary<string, object>();
                // The main assembly's own resources are loaded first so that the english, neutral
                // and specific culture satellites loaded after it override any key they share.
                AddResourcesToMap(_asmTarget, String.Empty);

                string sDirectory = Path.GetDirectoryName(_location);
                string sName = Path.GetFileNameWithoutExtension(_location);
                // A satellite folder may hold the resources under the assembly name without its
                // trailing "P", so each lookup below retries with that shorter name when the full
                // name is not found.
                bool bTrailingP = sName.EndsWith("P");
                string sShortName = null;
                if (bTrailingP)
                    sShortName = sName.Substring(0, sName.Length - 1);

                string sPath = Path.Combine(sDirectory, Path.Combine("en", sName + ".resources.dll"));
                if (File.Exists(sPath))
                {
                    AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sPath), "en");
                }
                else if (bTrailingP)
                {
                    sPath = Path.Combine(sDirectory, Path.Combine("en", sShortName + ".resources.dll"));
                    if (File.Exists(sPath))
                        AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sPath), "en");
                }

                bool bNeutralLoaded = false;
                // Only a specific culture such as "de-DE" has a separate two letter neutral
                // folder; for a two letter language this step is skipped and the culture step
                // below loads that folder instead.
                if (_language.Length > 2)
                {
                    // The neutral language is the first two characters, e.g. "de-DE" gives the
                    // folder "de".
                    sPath = Path.Combine(sDirectory, Path.Combine(_language.Substring(0, 2), sName + ".resources.dll"));
                    if (File.Exists(sPath))
                    {
                        AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sPath), _language.Substring(0, 2));
                        bNeutralLoaded = true;
                    }
                }
                // The short name is tried for the neutral folder only when the full name found
                // nothing, so one neutral satellite at most is merged.
                if (!bNeutralLoaded && bTrailingP && _language.Length > 2)
                {
                    sPath = Path.Combine(sDirectory, Path.Combine(_language.Substring(0, 2), sShortName + ".resources.dll"));
                    if (File.Exists(sPath))
                        AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sPath), _language.Substring(0, 2));
                }

                // The specific culture is merged last, so its strings win over english and the
                // neutral language.
                string sCulturePath = Path.Combine(sDirectory, Path.Combine(_language, sName + ".resources.dll"));
                if (File.Exists(sCulturePath))
                {
                    AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sCulturePath), _language);
                }
                else if (bTrailingP)
                {
                    sCulturePath = Path.Combine(sDirectory, Path.Combine(_language, sShortName + ".resources.dll"));
                    if (File.Exists(sCulturePath))
                        AddResourcesToMap(Assembly.ReflectionOnlyLoadFrom(sCulturePath), _language);
                }
            }

            public string GetString(string _id)
            {
                // A key present with a null value is treated like a missing key, so callers see
                // null in both cases.
                if (m_resources.ContainsKey(_id) && m_resources[_id] != null)
                    return m_resources[_id].ToString();
                return null;
            }
        }
    }
}
