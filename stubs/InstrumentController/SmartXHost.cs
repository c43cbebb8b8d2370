// Stand-in for the instrument controller (see Program.cs): the SmartX editor (smart startup, shutdown and standby) of
// one device's driver. It finds the SmartX plug-in of the driver ID (a public class with [DriverID] implementing
// IInitSmartXPlugIn in an assembly under Drivers/), builds the symbol tree as the method editor does, lets the DDK V2
// SmartX editor initialize the plug-in, and shows (and prints) the settings and the steps the tasks write.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Driver;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    internal sealed class SmartXHost
    {
        private readonly string m_DriverID;
        private readonly Action<string> m_Print;

        public SmartXHost(string driverID, Action<string> print)
        {
            m_DriverID = driverID;
            m_Print = print;
        }

        /// <summary>The file the SmartX methods are written to.</summary>
        public string MethodFile
        {
            get { return Path.Combine(Path.GetTempPath(), "InstrumentController", m_DriverID + ".smartx.txt"); }
        }

        /// <summary>The SmartX plug-in class of a driver ID, from the assemblies in the Drivers folders; null when none.</summary>
        public static Type FindPlugIn(string driverID)
        {
            string drivers = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Drivers");
            foreach (string file in Directory.GetFiles(drivers, "*.dll", SearchOption.AllDirectories))
            {
                Type[] types;
                try
                {
                    Assembly assembly = Assembly.LoadFrom(file);
                    if (!assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(IInitSmartXPlugIn).Assembly.GetName().Name))
                        continue;
                    types = assembly.GetTypes();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(type => type != null).ToArray();
                }
                Type found = types.FirstOrDefault(type => type.IsPublic && !type.IsAbstract && typeof(IInitSmartXPlugIn).IsAssignableFrom(type)
                    && type.GetCustomAttributes(typeof(DriverIDAttribute), false).Cast<DriverIDAttribute>().Any(attribute => attribute.DriverID == driverID));
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Builds the SmartX methods on the symbol table (with the values the running driver reported, when it runs);
        /// "external" as an argument takes the startup for external control; "step=&lt;path&gt;" arguments make the base
        /// method (the instrument method the SmartX methods are for) of steps of those symbols. With
        /// <paramref name="seconds"/> the editor's window is shown for that many seconds.
        /// </summary>
        public void Run(string symbolTable, SymbolTable driverValues, int? seconds, IEnumerable<string> arguments)
        {
            Type plugInType = FindPlugIn(m_DriverID);
            if (plugInType == null)
            {
                m_Print("no SmartX plug-in is installed for " + m_DriverID);
                return;
            }
            var editor = new SmartXEditor { ExternalControl = arguments.Contains("external") };
            var devices = SymbolTree.Load(symbolTable).Where(symbol => symbol.Type == SymbolType.Device).ToList();
            foreach (ISymbol device in devices)
            {
                if (driverValues != null)
                {
                    foreach (PropertyEntry property in driverValues.Devices.SelectMany(entry => entry.Properties).Where(entry => entry.Value != null))
                    {
                        ISymbol symbol = property.Path.StartsWith(device.Name + ".", StringComparison.Ordinal) ? device.Child(property.Path.Substring(device.Name.Length + 1)) : null;
                        if (symbol != null)
                            SymbolTree.SetValue(symbol, property.Value);
                    }
                }
                m_Print(string.Format("SmartX editor: {0} for {1}", plugInType.FullName, device.Path));
                editor.AddPlugIn((IInitSmartXPlugIn)Activator.CreateInstance(plugInType), m_DriverID, device);
            }
            var steps = arguments.Where(argument => argument.StartsWith("step=", StringComparison.Ordinal)).Select(argument => argument.Substring(5)).ToList();
            if (steps.Count > 0)
            {
                var baseMethod = new EditMethod(EditMode.Edit);
                foreach (string path in steps)
                {
                    ISymbol symbol = devices.Select(device => path.StartsWith(device.Name + ".", StringComparison.Ordinal) ? device.Child(path.Substring(device.Name.Length + 1)) : null)
                        .FirstOrDefault(found => found != null);
                    if (symbol == null)
                        m_Print("no symbol " + path);
                    else
                        baseMethod.GetFirstTimeStepOfStage(SeparationMethodStage.Default).SymbolSteps.Add(baseMethod.CreateStep(symbol, null));
                }
                editor.BaseMethod = baseMethod;
                m_Print("base method: " + string.Join(", ", steps));
            }
            var text = new StringBuilder();
            foreach (var part in new[] { Tuple.Create("startup", (ISmartX)editor.Startup), Tuple.Create("shutdown", (ISmartX)editor.Shutdown), Tuple.Create("standby", (ISmartX)editor.Standby) })
            {
                text.AppendLine(part.Item1 + " settings:").Append(SmartXEditor.SettingsText(part.Item2));
                text.AppendLine(part.Item1 + " method:").Append(editor.MethodText(part.Item2));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(MethodFile));
            File.WriteAllText(MethodFile, text.ToString());
            m_Print(text.ToString().TrimEnd());
            m_Print("SmartX methods written to " + MethodFile);
            if (!seconds.HasValue)
                return;
            var form = new Form { Text = "SmartX - " + m_DriverID, Size = new Size(900, 600) };
            form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9), Text = text.ToString().Replace("\n", Environment.NewLine) });
            var closer = new Timer { Interval = Math.Max(1, seconds.Value) * 1000 };
            closer.Tick += (sender, e) =>
            {
                closer.Stop();
                form.Close();
            };
            form.Shown += (sender, e) => closer.Start();
            Application.Run(form);
            m_Print("SmartX editor closed");
        }
    }
}
