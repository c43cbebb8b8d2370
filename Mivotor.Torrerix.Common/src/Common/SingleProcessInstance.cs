using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// Keeps a program to one instance per session: the first instance owns a named mutex until it
    /// is disposed; a later one learns that it is not the single instance and can wake the first,
    /// which receives the wake-up message (<see cref="WakeUpMessageId"/>) in its message filter.
    /// </summary>
    public sealed class SingleProcessInstance : IDisposable
    {
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        private readonly Mutex m_Mutex;
        private bool m_Disposed;

        /// <param name="mutexNameAppendix">Appended to the program's name to name the mutex.</param>
        /// <param name="wakeUpMessageName">The name of the window message that wakes the first instance.</param>
        public SingleProcessInstance(string mutexNameAppendix, string wakeUpMessageName)
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            bool createdNew;
            m_Mutex = new Mutex(true, @"Local\" + program.GetName().Name + mutexNameAppendix, out createdNew);
            IsSingleInstance = createdNew;
            WakeUpMessageId = GetMessageId(wakeUpMessageName);
        }

        /// <summary>
        /// True for the first instance of the program.
        /// </summary>
        public bool IsSingleInstance { get; private set; }

        /// <summary>
        /// The window message that <see cref="RaiseOtherProcess"/> sends to the first instance.
        /// </summary>
        public int WakeUpMessageId { get; private set; }

        /// <summary>
        /// Sends the wake-up message to the programs' windows, so the first instance acts on
        /// <paramref name="option"/>.
        /// </summary>
        public void RaiseOtherProcess(ProcessStartOption option)
        {
            try
            {
                PostMessage(HWND_BROADCAST, WakeUpMessageId, new IntPtr((int)option), IntPtr.Zero);
            }
            catch (DllNotFoundException)
            {
                // No window system messages between processes here: the first instance stays as it is.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            if (IsSingleInstance)
            {
                m_Mutex.ReleaseMutex();
            }
            m_Mutex.Dispose();
        }

        /// <summary>
        /// The message id that the window system registers for <paramref name="name"/>; where it
        /// registers none, a fixed id from the name in the same range (0xC000 to 0xFFFF).
        /// </summary>
        private static int GetMessageId(string name)
        {
            try
            {
                return (int)RegisterWindowMessage(name);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            int hash = 0;
            foreach (char c in name)
            {
                hash = unchecked(hash * 31 + c);
            }
            return 0xC000 + (hash & 0x3FFF);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
