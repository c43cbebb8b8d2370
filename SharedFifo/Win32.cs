// The Win32 wrapper the DDK runtime (part 035) calls for its named events and for watching the instrument
// controller's process: the project's own code, missing from the parts, written from its callers.
// Under Mono named kernel events do not cross processes, so a named event here is a small memory-mapped file in
// the temp folder (<temp>/SharedFifo/<name>.event): int32 state at offset 0 (1 = signalled), int32 manual-reset
// flag at offset 4. SetEvent writes 1; a wait polls the state and, for an auto-reset event, takes the signal back
// to 0 with an atomic compare-exchange, so exactly one waiter in any process is released per SetEvent. Creating an
// event whose name already exists opens the same event, as CreateEvent does. A process handle is signalled once
// the process has ended. Handles are numbers from a table of this process.
namespace Win32API
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;

    public static class Win32
    {
        public static readonly IntPtr Null = IntPtr.Zero;
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

        public const uint WAIT_OBJECT_0 = 0;
        public const uint WAIT_TIMEOUT = 0x102;
        public const uint WAIT_FAILED = 0xFFFFFFFF;
        public const uint INFINITE = 0xFFFFFFFF;

        private static readonly Dictionary<long, object> s_handles = new Dictionary<long, object>();
        private static long s_nextHandle = 0x1000;

        public static IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name)
        {
            try
            {
                return AddHandle(new NamedEvent(name, manualReset, initialState));
            }
            catch (Exception)
            {
                return Null;
            }
        }

        public static bool SetEvent(IntPtr handle)
        {
            var namedEvent = GetHandle(handle) as NamedEvent;
            if (namedEvent == null)
                return false;
            namedEvent.Set();
            return true;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            object target;
            lock (s_handles)
            {
                if (!s_handles.TryGetValue(handle.ToInt64(), out target))
                    return false;
                s_handles.Remove(handle.ToInt64());
            }
            var disposable = target as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            return true;
        }

        /// <summary>The access rights and inheritance flag have no meaning here; the handle only waits for the end
        /// of the process.</summary>
        public static IntPtr OpenProcess(uint desiredAccess, bool inheritHandle, uint processId)
        {
            try
            {
                return AddHandle(Process.GetProcessById((int)processId));
            }
            catch (ArgumentException)
            {
                return Null;
            }
        }

        public static uint WaitForSingleObject(IntPtr handle, uint milliseconds)
        {
            object target = GetHandle(handle);
            if (target == null)
                return WAIT_FAILED;

            var stopwatch = Stopwatch.StartNew();
            while (true)
            {
                if (IsSignalled(target))
                    return WAIT_OBJECT_0;
                if (milliseconds != INFINITE && stopwatch.ElapsedMilliseconds >= milliseconds)
                    return WAIT_TIMEOUT;
                Thread.Sleep(1);
            }
        }

        public static uint GetCurrentProcessId()
        {
            return (uint)Process.GetCurrentProcess().Id;
        }

        private static bool IsSignalled(object target)
        {
            var namedEvent = target as NamedEvent;
            if (namedEvent != null)
                return namedEvent.TryTake();

            return HasExited(((Process)target).Id);
        }

        /// <summary>A process counts as ended once no process of its id can be found or it has exited.</summary>
        internal static bool HasExited(int processId)
        {
            try
            {
                using (Process process = Process.GetProcessById(processId))
                {
                    return process.HasExited;
                }
            }
            catch (ArgumentException)
            {
                return true;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
        }

        private static IntPtr AddHandle(object target)
        {
            lock (s_handles)
            {
                long handle = s_nextHandle;
                s_nextHandle += 4;
                s_handles.Add(handle, target);
                return new IntPtr(handle);
            }
        }

        internal static object GetHandle(IntPtr handle)
        {
            lock (s_handles)
            {
                object target;
                s_handles.TryGetValue(handle.ToInt64(), out target);
                return target;
            }
        }
    }
}

namespace Win32API
{
    using System;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Threading;

    /// <summary>
    /// An event that processes share by name: two int32 in a memory-mapped file in the temp folder (see the top of
    /// this file). An event without a name lives in this process only.
    /// </summary>
    public sealed unsafe class NamedEvent : IDisposable
    {
        private const int Size = 8;
        private readonly FileStream m_file;
        private readonly MemoryMappedFile m_map;
        private readonly MemoryMappedViewAccessor m_view;
        private readonly int* m_state;
        private readonly bool m_manualReset;
        private int m_localState;

        public NamedEvent(string name, bool manualReset, bool initialState)
        {
            if (string.IsNullOrEmpty(name))
            {
                m_manualReset = manualReset;
                m_localState = initialState ? 1 : 0;
                return;
            }

            string path = SharedFilePath(name, ".event");
            m_file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            bool created = m_file.Length < Size;
            if (created)
                m_file.SetLength(Size);
            m_map = MemoryMappedFile.CreateFromFile(m_file, null, Size, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, true);
            m_view = m_map.CreateViewAccessor(0, Size);
            byte* pointer = null;
            m_view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
            m_state = (int*)pointer;
            if (created)
            {
                m_state[1] = manualReset ? 1 : 0;
                Volatile.Write(ref m_state[0], initialState ? 1 : 0);
            }
            m_manualReset = m_state[1] != 0;
        }

        public void Set()
        {
            if (m_state == null)
                Volatile.Write(ref m_localState, 1);
            else
                Volatile.Write(ref m_state[0], 1);
        }

        /// <summary>True when the event is signalled; an auto-reset event is reset by the call that sees it.</summary>
        public bool TryTake()
        {
            int* state = m_state;
            if (state == null)
            {
                fixed (int* local = &m_localState)
                    return Take(local);
            }
            return Take(state);
        }

        public bool WaitOne(int milliseconds)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            while (!TryTake())
            {
                if (milliseconds >= 0 && stopwatch.ElapsedMilliseconds >= milliseconds)
                    return false;
                Thread.Sleep(1);
            }
            return true;
        }

        private bool Take(int* state)
        {
            if (m_manualReset)
                return Volatile.Read(ref *state) != 0;
            return Interlocked.CompareExchange(ref *state, 0, 1) == 1;
        }

        public void Dispose()
        {
            if (m_view != null)
            {
                m_view.SafeMemoryMappedViewHandle.ReleasePointer();
                m_view.Dispose();
                m_map.Dispose();
                m_file.Dispose();
            }
        }

        /// <summary>The file behind a shared name: <temp>/SharedFifo/<name with unsafe characters as '_'><extension>.</summary>
        public static string SharedFilePath(string name, string extension)
        {
            string folder = Path.Combine(Path.GetTempPath(), "SharedFifo");
            Directory.CreateDirectory(folder);
            char[] safe = name.ToCharArray();
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < safe.Length; i++)
            {
                if (Array.IndexOf(invalid, safe[i]) >= 0 || safe[i] == '|' || safe[i] == ':' || safe[i] == '\\')
                    safe[i] = '_';
            }
            return Path.Combine(folder, new string(safe) + extension);
        }
    }
}
