using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// The console's settings in a user's profile: window position, navigator width and the selected node.
    /// <see cref="Dirty"/> tells that a value changed since they were read or written.
    /// </summary>
    public sealed class AdminConsoleProfileSettings : IXmlSerializable
    {
        private Rectangle m_WindowBounds;
        private bool m_WindowMaximized;
        private int m_NavigatorSplitterDistance;
        private string m_NavigatorSelectedNodePath;

        public bool Dirty { get; set; }

        public int NavigatorSplitterDistance
        {
            get { return m_NavigatorSplitterDistance; }
            set
            {
                Dirty |= m_NavigatorSplitterDistance != value;
                m_NavigatorSplitterDistance = value;
            }
        }

        /// <summary>
        /// The navigator path of the selected node, its levels separated by '\'.
        /// </summary>
        public string NavigatorSelectedNodePath
        {
            get { return m_NavigatorSelectedNodePath; }
            set
            {
                Dirty |= m_NavigatorSelectedNodePath != value;
                m_NavigatorSelectedNodePath = value;
            }
        }

        /// <summary>
        /// Places <paramref name="form"/> where it was saved; a form without a saved position keeps its own.
        /// </summary>
        public void LoadWindowPosition(Form form)
        {
            if (m_WindowBounds.IsEmpty)
            {
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = m_WindowBounds;
            if (m_WindowMaximized)
            {
                form.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Takes the position of <paramref name="form"/>; a maximised or minimised form gives its normal bounds.
        /// </summary>
        public void SaveWindowPosition(Form form)
        {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            bool maximized = form.WindowState == FormWindowState.Maximized;
            Dirty |= bounds != m_WindowBounds || maximized != m_WindowMaximized;
            m_WindowBounds = bounds;
            m_WindowMaximized = maximized;
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var element = (XElement)XNode.ReadFrom(reader);
            XElement window = element.Element("Window");
            if (window != null)
            {
                m_WindowBounds = new Rectangle((int)window.Attribute("X"), (int)window.Attribute("Y"), (int)window.Attribute("Width"), (int)window.Attribute("Height"));
                m_WindowMaximized = (bool)window.Attribute("Maximized");
            }
            m_NavigatorSplitterDistance = (int?)element.Element("NavigatorSplitterDistance") ?? 0;
            m_NavigatorSelectedNodePath = (string)element.Element("NavigatorSelectedNodePath");
            Dirty = false;
        }

        public void WriteXml(XmlWriter writer)
        {
            new XElement("Window",
                new XAttribute("X", m_WindowBounds.X), new XAttribute("Y", m_WindowBounds.Y),
                new XAttribute("Width", m_WindowBounds.Width), new XAttribute("Height", m_WindowBounds.Height),
                new XAttribute("Maximized", m_WindowMaximized)).WriteTo(writer);
            new XElement("NavigatorSplitterDistance", m_NavigatorSplitterDistance).WriteTo(writer);
            if (m_NavigatorSelectedNodePath != null)
            {
                new XElement("NavigatorSelectedNodePath", m_NavigatorSelectedNodePath).WriteTo(writer);
            }
        }
    }
}
