using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    // The members of Preferences, PolyGon and ConfigurationOptions that their callers use and the files lack.
    public static partial class Preferences
    {
        /// <summary>HKLM\SOFTWARE\Norrato International\&lt;AppSubKeyName&gt;, opened for writing (made if absent); null when the registry refuses.</summary>
        public static RegistryKey AppRegistryKey
        {
            get
            {
                RegistryKey key = null;
                try
                {
                    key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Norrato International\\" + AppSubKeyName);
                }
                catch (Exception e)
                {
                    if (InfoTrace != null)
                        InfoTrace(e.Message);
                }
                return key;
            }
        }

        /// <summary>Registers a thread made by the AllocateThread overloads (dead ones are dropped).</summary>
        public static void AllocateThread(Thread thread)
        {
            lock (allocatedThreads)
            {
                allocatedThreads.RemoveAll(kvp => (kvp.Key.ThreadState & (ThreadState.Stopped | ThreadState.Aborted)) != 0);
                allocatedThreads.Add(new KeyValuePair<Thread, DateTime>(thread, DateTime.Now));
            }
        }
    }

    public partial class PolyGon
    {
        private void CalculateBounds()
        {
            double l = double.MaxValue, t = double.MaxValue, r = double.MinValue, b = double.MinValue;
            foreach (PointD p in m_Points)
            {
                l = Math.Min(l, p.X); r = Math.Max(r, p.X);
                t = Math.Min(t, p.Y); b = Math.Max(b, p.Y);
            }
            m_Bounds = m_Points.Count == 0 ? new RectangleF() : new RectangleF((float)l, (float)t, (float)(r - l), (float)(b - t));
        }
    }

    public partial class ConfigurationOptions
    {
        /// <summary>The text an option control stands for: a check box "True"/"False", a numeric box its number, others their Text.</summary>
        private static string GetControlValue(Control ctrl)
        {
            CheckBox cb = ctrl as CheckBox;
            if (cb != null)
                return cb.Checked.ToString();
            NumericUpDown nud = ctrl as NumericUpDown;
            if (nud != null)
                return nud.Value.ToString();
            return ctrl.Text;
        }

        private static void SetControlValue(Control ctrl, string strVal)
        {
            CheckBox cb = ctrl as CheckBox;
            NumericUpDown nud = ctrl as NumericUpDown;
            decimal d;
            if (cb != null)
                cb.Checked = strVal == Boolean.TrueString || strVal == "1";
            else if (nud != null && decimal.TryParse(strVal, out d))
                nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, d));
            else if (nud == null)
                ctrl.Text = strVal ?? string.Empty;
        }
    }
}

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>A control that localizes itself: Localization leaves it and its children alone.</summary>
    public interface ILocalisedControl
    {
    }

    /// <summary>The answer an anti-nag item forces (AntiNagItem.Disallow).</summary>
    public static class DialogDisallow
    {
        public const DialogResult AlwaysOK = DialogResult.OK;
        public const DialogResult AlwaysCancel = DialogResult.Cancel;
        public const DialogResult AlwaysAbort = DialogResult.Abort;
        public const DialogResult AlwaysRetry = DialogResult.Retry;
        public const DialogResult AlwaysIgnore = DialogResult.Ignore;
        public const DialogResult AlwaysYes = DialogResult.Yes;
        public const DialogResult AlwaysNo = DialogResult.No;
    }

    public partial class Localization
    {
        /// <summary>Shows the localized message sMsgId (caption sCapId) of tBase's resources in a MessageBoxEx, whose
        /// "don't ask again" answers are kept per message id through the anti-nag items.</summary>
        static private DialogResult IntLocalizeMsgBox(List<ExtraDialogButton> _extraButtons, Form frmParent, string sCapId, string sMsgId, Type tBase, MessageBoxButtons mbb, MessageBoxIcon mbi, params object[] @params)
        {
            string sCaption = IntLocalizeString(sCapId, tBase) ?? sCapId;
            string sText = IntLocalizeString(sMsgId, tBase, @params) ?? sMsgId;
            using (MessageBoxEx mb = new MessageBoxEx())
            {
                mb.GetDefaultDialogResponse = GetDefaultDialogResponse;
                mb.SetDefaultDialogResponse = SetDefaultDialogResponse;
                if (_extraButtons != null)
                    mb.ExtraButtons = _extraButtons;
                return mb.Show(frmParent, sMsgId, sText, sCaption, mbb, mbi);
            }
        }
    }
}
