using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace Brimerel.GCMS.Controls
{
    /// <summary>An IP address entry; <see cref="IPAddress"/> is null while the text is no address.</summary>
    public class IPAddressControl : TextBox
    {
        [DefaultValue(null)]
        public IPAddress IPAddress
        {
            get
            {
                IPAddress address;
                return IPAddress.TryParse(Text.Trim(), out address) ? address : null;
            }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }
    }
}
