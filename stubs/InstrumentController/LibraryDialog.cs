// Stand-in for the instrument controller (see Program.cs): opens a dialog of a configuration library (one that
// no configuration plug-in of the parts opens, e.g. 007's hardware browse) with the running driver's send/receive.
namespace Stubs.InstrumentController
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK;

    internal static class LibraryDialog
    {
        /// <summary>
        /// Creates <paramref name="typeName"/> of bin/<paramref name="assemblyName"/>.dll with the texts and then the
        /// send/receive as its constructor's arguments and shows it; with <paramref name="closeAfterSeconds"/> its
        /// grids are printed and it is closed after that time. Its public text properties are printed at the end.
        /// </summary>
        public static void Show(string assemblyName, string typeName, int? closeAfterSeconds, string[] texts, IConfigSendReceive sendReceive, Action<string> print)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName + ".dll"));
            Type type = assembly.GetType(typeName, true);
            using (var form = (Form)Activator.CreateInstance(type, texts.Cast<object>().Concat(new object[] { sendReceive }).ToArray()))
            {
                print("dialog: " + form.Text);
                Timer closer = null;
                if (closeAfterSeconds.HasValue)
                {
                    closer = new Timer { Interval = Math.Max(1, closeAfterSeconds.Value) * 1000 };
                    closer.Tick += (sender, e) =>
                    {
                        closer.Stop();
                        PrintGrids(form, print);
                        form.Close();
                    };
                    closer.Start();
                }
                DialogResult result = form.ShowDialog();
                if (closer != null)
                    closer.Dispose();
                print("dialog closed: " + result);
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (property.PropertyType == typeof(string) && property.CanRead)
                        print(string.Format("  {0} = {1}", property.Name, property.GetValue(form)));
            }
        }

        private static void PrintGrids(Control parent, Action<string> print)
        {
            foreach (Control control in parent.Controls)
            {
                var grid = control as DataGridView;
                if (grid != null)
                    foreach (DataGridViewRow row in grid.Rows)
                        print(string.Format("  row of {0}: {1}", grid.Name, string.Join(", ", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))));
                PrintGrids(control, print);
            }
        }
    }
}
