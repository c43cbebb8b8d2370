/*
 * Fans a stream of numbered scansets from one SpectralData source out to named sinks, each served
 * by its own feeder thread that calls the sink's callbacks. A producer calls Push for each
 * scanset, which copies it into the queue of every ordered sink with room whose mass matches,
 * raises m_iMaxScanset and wakes the feeders. Complete appends a shared end marker so that feeders
 * finish with NoMoreScansets. A feeder delivers in index order and fetches from the source any
 * index its queue lacks, while signal-only sinks just receive a null scanset per new index. Reset,
 * Pause, Resume, Start and RemoveSink steer feeders through per-sink events, and Close ends all of
 * them. A separate cache can serialize scansets into 1 MiB pagefile-backed memory mappings and
 * read them back by index.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using Norrato.TOFDS.TracerUtils;
namespace Norrato.TOFDS
{
    /// <summary>
    /// With no sinks added, Push only raises m_iMaxScanset; feeder threads exist only for sinks
    /// registered through AddSink.
    /// </summary>
    public class ScansetPipeline
    {
        /// <summary>
        /// Source that feeders fetch missing scansets from by index; it is also the first argument
        /// passed to every sink callback.
        /// </summary>
        SpectralData m_sdSource;
        /// <summary>
        /// Set by the parameterless Complete and cleared by Reset. Feeders use it to decide whether
        /// a failed fetch ends the stream and whether delivering the last index triggers
        /// NoMoreScansets.
        /// </summary>
        bool m_bIsComplete;

        /// <summary>
        /// Win32 page protection and section access masks. FILE_MAP_ALL_ACCESS is built from the
        /// same bits as SECTION_ALL_ACCESS, and the cache code below passes only PAGE_READWRITE and
        /// SECTION_ALL_ACCESS.
        /// </summary>
        const uint PAGE_READWRITE = 0x04;
        const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        const uint SECTION_QUERY = 0x0001;
        const uint SECTION_MAP_WRITE = 0x0002;
        const uint SECTION_MAP_READ = 0x0004;
        const uint SECTION_MAP_EXECUTE = 0x0008;
        const uint SECTION_EXTEND_SIZE = 0x0010;
        const uint SECTION_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SECTION_QUERY |
                                    SECTION_MAP_WRITE |
                                    SECTION_MAP_READ |
                                    SECTION_MAP_EXECUTE |
                                    SECTION_EXTEND_SIZE);
        const uint FILE_MAP_WRITE = 0x0002;
        const uint FILE_MAP_READ = 0x0004;
        const uint FILE_MAP_ALL_ACCESS =  (STANDARD_RIGHTS_REQUIRED | SECTION_QUERY |
                                            SECTION_MAP_WRITE |
                                            SECTION_MAP_READ |
                                            SECTION_MAP_EXECUTE |
                                            SECTION_EXTEND_SIZE);
        /// <summary>
        /// Size of each cache mapping, 1 MiB. A stored record plus its 4-byte length prefix must
        /// fit in what remains of the current chunk, or a new chunk is opened.
        /// </summary>
        const int CHUNK_SIZE = 1048576;
        /// <summary>
        /// When hFile is -1 (INVALID_HANDLE_VALUE), the mapping is backed by the system paging file
        /// rather than a disk file, and that is how the cache calls it.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Unicode)]
        static extern IntPtr CreateFileMapping(
            [In] IntPtr hFile,
            [In] IntPtr lpAttributes,
            [In] uint flProtect,
            [In] uint dwMaximumSizeHigh,
            [In] uint dwMaximumSizeLow,
            [MarshalAs(UnmanagedType.LPWStr)] string lpName);

        [DllImport("kernel32.dll", SetLastError=true)]
        static extern IntPtr CloseHandle ([In] IntPtr hObject);
        
        [DllImport ("kernel32.dll", SetLastError=true)]
        static extern IntPtr MapViewOfFile(
            [In] IntPtr hFileMappingObject,
            [In] uint dwDesiredAccess,
            [In] uint dwFileOffsetHigh,
            [In] uint dwFileOffsetLow,
            [In] uint dwNumberOfBytesToMap);
        
        [DllImport("kernel32.dll", SetLastError=true)]
        static extern int UnmapViewOfFile (IntPtr lpBaseAddress);

        /// <summary>
        /// Fills a caller-allocated SYSTEM_INFO block. It takes an IntPtr so that the caller can
        /// choose the buffer size for the process bitness.
        /// </summary>
        [DllImport ("kernel32.dll", SetLastError = true)]
        static extern void GetSystemInfo([Out] IntPtr pSysInfo);

        /// <summary>
        /// Allocation granularity, read once in the constructor.
        /// </summary>
        uint m_uiAllocGran;
        /// <summary>
        /// Reads SYSTEM_INFO.dwAllocationGranularity by raw offset instead of through a marshalled
        /// struct. Because of the pointer-sized members before it, the struct is 36 bytes with the
        /// field at offset 28 in a 32-bit process, and 48 bytes with the field at offset 40 in a
        /// 64-bit one; IntPtr.Size picks the layout. The unmanaged buffer is freed right after the
        /// read.
        /// </summary>
        private uint GetAllocationGranularity()
        {
            int iStructSize = 36;
            int iPageSize = 28;

            if (IntPtr.Size == 8)// 64-bit
            {
                iStructSize = 48;
                iPageSize = 40;
            }
            
            IntPtr lpStruct = Marshal.AllocHGlobal(iStructSize);
            GetSystemInfo(lpStruct);
            uint uiRet = (uint)Marshal.ReadInt32(lpStruct, iPageSize);
            Marshal.FreeHGlobal(lpStruct);

            return uiRet;
        }

        #region callbacks
        /// <summary>
        /// Called once per delivered scanset. For ordered sinks the feeder disposes the scanset
        /// after the call returns, so a handler must copy whatever it keeps; signal-only sinks
        /// receive null with just the index.
        /// </summary>
        public delegate void AppendScansetEvent(SpectralData sd, Interop.Scanset scanset, int iScansetNum);
        /// <summary>
        /// Returns the mass description a sink wants. Push compares it with each scanset's mass,
        /// and feeders pass it to GetScanSet, prefixed with ALL: when the pipeline was built with
        /// bGetAll.
        /// </summary>
        public delegate string MassOfInterestDelegate();
        /// <summary>
        /// Receives the number of scansets in the stream, computed as the sink's last delivered
        /// index plus one.
        /// </summary>
        public delegate void NoMoreScansetsEvent(SpectralData sd, int iNumScansets);
        public delegate void SnapshotChangedEvent(Guid clientGuid);
        #endregion

        /// <summary>
        /// Per-consumer state shared between the producer thread (calling Push or Complete) and the
        /// sink's feeder thread. queue holds (index, scanset) pairs in push order and is locked for
        /// every change; iLastIndex is the last index delivered, or -1 before any. mreNewData wakes
        /// the feeder, mreRemove and mreCancelGet stop it, mrePause suspends delivery, and
        /// mreQueueEmpty is set whenever the queue drains so that a waiting Push can continue.
        /// csLockThread acts as a try-lock so that only one caller at a time creates the feeder
        /// thread.
        /// </summary>
        class Sink
        {
            public string sName;
            public List<KeyValuePair<int,Interop.Scanset>> queue;
            public AppendScansetEvent AppendScanset;
            public NoMoreScansetsEvent NoMoreScansets;
            public MassOfInterestDelegate MassOfInterest;
            public int iLastIndex;
            public bool signalOnly;
            public ManualResetEvent mreNewData;
            public ManualResetEvent mreRemove;
            public ManualResetEvent mreQueueEmpty;
            public ManualResetEvent mreCancelGet;
            public Mutex csLockThread;
            public Thread trdFeed;
            public bool bCongested;
            public ManualResetEvent mrePause;
        }
        /// <summary>
        /// Sinks in the order they were added; both the control methods and Push iterate it by
        /// index without a lock.
        /// </summary>
        List<Sink> m_listSinks = new List<Sink>();
        /// <summary>
        /// Set only by Close and never reset. Every feeder's outer wait and Push's congestion wait
        /// include it, so setting it ends all feeders.
        /// </summary>
        ManualResetEvent m_mreClosing = new ManualResetEvent(false);
        /// <summary>
        /// Highest scanset index pushed so far, or -1 when there is none. Feeders deliver up to it,
        /// and Complete keys the end marker at one past it.
        /// </summary>
        public int m_iMaxScanset = -1;

        /// <summary>
        /// When set, every fetch request to the source prefixes the mass with ALL:.
        /// </summary>
        bool m_bGetAll;
        /// <summary>
        /// When set, Push blocks after queuing if an ordered sink's queue has grown past half of
        /// MAX_CACHE_LENGTH.
        /// </summary>
        bool m_bPauseWhenCongested;

        /// <summary>
        /// Only records settings and the allocation granularity; no thread starts until a sink is
        /// added.
        /// </summary>
        public ScansetPipeline(SpectralData sd, bool bGetAll, bool bPauseWhenCongested)
        {
            m_sdSource = sd;
            m_uiAllocGran = GetAllocationGranularity();
            m_bGetAll = bGetAll;
            m_bPauseWhenCongested = bPauseWhenCongested;
        }

        /// <summary>
        /// Restarts the whole stream. It clears the pipeline counters, then, for each sink, stops
        /// its feeder, drops queued entries and starts a fresh feeder that delivers again from
        /// index 0 once data exists.
        /// </summary>
        public void Reset()
        {
            m_iMaxScanset = -1;
            m_bIsComplete = false;
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                // Parks the index at the new maximum (-1) before stopping the thread, so a feeder
                // that finishes a fetch sees -1 and skips delivering the result.
                sink.iLastIndex = m_iMaxScanset;

                // Both events are set before Join so that the feeder leaves its loops, and
                // mreCancelGet is also handed to any fetch in progress. They are reset only after
                // the thread has ended, so that the new feeder does not exit at once.
                sink.mreRemove.Set();
                sink.mreCancelGet.Set();
                if (sink.trdFeed.IsAlive)
                    sink.trdFeed.Join();

                sink.mreCancelGet.Reset();
                sink.mreRemove.Reset();
                sink.mreNewData.Reset();

                sink.iLastIndex = -1;
                lock (sink.queue)
                {
                    sink.queue.Clear();
                }
                sink.bCongested = false;
                // Releases a producer blocked in Push while waiting for this queue to drain.
                sink.mreQueueEmpty.Set();

                // WaitOne(0) tries to take the mutex without blocking. If another caller holds it,
                // that caller is in the middle of starting a feeder, so no feeder is created here.
                if (sink.csLockThread.WaitOne(0))
                {
                    try
                    {
                        sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                        sink.trdFeed.Start(sink);
                    }
                    finally
                    {
                        /// Release the Mutex.
                        sink.csLockThread.ReleaseMutex();
                    }
                }

                // Wakes the new feeder when scansets already exist; otherwise it would wait for
                // the next Push.
                if (m_iMaxScanset > -1)
                    sink.mreNewData.Set();

            }
        }

        /// <summary>
        /// Sets the pause flag of the first sink with that exact name. The feeder leaves its
        /// delivery loop at the next check but stays alive and keeps waiting for data. Unknown
        /// names are ignored.
        /// </summary>
        public void Pause(string sName)
        {
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                if (String.Compare(sink.sName, sName) == 0)
                {
                    sink.mrePause.Set();
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the pause flag and sets mreNewData, because the paused feeder is back in its
        /// outer wait and needs a wake-up to deliver what piled up.
        /// </summary>
        public void Resume(string sName)
        {
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                if (String.Compare(sink.sName, sName) == 0)
                {
                    sink.mrePause.Reset();
                    sink.mreNewData.Set();
                    break;
                }
            }
        }
        /// <summary>
        /// Treats the sink as caught up by jumping its index to the current maximum, so the feeder
        /// does not fetch the undelivered indices. Queued entries at or below that index are
        /// discarded later by the feeder.
        /// </summary>
        public void ForceComplete(string sName)
        {
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                if (String.Compare(sink.sName, sName) == 0)
                {
                    sink.iLastIndex = m_iMaxScanset;
                    sink.bCongested = false;
                    break;
                }
            }
        }
        /// <summary>
        /// Performs the same restart as the parameterless Reset for one named sink, but leaves
        /// m_iMaxScanset and the completion flag untouched. The new feeder therefore replays every
        /// index from 0 up to the current maximum.
        /// </summary>
        public void Reset(string sName)
        {
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                if (String.Compare(sink.sName, sName) == 0)
                {
                    // Setting the index to the maximum first makes the old feeder's loop condition
                    // fail once its queue is empty.
                    sink.iLastIndex = m_iMaxScanset;

                    sink.mreRemove.Set();
                    sink.mreCancelGet.Set();
                    if (sink.trdFeed.IsAlive)
                        sink.trdFeed.Join();

                    sink.mreCancelGet.Reset();
                    sink.mreRemove.Reset();
                    sink.mreNewData.Reset();

                    sink.iLastIndex = -1;
                    lock (sink.queue)
                    {
                        sink.queue.Clear();
                    }
                    sink.mreQueueEmpty.Set();
                    sink.bCongested = false;

                    if (sink.csLockThread.WaitOne(0))
                    {
                        try
                        {
                            sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                            sink.trdFeed.Start(sink);
                        }
                        finally
                        {
                            /// Release the Mutex.
                            sink.csLockThread.ReleaseMutex();
                        }
                    }

                    // Wakes the new feeder at once when there is data to replay.
                    if (m_iMaxScanset > -1)
                        sink.mreNewData.Set();

                    break;
                }
            }
        }
        /// <summary>
        /// Starts a feeder for the named sink only when none is alive, for example after the
        /// previous one has returned. It does nothing if another caller holds the thread mutex.
        /// </summary>
        public void Start(string sName)
        {
            for (int i = 0; i < m_listSinks.Count; i++)
            {
                Sink sink = m_listSinks[i];
                if (String.Compare(sink.sName, sName) == 0)
                {
                    if (sink.csLockThread.WaitOne(0))
                    {
                        try
                        {
                            if (sink.trdFeed == null || !sink.trdFeed.IsAlive)
                            {
                                sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                                sink.trdFeed.Start(sink);
                            }
                        }
                        finally
                        {
                            /// Release the Mutex.
                            sink.csLockThread.ReleaseMutex();
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Time accumulated across fetches and AppendScanset calls on the queue-empty path. Both
        /// totals are zeroed when index 0 is fetched and traced when the final index of a completed
        /// stream is delivered; they are shared by every feeder of this pipeline.
        /// </summary>
        long m_iLoadTicks;
        long m_iAppendTicks;
        /// <summary>
        /// Body of the feeder thread, one per sink. Each time mreNewData wins the outer wait, the
        /// thread runs a drain pass; the thread ends when mreRemove or m_mreClosing wins instead. A
        /// pass repeats while the pipeline is open, the sink is neither removed nor paused, and
        /// there is an index above iLastIndex or a queued entry. Each iteration delivers at most
        /// one scanset for an ordered sink, or everything pending for a signal-only sink. iJunk is
        /// a flag word passed by reference to every GetScanSet call this thread makes.
        /// </summary>
        void FeedSink(object obj)
        {
            try
            {
                Sink sink = (Sink)obj;

                Interop.Scanset scanset;

                int iGetScanset;
                int iJunk = 0;
                WaitHandle[] waites = new WaitHandle[] { sink.mreNewData, sink.mreRemove, m_mreClosing };
                int iWaitOne;
                while ((iWaitOne = WaitHandle.WaitAny(waites)) == 0)
                {
                    iWaitOne++;
                    // Reset before draining, so that a Push arriving during the pass sets it again
                    // and causes another pass instead of being lost.
                    sink.mreNewData.Reset();
                    while (!m_mreClosing.WaitOne(0) && !sink.mreRemove.WaitOne(0) && !sink.mrePause.WaitOne(0) &&
                        (sink.iLastIndex < m_iMaxScanset || sink.queue.Count > 0))
                    {
                        if (m_mreClosing.WaitOne(0) || sink.mreRemove.WaitOne(0))
                            break;
                        try
                        {
                            // Push never queues into signal-only sinks, so their queue receives
                            // only end markers from Complete.
                            if (sink.signalOnly)
                            {
                                lock (sink.queue)
                                {
                                    ///if there are more scansets, then throw the extra old scansets away...
                                    while (sink.queue.Count > 0 && sink.queue[0].Value != NoMoreScansets)
                                    {
                                        scanset = sink.queue[0].Value;
                                        sink.queue.RemoveAt(0);
                                        if (sink.queue.Count == 0)
                                            sink.mreQueueEmpty.Set();
                                    }
                                }
                                ///if no ordering is required notify caller of all scansetes since last load...
                                while (sink.iLastIndex < m_iMaxScanset)
                                {
                                    scanset = null;
                                    iGetScanset = ++sink.iLastIndex;
                                    sink.AppendScanset(m_sdSource, scanset, iGetScanset);
                                }
                                scanset = null;
                                iGetScanset = sink.iLastIndex;
                                // An end marker at the head finishes the stream and reports
                                // iLastIndex + 1 scansets, for example 8 after index 7.
                                lock (sink.queue)
                                {
                                    if (sink.queue.Count > 0)
                                        if (sink.queue[0].Value == NoMoreScansets)
                                        {
                                            scanset = sink.queue[0].Value;
                                            sink.queue.RemoveAt(0);
                                            if (sink.queue.Count == 0)
                                                sink.mreQueueEmpty.Set();
                                        }
                                }
                                if (scanset == NoMoreScansets)
                                    sink.NoMoreScansets(m_sdSource, iGetScanset + 1);

                            }
                            else
                            {
                                // Ordered delivery, decided under the queue lock. The head is
                                // taken if it is exactly the next index; otherwise stale entries
                                // are discarded, and the code either accepts an end marker or
                                // fetches the next index from the source.
                                scanset = null;
                                bool bQueueEmpty = true;
                                bool bGetSS = false;
                                lock (sink.queue)
                                {
                                    bQueueEmpty = sink.queue.Count == 0;
                                    if (!bQueueEmpty)
                                        if (sink.queue[0].Key == sink.iLastIndex + 1)
                                        {
                                            scanset = sink.queue[0].Value;
                                            sink.queue.RemoveAt(0);
                                            if (sink.queue.Count == 0)
                                                sink.mreQueueEmpty.Set();

                                            if (scanset != NoMoreScansets)
                                                sink.iLastIndex++;
                                        }
                                        else
                                        {
                                            ///if the scansets are out of order, then throw the extra old scansets away...
                                            while (sink.queue.Count > 0 && sink.queue[0].Value != NoMoreScansets)
                                                if (sink.queue[0].Key <= sink.iLastIndex)
                                                {
                                                    Interop.Scanset ssTemp = sink.queue[0].Value;
                                                    sink.queue.RemoveAt(0);

                                                    if (ssTemp != null)
                                                        ssTemp.Dispose();
                                                }
                                                else
                                                    break;

                                            if (sink.queue.Count == 0)
                                                sink.mreQueueEmpty.Set();

                                            // An end marker left at or behind the current index
                                            // means the stream is over, so it is consumed here.
                                            if (sink.queue.Count > 0 && sink.queue[0].Key <= sink.iLastIndex && sink.queue[0].Value == NoMoreScansets)
                                            {
                                                sink.queue.RemoveAt(0);
                                                if (sink.queue.Count == 0)
                                                    sink.mreQueueEmpty.Set();

                                                scanset = NoMoreScansets;
                                            }
                                            else
                                                bGetSS = true;
                                        }
                                }
                                if (!bQueueEmpty)
                                {
                                    if (bGetSS)
                                    {
                                        // The index is claimed before the fetch and given back on
                                        // failure. A failed fetch is therefore retried on the next
                                        // iteration, unless the stream is complete, in which case
                                        // the sink is finished.
                                        iGetScanset = ++sink.iLastIndex;
                                        ///if we started a new stream, abort any pending gets...
                                        try
                                        {
                                            // Set once, on the first fetch, so that later code can
                                            // tell whether GetScanSet has changed the flag word.
                                            if (iJunk == 0)
                                                iJunk |= 0x10000;

                                            scanset = m_sdSource.GetScanSet(sink.iLastIndex, (m_bGetAll ? "ALL:" : "") + sink.MassOfInterest(), sink.mreCancelGet, ref iJunk);
                                        }
                                        catch (Exception)
                                        {
                                            sink.iLastIndex--;
                                            if (m_bIsComplete)
                                            {
                                                sink.NoMoreScansets(m_sdSource, sink.iLastIndex + 1);
                                                break;
                                            }
                                        }
                                        // A removal during the fetch stops the thread before the
                                        // fetched scanset is delivered.
                                        if (sink.mreRemove.WaitOne(0))
                                            break;
                                    }

                                    // Ordered sinks receive indices in sequence. The scanset is
                                    // disposed right after the callback, whether it came from the
                                    // queue or from the source.
                                    if (scanset != null && scanset != NoMoreScansets)
                                    {
                                        sink.AppendScanset(m_sdSource, scanset, sink.iLastIndex);
                                        
                                        scanset.Dispose();
                                    }
                                    else if (scanset == NoMoreScansets)
                                    {
                                        // The count is iLastIndex + 1 because the marker did not
                                        // advance the index.
                                        sink.NoMoreScansets(m_sdSource, sink.iLastIndex + 1);

                                        // signals to release the last caching and points couple buffers...
                                        try
                                        {
                                            // Makes one more GetScanSet call with 0x20000 added,
                                            // but only when the flag word differs from the 0 and
                                            // 0x10000 that this method sets, that is, when
                                            // GetScanSet itself changed it. Errors from that call
                                            // are ignored.
                                            switch (iJunk)
                                            {
                                                case 0:
                                                case 0x10000:
                                                    break;

                                                default:
                                                    iJunk |= 0x20000;
                                                    m_sdSource.GetScanSet(0, (m_bGetAll ? "ALL:" : "") + sink.MassOfInterest(), sink.mreCancelGet, ref iJunk);
                                                    break;
                                            }
                                        }
                                        catch (Exception) { }

                                        if (sink.mreRemove.WaitOne(0))
                                            break;
                                    }
                                }
                                else if (sink.iLastIndex < m_iMaxScanset)
                                {
                                    int iScanset = ++sink.iLastIndex;
                                    
                                    try
                                    {
                                        // Timing totals restart with each stream that begins at
                                        // index 0.
                                        if (iScanset == 0)
                                        {
                                            m_iLoadTicks = 0;
                                            m_iAppendTicks = 0;
                                        }
                                        DateTime dt = DateTime.Now; 
                                        if (iJunk == 0)
                                            iJunk |= 0x10000;
                                        ///use Timeout version because in that version it allocates IntPtr
                                        ///from the pool
                                        try
                                        {
                                            // mreCancelGet, which Reset sets, is handed to the
                                            // source along with the request.
                                            scanset = m_sdSource.GetScanSet(iScanset, (m_bGetAll ? "ALL:" : "") + sink.MassOfInterest(), sink.mreCancelGet, ref iJunk);
                                        }
                                        catch (Exception)
                                        {
                                            // Gives the index back so that it is fetched again. If
                                            // the stream is already complete, the sink is finished
                                            // with the failed index as the count; for example, a
                                            // failure at index 9 reports 9.
                                            sink.iLastIndex--;
                                            if (m_bIsComplete)
                                            {
                                                sink.NoMoreScansets(m_sdSource, iScanset);
                                                break;
                                            }
                                        }
                                        m_iLoadTicks += (DateTime.Now - dt).Ticks;
                                        if (scanset != null)
                                        {
                                            // Skips delivery when iLastIndex has been set back to
                                            // -1, as the parameterless Reset does before stopping
                                            // this thread. The scanset is disposed either way.
                                            if (sink.iLastIndex != -1)
                                            {
                                                dt = DateTime.Now;
                                                sink.AppendScanset(m_sdSource, scanset, iScanset);
                                                m_iAppendTicks += (DateTime.Now - dt).Ticks;
                                            }
                                            scanset.Dispose();
                                        }

                                        // Reaching m_iMaxScanset after Complete() ends the stream
                                        // on this path. Timings are traced, NoMoreScansets
                                        // receives iScanset + 1, and the release call described
                                        // above may follow.
                                        if (iScanset == m_iMaxScanset && m_bIsComplete)
                                        {
                                            Tracer.Info("GetSS Total:" + (new TimeSpan(m_iLoadTicks).TotalMilliseconds/1000).ToString("0.000"));
                                            dt = DateTime.Now;
                                            sink.NoMoreScansets(m_sdSource, iScanset + 1);
                                            m_iAppendTicks += (DateTime.Now - dt).Ticks;
                                            Tracer.Info("Append Total:" + (new TimeSpan(m_iAppendTicks).TotalMilliseconds / 1000).ToString("0.000"));
                                            
                                            
                                            // signals to release the last caching and points couple buffers...
                                            try
                                            {
                                                switch (iJunk)
                                                {
                                                    case 0:
                                                    case 0x10000:
                                                        break;

                                                    default:
                                                        iJunk |= 0x20000;
                                                        m_sdSource.GetScanSet(0, (m_bGetAll ? "ALL:" : "") + sink.MassOfInterest(), sink.mreCancelGet, ref iJunk);
                                                        break;
                                                }
                                            }
                                            catch (Exception) { }
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        Tracer.Exception(exc);
                                    }


                                    if (sink.mreRemove.WaitOne(0))
                                        break;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Tracer.Info("ScansetPipeline::Exception " + exc.Message + "\r\n" + exc.StackTrace);
                            sink.NoMoreScansets(m_sdSource, sink.iLastIndex + 1);
                            
                            try
                            {
                                switch (iJunk)
                                {
                                    case 0:
                                    case 0x10000:
                                        break;

                                    default:
                                        iJunk |= 0x20000;
                                        m_sdSource.GetScanSet(0, (m_bGetAll ? "ALL:" : "") + sink.MassOfInterest(), sink.mreCancelGet, ref iJunk);
                                        break;
                                }
                            }
                            catch (Exception) { }

                            if (sink.mreRemove.WaitOne(0))
                                break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Reached for errors outside the drain loop, such as a failed cast of obj; the
                // thread ends after tracing.
                Tracer.Exception(exc, true, false);
            }
        }
        
        /// <summary>
        /// Ensures that a feeder is alive without a retry.
        /// </summary>
        private void CheckThread(Sink sink)
        {
            CheckThread(sink, false);
        }
        /// <summary>
        /// Starts a feeder if none is alive and the mutex is free. When the mutex is busy and
        /// bInsure is set, a helper thread retries once, five seconds later.
        /// </summary>
        private void CheckThread(Sink sink, bool bInsure)
        {
            if (sink.csLockThread.WaitOne(0))
            {
                try
                {
                    if (sink.trdFeed == null || !sink.trdFeed.IsAlive)
                    {
                        sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                        sink.trdFeed.Start(sink);
                    }
                }
                finally
                {
                    /// Release the Mutex.
                    sink.csLockThread.ReleaseMutex();
                }
            }
            else if (bInsure)
            {
                Thread trd = Preferences.AllocateThread(new ParameterizedThreadStart(InsureRunning));
                trd.Start(sink);
            }
        }
        /// <summary>
        /// Repeats the guarded start from CheckThread once, after a 5 second sleep. If the mutex is
        /// still busy, it gives up.
        /// </summary>
        private void InsureRunning(object obj)
        {
            Sink sink = (Sink)obj;
            Thread.Sleep(5000);
            if (sink.csLockThread.WaitOne(0))
            {
                try
                {
                    if (sink.trdFeed == null || !sink.trdFeed.IsAlive)
                    {
                        sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                        sink.trdFeed.Start(sink);
                    }
                }
                finally
                {
                    /// Release the Mutex.
                    sink.csLockThread.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// End-of-stream marker, shared by all pipelines and compared by reference. Complete queues
        /// it, and it is never passed to AppendScanset.
        /// </summary>
        static Interop.Scanset NoMoreScansets = new Interop.Scanset(false);

        #region Cashed Scansets Part
        /// <summary>
        /// Maps a scanset index to its chunk number in m_cacheHandles and the byte offset of its
        /// length prefix in that chunk.
        /// </summary>
        Dictionary<int, KeyValuePair<int, long>> m_indexSS;
        /// <summary>
        /// Next free byte offset in the chunk currently mapped for writing.
        /// </summary>
        long m_lEndOfCache;
        /// <summary>
        /// One pagefile-backed mapping handle per 1 MiB chunk, in creation order.
        /// </summary>
        List<IntPtr> m_cacheHandles;

        /// <summary>
        /// Writable view of the newest chunk; only one is mapped at a time.
        /// </summary>
        IntPtr m_pWriteView;
        /// <summary>
        /// Read views keyed by the caller's sKey, each holding the chunk number it maps and the
        /// view address, so that several readers can sit on different chunks.
        /// </summary>
        Dictionary<string, KeyValuePair<int, IntPtr>> m_mapViews;

        /// <summary>
        /// Writes the maximum index, then the completion flag, and LoadResult must read them in
        /// that order. Cached scansets are not written.
        /// </summary>
        public void SaveResult(BinaryWriter bw)
        {
            bw.Write(m_iMaxScanset);
            bw.Write(m_bIsComplete);
        }
        /// <summary>
        /// Restores the counters and moves every existing sink to the restored maximum, so feeders
        /// treat all earlier indices as delivered instead of fetching them.
        /// </summary>
        public void LoadResult(BinaryReader br)
        {
            m_iMaxScanset = br.ReadInt32();
            m_bIsComplete = br.ReadBoolean();
            foreach (Sink sink in m_listSinks)
                sink.iLastIndex = m_iMaxScanset;
        }

        /// <summary>
        /// Returns a scanset from the cache by mapping the needed chunk into the view kept for
        /// sKey, replacing that view when it points at a different chunk. On a miss, it fetches the
        /// scanset from the source with sMass and stores the result.
        /// </summary>
        private Interop.Scanset FindScanset(string sKey, int iIndex, string sMass)
        {
            Interop.Scanset ssRet = null;
            if (m_indexSS.ContainsKey(iIndex))
            {
                long lSSOffSet = m_indexSS[iIndex].Value;
                int iOpenView = m_indexSS[iIndex].Key;

                // Example: sKey has a view on chunk 0 and the index is stored in chunk 2. The old
                // view is unmapped, and chunk 2 is mapped from its start.
                if (!m_mapViews.ContainsKey(sKey) || m_mapViews[sKey].Key != iOpenView)
                {
                    if (m_mapViews.ContainsKey(sKey))
                    {
                        UnmapViewOfFile(m_mapViews[sKey].Value);
                        m_mapViews.Remove(sKey);
                    }
                    m_mapViews.Add(sKey, new KeyValuePair<int, IntPtr>(iOpenView, MapViewOfFile(m_cacheHandles[iOpenView], SECTION_ALL_ACCESS, 0, 0, (uint)CHUNK_SIZE)));
                }

                IntPtr pMap = m_mapViews[sKey].Value;
                // Each record is a 4-byte length followed by the serialized scanset, so the
                // scanset starts 4 bytes past the recorded offset.
                int iLength = Marshal.ReadInt32(new IntPtr(pMap.ToInt64() + lSSOffSet));
                ssRet = new Interop.Scanset(new IntPtr(pMap.ToInt64() + lSSOffSet + 4));
            }
            if (ssRet == null)
            {
                int iTemp = 0;
                ssRet = m_sdSource.GetScanSet(iIndex, sMass, ref iTemp);
                if (ssRet != null)
                    StoreScanset(ssRet, iIndex);
            }

            return ssRet;
        }

        /// <summary>
        /// Appends a serialized scanset to the cache as [int32 length][bytes] and records where it
        /// went. Index 0, or the first call, discards the whole cache: every view is unmapped,
        /// every chunk handle is closed, and a fresh first chunk is created. Each index may be
        /// stored once per cache, because Dictionary.Add throws on a repeated key.
        /// </summary>
        private void StoreScanset(Interop.Scanset ss, int iIndex)
        {
            if (m_indexSS == null || iIndex == 0)
            {
                m_indexSS = new Dictionary<int, KeyValuePair<int, long>>();
                
                if (m_mapViews != null)
                    foreach (string sKey in m_mapViews.Keys)
                        UnmapViewOfFile(m_mapViews[sKey].Value);
                m_mapViews = new Dictionary<string, KeyValuePair<int, IntPtr>>();
                
                if (m_pWriteView != IntPtr.Zero)
                    UnmapViewOfFile(m_pWriteView);
                m_pWriteView = IntPtr.Zero;

                if (m_cacheHandles != null)
                    foreach (IntPtr pFile in m_cacheHandles)
                        CloseHandle(pFile);
                
                m_cacheHandles = new List<IntPtr>();
                m_cacheHandles.Add(CreateFileMapping(new IntPtr(-1), IntPtr.Zero, PAGE_READWRITE, 0, (UInt32)CHUNK_SIZE, null));

                m_pWriteView = MapViewOfFile(m_cacheHandles[m_cacheHandles.Count - 1], SECTION_ALL_ACCESS, 0, 0, (UInt32)CHUNK_SIZE);
                m_lEndOfCache = 0;
            }

            int iLengthToStore = ss.Size;

            // Records never straddle chunks. For example, with 1,048,000 bytes used and a 600-byte
            // scanset, 1,048,000 + 600 + 4 exceeds 1,048,576, so a new chunk is created and
            // writing restarts at offset 0; older chunks stay open for readers.
            if (m_lEndOfCache + iLengthToStore + 4 > CHUNK_SIZE)
            {
                m_cacheHandles.Add(CreateFileMapping(new IntPtr(-1), IntPtr.Zero, PAGE_READWRITE, 0, (UInt32)CHUNK_SIZE, null));

                if (m_pWriteView != IntPtr.Zero)
                    UnmapViewOfFile(m_pWriteView);

                m_pWriteView = MapViewOfFile(m_cacheHandles[m_cacheHandles.Count - 1], SECTION_ALL_ACCESS, 0, 0, (UInt32)CHUNK_SIZE);
                m_lEndOfCache = 0;
            }

            long lMemOffset = m_lEndOfCache;
            m_lEndOfCache += iLengthToStore + 4;
            Marshal.WriteInt32(new IntPtr(m_pWriteView.ToInt64() + lMemOffset), iLengthToStore);
            ss.Serialize(new IntPtr(m_pWriteView.ToInt64() + lMemOffset + 4));
            m_indexSS.Add(iIndex, new KeyValuePair<int, long>(m_cacheHandles.Count - 1, lMemOffset));
        }
        #endregion

        /// <summary>
        /// Adds a sink with bManual set to false.
        /// </summary>
        public void AddSink(string sName, MassOfInterestDelegate moi, AppendScansetEvent ase, NoMoreScansetsEvent nmse, bool bFill)
        {
            AddSink(sName, moi, ase, nmse, bFill, false);
        }
        /// <summary>
        /// Registers a named sink and starts its feeder. With bFill, the sink is ordered: it starts
        /// at -1 and receives every index from 0, fetching any its queue lacks, or with bManual it
        /// starts at the current maximum and receives only later indices. Without bFill, it is
        /// signal-only from the current maximum. Names are not checked for duplicates; Pause,
        /// Resume, ForceComplete, Reset, Start and RemoveSink act only on the first match.
        /// </summary>
        public void AddSink(string sName, MassOfInterestDelegate moi, AppendScansetEvent ase, NoMoreScansetsEvent nmse, bool bFill, bool bManual)
        {
            Sink sink = new Sink();
            try
            {
                sink.sName = sName;
                sink.queue = new List<KeyValuePair<int,Interop.Scanset>>();
                sink.AppendScanset = ase;
                sink.NoMoreScansets = nmse;
                sink.MassOfInterest = moi;
                sink.signalOnly = false;

                if (bFill)
                {
                    sink.iLastIndex = -1;
                    if (bManual)
                        sink.iLastIndex = m_iMaxScanset;
                }
                else
                {
                    sink.iLastIndex = m_iMaxScanset;
                    sink.signalOnly = true;
                }
                sink.mreRemove = new ManualResetEvent(false);
                sink.mreNewData = new ManualResetEvent(false);
                sink.mreQueueEmpty = new ManualResetEvent(true);
                sink.mreCancelGet = new ManualResetEvent(false);
                sink.mrePause = new ManualResetEvent(false);
                sink.bCongested = false;
                // Created already owned by this thread, so no other starter can take it until the
                // feeder has started and the finally block releases it.
                sink.csLockThread = new Mutex(true);

                try
                {
                    sink.trdFeed = Preferences.AllocateThread(new ParameterizedThreadStart(FeedSink), "ScansetPipeline Sink " + m_sdSource.GetType().ToString() + " " + m_sdSource.InteropName);
                    sink.trdFeed.Start(sink);
                }
                finally
                {
                    /// Release the Mutex.
                    sink.csLockThread.ReleaseMutex();
                }

                if (m_iMaxScanset > -1)
                    sink.mreNewData.Set();

                // The sink is added to the list last, so Push cannot queue into it before it is
                // fully set up.
                m_listSinks.Add(sink);
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
        /// <summary>
        /// Stops the named sink's feeder by setting mreRemove, without joining it. mreQueueEmpty is
        /// set first so that a Push blocked on this sink can return. A callback already in progress
        /// may still finish after this method returns.
        /// </summary>
        public void RemoveSink(string sName)
        {
            try
            {
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    Sink sink = m_listSinks[i];
                    if (String.Compare(sink.sName, sName) == 0)
                    {
                        ///if there is a thread waiting to push a scanset, release it...
                        sink.mreQueueEmpty.Set();
                        sink.mreRemove.Set();
                        m_listSinks.RemoveAt(i);
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
        public int NumSinks
        {
            get { return m_listSinks.Count; }
        }

        /// <summary>
        /// Per-sink queue limit: Push stops queuing to a sink once it holds more than 128 entries,
        /// and when pausing is enabled it blocks the producer once a queue holds more than 64.
        /// </summary>
        const int MAX_CACHE_LENGTH = 128;
        /// <summary>
        /// Distributes one scanset to the ordered sinks that are not congested, have room and want
        /// its mass; a null MassOfInterest accepts every mass. Each of these sinks gets its own
        /// Interop.Scanset built from ss, and the pipeline does not dispose ss. Push then raises
        /// m_iMaxScanset, wakes every non-congested sink including signal-only ones, and may block
        /// as described below.
        /// </summary>
        public void Push(Interop.Scanset ss, int iScansetNum, bool bBlock)
        {
            try
            {
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    Sink sink = m_listSinks[i];
                    if (!sink.signalOnly && !sink.bCongested && sink.queue.Count <= MAX_CACHE_LENGTH)
                        lock (sink.queue)
                        {
                            if (sink.MassOfInterest == null || Preferences.CompareMassDescriptions(ss.mass, sink.MassOfInterest()))
                            {
                                sink.mreQueueEmpty.Reset();
                                ///use the scanset interop itself to mark ptrs as "used"...
                                Interop.Scanset ssTemp = new Interop.Scanset(ss);
                                sink.queue.Add(new KeyValuePair<int,Interop.Scanset>(iScansetNum, ssTemp));
                            }
                        }
                }
                // Raised even when no sink queued the scanset, so feeders with an empty queue
                // fetch this index from the source.
                if (iScansetNum > m_iMaxScanset)
                    m_iMaxScanset = iScansetNum;

                bool bWaiting = false;
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    Sink sink = m_listSinks[i];
                    if (!sink.bCongested)
                    {
                        sink.mreNewData.Set();

                        // Example: 65 queued entries exceed 64 and request a wait if
                        // m_bPauseWhenCongested is set.
                        if (!sink.signalOnly && sink.queue.Count > MAX_CACHE_LENGTH/2)
                            bWaiting = m_bPauseWhenCongested;
                    }
                }

                // Waits on each ordered sink in turn until its queue is empty, it is removed, or
                // Close is called. A fast sink therefore does not release the producer while a
                // slower one is still draining.
                if (bWaiting)
                {
                    WaitHandle[] waites = new WaitHandle[] { null, null, m_mreClosing };
                    for (int i = 0; i < m_listSinks.Count; i++)
                    {
                        Sink sink = m_listSinks[i];
                        if (!sink.signalOnly)
                        {
                            waites[0] = sink.mreQueueEmpty;
                            waites[1] = sink.mreRemove;
                            WaitHandle.WaitAny(waites);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
        public bool IsComplete { get { return m_bIsComplete; } }
        /// <summary>
        /// Ends the stream for every sink with that name, since the loop does not stop at the first
        /// match. It jumps each matching sink's index to the current maximum and queues the end
        /// marker at maximum + 1, so NoMoreScansets reports maximum + 1. m_bIsComplete is left
        /// unchanged.
        /// </summary>
        public void Complete(string sName)
        {
            try
            {
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    Sink sink = m_listSinks[i];
                    if (String.Compare(sink.sName, sName) == 0)
                    {
                        lock (sink.queue)
                        {
                            // Clearing bCongested lets Push and its wake-up loop reach this sink
                            // again.
                            if (sink.bCongested)
                            {
                                sink.bCongested = false;
                                Tracer.Info("Release block on sink " + m_sdSource.GetType().Name + "->" + sink.sName + ".");
                            }
                            ///add a mark with 1 added (for backward compet.) to mark the end of scansets
                            ///and when a sink will get NULL (Interop.Scanset) as next scanset same as old style of calling 
                            ///complete with NULL param...
                            sink.queue.Add(new KeyValuePair<int, Interop.Scanset>(m_iMaxScanset + 1, NoMoreScansets));
                        }
                        sink.iLastIndex = m_iMaxScanset;
                        // The queue is no longer empty because it holds the marker, so a waiting
                        // Push keeps waiting until the feeder consumes it.
                        sink.mreQueueEmpty.Reset();
                        sink.mreNewData.Set();
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
        /// <summary>
        /// Ends the stream for all sinks. It sets m_bIsComplete and queues an end marker at
        /// m_iMaxScanset + 1 in every queue, so each feeder first delivers everything up to the
        /// maximum and then reports maximum + 1 scansets. All markers are queued before any feeder
        /// is woken.
        /// </summary>
        public void Complete()
        {
            try
            {
                m_bIsComplete = true;
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    Sink sink = m_listSinks[i];

                    lock (sink.queue)
                    {
                        if (sink.bCongested)
                        {
                            sink.bCongested = false;
                            Tracer.Info("Release block on sink " + m_sdSource.GetType().Name + "->" + sink.sName + ".");
                        }
                        ///add a mark with 1 added (for backward compet.) to mark the end of scansets
                        ///and when a sink will get NULL (Interop.Scanset) as next scanset same as old style of calling 
                        ///complete with NULL param...
                        sink.queue.Add(new KeyValuePair<int, Interop.Scanset>(m_iMaxScanset + 1, NoMoreScansets));
                    }
                }
                for (int i = 0; i < m_listSinks.Count; i++)
                {
                    m_listSinks[i].mreQueueEmpty.Reset();
                    m_listSinks[i].mreNewData.Set();
                }
                
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
        /// <summary>
        /// Shuts the pipeline down: m_mreClosing ends every feeder loop and any waiting Push, the
        /// sink list is emptied, and the write view and all chunk handles are released. Threads are
        /// not joined, and m_mreClosing is never reset, so a feeder started afterwards exits
        /// immediately.
        /// </summary>
        public void Close()
        {
            try
            {
                m_mreClosing.Set();
                m_listSinks.Clear();

                if (m_pWriteView != IntPtr.Zero)
                    UnmapViewOfFile(m_pWriteView);
                m_pWriteView = IntPtr.Zero;

                if (m_cacheHandles != null)
                    foreach (IntPtr pFile in m_cacheHandles)
                        CloseHandle(pFile);

                m_cacheHandles = null;
                m_indexSS = null;
                m_lEndOfCache = 0;
            }
            catch (Exception exc)
            {
                Tracer.Exception(exc);
            }
        }
    }
}
