/*
 * Hosts one method editor control inside a host method-editor page, forwarding config, display and
 * commit calls to it and linking its modified state to the host's edit method. A derived
 * constructor must call SetMethodEditorControl first, since every forwarding member reads
 * MethodEditor. Initialize then subscribes to the page's validation event, which commits the
 * embedded editor, and picks a help topic from the editor's runtime type. When the embedded editor
 * becomes modified, the host edit method is flagged as modified too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls.Method;
using Brimerel.GCMS.Hermes.Controls.Method.Detector;
using Brimerel.GCMS.Hermes.Controls.Method.Inlet;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    internal abstract class MethodEditorControlCm : UserControl, IInitPage
    {
        public MethodEditorControlCm(IEditorPlugIn editor)
        {
            this.EditorPlugIn = editor;
        }

        public IEditMethod EditMethod { get; private set; }

        /// <summary>
        /// Has no backing field: the embedded editor owns the flag, so reading or writing it before
        /// SetMethodEditorControl throws a NullReferenceException.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return MethodEditor.IsModified;
            }
            set
            {
                MethodEditor.IsModified = value;
            }
        }

        protected MethodEditorControl MethodEditor { get; private set; }

        protected IEditorPlugIn EditorPlugIn { get; private set; }

        protected IPage Page { get; private set; }

        /// <summary>
        /// Passes on only a change to modified, never a reset, so clearing the editor's flag leaves
        /// the host's flag as it is. EditMethod stays null until Initialize, so edits made before
        /// then are not reported, and SetModified is skipped when the host is already marked.
        /// </summary>
        private void MethodEditor_IsModifiedChanged(object sender, EventArgs e)
        {
            if (MethodEditor.IsModified)
            {
                if (null != EditMethod && !EditMethod.Modified)
                {
                    EditMethod.SetModified();
                }
            }
        }

        /// <summary>
        /// Routes the host page's validation event through the virtual hook so subclasses can
        /// replace what validation does.
        /// </summary>
        private void Component_PageValidationEvent(object sender, PageValidationArgs e)
        {
            this.OnPageValidationEvent(sender, e);
        }

        public virtual void SetConfig(HermesConfig config)
        {
            MethodEditor.SetConfig(config);
        }

        public virtual void ShowMethod(HermesMethod method)
        {
            MethodEditor.ShowMethod(method);
        }

        public virtual bool CommitMethod(HermesMethod method)
        {
            return MethodEditor.CommitMethod(method);
        }

        /// <summary>
        /// Copies the editor's size and scroll settings onto this wrapper before docking the editor
        /// to fill it, so the wrapper takes the editor's size. Location and Dock are set between
        /// BeginInit and EndInit. The modified handler is attached last, after the editor is added
        /// to Controls.
        /// </summary>
        protected void SetMethodEditorControl(MethodEditorControl editor)
        {
            this.MethodEditor = editor;
            this.Size = editor.Size;
            this.AutoScrollMinSize = editor.AutoScrollMinSize;
            this.AutoScroll = editor.AutoScroll;
            editor.BeginInit();
            editor.Location = Point.Empty;
            editor.Dock = DockStyle.Fill;
            editor.EndInit();
            this.Controls.Add(editor);
            editor.IsModifiedChanged += new EventHandler(this.MethodEditor_IsModifiedChanged);
        }

        /// <summary>
        /// By default, page validation commits the editor's pending input; an override that does
        /// not call this skips that commit.
        /// </summary>
        protected virtual void OnPageValidationEvent(object sender, PageValidationArgs e)
        {
            this.MethodEditor.Commit();
        }

        /// <summary>
        /// Picks the topic by runtime type. The checks run in the order written and the first match
        /// wins. An editor of any unlisted type gets the oven topic, the same as OvenControl. A
        /// page without help support is left unchanged.
        /// </summary>
        private void SetHelpTopicID(IPageHelpSupport helpSupport)
        {
            if (helpSupport == null)
            {
                return;
            }

            MethodEditorControl editor = this.MethodEditor;

            if (editor is OvenControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_Oven;
            }
            else if (editor is SSLControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_SSL;
            }
            else if (editor is PTVControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_PTV;
            }
            else if (editor is FIDControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_FID;
            }
            else if (editor is TCDControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_TCD;
            }
            else if (editor is ECDControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_ECD;
            }
            else if (editor is NPDControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_NPD;
            }
            else if (editor is FPDControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_FPD;
            }
            else if (editor is AuxTemperatureControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_TEMPAUX;
            }
            else if (editor is AuxCarrierControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_AFC;
            }
            else if (editor is EventsControl)
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_Events;
            }
            else
            {
                helpSupport.TopicId = Mivotor.Torrerix.Help.HelpTopicId.HermesMethodEditorPlugin_Oven;
            }
        }

        /// <summary>
        /// Stores the page and edit method before subscribing, so the validation handler and the
        /// modified propagation can use them. Each call adds one more subscription to the page's
        /// event.
        /// </summary>
        public virtual void Initialize(IPage page, IEditMethod editMethod)
        {
			this.Page = page;
            this.EditMethod = editMethod;
            this.Page.Component.PageValidationEvent += new EventHandler<PageValidationArgs>(this.Component_PageValidationEvent);
            // The as cast gives null for pages without help support, and SetHelpTopicID then
            // returns without doing anything.
            this.SetHelpTopicID(page as IPageHelpSupport);
        }
    }
}
