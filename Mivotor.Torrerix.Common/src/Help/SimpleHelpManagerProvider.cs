/*
 * Maps controls to help topics and answers F1 on them. Registering a topic subscribes the
 * control's HelpRequested event once. The handler walks from the requesting control up through its
 * parents to the first registered topic that is not Invalid, and asks the HelpManager to show it
 * for the control's form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Torrerix.Help
{
    /// <summary>
    /// Gives controls of a form their help topic: F1 (help requested) on a control opens its topic, or the
    /// topic of its nearest parent that has one.
    /// </summary>
    public class SimpleHelpManagerProvider : Component
    {
        private readonly Dictionary<Control, HelpTopicId> m_Topics = new Dictionary<Control, HelpTopicId>();
        private readonly HelpManager m_Manager = new HelpManager();

        public SimpleHelpManagerProvider()
        {
        }

        public SimpleHelpManagerProvider(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public HelpManager Manager
        {
            get { return m_Manager; }
        }

        public void SetAssociatedHelpTopic(Control control, HelpTopicId topicId)
        {
            // Subscribes only on the first registration, so registering again just replaces the
            // topic and F1 runs the handler once.
            if (!m_Topics.ContainsKey(control))
            {
                control.HelpRequested += OnHelpRequested;
            }
            m_Topics[control] = topicId;
        }

        public HelpTopicId GetAssociatedHelpTopic(Control control)
        {
            for (Control current = control; current != null; current = current.Parent)
            {
                HelpTopicId topicId;
                // A control registered with Invalid is passed over and the search goes on to its
                // parent; None comes back when no control up the chain has a usable topic.
                if (m_Topics.TryGetValue(current, out topicId) && topicId != HelpTopicId.Invalid)
                {
                    return topicId;
                }
            }
            return HelpTopicId.None;
        }

        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            var control = (Control)sender;
            // The event counts as handled only when DisplayTopicId reports success, which leaves
            // other handling to the rest of Windows Forms otherwise.
            e.Handled = m_Manager.DisplayTopicId(control.FindForm(), GetAssociatedHelpTopic(control));
        }
    }
}
