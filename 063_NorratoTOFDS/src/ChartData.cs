/*
 * Manages chart data held behind native pointers (cdChart, pdPeak) and keeps a process-wide
 * registry of live instances for diagnostics. IncActiveObjects and DecActiveObjects add and remove
 * an entry keyed by guidKey that holds the creation call stack and the last size reported by
 * ActiveObjectSize. All registry access is serialised through the static g_lockCounter mutex. The
 * PrintDiagnostics overloads dump the registry to a file or to debug output. Dispose(bool) chooses
 * ih or ii depending on whether it was called from Dispose().
 */
using Norrato.TOFDS.GlobalObject;

using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Norrato.TOFDS
{
	[SerializableAttribute()]
	public partial class ChartData : System.IDisposable, System.Runtime.Serialization.ISerializable
	{
		private static int ArrayIncrement = 1000;
		protected IntPtr cdChart = IntPtr.Zero;
		protected IntPtr pdPeak = IntPtr.Zero;
		protected IntPtr[] arrSubPeakData = null;
		protected bool bReplaceData = false;
		protected Mutex mutLock = null;

		protected bool disposed = false;


		protected double m_dKey;

		protected Annotation m_AnnotationStyle;

		protected AnnotationData m_DefaultAnnotation;

		protected AnnotationData[] m_arrNotes;

		protected Dictionary<Int32, KeyValuePair<FlagTypes, string>> m_mapFlags;

		protected bool m_includePeaksInExtent;

		protected SupportedChartFeature m_supportedChartFeatures;

		/// <summary>
		/// Resets only managed state and flags, and creates a new Mutex on every call; cdChart and
		/// m_dKey are left as they are.
		/// </summary>
		protected void Initialise()
		{
			AnnotationStyle = Annotation.None;
			DefaultAnnotation = null;
			arrNotes = null;
			mapFlags = null;
			mutLock = new Mutex();
			disposed = false;

			bReplaceData = false;

			arrSubPeakData = null;
			pdPeak = IntPtr.Zero;

			m_includePeaksInExtent = false;

			m_supportedChartFeatures = SupportedChartFeature.None;
		}

		

		public virtual double dKey
		{
			get { return m_dKey; }
			set { m_dKey = value; }
		}

		public virtual Annotation AnnotationStyle
		{
			get { return m_AnnotationStyle; }
			set { m_AnnotationStyle = value; }
		}

		public virtual AnnotationData DefaultAnnotation
		{
			get { return m_DefaultAnnotation; }
			set { m_DefaultAnnotation = value; }
		}

		public virtual AnnotationData[] arrNotes
		{
			get { return m_arrNotes; }
			set { m_arrNotes = value; }
		}

		public virtual Dictionary<Int32, KeyValuePair<FlagTypes, string>> mapFlags
		{
			get { return m_mapFlags; }
			set { m_mapFlags = value; }
		}

        public static int ActiveObjects = 0;
		/// <summary>
		/// Maps each registered instance's guidKey to the text of its creation stack and the last
		/// size passed to ActiveObjectSize, and is read or written only while g_lockCounter is
		/// held.
		/// </summary>
		public static Dictionary<Guid,KeyValuePair<string,double>> g_allCharts = new Dictionary<Guid,KeyValuePair<string,double>>();
		public static System.Threading.Mutex g_lockCounter = new Mutex(false);
        public Guid guidKey;
		
        public void IncActiveObjects()
        {
            StackTrace stackTrace = new StackTrace(true);
			StackFrame[] sfArray = stackTrace.GetFrames();
			string stackFrames = "";

			for (int i = 0; i < sfArray.Length; i++)
			{
				StackFrame sf = sfArray[i];
				string filename = sf.GetFileName();
				if (!String.IsNullOrEmpty(filename) && filename.IndexOf("\\") >= 0)
				{
					filename = filename.Substring(filename.LastIndexOf("\\") + 1);
				}
				stackFrames = stackFrames + filename + ": " + sf.GetMethod().Name + " Line " + sf.GetFileLineNumber() + "\r\n";
			}

			// Any exception inside is swallowed, so execution always reaches ReleaseMutex and the
			// counter and dictionary can never stay locked from this path.
			g_lockCounter.WaitOne();
			try
			{
				ActiveObjects++;

				guidKey = Guid.NewGuid();
				KeyValuePair<string, double> p = new KeyValuePair<string, double>(stackFrames, 0);
				g_allCharts.Add(guidKey, p);
			}
			catch (Exception)
			{
			}
			g_lockCounter.ReleaseMutex();
        }


		public void DecActiveObjects()
		{
			g_lockCounter.WaitOne();
			try
			{
				// Dictionary.Remove on a missing key returns false without throwing, so
				// ActiveObjects is decremented even for an instance that was never registered.
				g_allCharts.Remove(guidKey);
				ActiveObjects--;
			}
			catch (Exception)
			{ 
				
			}
			g_lockCounter.ReleaseMutex();
		}

		public void ActiveObjectSize(double dsize)
		{
			g_lockCounter.WaitOne();
			try
			{
				if (g_allCharts.ContainsKey(guidKey))
				{
					// KeyValuePair is immutable, so the entry is replaced with a new pair that
					// keeps the stack text and swaps in the size. Unregistered instances are
					// ignored.
					KeyValuePair<string, double> old = g_allCharts[guidKey];
					KeyValuePair<string, double> p = new KeyValuePair<string, double>(old.Key, dsize);
					g_allCharts[guidKey] = p;
				}
			}
			catch (Exception)
			{
			}
			g_lockCounter.ReleaseMutex();
			
		}

		public static void PrintDiagnostics(string sFile)
		{
			try
			{
				g_lockCounter.WaitOne();
				// Appends rather than overwrites, and FileShare.Read lets other readers open the
				// file while it is written. Sizes print with format "0", so 1234.6 appears as
				// 1235.
				using (StreamWriter sw = new StreamWriter(new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.Read)))
				{
					sw.WriteLine("ActiveChartData:" + ActiveObjects);
					try
					{
						foreach (Guid key in g_allCharts.Keys)
						{
							KeyValuePair<string, double> p = g_allCharts[key];
							KeyValuePair<string, double> p1 = g_allCharts[key];
							double dsize = p1.Value;
							sw.WriteLine("----------\r\nSize:" + dsize.ToString("0") + "\r\n" + p.Key);
						}
					}
					catch (Exception)
					{
					}
				}

			}
			finally
			{
				g_lockCounter.ReleaseMutex();
			}
		}

		public static void PrintDiagnostics()
		{
			g_lockCounter.WaitOne();

			try
			{
				// Debug.WriteLine is conditional on DEBUG, so this overload produces no output in
				// builds without that symbol.
				Debug.WriteLine("ActiveChartData:" + ActiveObjects);
				foreach (Guid key in g_allCharts.Keys)
				{
					KeyValuePair<string, double> p1 = g_allCharts[key];
					KeyValuePair<string, double> p = g_allCharts[key];
					double dsize = p.Value;
					Debug.WriteLine("----------\r\nSize:" + dsize.ToString("0") + "\r\n" + p1.Key);
				}
			}
			catch (Exception)
			{
			}
			g_lockCounter.ReleaseMutex();
		}

		public virtual bool HasPeakData
		{
			get
			{
				return (pdPeak != IntPtr.Zero);
			}
		}

		public virtual bool ReplaceData
		{
			get
			{
				return bReplaceData;
			}
			set
			{
				bReplaceData = value;
			}
		}

		/// <summary>
		/// The setter hands the pair to Module1.ex. The getter reads two doubles straight from the
		/// native struct at byte offsets 56 (Key) and 64 (Value), so cdChart must point to a live
		/// struct before either is used.
		/// </summary>
		public KeyValuePair<double, double> ChartLinearCoefficients
		{
			set
			{
				unsafe
				{
					tagChartData* ptcd = (tagChartData*)cdChart.ToPointer();
					Module1.ex(ptcd, value.Key, value.Value);

				}
			}

			get
			{
				unsafe
				{
					tagChartData* ptcd = (tagChartData*)cdChart.ToPointer();
					KeyValuePair<double,double> kvp = new KeyValuePair<double,double>(*(double*)((byte*)ptcd + 56), *(double*)((byte*)ptcd + 64));
					return kvp;
					
				}
			} 
		}

		public void Add(ChartData cdNew)
		{
			// Passes the whole range, from index 0 for cdNew.Count items, to the three-argument
			// overload.
			Add(cdNew, 0, cdNew.Count);
		}

		public void Add(double dX, double dY)
		{
			Add(dX, dY, 0);
		}

		public virtual ChartData Extract(int iStart, int iLen)
		{
			return Extract(null, iStart, iLen);
		}

		public virtual bool IncludePeaksInExtent
		{
			set
			{
				m_includePeaksInExtent = value;
			}
		}
		public virtual SupportedChartFeature SupportedChartFeatures
		{
			get { return m_supportedChartFeatures; }
			set { m_supportedChartFeatures = value; }
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				ih();
			}
			else
			{
				ii();
			}
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			// Suppressing finalization after the explicit dispose keeps the cleanup from running a
			// second time through the finalizer.
			System.GC.SuppressFinalize(this);
		}
	}
}
