/*
 * Shows a SQL Server connection string in a WinForms text box with the password masked as five '●'
 * characters, keeping the real password in a field. The setter stores the password and masks it.
 * The getter re-parses the box text and restores the stored password only while the shown password
 * is all mask characters.
 */
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
    internal class ConnectionStringTextBoxController
    {
        private const char c_PasswordChar = '●';
        private static readonly string s_PasswordChars = new string(c_PasswordChar, 5);

        private TextBox m_TextBox;
        private string m_Password;

        public ConnectionStringTextBoxController(TextBox textBox)
        {
            m_TextBox = textBox;

            m_TextBox.Text = string.Empty;
        }

        public string ConnectionString
        {
            get
            {
                var builder = new SqlConnectionStringBuilder(m_TextBox.Text);

                // Also true for an empty password, so clearing it brings back the stored one. If
                // nothing was set yet, the password becomes empty. A password the user typed over
                // the mask is kept as typed.
                if (builder.Password.All(c => c == c_PasswordChar))
                {
                    builder.Password = m_Password ?? string.Empty;
                }

                return builder.ConnectionString;
            }
            set
            {
                var builder = new SqlConnectionStringBuilder(value);

                m_Password = builder.Password;
                builder.Password = s_PasswordChars;

                m_TextBox.Text = builder.ConnectionString;
            }
        }
    }
}
