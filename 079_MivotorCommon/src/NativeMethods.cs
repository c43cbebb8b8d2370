using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Mivotor.Common
{
    /// <summary>
    /// The window functions the programs use to find each other's windows and hand them data (window properties,
    /// window enumeration, WM_COPYDATA). Managed, so it works the same under Mono: a window's properties are kept in
    /// a file per window in the folder <see cref="WindowFolder"/> (shared by the processes of this user), and
    /// WM_COPYDATA to a window of another process is a file dropped beside it, which that process hands to the
    /// window's WndProc on its UI thread; the sender waits until it is taken.
    /// </summary>
    public static class NativeMethods
    {
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_COPYDATA = 0x004A;

        private const string WindowExtension = ".window";
        private const string MessageExtension = ".copydata";
        private static readonly object s_Sync = new object();
        private static readonly Dictionary<long, System.Threading.Timer> s_Listeners = new Dictionary<long, System.Threading.Timer>();

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        public static string WindowFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "Mivotor.Windows." + Environment.UserName);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>
        /// The program's open forms, copied: handlers may open or close forms while the caller walks them.
        /// </summary>
        public static IEnumerable<Form> OpenForms
        {
            get { return Application.OpenForms.Cast<Form>().ToList(); }
        }

        public static int LoWord(IntPtr value)
        {
            return unchecked((short)(long)value);
        }

        public static bool IsWindowEnabled(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            return control != null && control.Enabled;
        }

        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            Control control = Control.FromHandle(hWnd);
            bool wasDisabled = control != null && !control.Enabled;
            if (control != null)
            {
                control.Enabled = enable;
            }
            return wasDisabled;
        }

        public static bool SetProp(IntPtr hWnd, string name, IntPtr data)
        {
            lock (s_Sync)
            {
                Dictionary<string, string> properties = ReadWindow(hWnd) ?? new Dictionary<string, string>();
                properties["pid"] = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
                properties[name] = data.ToInt64().ToString();
                WriteWindow(hWnd, properties);
                StartListening(hWnd);
                return true;
            }
        }

        public static IntPtr GetProp(IntPtr hWnd, string name)
        {
            lock (s_Sync)
            {
                Dictionary<string, string> properties = ReadWindow(hWnd);
                string value;
                return properties != null && properties.TryGetValue(name, out value) ? new IntPtr(long.Parse(value)) : IntPtr.Zero;
            }
        }

        public static IntPtr RemoveProp(IntPtr hWnd, string name)
        {
            lock (s_Sync)
            {
                Dictionary<string, string> properties = ReadWindow(hWnd);
                string value;
                if (properties == null || !properties.TryGetValue(name, out value))
                {
                    return IntPtr.Zero;
                }
                properties.Remove(name);
                if (properties.Keys.All(key => key == "pid"))
                {
                    File.Delete(WindowPath(hWnd));
                    StopListening(hWnd);
                }
                else
                {
                    WriteWindow(hWnd, properties);
                }
                return new IntPtr(long.Parse(value));
            }
        }

        /// <summary>
        /// Calls <paramref name="callback"/> for each window that carries properties, while it returns true.
        /// </summary>
        public static bool EnumWindows(EnumWindowsProc callback, IntPtr lParam)
        {
            foreach (string file in Directory.GetFiles(WindowFolder, "*" + WindowExtension))
            {
                long handle;
                if (long.TryParse(Path.GetFileNameWithoutExtension(file), out handle) && !callback(new IntPtr(handle), lParam))
                {
                    break;
                }
            }
            return true;
        }

        public static uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId)
        {
            lock (s_Sync)
            {
                Dictionary<string, string> properties = ReadWindow(hWnd);
                string pid;
                processId = properties != null && properties.TryGetValue("pid", out pid) ? uint.Parse(pid) : 0;
                return processId == 0 ? 0u : 1u;
            }
        }

        /// <summary>
        /// WM_COPYDATA: the data <paramref name="lParam"/> points to (a <see cref="COPYDATASTRUCT"/>) goes to the
        /// window's WndProc, in this process directly, else through its process; waits until it is handled (at most
        /// 30 s). Other messages go only to windows of this process.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control != null)
            {
                return Deliver(control, msg, wParam, lParam);
            }
            if (msg != WM_COPYDATA || ReadWindow(hWnd) == null)
            {
                return IntPtr.Zero;
            }
            var data = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
            byte[] bytes = new byte[data.cbData];
            Marshal.Copy(data.lpData, bytes, 0, bytes.Length);
            string path = Path.Combine(WindowFolder, hWnd.ToInt64() + "." + Guid.NewGuid().ToString("N") + MessageExtension);
            File.WriteAllBytes(path + ".tmp", BitConverter.GetBytes(wParam.ToInt64()).Concat(BitConverter.GetBytes(data.dwData.ToInt64())).Concat(bytes).ToArray());
            File.Move(path + ".tmp", path);
            for (int waited = 0; File.Exists(path) && waited < 30000; waited += 50)
            {
                Thread.Sleep(50);
            }
            return IntPtr.Zero;
        }

        private static IntPtr Deliver(Control control, int msg, IntPtr wParam, IntPtr lParam)
        {
            Message message = Message.Create(control.Handle, msg, wParam, lParam);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] arguments = { message };
            if (control.InvokeRequired)
            {
                control.Invoke(new Action(() => wndProc.Invoke(control, arguments)));
            }
            else
            {
                wndProc.Invoke(control, arguments);
            }
            return ((Message)arguments[0]).Result;
        }

        /// <summary>
        /// Takes the WM_COPYDATA files dropped for a window of this process and hands them to its WndProc.
        /// </summary>
        private static void StartListening(IntPtr hWnd)
        {
            long key = hWnd.ToInt64();
            if (s_Listeners.ContainsKey(key))
            {
                return;
            }
            s_Listeners[key] = new System.Threading.Timer(state =>
            {
                try
                {
                    TakeMessages(hWnd);
                }
                catch (Exception)
                {
                    // a message whose delivery failed is dropped; the others are taken on the next tick
                }
            }, null, 100, 100);
        }

        private static void StopListening(IntPtr hWnd)
        {
            System.Threading.Timer timer;
            if (s_Listeners.TryGetValue(hWnd.ToInt64(), out timer))
            {
                timer.Dispose();
                s_Listeners.Remove(hWnd.ToInt64());
            }
        }

        private static void TakeMessages(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            foreach (string file in Directory.GetFiles(WindowFolder, hWnd.ToInt64() + ".*" + MessageExtension))
            {
                byte[] bytes;
                try
                {
                    bytes = File.ReadAllBytes(file);
                }
                catch (IOException)
                {
                    continue;
                }
                IntPtr buffer = Marshal.AllocHGlobal(bytes.Length - 16 + 2);
                IntPtr copyData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
                try
                {
                    Marshal.Copy(bytes, 16, buffer, bytes.Length - 16);
                    Marshal.WriteInt16(buffer, bytes.Length - 16, 0);
                    Marshal.StructureToPtr(new COPYDATASTRUCT { dwData = new IntPtr(BitConverter.ToInt64(bytes, 8)), cbData = bytes.Length - 16, lpData = buffer }, copyData, false);
                    if (control != null && !control.IsDisposed && control.IsHandleCreated)
                    {
                        Deliver(control, WM_COPYDATA, new IntPtr(BitConverter.ToInt64(bytes, 0)), copyData);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(copyData);
                    Marshal.FreeHGlobal(buffer);
                    File.Delete(file);
                }
            }
        }

        private static string WindowPath(IntPtr hWnd)
        {
            return Path.Combine(WindowFolder, hWnd.ToInt64() + WindowExtension);
        }

        private static Dictionary<string, string> ReadWindow(IntPtr hWnd)
        {
            string path = WindowPath(hWnd);
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllLines(path).Select(line => line.Split(new[] { '=' }, 2)).Where(parts => parts.Length == 2)
                .ToDictionary(parts => parts[0], parts => parts[1]);
        }

        private static void WriteWindow(IntPtr hWnd, Dictionary<string, string> properties)
        {
            File.WriteAllLines(WindowPath(hWnd), properties.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
