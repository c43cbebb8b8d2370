/*
 * Abstract base shared by every peak parameter. It supplies the ValueModified event and plain
 * storage for a display name, a global key and a global default. It requires each subclass to
 * expose its editing control and to convert its value to and from a double.
 */
using System;

namespace Norrato.TOFDS
{
    public abstract class PeakParameter
    {
        #region "Events"

        public event EventHandler ValueModified;

        #endregion

        #region "Declarations"

        private double m_GlobalDefault;
        private String m_DisplayName;
        private Enum m_GlobalKey;

        #endregion

        #region "Methods"

        public void UpdateValue()
        {
            // The event is raised only when at least one handler is attached, and the sender is
            // this parameter.
            if (ValueModified != null)
            {
                ValueModified(this, new EventArgs());
            }
        }
        public abstract Double ToDouble();
        public abstract void FromDouble(Double _value);

        #endregion
        #region "Properties"

        public abstract System.Windows.Forms.Control Control
        {
            get;
        }

        public virtual String DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public virtual Enum GlobalKey
        {
            get { return m_GlobalKey; }
            set { m_GlobalKey = value; }
        }

        public virtual Double GlobalDefaultValue
        {
            get { return m_GlobalDefault; }
            set { m_GlobalDefault = value; }
        }
        #endregion
    }
}
