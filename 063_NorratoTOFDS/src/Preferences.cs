/*
 * Acts as the application's static hub for discovered plug-in types, persisted preferences and
 * shared helpers. The static constructor runs once and works out the product flavour, the install
 * folder name and the UI language. LoadTypes scans the executables and libraries in the base
 * directory and fills the type dictionaries and lists. The factory methods and the list properties
 * only read from those collections, so lookups return nothing until LoadTypes has run. Preferences
 * live in registry subkeys under AppRegistryKey, and every accessor opens the subkeys it needs and
 * closes them in a finally block. The remaining members handle temp file naming under a named
 * mutex, file opens that retry, a tagged-record default parameter file, Greek-letter text
 * conversions, unit conversion and time conversion.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Management;
using System.IO.Ports;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.Schema;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
	public partial class Preferences
	{
		public static SaveMostRecentDelegate SaveMostRecent;
		public static LoadMostRecentDelegate LoadMostRecent;

		/// <summary>
		/// Fixed palette of 48 entries, starting with Black. Callers that index it directly must
		/// stay within 0..47 or an IndexOutOfRangeException is thrown.
		/// </summary>
		public static System.Drawing.Color[] OrderOfColours = new System.Drawing.Color[48] {
			System.Drawing.Color.Black,
			System.Drawing.Color.Red,
			System.Drawing.Color.Blue,
			System.Drawing.Color.Violet,
			System.Drawing.Color.LawnGreen,
			System.Drawing.Color.Pink,
			System.Drawing.Color.Green,
			System.Drawing.Color.DarkGreen,
			System.Drawing.Color.Brown,
			System.Drawing.Color.DarkBlue,
			System.Drawing.Color.CornflowerBlue,
			System.Drawing.Color.DarkOrchid,
			System.Drawing.Color.HotPink,
			System.Drawing.Color.LimeGreen,
			System.Drawing.Color.DarkMagenta,
			System.Drawing.Color.DarkCyan,
			System.Drawing.Color.DarkKhaki,
			System.Drawing.Color.MediumPurple,
			System.Drawing.Color.LightSeaGreen,
			System.Drawing.Color.Aquamarine,
			System.Drawing.Color.AliceBlue,
			System.Drawing.Color.Beige,
			System.Drawing.Color.BlanchedAlmond,
			System.Drawing.Color.BlueViolet,
			System.Drawing.Color.BurlyWood,
			System.Drawing.Color.Chartreuse,
			System.Drawing.Color.Chocolate,
			System.Drawing.Color.Coral,
			System.Drawing.Color.Cyan,
			System.Drawing.Color.DarkGoldenrod,
			System.Drawing.Color.DarkOliveGreen,
			System.Drawing.Color.DarkSalmon,
			System.Drawing.Color.DarkTurquoise,
			System.Drawing.Color.DeepSkyBlue,
			System.Drawing.Color.MediumSlateBlue,
			System.Drawing.Color.MediumVioletRed,
			System.Drawing.Color.MintCream,
			System.Drawing.Color.Navy,
			System.Drawing.Color.OliveDrab,
			System.Drawing.Color.Orchid,
			System.Drawing.Color.PaleVioletRed,
			System.Drawing.Color.PaleGreen,
			System.Drawing.Color.PowderBlue,
			System.Drawing.Color.SeaGreen,
			System.Drawing.Color.Teal,
			System.Drawing.Color.MidnightBlue,
			System.Drawing.Color.Tomato,
			System.Drawing.Color.Tan
		};

		public static int ResultVersion = 3;

		/// <summary>
		/// Frees a GDI object handle and returns nonzero on success. It is used only by
		/// SafeHBitmapHandle.ReleaseHandle.
		/// </summary>
		[DllImport ("gdi32")]
		private static extern int DeleteObject(IntPtr o);

        public delegate System.Drawing.Icon ApplicationIconSourceInvoker();
        public delegate void RegistryKeyInvoker(RegistryKey _key);
        public delegate IChartTool ToolTypeActivatorDelegate(string sType, IToolDataSource tds);

		/// <summary>
		/// Owns the HBITMAP that Bitmap.GetHbitmap creates, so the GDI object is freed through
		/// DeleteObject when the handle is disposed or finalized. The base is constructed with
		/// ownsHandle true, so the runtime calls ReleaseHandle.
		/// </summary>
		private class SafeHBitmapHandle : SafeHandleZeroOrMinusOneIsInvalid
		{
			[System.Security.SecurityCritical]
			public SafeHBitmapHandle(Bitmap bitmap) : base(true)
			{
				// If GetHbitmap or SetHandle throws, success stays false and the finally block
				// disposes the half-built wrapper. The exception still propagates to the caller.
				bool success = false;
				try
				{
					IntPtr rawHandle = bitmap.GetHbitmap();
					base.SetHandle(rawHandle);
					success = true;
				}
				finally
				{
					if (!success)
						Dispose(true);
				}
			}

			[System.Security.SecurityCritical]
			[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
			protected override Boolean ReleaseHandle()
			{
				// The release counts as successful only when DeleteObject returns a positive
				// value. Zero is reported back to the runtime as a failed release.
				return DeleteObject(base.handle) > 0;
			}
		}

		static Preferences()
		{
			// Static field initializers run before this body, so m_asmCache and the other
			// collections declared below already exist when the handler is attached.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
			/*
			 * Work out what product we are running as.
			 */
			if (0 == String.Compare(System.Windows.Forms.Application.ProductName, "TOF-DS"))
                m_appFlavour = ApplicationFlavour.TOFDS;
			else if (0 == String.Compare(System.Windows.Forms.Application.ProductName, "Norrato Instrument Control"))
                m_appFlavour = ApplicationFlavour.BenchTOFAnywhere;
			else if (0 == String.Compare(System.Windows.Forms.Application.ProductName, "Norrato Instrument Control Unlock"))
                m_appFlavour = ApplicationFlavour.BenchTOFAnywhereUnlock;
			else if (0 == String.Compare(System.Windows.Forms.Application.ProductName, "ChromSpace"))
                m_appFlavour = ApplicationFlavour.Chromspace;
			else
                m_appFlavour = ApplicationFlavour.Unknown;

			// Keeps only the name of the folder that holds the executing assembly. For example,
			// "C:\a\b\App\x.dll" first loses the file part to become "C:\a\b\App", then keeps the
			// last segment, "App". AppDataPath and AppSubKeyName both use the result.
			m_sInstallDir = AssemblyLocation(Assembly.GetExecutingAssembly()).Replace(System.IO.Path.DirectorySeparatorChar, '\\');
			if (0 <= m_sInstallDir.IndexOf("\\"))
			{
                m_sInstallDir = m_sInstallDir.Substring(0, m_sInstallDir.LastIndexOf("\\"));
                if (0 <= m_sInstallDir.IndexOf("\\"))
                    m_sInstallDir = m_sInstallDir.Substring(m_sInstallDir.LastIndexOf("\\") + 1);
			}
			// Local build output folders are mapped to one fixed name, so a build run from them
			// uses the same data folder and subkey name as an installed copy.
			if (0 == String.Compare(m_sInstallDir, "buildoutput", true)
				|| 0 == String.Compare(m_sInstallDir, "buildoutput64", true))
				m_sInstallDir = "TOF-DS";

			// The current culture's two-letter code is the default, and Settings\Language
			// overrides it when present. Any registry failure is swallowed here, because an
			// exception escaping a static constructor would make the whole type unusable.
			s_localLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			try
			{
				RegistryKey key = null;
				RegistryKey settings = null;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							object oVal = settings.GetValue("Language");
							if (oVal != null)
								s_localLanguage = oVal.ToString();
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Registries filled by LoadTypes and keyed by the type's full name. Nothing here clears
		/// them, so calling LoadTypes again only adds entries and the first registration of a name
		/// wins.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, DataFileDefinition> m_fileTypes = new System.Collections.Generic.Dictionary<string, DataFileDefinition>();
		static System.Collections.Generic.Dictionary<string, Type> m_instrTypes = new System.Collections.Generic.Dictionary<string, Type>();
		static System.Collections.Generic.Dictionary<string, Type> m_conversionTypes = new System.Collections.Generic.Dictionary<string, Type>();
		static System.Collections.Generic.Dictionary<string, Type> m_peakDetectionTypes = new System.Collections.Generic.Dictionary<string, Type>();
		/// <summary>
		/// Keyed by the lower-cased value of each peak detection algorithm's Name property, and
		/// filled together with m_peakDetectionTypes.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, Type> m_peakDetectionTypesByName = new System.Collections.Generic.Dictionary<string, Type>();
		static System.Collections.Generic.Dictionary<string, DataProcessorDefinition> m_procTypes = new System.Collections.Generic.Dictionary<string, DataProcessorDefinition>();
		static System.Collections.Generic.Dictionary<string, DataProcessorDefinition> m_qqTypes = new System.Collections.Generic.Dictionary<string, DataProcessorDefinition>();
		static System.Collections.Generic.Dictionary<string, Type> m_toolTypes = new System.Collections.Generic.Dictionary<string, Type>();
		/// <summary>
		/// Tool activators registered through AddOtherToolType. CreateToolTypeInstance consults
		/// these only when the key is absent from m_toolTypes.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, ToolTypeActivatorDelegate> m_otherToolTypes = new System.Collections.Generic.Dictionary<string, ToolTypeActivatorDelegate>();
		/// <summary>
		/// These lists guard every insert with Contains, so each type appears once, in discovery
		/// order. The one exception is QualDataDisplay, which LoadTypes inserts at the front.
		/// </summary>
		static System.Collections.Generic.List<Type> m_configurationOptionTypes = new System.Collections.Generic.List<Type>();
		static System.Collections.Generic.List<Type> m_dataDisplayTypes = new System.Collections.Generic.List<Type>();
		static System.Collections.Generic.List<Type> m_dataVisualizationTypes = new System.Collections.Generic.List<Type>();
		static System.Collections.Generic.List<Type> m_dataVisualizationFormTypes = new System.Collections.Generic.List<Type>();
		static System.Collections.Generic.List<Type> m_DisplayExtTypes = new System.Collections.Generic.List<Type>();
		static System.Collections.Generic.List<Type> m_SuitabilityTestTypes = new System.Collections.Generic.List<Type>();
		/// <summary>
		/// Holds the last type found implementing IParametricFilter. ParametricFilter instantiates
		/// it lazily.
		/// </summary>
		static Type m_parametricFilterType = null;
		/// <summary>
		/// Each IAntiNag type is instantiated once, at discovery, and the instance is kept for
		/// AntiNagItems.
		/// </summary>
		static System.Collections.Generic.List<IAntiNag> m_antiNagObjects = new System.Collections.Generic.List<IAntiNag>();
		static System.Collections.Generic.List<Type> m_antiNagTypes = new System.Collections.Generic.List<Type>();
		/// <summary>
		/// Seconds per unit of the 32-bit sub-second fraction, which is 2^-32. For example, a
		/// fraction of 0x80000000 is 0.5 s.
		/// </summary>
		private static double RESOLUTION = 1 / System.Math.Pow(2, 32);
		/// <summary>
		/// Global setting defaults keyed by the enum member's name. GlobalSetting falls back to
		/// these when the registry holds no value.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, object> m_GlobalDefaults = new System.Collections.Generic.Dictionary<string, object>();
		/// <summary>
		/// Merged from every type's static MappedColumns result. When two types supply the same
		/// key, the first one keeps it.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, KeyValuePair<string, Enum>> m_MappedColumns = new System.Collections.Generic.Dictionary<string, KeyValuePair<string, Enum>>();
		/// <summary>
		/// Stays empty until TempDir is set. Until then, generated temp names are rooted as
		/// "\MOSnnnnn.tmp".
		/// </summary>
		private static string m_sTempDir = "";
		/// <summary>
		/// A shared counter for both temp name generators. It wraps to 0 after 99999.
		/// </summary>
		private static int m_iTempFileId = 0;
		/// <summary>
		/// A named system mutex, so the increment and existence check are serialised across
		/// processes as well as threads.
		/// </summary>
		private static System.Threading.Mutex m_lockTempFile = new System.Threading.Mutex(false, "TempFileMutex");
		/// <summary>
		/// ReadTypeValue checks this map before any built-in case. Any type present here is read by
		/// invoking the mapped method on the BinaryReader with no arguments.
		/// </summary>
		private static System.Collections.Generic.Dictionary<System.Type, System.Reflection.MethodInfo> m_brMap = new System.Collections.Generic.Dictionary<System.Type, System.Reflection.MethodInfo>();

		/// <summary>
		/// Set once through MainSTA and never replaced afterwards.
		/// </summary>
		private static STACmdInvoke m_mainSTA = null;
		private static bool m_bIgnoreQQ = false;
		private static string m_sETSer = null;
		private static string m_sETName = null;
		private static bool m_bProtectionCheckSum = false;
		private static bool m_bProtectionCheckSumDbg = false;
		/// <summary>
		/// One shared generator, so successive RandIntArray calls continue the same sequence.
		/// </summary>
		private static Random m_random = new Random();
		private static ApplicationFlavour m_appFlavour = ApplicationFlavour.Unknown;

        /// <summary>
        /// Holds two kinds of key: scanned folder paths, mapped to null so AddAssemblyPath skips
        /// them next time, and assembly full names, mapped to the loaded assembly.
        /// </summary>
        private static Dictionary<string, Assembly> m_asmCache = new Dictionary<string, Assembly>();

        private static List<KeyValuePair<Thread, DateTime>> allocatedThreads =
            new List<KeyValuePair<Thread, DateTime>>();

        /// <summary>
        /// The dictionary also serves as its own lock object for the DeadLock methods.
        /// </summary>
        private static Dictionary<Guid, DeadLockLogger> m_DeadLockLogger = new Dictionary<Guid, DeadLockLogger>();

        /// <summary>
        /// Resolves a request only from assemblies that AddAssemblyPath cached under the requested
        /// full name. For any other name it returns null, and the runtime's normal load failure
        /// follows. The detach and reattach in the else branch leaves the subscription exactly as
        /// it was.
        /// </summary>
        private static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;
            if (m_asmCache.ContainsKey(args.Name))
                assembly = m_asmCache[args.Name];
            else
            {
                try
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolveEventHandler;
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEventHandler;
                }
            }
            return assembly;
        }

        private static void AddDefaultUserConfigurationValue(Enum _eKey, object _value)
        {
            UserManager.AddDefaultUserConfigurationValue(_eKey, _value);
        }

        /// <summary>
        /// Determines whether the specified type inherits from a class.
        /// </summary>
        /// <param name="t">The Type to be tested.</param>
        /// <param name="tBase">The base Type.</param>
        /// <returns>
        /// True if the specified Type inherits from a class.
        /// </returns>
        private static bool HasBaseType(System.Type t, System.Type tBase)
        {
            // Walks up BaseType until the parent equals tBase, so tBase can be any ancestor at any
            // depth. For example, for C : B : A, HasBaseType(C, A) stops at B and returns true.
            // Interfaces never count, t equal to tBase gives false, and a null tBase matches every
            // non-null type, because the walk stops at System.Object.
            if (t != null)
            {
                while (t.BaseType != tBase)
                {
                    t = t.BaseType;

                    if (t == null)
                        break;
                }
            }

            return t != null;
        }

        private static string s_localLanguage = "en";
		/// <summary>
		/// The setter updates the in-memory value first, then writes Settings\Language only if that
		/// subkey already exists, because OpenSubKey does not create it. Unlike the static
		/// constructor, registry exceptions propagate from here.
		/// </summary>
		public static string Language
		{
			get {
				return s_localLanguage;
			}
			set {
				s_localLanguage = value;
				RegistryKey key = null;
				RegistryKey settings = null;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							settings.SetValue("Language", value);
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
		}

		/// <summary>
		/// Write-only source of the application icon. ApplicationIcon invokes it on every read and
		/// never caches the result.
		/// </summary>
		private static
            ApplicationIconSourceInvoker
            applicationIconSource;
		public static
            ApplicationIconSourceInvoker
            ApplicationIconSource
		{
			set {
				applicationIconSource = value;
			}
		}

		/// <summary>
		/// Throws NullReferenceException if ApplicationIconSource was never assigned.
		/// </summary>
		public static System.Drawing.Icon ApplicationIcon
		{
			get { return applicationIconSource(); }
		}

        /// <summary>
        /// Returns Assembly.Location when it is non-empty. An empty location occurs for assemblies
        /// loaded from bytes. In that case it looks for the loaded helper assembly by its exact
        /// full name and calls that helper's public static AssemblyLocation through reflection. If
        /// no helper is found, the empty location is returned unchanged.
        /// </summary>
        public static string AssemblyLocation(Assembly _assembly)
        {
            var location = _assembly.Location;
            if (string.IsNullOrEmpty(location))
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; i++)
                {
                    Assembly assembly = assemblies[i];
                    if (assembly.FullName == "AssemblyResolver, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")
                    {
                        Type type = assembly.GetType("AssemblyResolver.AssemblyResolver");
                        if (type != null)
                        {
                            MethodInfo method = type.GetMethod("AssemblyLocation", BindingFlags.Static | BindingFlags.Public);
                            if (method != null)
                            {
                                object val = method.Invoke(null, new object[] { _assembly });
                                if (val != null)
                                {
                                    location = val.ToString();
                                    if (location.StartsWith("file:///"))
                                        location = location.Substring(8);
                                }
                            }
                        }
                    }
                }
            }
            return location;
        }


        private static object m_globalLock = new Object();
        private static bool m_bGlobalEngineeringLock = false;
        /// <summary>
        /// Monitor locks are re-entrant per thread. Each LockGlobal must be paired with an
        /// UnlockGlobal on the same thread, or Monitor.Exit throws SynchronizationLockException.
        /// </summary>
        public static void LockGlobal()
        {
            System.Threading.Monitor.Enter(m_globalLock);
        }

        public static void UnlockGlobal()
        {
            System.Threading.Monitor.Exit(m_globalLock);
        }

		/// <summary>
		/// Returns the sole instrument type's full name when exactly one is registered. When
		/// exactly the BonanzaTDInstrument and SEPHAutoSampler pair is registered, it returns the
		/// SEPHAutoSampler name. In every other case it returns "". sType ends as the full name of
		/// the last key enumerated, which is only meaningful in the single-type case.
		/// </summary>
		public static string SingleInstrumentTypeName
		{
			get {
				string sRet = string.Empty;
				string sType = string.Empty;
				bool Asdf = false,SephFlag=false;
				foreach (string s in m_instrTypes.Keys)
				{
					sType = m_instrTypes[s].FullName;
					if (sType == "Norrato.TOFDS.Instrument.BonanzaTDInstrument")
					{
						Asdf = true;
						continue;
					}
					if (sType == "Norrato.TOFDS.Instrument.SEPHAutoSampler")
					{
						SephFlag = true;
					}
					
				}
				// The pair check needs both flags and a count of exactly two. If a third
				// instrument type is added, the result becomes "".
				if (m_instrTypes.Count == 2 && Asdf && SephFlag)
				{
					return "Norrato.TOFDS.Instrument.SEPHAutoSampler";
				}
				if (m_instrTypes.Count == 1)
					return sType;
				
				return sRet;
			}
		}

        static bool m_bDisableOfflineCheck = false;
        public static bool DisableOfflineCheck
        {
            get { return m_bDisableOfflineCheck; }
            set { m_bDisableOfflineCheck = value; }
        }

        /// <summary>
        /// A plain flag. It neither takes nor reflects m_globalLock.
        /// </summary>
        public static bool GlobalEngineeringLock
        {
            get { return m_bGlobalEngineeringLock; }
            set { m_bGlobalEngineeringLock = value; }
        }

        static bool m_bInstrumentsLive = false;
        public static bool InstrumentsLive
        {
            get { return m_bInstrumentsLive; }
            set { m_bInstrumentsLive = value;}
        }

        static
            DisplayConstructorDelegate m_displayConstructor;
        public static
            DisplayConstructorDelegate
            DisplayConstructor
        {
            get { return m_displayConstructor; }
            set { m_displayConstructor = value; }
        }

        /// <summary>
        /// Scans a folder once per distinct path string. Each .dll and .exe whose PE bitness
        /// matches the process is loaded with LoadFrom and cached under its full name for
        /// AssemblyResolveEventHandler. Load failures are swallowed file by file.
        /// </summary>
        public static void AddAssemblyPath(string sPath)
        {
            Assembly assembly = null;
            if (!m_asmCache.ContainsKey(sPath))
            {
                m_asmCache.Add(sPath, null);
                if (sPath.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
                    sPath = sPath.Substring(7);
                if (sPath.StartsWith("file:\\", StringComparison.InvariantCultureIgnoreCase))
                    sPath = sPath.Substring(6);
                if (Directory.Exists(sPath))
                {
                    List<string> files = new List<string>(Directory.GetFiles(sPath, "*.dll"));
                    files.AddRange(Directory.GetFiles(sPath, "*.exe"));
                    foreach (string file in files)
                    {
                        // The flag is seeded with the process's bitness (an 8-byte IntPtr means
                        // 64-bit) and passed by ref. Afterwards it is compared against
                        // IntPtr.Size, so only images matching the running process are loaded.
                        bool is64bit = IntPtr.Size == 8;
                        if (PortableExecutable.IsAssembly(file, ref is64bit)
                            && ((is64bit && IntPtr.Size == 8) || (!is64bit && IntPtr.Size == 4)))
                        {
                            try
                            {
                                assembly = Assembly.LoadFrom(file);
                                if (assembly != null && !m_asmCache.ContainsKey(assembly.FullName))
                                    m_asmCache.Add(assembly.FullName, assembly);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Each read recomputes the checksums, which rehashes the files and rereads the registry.
		/// It also updates ProtectionCheckSumDbg as a side effect.
		/// </summary>
		public static bool ProtectionCheckSum
		{
			get {
				CalcProtectionCheckSums();
				return m_bProtectionCheckSum;
			}
		}

		/// <summary>
		/// Runs the callback synchronously on the caller's thread. It skips the callback when the
		/// last CalcProtectionCheckSums matched only a debug value, and that flag is false before
		/// the first calculation.
		/// </summary>
		public static void CryptProtection(ParameterizedThreadStart crypt, Object param)
		{
			if (m_bProtectionCheckSumDbg)
				return;

			crypt(param);
		}


		/// <summary>
		/// A named system mutex, shared by every process that opens the same name. CryptLock(true)
		/// and CryptLock(false) must pair on the same thread, because ReleaseMutex from a thread
		/// that does not own it throws.
		/// </summary>
		private static Mutex s_cryptMutex = new Mutex(false, "MiDongleAccess");
		public static void CryptLock(bool _lock)
		{
			if (_lock)
				s_cryptMutex.WaitOne();
			else
				s_cryptMutex.ReleaseMutex();
		}

		public static bool ProtectionCheckSumDbg
		{
			get {
				return m_bProtectionCheckSumDbg;
			}
		}

		/// <summary>
		/// Write-once: the first non-null assignment sticks, and later assignments, including null,
		/// are ignored.
		/// </summary>
		public static STACmdInvoke MainSTA
		{
			get {
				return m_mainSTA;
			}
			set {
				if (null == m_mainSTA)
					m_mainSTA = value;
			}
		}

		public static bool IgnoreQQ
		{
			get {
				return m_bIgnoreQQ;
			}
			set {
				m_bIgnoreQQ = value;
			}
		}

        public delegate void InfoTraceHandler(string s);
        /// <summary>
        /// An optional sink for load and registry diagnostics. Every caller here checks it for null
        /// first.
        /// </summary>
        public static InfoTraceHandler InfoTrace = null;

		public static InfoTraceHandler InfoTraceFn
		{
			set {
				InfoTrace = value;
			}
		}

		/// <summary>
		/// Saves the image as a PNG under a fresh temp name in TempDir. It returns "" for a null or
		/// zero-sized image, or when the save fails. The image is disposed when bDispose is set,
		/// even if the save failed or the size was zero.
		/// </summary>
		public static string CreateImageFile(Image img, bool bDispose)
		{
			string sRet = null;

			sRet = string.Empty;
			if (null != img)
			{
				if (0 < img.Width && 0 < img.Height)
				{
					string sSuffix = "png";
					sRet = TempSuffixedFileName(m_sTempDir, sSuffix);
					try {
						img.Save(sRet, ImageFormat.Png);
						sRet = sRet.Replace("\\", "//");
						sRet = "file://" + sRet;
					}
					catch (Exception /*e*/)
					{
						sRet = "";
					}
				}

				if (bDispose && img != null)
				{
					img.Dispose();
				}
			}

			return sRet;
		}

		/// <summary>
		/// Linear search over the registered definitions by extension, ignoring case, where the
		/// first match in dictionary order wins. It creates a new object of the matching
		/// definition's own runtime type through its parameterless constructor. Returns null when
		/// nothing matches or nothing is registered.
		/// </summary>
		public static object CreateFileTypeInstance(string sExt)
		{
			DataFileDefinition dfd;
			object objRet = null;
			System.Collections.Generic.Dictionary<string, DataFileDefinition>.ValueCollection.Enumerator dfdEnumerator = m_fileTypes.Values.GetEnumerator();
			if (dfdEnumerator.MoveNext())
			{
				do
				{
					dfd = dfdEnumerator.Current;
					if (dfd.FileExtension.Equals(sExt, StringComparison.InvariantCultureIgnoreCase))
					{
						objRet = Activator.CreateInstance(dfd.GetType());
						break;
					}
				} while (dfdEnumerator.MoveNext());
			}

			return objRet;
		}

		/// <summary>
		/// Types found by LoadTypes take priority and are built through a constructor taking the
		/// IToolDataSource. Delegates registered with AddOtherToolType are used only for keys
		/// absent from m_toolTypes. Returns null for an unknown key.
		/// </summary>
		public static IChartTool CreateToolTypeInstance(string sToolKey, IToolDataSource tds)
		{
			IChartTool objRet = null;
			if (m_toolTypes.ContainsKey(sToolKey))
			{
				objRet = (IChartTool)Activator.CreateInstance(m_toolTypes[sToolKey], new object[] { tds });
			}
			else if (m_otherToolTypes.ContainsKey(sToolKey))
			{
				objRet = m_otherToolTypes[sToolKey](sToolKey, tds);
			}

			return objRet;
		}

		/// <summary>
		/// Adds the activator, or replaces an existing one for the same key.
		/// </summary>
		public static void AddOtherToolType(string sType, ToolTypeActivatorDelegate activator)
		{
			if (!m_otherToolTypes.ContainsKey(sType))
			{
				try {
					m_otherToolTypes.Add(sType, activator);
				}
				catch (Exception)
				{
				}
			}
			else
				m_otherToolTypes[sType] = activator;
		}

		public static string DefaultPeakDetectionClass
		{
			get { return "Norrato.TOFDS.PeakDetection.NICurveFitting"; }
		}

		/// <summary>
		/// Maps a display name or full class name to the class's full name. A trailing " on" is
		/// dropped first, ignoring case. For example, "Curve Fit on" is looked up as "curve fit".
		/// sRet is captured before stripping, so an unknown input comes back unchanged, suffix
		/// included.
		/// </summary>
		public static string PeakDetectionAlgorithmClass(string sPDA)
		{
			string sRet = sPDA;
			if (sPDA.EndsWith(" on", StringComparison.InvariantCultureIgnoreCase))
				sPDA = sPDA.Substring(0, sPDA.Length - 3);
			if (m_peakDetectionTypesByName.ContainsKey(sPDA.ToLower()))
			{
				sRet = m_peakDetectionTypesByName[sPDA.ToLower()].FullName;
			}
			else if (m_peakDetectionTypes.ContainsKey(sPDA))
			{
                // The input is already a registered full name. The loop returns it from the
                // by-name table's types, and if that type never registered a name, the original
                // input is kept.
                foreach (string sAlgorithm in m_peakDetectionTypesByName.Keys)
                {
                    if (0 == String.Compare(m_peakDetectionTypesByName[sAlgorithm].FullName, sPDA, true))
                    {
                        sRet = m_peakDetectionTypesByName[sAlgorithm].FullName;
                        break;
                    }
                }
			}
			return sRet;
		}

		/// <summary>
		/// An empty name means the default class. The full-name table is tried first, then
		/// PeakDetectionTypeFromName. Returns null when neither finds a type. LoadTypes calls this
		/// right after registering the full name, so that lookup always hits.
		/// </summary>
		public static object CreatePeakDetectionTypeInstance(string sType)
		{
			if (string.IsNullOrEmpty(sType))
				sType = DefaultPeakDetectionClass;
			object objRet = null;
			if (m_peakDetectionTypes.ContainsKey(sType))
			{
				objRet = Activator.CreateInstance(m_peakDetectionTypes[sType]);
			}
			else
			{
				Type t = PeakDetectionTypeFromName(sType);
				if (t != null)
				{
					objRet = Activator.CreateInstance(t);
				}
			}

			return objRet;
		}

		/// <summary>
		/// For an empty name it returns the default class's type, or null if that class was not
		/// loaded.
		/// </summary>
		public static Type PeakDetectionTypeFromName(string sName)
		{
			if (string.IsNullOrEmpty(sName))
			{
				if (m_peakDetectionTypes.ContainsKey(DefaultPeakDetectionClass))
					return m_peakDetectionTypes[DefaultPeakDetectionClass];
				return null;
			}
			sName = sName.ToLower();
			// " on" is stripped only when the whole lower-cased name is not itself a key, so an
			// algorithm whose real name ends in " on" still resolves.
			if (!m_peakDetectionTypesByName.ContainsKey(sName))
				if (sName.EndsWith(" on"))
					sName = sName.Substring(0, sName.Length - 3);
			Type tRet = null;
			if (m_peakDetectionTypesByName.ContainsKey(sName))
				tRet = m_peakDetectionTypesByName[sName];
			if (null == tRet)
			{
				// The full-name fallback searches only types that registered a display name,
				// comparing case-insensitively.
				foreach (Type t in m_peakDetectionTypesByName.Values)
				{
					if (0 == String.Compare(t.FullName, sName, true))
					{
						tRet = t;
						break;
					}
				}
			}
			return tRet;
		}

		/// <summary>
		/// Returns every open form that implements IDataDisplay, further filtered to instances of t
		/// when t is not null. A null t returns all of them, in Application.OpenForms order.
		/// </summary>
		public static List<IDataDisplay> MatchDataDisplays(Type t)
		{
			List<IDataDisplay> lst = new List<IDataDisplay>();
			for (int i = 0; i < System.Windows.Forms.Application.OpenForms.Count; ++i)
			{
				if (typeof(IDataDisplay).IsInstanceOfType(System.Windows.Forms.Application.OpenForms[i]))
				{
					if (t == null || t.IsInstanceOfType(System.Windows.Forms.Application.OpenForms[i]))
						lst.Add((IDataDisplay)(object)System.Windows.Forms.Application.OpenForms[i]);
				}
			}
			return lst;
		}

		/// <summary>
		/// Loads each assembly in the base directory and classifies its types in two passes. The
		/// first pass records special types, fills the display, visualisation, anti-nag,
		/// suitability and option lists, and collects candidate types. The second pass registers
		/// candidates into the interface dictionaries and the peak detection tables. Finally,
		/// default values from every ConfigurationOptions type are merged. bUnwrap also expands
		/// IInstrumentWrapper types into the instruments they expose.
		/// </summary>
		public static void LoadTypes(bool bUnwrap)
		{
			List<string> alDlls = new List<string>();
			string[] rgPath = AppBasePath;
			for (int iCnt = 0; iCnt < rgPath.Length; ++iCnt)
			{
				string sPath = rgPath[iCnt];
				alDlls.AddRange(Directory.GetFiles(sPath, "*.dll"));
				alDlls.AddRange(Directory.GetFiles(sPath, "*.exe"));
			}

			foreach (string sDll in alDlls)
			{
				Assembly asm = null;
				try
				{
					// Any exception here is ignored. The fallback below only runs when this left
					// asm null.
					asm = Assembly.Load(sDll);
				}
				catch (Exception /*e*/)
				{
				}
				bool is64bit = (IntPtr.Size == 8);
				// LoadFrom is attempted only for PE assemblies whose bitness matches the process.
				// Load failures are traced line by line through the inner exception chain, and the
				// file is then skipped.
				if (null == asm && PortableExecutable.IsAssembly(sDll, ref is64bit)
					&& ((is64bit && IntPtr.Size == 8) || (!is64bit && IntPtr.Size == 4)))
				{
					try
					{
						asm = Assembly.LoadFrom(sDll);
					}
					catch (ReflectionTypeLoadException rtle)
					{
						if (InfoTrace != null)
							InfoTrace("Exception loading " + sDll);
						foreach (Exception exLoader in rtle.LoaderExceptions)
						{
							if (InfoTrace != null)
								InfoTrace("    " + exLoader.Message);
							for (Exception exInner = exLoader.InnerException; null != exInner; exInner = exInner.InnerException)
							{
								if (InfoTrace != null)
									InfoTrace("    " + exInner.Message);
							}
						}
					}
					catch (Exception e)
					{
						asm = null;
						if (InfoTrace != null)
							InfoTrace("Exception loading " + sDll);
						if (InfoTrace != null)
							InfoTrace("    " + e.Message);
						for (Exception exInner = e.InnerException; null != exInner; exInner = exInner.InnerException)
						{
							if (InfoTrace != null)
								InfoTrace("    " + exInner.Message);
						}
					}
				}

				if (null == asm)
					continue;

				Type[] rgTypes = null;
				try
				{
					// If GetTypes throws, even with a partial ReflectionTypeLoadException result,
					// rgTypes stays null and the whole assembly is skipped after tracing.
					rgTypes = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException rtle)
				{
					if (InfoTrace != null)
						InfoTrace("Exception extracting assembly types from " + sDll);
					foreach (Exception exLoader in rtle.LoaderExceptions)
					{
						if (InfoTrace != null)
							InfoTrace("    " + exLoader.Message);
						for (Exception exInner = exLoader.InnerException; null != exInner; exInner = exInner.InnerException)
						{
							if (InfoTrace != null)
								InfoTrace("    " + exInner.Message);
						}
					}
				}
				catch (Exception et)
				{
					if (InfoTrace != null)
						InfoTrace("Exception extracting assembly types from " + sDll);
					if (InfoTrace != null)
						InfoTrace("    " + et.Message);
					for (Exception exInner = et.InnerException; null != exInner; exInner = exInner.InnerException)
					{
						if (InfoTrace != null)
							InfoTrace("    " + exInner.Message);
					}
				}

				if (null == rgTypes)
					continue;

				List<KeyValuePair<Type, DataProcessorDefinition>> lstTypes = new List<KeyValuePair<Type, DataProcessorDefinition>>();
				for (int iTpCnt = 0; iTpCnt < rgTypes.Length; ++iTpCnt)
				{
					Type t = rgTypes[iTpCnt];
					// When more than one assembly defines these full names, the last one scanned
					// wins.
					if (0 == String.Compare(t.FullName, "Norrato.TOFDS.TracerUtils.Tracer"))
						m_TracerType = t;
					else if (0 == String.Compare(t.FullName, "Norrato.TOFDS.MethodInstance"))
						m_MethodInstanceType = t;

					// The wrapper is built with a parameterless constructor and disposed after
					// use. Only the instrument types it reports become candidates. A constructor
					// exception is not caught and ends LoadTypes.
					if (t.GetInterface(typeof(IInstrumentWrapper).Name) != null && bUnwrap)
					{
						IInstrumentWrapper wrapper = (IInstrumentWrapper)Activator.CreateInstance(t);
						foreach (Type tInstrument in wrapper.AvailableInstruments())
						{
							lstTypes.Add(new KeyValuePair<Type, DataProcessorDefinition>(tInstrument, new DataProcessorDefinition(tInstrument)));
						}
						IDisposable disposable = (object)wrapper as IDisposable;
						if (disposable != null)
							disposable.Dispose();
					}
					// GetInterface matches the simple name here, so any interface named
					// IDataDisplay qualifies. QualDataDisplay goes to the front so DisplayTypes
					// lists it first.
					if (t.GetInterface(typeof(IDataDisplay).Name) != null && !m_dataDisplayTypes.Contains(t))
					{
						if (t.Name == "QualDataDisplay")
							m_dataDisplayTypes.Insert(0, t);
						else
							m_dataDisplayTypes.Add(t);
					}
					// These checks match interfaces by full name string, so the interface types
					// need not be referenced by this assembly.
					if (t.GetInterface("Norrato.TOFDS.UserInterface.Visualization.IVisualizationWindow") != null && !m_dataVisualizationTypes.Contains(t))
						m_dataVisualizationTypes.Add(t);
					if (t.GetInterface("Norrato.TOFDS.UserInterface.Visualization.IExtensionDisplay") != null && !m_DisplayExtTypes.Contains(t))
						m_DisplayExtTypes.Add(t);
					if (t.GetInterface("Norrato.TOFDS.UserInterface.Visualization.IVisualizationForm") != null && !m_dataVisualizationFormTypes.Contains(t))
						m_dataVisualizationFormTypes.Add(t);
					if (t.GetInterface("Norrato.TOFDS.GlobalObject.IParametricFilter") != null)
						m_parametricFilterType = t;
					// Each anti-nag type is instantiated at once, and every one of its item keys
					// receives a user default of 0.
					if (t.GetInterface("Norrato.TOFDS.GlobalObject.IAntiNag") != null && !m_antiNagTypes.Contains(t))
					{
						m_antiNagTypes.Add(t);
						IAntiNag antiNag = (IAntiNag)Activator.CreateInstance(t);
						m_antiNagObjects.Add(antiNag);
						foreach (AntiNagItem item in antiNag.Items)
						{
							UserManager.AddDefaultUserConfigurationValue(item.ItemKey, 0);
						}
					}
					if (t.GetInterface("Norrato.TOFDS.GlobalObject.ISuitabilityTest") != null && !m_SuitabilityTestTypes.Contains(t))
						m_SuitabilityTestTypes.Add(t);

					// Every type becomes a candidate. DataProcessorDefinition works out which
					// interfaces it supports for the second pass.
					lstTypes.Add(new KeyValuePair<Type, DataProcessorDefinition>(t, new DataProcessorDefinition(t)));

					// Any type with ConfigurationOptions anywhere in its base chain is collected
					// for the DefaultValues merge and the option controls.
					if (HasBaseType(t, typeof(ConfigurationOptions)) && !m_configurationOptionTypes.Contains(t))
						m_configurationOptionTypes.Add(t);
				}

				foreach (KeyValuePair<Type, DataProcessorDefinition> kvp in lstTypes)
				{
					// GetMethod finds a public method named MappedColumns, and it is invoked with
					// no target and no arguments. Its entries join m_MappedColumns, where the
					// first key wins.
					MethodInfo miMapped = kvp.Key.GetMethod("MappedColumns");
					if (null != miMapped)
					{
						Dictionary<string, KeyValuePair<string, Enum>> columns = (Dictionary<string, KeyValuePair<string, Enum>>)miMapped.Invoke(null, new object[0]);
						if (columns != null)
						{
							foreach (KeyValuePair<string, KeyValuePair<string, Enum>> column in columns)
							{
								if (!m_MappedColumns.ContainsKey(column.Key))
									m_MappedColumns.Add(column.Key, column.Value);
							}
						}
					}

					// A QualQuant-capable candidate is registered only while IgnoreQQ is false.
					// All other candidates always pass.
					if (!kvp.Value.supportsQualQuantInterface || !m_bIgnoreQQ)
					{
						string sFullName = kvp.Key.FullName;
						// One type may land in several dictionaries at once. Each dictionary keeps
						// the first type seen under a full name.
						if (kvp.Value.supportsDataFileInterface && !m_fileTypes.ContainsKey(sFullName))
							m_fileTypes.Add(sFullName, new DataFileDefinition(kvp.Key));
						if (kvp.Value.supportsInstrumentInterface && !m_instrTypes.ContainsKey(sFullName))
							m_instrTypes.Add(sFullName, kvp.Key);
						if (kvp.Value.supportsDataConversionInterface && !m_conversionTypes.ContainsKey(sFullName))
							m_conversionTypes.Add(sFullName, kvp.Key);
						if (kvp.Value.supportsDataProcessingInterface && !m_procTypes.ContainsKey(sFullName))
							m_procTypes.Add(sFullName, kvp.Value);
						if (kvp.Value.supportsQualQuantInterface && !m_qqTypes.ContainsKey(sFullName))
							m_qqTypes.Add(sFullName, kvp.Value);

						// Only a direct match with IChartTool among the implemented interfaces
						// registers a tool.
						Type[] rgInterfaces = kvp.Key.GetInterfaces();
						for (int iIf = 0; iIf < rgInterfaces.Length; ++iIf)
						{
							if (!m_toolTypes.ContainsKey(sFullName) && rgInterfaces[iIf] == typeof(IChartTool))
								m_toolTypes.Add(sFullName, kvp.Key);
						}

						// Only classes whose immediate base is PeakDetectionAlgorithm qualify. A
						// deeper subclass is not registered.
						if (kvp.Key.BaseType != null && kvp.Key.BaseType.FullName == "Norrato.TOFDS.PeakDetectionAlgorithm" && !m_peakDetectionTypes.ContainsKey(sFullName))
						{
							m_peakDetectionTypes.Add(sFullName, kvp.Key);
							object oAlgorithm = CreatePeakDetectionTypeInstance(sFullName);
							PropertyInfo piName = kvp.Key.GetProperty("Name");
							if (piName != null)
							{
								object oName = piName.GetGetMethod().Invoke(oAlgorithm, null);
								if (oName == null)
								{
									if (InfoTrace != null)
										InfoTrace(sFullName + ".Name returned null");
								}
								else
								{
									// A second algorithm that reports the same name, ignoring
									// case, makes Add throw. That exception is not caught and ends
									// LoadTypes.
									m_peakDetectionTypesByName.Add(oName.ToString().ToLower(), kvp.Key);
								}
							}
						}
					}
				}
			}

			// Each option type's static DefaultValues is called twice. The Global results go into
			// m_GlobalDefaults keyed by enum name, where the first wins. The User results go to
			// UserManager. Any failure for one type skips only that type.
			foreach (Type tOptions in m_configurationOptionTypes)
			{
				MethodInfo miDefaults = tOptions.GetMethod("DefaultValues");
				if (null != miDefaults)
				{
					try
					{
						Dictionary<Enum, object> defaults = (Dictionary<Enum, object>)miDefaults.Invoke(null, new object[] { ConfigurationOptionType.Global });
						foreach (Enum eKey in defaults.Keys)
						{
							if (!m_GlobalDefaults.ContainsKey(eKey.ToString()))
								m_GlobalDefaults.Add(eKey.ToString(), defaults[eKey]);
						}
						defaults = (Dictionary<Enum, object>)miDefaults.Invoke(null, new object[] { ConfigurationOptionType.User });
						foreach (Enum eKey in defaults.Keys)
						{
							UserManager.AddDefaultUserConfigurationValue(eKey, defaults[eKey]);
						}
					}
					catch (Exception /*e*/)
					{
					}
				}
			}
		}

		/// <summary>
		/// Same scan without expanding instrument wrappers.
		/// </summary>
		public static void LoadTypes()
		{
			LoadTypes(false);
		}

		/// <summary>
		/// Passes the named section of the application key to the invoker. With _create,
		/// CreateSubKey makes the section if needed and opens it writable; otherwise OpenSubKey
		/// opens it read-only. The invoker runs only when the section exists. Both keys are closed
		/// afterwards, even if the invoker throws, so it must not keep the key.
		/// </summary>
		public static void AccessAppRegistryKey(string _section, bool _create, RegistryKeyInvoker _invoker)
		{
			RegistryKey key = null;
			RegistryKey section = null;
			try
			{
				key = AppRegistryKey;
				if (null != key)
				{
					if (_create)
					{
						section = key.CreateSubKey(_section);
						if (null != section)
							_invoker(section);
					}
					else
					{
						section = key.OpenSubKey(_section);
						if (null != section)
							_invoker(section);
					}
				}
			}
			finally
			{
				if (section != null)
					section.Close();
				if (key != null)
					key.Close();
			}
		}

		public static void AccessAppRegistryKey(string _section, RegistryKeyInvoker _invoker)
		{
			AccessAppRegistryKey(_section, false, _invoker);
		}

		/// <summary>
		/// Opens the fixed vendor subkey under HKLM\SOFTWARE for writing. Errors such as missing
		/// permission are traced and give null. When the key is not null, the caller owns it and
		/// must close it.
		/// </summary>
		public static RegistryKey NorratoRegistryKey
		{
			get {
				RegistryKey key = null;
				try
				{
					key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Norrato International", true);
				}
				catch (Exception e)
				{
					if (InfoTrace != null)
						InfoTrace(e.Message);
				}
				return key;
			}
		}

		/// <summary>
		/// The section is opened read-only and closed after the invoker returns or throws.
		/// </summary>
		public static void AccessNorratoRegistryKey(string _section, RegistryKeyInvoker _invoker)
		{
			RegistryKey key = null;
			RegistryKey section = null;
			try
			{
				key = NorratoRegistryKey;
				if (null != key)
				{
					section = key.OpenSubKey(_section);
					if (null != section)
						_invoker(section);
				}
			}
			finally
			{
				if (section != null)
					section.Close();
				if (key != null)
					key.Close();
			}
		}

		/// <summary>
		/// Builds a file-dialog filter. With the types "Foo Data"/foo and "Bar"/bar it gives "All
		/// Data File Formats|*.foo;*.bar|Foo Data (*.foo)|*.foo|Bar (*.bar)|*.bar". With no types
		/// it gives "".
		/// </summary>
		public static string OpenFileFilter
		{
			get {
				string sAll = "";
				string sFilter = "";
				if (m_fileTypes.Count > 0)
				{
					foreach (DataFileDefinition dfd in m_fileTypes.Values)
					{
						sFilter += dfd.FileDescription + " (*." + dfd.FileExtension + ")|*." + dfd.FileExtension + "|";
						sAll += "*." + dfd.FileExtension + ";";
					}
					sAll = sAll.TrimEnd(new char[] { ';' });
					sFilter = sFilter.TrimEnd(new char[] { '|' });
					// The combined "All" entry appears only when more than one type is registered.
					if (m_fileTypes.Count > 1)
						sAll = "All Data File Formats|" + sAll + "|";
					else
						sAll = "";
					sAll += sFilter;
				}
				return sAll;
			}
		}

		/// <summary>
		/// The first definition that accepts the file supplies the default methods. Returns null
		/// when none accepts it.
		/// </summary>
		public static MethodDefinition[] OpenFileMethod(string _file)
		{
			MethodDefinition[] rgRet = null;
			foreach (DataFileDefinition dfd in m_fileTypes.Values)
			{
				if (dfd.CanOpenFile(_file))
				{
					rgRet = dfd.DefaultMethods(_file);
					break;
				}
			}
			return rgRet;
		}

		/// <summary>
		/// Stops at the first definition that accepts the file. With no definitions, the result is
		/// false.
		/// </summary>
		public static bool CanOpenFile(string _file)
		{
			bool bRet = false;
			foreach (DataFileDefinition dfd in m_fileTypes.Values)
			{
				bRet = dfd.CanOpenFile(_file);
				if (bRet)
					break;
			}
			return bRet;
		}

		/// <summary>
		/// Unlike OpenFileFilter, it always puts a combined entry first, even for one type, and the
		/// descriptions carry no "(*.ext)". For example: "Chromatograms|*.foo;*.bar|Foo
		/// Data|*.foo|Bar|*.bar".
		/// </summary>
		public static string CombinedFileFilter
		{
			get {
				string sFilters = "";
				string sExtensions = "";
				foreach (DataFileDefinition dfd in m_fileTypes.Values)
				{
					sExtensions += (string.IsNullOrEmpty(sExtensions) ? "" : ";") + "*." + dfd.FileExtension;
					sFilters += (string.IsNullOrEmpty(sFilters) ? "" : "|") + dfd.FileDescription + "|*." + dfd.FileExtension;
				}
				if (!string.IsNullOrEmpty(sFilters))
					sFilters = "Chromatograms|" + sExtensions + "|" + sFilters;
				return sFilters;
			}
		}

        /// <summary>
        /// Keeps an MRU list in values "1".."20" under MRUFiles, newest first. It does nothing
        /// unless that subkey already exists, and all errors are swallowed.
        /// </summary>
        public static void AddToMRU(string sPath)
        {
            try
            {
                RegistryKey key = null;
                RegistryKey mru = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        mru = key.OpenSubKey("MRUFiles", true);

                        if (null != mru)
                        {
                            List<string> lstPaths = new List<string>();
                            lstPaths.Add(sPath);
                            var vals = new ArrayList(mru.GetValueNames());
                            string sIndex;
                            // Collects the old entries in numeric order, dropping any that equal
                            // the new path when case is ignored, and deletes them all. Gaps in the
                            // numbering are closed up. For example, 1=A, 2=B plus a new path B
                            // gives [B, A].
                            for (int i = 1; i < 21; i++)
                            {
                                sIndex = System.Convert.ToString(i);
                                if (vals.Contains(sIndex))
                                {
                                    if (mru.GetValue(sIndex).ToString().ToLower() != sPath.ToLower())
                                        lstPaths.Add(mru.GetValue(sIndex).ToString());
                                    mru.DeleteValue(sIndex);
                                }
                            }
                            // Rewrites the list as 1..n. With the new path added to 20 old ones,
                            // the oldest falls off.
                            for (int i = 1; i < 21; i++)
                            {
                                sIndex = System.Convert.ToString(i);
                                if (i <= lstPaths.Count)
                                    mru.SetValue(sIndex, lstPaths[i - 1]);
                            }
                        }
                    }
                }
                finally
                {
                    if (mru != null)
                        mru.Close();
                    if (key != null)
                        key.Close();
                }
            }
            catch (Exception /*e*/)
            {
            }
        }

        /// <summary>
        /// Reads the MRU slots 1..20 in order and skips empty values and files that no longer
        /// exist. On any error it returns what it gathered so far, possibly an empty array.
        /// </summary>
        public static MRUListItem[] GetMRU()
        {
            RegistryKey key = null;
            RegistryKey mru = null;
            string sPath;
			int i;
			MRUListItem mruItem = null;
			string sIndex;
            ArrayList al = new ArrayList();
            try
            {
                key = null;
                mru = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        mru = key.OpenSubKey("MRUFiles", true);

                        if (null != mru)
                        {
                            var vals = new ArrayList(mru.GetValueNames());
                            for (i = 1; i < 21; i++)
                            {
                                sIndex = System.Convert.ToString(i);
                                if (vals.Contains(sIndex))
                                {
                                    sPath = (string)(mru.GetValue(sIndex));
                                    if (!string.IsNullOrEmpty(sPath) && File.Exists(sPath))
                                    {
                                        mruItem = new MRUListItem();
                                        mruItem.sPath = sPath;
                                        // The display name is the text after the last backslash.
                                        // For example, "C:\d\run.dat" shows as "run.dat".
                                        if (0 <= sPath.IndexOf('\\'))
                                            sPath = sPath.Substring(sPath.LastIndexOf('\\') + 1);
                                        mruItem.sName = sPath;
                                        al.Add(mruItem);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (mru != null)
                        mru.Close();
                    if (key != null)
                        key.Close();
                }
            }
            catch (Exception /*e*/)
            {
            }

            return (MRUListItem[])al.ToArray(typeof(MRUListItem));
        }

		/// <summary>
		/// Setting the folder creates it and deletes every "MOS*.tmp" file in it, which clears
		/// names left by TempFileName. Files with other suffixes, such as PNGs from
		/// CreateImageFile, are kept. A deletion failure throws out of the setter.
		/// </summary>
		public static string TempDir
		{
			get {
				return m_sTempDir;
			}
			set {
				m_sTempDir = value;
				if (!Directory.Exists(m_sTempDir))
					Directory.CreateDirectory(m_sTempDir);
				string[] rgFiles = Directory.GetFiles(m_sTempDir, "MOS*.tmp");
				for (int i = 0; i < rgFiles.Length; ++i)
					File.Delete(rgFiles[i]);
			}
		}

		/// <summary>
		/// Produces "&lt;TempDir&gt;\MOSnnnnn.tmp" using the next counter value that names no
		/// existing file. It does not create the file.
		/// </summary>
		public static string TempFileName
		{
			get {
				string sName = "";
				bool bLocked = false;
				try
				{
					m_lockTempFile.WaitOne();
					bLocked = true;
					do
					{
						m_iTempFileId = m_iTempFileId + 1;
						// Wraps at 100000. For example, 99999 + 1 gives 0, so the name after
						// "MOS99999.tmp" is "MOS00000.tmp".
						m_iTempFileId = m_iTempFileId % 100000;
						sName = string.Format("MOS{0:d5}.tmp", m_iTempFileId);
					} while (File.Exists(m_sTempDir + "\\" + sName));
				}
				catch (Exception e)
				{
					Debug.WriteLine("Preferences::TempFileName::" + e.Message);
				}
				finally
				{
					if (bLocked)
						m_lockTempFile.ReleaseMutex();
				}
				// If an exception occurred before a name was chosen, the result is just the folder
				// followed by a backslash.
				return m_sTempDir + "\\" + sName;
			}
		}

		/// <summary>
		/// Same scheme as TempFileName, in any folder and with any suffix. It shares the counter
		/// and the mutex, so numbers do not repeat across the two within this process.
		/// </summary>
		public static string TempSuffixedFileName(string sFolder, string sSuffix)
		{
			string sName = "";
			bool bLocked = false;
			try
			{
				m_lockTempFile.WaitOne();
				bLocked = true;
				do
				{
					m_iTempFileId = m_iTempFileId + 1;
					m_iTempFileId = m_iTempFileId % 100000;
					// The suffix may come with or without its dot. Both "png" and ".png" give
					// "MOS00042.png".
					string sExt = sSuffix.StartsWith(".") ? sSuffix : "." + sSuffix;
					sName = string.Format("MOS{0:d5}" + sExt, m_iTempFileId);
				} while (File.Exists(sFolder + "\\" + sName));
			}
			catch (Exception e)
			{
				Debug.WriteLine("Preferences::TempSuffixedFileName::" + e.Message);
			}
			finally
			{
				if (bLocked)
					m_lockTempFile.ReleaseMutex();
			}
			return sFolder + "\\" + sName;
		}

		public static string TempSuffixedFileName(string sSuffix)
		{
			return TempSuffixedFileName(m_sTempDir, sSuffix);
		}

        /// <summary>
        /// Always a single element, the AppDomain base directory. Callers rely on index 0.
        /// </summary>
        public static string[] AppBasePath
		{
            get {
                List<string> lst = new List<string>();
                lst.Add(AppDomain.CurrentDomain.BaseDirectory);
                return lst.ToArray();
            }
        }


		/// <summary>
		/// Builds CommonApplicationData\&lt;company dir&gt;\&lt;install dir&gt; and creates that
		/// folder, then appends sRelPath without creating anything. For example, "External.xml"
		/// gives "...\&lt;company dir&gt;\&lt;install dir&gt;\External.xml". On any exception it
		/// returns whatever was built so far.
		/// </summary>
		public static string AppDataPath(string sRelPath)
		{
			string dir = "";
			try {
				dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
				if (string.IsNullOrEmpty(m_sCompanyDir))
					dir = System.IO.Path.Combine(dir, m_sInstallDir);
				else
					dir = System.IO.Path.Combine(dir, System.IO.Path.Combine(m_sCompanyDir, m_sInstallDir));
				if (!System.IO.Directory.Exists(dir))
					System.IO.Directory.CreateDirectory(dir);
				if (!string.IsNullOrEmpty(sRelPath))
					dir = System.IO.Path.Combine(dir, sRelPath);
			} catch (Exception /*e*/) {}
			return dir;
		}

        /// <summary>
        /// Computed once in the static constructor. It names the per-install data folder and is
        /// returned by AppSubKeyName.
        /// </summary>
        private static string m_sInstallDir;
        /// <summary>
        /// Skipped in AppDataPath when set empty. A change through CompanyPath affects only later
        /// AppDataPath calls.
        /// </summary>
        private static string m_sCompanyDir = "Norrato International";
        public static string CompanyPath
        {
            set { m_sCompanyDir = value; }
        }

		/// <summary>
		/// Reads the harness subkey: the DLL, Function and Chromatogram values, then
		/// ParamTypeN/ParamValueN pairs from N=1 up to the first missing pair. For example,
		/// ParamType1, ParamValue1 and ParamType2 yield one pair. The outputs are cleared first, so
		/// they stay empty on any failure.
		/// </summary>
		public static void GetHarness(ref string sDLL, ref string sFn, ref string sLSC, ArrayList alParams)
		{
			sDLL = "";
			sFn = "";
			sLSC = "";

			try {
				RegistryKey key = null;
				RegistryKey harness = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						harness = key.OpenSubKey("LabView Harness", true);
						if (null != harness)
						{
							ArrayList alNames = new ArrayList(harness.GetValueNames());
							if (alNames.Contains("DLL"))
							{
								sDLL = harness.GetValue("DLL").ToString();
							}
							if (alNames.Contains("Function"))
							{
								sFn = harness.GetValue("Function").ToString();
							}
							if (alNames.Contains("Chromatogram"))
							{
								sLSC = harness.GetValue("Chromatogram").ToString();
							}
							int iCnt = 1;
							// Each pair is added as a KeyValuePair<string,string> of type and
							// value. A null list just skips collecting.
							while (alNames.Contains("ParamType" + iCnt) && alNames.Contains("ParamValue" + iCnt))
							{
								KeyValuePair<string, string> p = new KeyValuePair<string,string>(
									harness.GetValue("ParamType" + iCnt).ToString(),
									harness.GetValue("ParamValue" + iCnt).ToString());
								if (null != alParams)
									alParams.Add(p);
								++iCnt;
							}
						}
					}
				}
				finally {
					if (harness != null)
						harness.Close();
					if (key != null)
						key.Close();
				}
			} catch (Exception /*e*/) {}
		}

		public static void SetHarness(string sDLL, string sFn, string sLSC, ArrayList alParams)
		{
			try {
				RegistryKey key = null;
				RegistryKey harness = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						harness = key.OpenSubKey("LabView Harness", true);
						if (null != harness)
						{
							harness.SetValue("DLL", sDLL);
							harness.SetValue("Function", sFn);
							harness.SetValue("Chromatogram", sLSC);
							ArrayList alNames = new ArrayList(harness.GetValueNames());
							for (int i = 0; i < alNames.Count; ++i)
							{
								// The prefix match is case-sensitive and also catches names that
								// merely begin with these words. The old pairs are removed so that
								// a shorter new list leaves no stale entries.
								if ((9 <= alNames[i].ToString().Length && "ParamType" == alNames[i].ToString().Substring(0, 9))
									|| (10 <= alNames[i].ToString().Length && "ParamValue" == alNames[i].ToString().Substring(0, 10)))
									harness.DeleteValue(alNames[i].ToString());
							}
							int iCnt = 1;
							// The entries must be KeyValuePair<string,string>. A null list or
							// another element type throws, which is swallowed, after the old
							// parameters have already been deleted.
							foreach (KeyValuePair<string,string> kvp in alParams)
							{
								harness.SetValue("ParamType" + iCnt, kvp.Key);
								harness.SetValue("ParamValue" + iCnt, kvp.Value);
								++iCnt;
							}
						}
					}
				}
				finally {
					if (harness != null)
						harness.Close();
					if (key != null)
						key.Close();
				}
			} catch (Exception /*e*/) {}
		}

		private delegate void PositionWindowDelegate(Form frm, string sName);
		
		/// <summary>
		/// Saves three things under Windows, each only if that subkey exists. The first is the form
		/// bounds as "left,top,width,height", written only in the Normal state. The second is an
		/// optional ExtraPositionData string. The third is the layout of the form's drop-down
		/// panels.
		/// </summary>
		public static void SaveWindowPosition(Form frm, string sName)
        {
            const string c_separator = "=";

            RegistryKey key = null;
            RegistryKey windows = null;

            // Minimised and maximised bounds are not saved, so a restore keeps the last
            // normal-state position.
            if (FormWindowState.Normal == frm.WindowState && !string.IsNullOrEmpty(sName))
            {
				key = null;
				windows = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						windows = key.OpenSubKey("Windows", true);
						if (null != windows)
						{
							int iHt = frm.Height;
							int iWd = frm.Width;
							int iTp = frm.Top;
							int iLf = frm.Left;
							windows.SetValue(sName, iLf.ToString() + "," + iTp.ToString() + "," + iWd.ToString() + "," + iHt.ToString());
						}
					}
				}
				finally {
					if (windows != null)
						windows.Close();
					if (key != null)
						key.Close();
				}
            }

            Dictionary<string, KeyValuePair<int, int>> styles =
                new Dictionary<string, KeyValuePair<int, int>>();
            object oPositionExtra = null;
            // ExtraPositionData is looked for on the form's type, then on its direct base. A
            // getter exception leaves it null.
            PropertyInfo pi = frm.GetType().GetProperty("ExtraPositionData");
            if (pi != null)
            {
                try
                {
                    oPositionExtra = pi.GetGetMethod().Invoke(frm, null);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                pi = frm.GetType().BaseType.GetProperty("ExtraPositionData");
                if (pi != null)
                {
                    try
                    {
                        oPositionExtra = pi.GetGetMethod().Invoke(frm, null);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Grab DropDownPanel styles
            key = null;
            windows = null;
            try
            {
                key = AppRegistryKey;
                if (null != key)
                {
                    windows = key.OpenSubKey("Windows", true);
                    if (null != windows)
                    {
                        // If the form supplies no extra data now, a stale _PosExtra from an
                        // earlier save is removed.
                        if (oPositionExtra == null && null != windows.GetValue(sName + "_PosExtra"))
                            windows.DeleteValue(sName + "_PosExtra");
                        object splitVals = windows.GetValue(sName + "_DDPStyles");
                        if (splitVals != null)
                        {
                            string[] splitItem;

                            string[] split = splitVals.ToString().Split(new char[1] { ',' });
                            for (int splitIdx = 0; splitIdx < split.Length; ++splitIdx)
                            {
                                splitItem = split[splitIdx].Split(new char[1] { '='});
                                if (splitItem.Length == 3
                                    && !string.IsNullOrEmpty(splitItem[0])
                                    && !styles.ContainsKey(splitItem[0]))
                                {
                                    KeyValuePair<int, int> si = new KeyValuePair<int, int>(
                                        System.Convert.ToInt32(splitItem[1]),
                                        System.Convert.ToInt32(splitItem[2]));
                                    styles.Add(splitItem[0], si);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (windows != null)
                    windows.Close();
                if (key != null)
                    key.Close();
            }

            string sPositions = string.Empty;
            // Only direct children of the form are scanned, not nested controls. A control counts
            // as a panel when it has a Style property of a type named DropDownPanelStyle and a
            // Checked property.
            foreach (Control ctrl in frm.Controls)
            {
                pi = ctrl.GetType().GetProperty("Style");
                if (null != pi && pi.PropertyType.Name == "DropDownPanelStyle")
                {
                    // The enum's hash code gives its underlying integer, which is stored as the
                    // style number.
                    int iDDPStyle = ((Enum)pi.GetGetMethod().Invoke(ctrl, null)).GetHashCode();
                    pi = ctrl.GetType().GetProperty("Checked");
                    if (pi != null)
                    {
                        bool bDDPChecked = (bool)pi.GetGetMethod().Invoke(ctrl, null);
                        PropertyInfo pi2 = ctrl.GetType().GetProperty("IsUndocked");
                        if (null != pi2)
                        {
                            bool bIsUndocked = (bool)pi2.GetGetMethod().Invoke(ctrl, null);
                            if (bIsUndocked)
                            {
                                pi2 = ctrl.GetType().GetProperty("UndockPosition");
                                if (null != pi2)
                                {
                                    Rectangle R = (Rectangle)pi2.GetGetMethod().Invoke(ctrl, null);
                                    int iMyHeight = R.Height;
                                    int iMyWidth = R.Width;
                                    int iMyTop = R.Top;
                                    int iMyLeft = R.Left;
                                    string sDDPChecked = bDDPChecked ? "1" : "0";
                                    int iSize;
                                    // Undocked panel entries carry nine '='-separated fields:
                                    // name, style, size, checked, the fixed marker "1", then the
                                    // undock rectangle. Here the size is the height for styles 0
                                    // and 1, otherwise the width.
                                    if (iDDPStyle < 2)
                                        iSize = ctrl.Height;
                                    else
                                        iSize = ctrl.Width;
                                    sPositions += ctrl.Name
                                        + c_separator + iDDPStyle.ToString()
                                        + c_separator + iSize
                                        + c_separator + sDDPChecked
                                        + c_separator + "1"
                                        + c_separator + iMyLeft.ToString()
                                        + c_separator + iMyTop.ToString()
                                        + c_separator + iMyWidth.ToString()
                                        + c_separator + iMyHeight.ToString()
                                        + ",";
                                    continue;
                                }
                            }
                        }
                        string sDDPChecked2 = bDDPChecked ? "1" : "0";
                        int iSize2;
                        // Docked entries carry four fields. The size is the height for styles 1
                        // and 3, otherwise the width. For example, a checked panel "pnlA" with
                        // style 1 and height 120 gives "pnlA=1=120=1".
                        if (1 == iDDPStyle || 3 == iDDPStyle)
                            iSize2 = ctrl.Height;
                        else
                            iSize2 = ctrl.Width;
                        sPositions += ctrl.Name
                            + c_separator + iDDPStyle.ToString()
                            + c_separator + iSize2
                            + c_separator + sDDPChecked2
                            + ",";
                    }
                }
            }
            if (!string.IsNullOrEmpty(sPositions))
            {
                // Drops the trailing comma. No panels means nothing is written, including the
                // extra data.
                sPositions = sPositions.Substring(0, sPositions.Length - 1);
                
                // Write 'em out
                key = null;
                windows = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        windows = key.OpenSubKey("Windows", true);
                        
                        if (null != windows)
                        {
                            if (null != oPositionExtra)
                                windows.SetValue(sName + "_PosExtra", oPositionExtra.ToString());
                            windows.SetValue(sName + "_DDPStyles", sPositions);
                        }
                    }
                }
                finally
                {
                    if (windows != null)
                        windows.Close();
                    if (key != null)
                        key.Close();
                }
            }
        }

        /// <summary>
        /// Reads a string from Settings. It returns "" when the name is empty or Settings is
        /// missing, and null when the value is absent. A non-string value, such as a DWORD, makes
        /// the cast throw.
        /// </summary>
        public static string LoadConfigSetting(string sName)
        {
            RegistryKey key = null;
            RegistryKey settings = null;
            string sValue = "";
            if (!string.IsNullOrEmpty(sName))
            {
                key = null;
                settings = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        settings = key.OpenSubKey("Settings", true);

                        if (null != settings)
                        {
                            sValue = (string)settings.GetValue(sName);
                        }
                    }
                }
                finally
                {
                    if (settings != null)
                        settings.Close();
                    if (key != null)
                        key.Close();
                }
            }
            return sValue;
        }

        /// <summary>
        /// Stored as a string value. Nothing happens when the name is empty or Settings does not
        /// exist.
        /// </summary>
        public static void SaveConfigSetting(string sName, string sValue)
        {
            RegistryKey key = null;
            RegistryKey settings = null;
            if (!string.IsNullOrEmpty(sName))
            {
                key = null;
                settings = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        settings = key.OpenSubKey("Settings", true);

                        if (null != settings)
                        {
                            settings.SetValue(sName, sValue);
                        }
                    }
                }
                finally
                {
                    if (settings != null)
                        settings.Close();
                    if (key != null)
                        key.Close();
                }
            }
        }
		
		/// <summary>
		/// A snapshot of the registered instrument types in dictionary order. It gives the same
		/// content as InstrumentTypes.
		/// </summary>
		public static Type[] CurrentConfig
		{
			get {
				Type[] rg = new Type[m_instrTypes.Values.Count];

				int iCnt = 0;
				foreach (Type t in m_instrTypes.Values)
				{
					rg[iCnt] = t;
					++iCnt;
				}

				return rg;
			}
		}

		/// <summary>
		/// Defaults to true. Only a stored value whose text is exactly "0" turns it off, so a
		/// missing key or any other text reads as true. The setter writes a DWORD of 1 or 0, and
		/// only when Settings exists.
		/// </summary>
		public static bool DirectAccessSequenceEngine
		{
			get {
				RegistryKey key = null;
				RegistryKey settings = null;
				bool bRet = true;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							object oVal = settings.GetValue("DirectAccessSequenceEngine");
							if (oVal != null)
								bRet = oVal.ToString() == "0" ? false : bRet;
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
				return bRet;
			}
			set {
				RegistryKey key = null;
				RegistryKey settings = null;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							int iVal = value ? 1 : 0;
							settings.SetValue("DirectAccessSequenceEngine", iVal, RegistryValueKind.DWord);
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
		}

		/// <summary>
		/// Same read and write rules as DirectAccessSequenceEngine, under its own value name.
		/// </summary>
		public static bool EnableSequenceRunOnStartup
		{
			get {
				RegistryKey key = null;
				RegistryKey settings = null;
				bool bRet = true;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							object oVal = settings.GetValue("EnableSequenceRunOnStartup");
							if (oVal != null)
								bRet = oVal.ToString() == "0" ? false : bRet;
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
				return bRet;
			}
			set {
				RegistryKey key = null;
				RegistryKey settings = null;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							int iVal = value ? 1 : 0;
							settings.SetValue("EnableSequenceRunOnStartup", iVal, RegistryValueKind.DWord);
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
		}

		/// <summary>
		/// Same read and write rules as DirectAccessSequenceEngine, under its own value name.
		/// </summary>
		public static bool SequenceRunOnStartup
		{
			get {
				RegistryKey key = null;
				RegistryKey settings = null;
				bool bRet = true;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							object oVal = settings.GetValue("SequenceRunOnStartup");
							if (oVal != null)
								bRet = oVal.ToString() == "0" ? false : bRet;
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
				return bRet;
			}
			set {
				RegistryKey key = null;
				RegistryKey settings = null;
				try
				{
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							int iVal = value ? 1 : 0;
							settings.SetValue("SequenceRunOnStartup", iVal, RegistryValueKind.DWord);
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
		}

        public static Type[] InstrumentTypes
        {
            get
            {
                Type[] rgTypes = new Type[m_instrTypes.Count];
                int iIdx = 0;
                foreach (string key in m_instrTypes.Keys)
                {
                    rgTypes[iIdx] = m_instrTypes[key];
                    ++iIdx;
                }
                return rgTypes;
            }
        }

        /// <summary>
        /// key.GetType() returns the type of each definition object itself, not the type the
        /// definition was built from.
        /// </summary>
        public static Type[] DataFileTypes
        {
            get
            {
                List<Type> ltRet = new List<Type>();
                foreach (DataFileDefinition key in m_fileTypes.Values)
                {
                    ltRet.Add(key.GetType());
                }
                return ltRet.ToArray();
            }
        }

        public static string[] ToolKeys
        {
            get {
                List<string> lst = new List<string>();
                foreach (string s in m_toolTypes.Keys)
                    lst.Add(s);
                return lst.ToArray();
            }
        }

        public static Type[] PeakDetectionTypes
        {
            get
            {
                List<Type> ltRet = new List<Type>();
                foreach (var key in m_peakDetectionTypes.Values)
                {
                    ltRet.Add(key);
                }
                return ltRet.ToArray();
            }
        }

		/// <summary>
		/// As with DataFileTypes, this yields the definition objects' own types.
		/// </summary>
		public static Type[] DPATypes
		{
			get
			{
				List<Type> ltRet = new List<Type>();
				foreach (DataProcessorDefinition key in m_procTypes.Values)
				{
					ltRet.Add(key.GetType());
				}
				return ltRet.ToArray();
			}
		}

		/// <summary>
		/// Returns the definitions themselves, in dictionary order.
		/// </summary>
		public static DataProcessorDefinition[] QQTypes
		{
			get {
				List<DataProcessorDefinition> lTypes = new List<DataProcessorDefinition>();
				foreach (DataProcessorDefinition dpd in m_qqTypes.Values)
				{
					lTypes.Add(dpd);
				}
				return lTypes.ToArray();
			}
		}

		/// <summary>
		/// Creates fresh instances on every read, through parameterless constructors.
		/// </summary>
		public static ConfigurationOptions[] OptionConfigurationControls
		{
			get {
				List<ConfigurationOptions> cols = new List<ConfigurationOptions>(m_configurationOptionTypes.Count);
				for (int i=0; i < m_configurationOptionTypes.Count; ++i)
				{
                    if (HasBaseType(m_configurationOptionTypes[i], typeof(ConfigurationOptions)))
						cols.Add((ConfigurationOptions)Activator.CreateInstance(m_configurationOptionTypes[i]));
				}
				return cols.ToArray();
			}
		}

		/// <summary>
		/// A type with a public static CheckInstrumentConfigured taking the instrument names is
		/// left out only when that method returns an actual false. When the method is absent or
		/// returns a non-bool, the type is included.
		/// </summary>
		public static ConfigurationOptions[] SelectOptionConfigurationControls(List<string> _instNames)
		{
			List<ConfigurationOptions> cols = new List<ConfigurationOptions>(m_configurationOptionTypes.Count);
			for (int i = 0; i < m_configurationOptionTypes.Count; ++i)
			{
                if (HasBaseType(m_configurationOptionTypes[i], typeof(ConfigurationOptions)))
				{
					MethodInfo miInstMatch = m_configurationOptionTypes[i].GetMethod("CheckInstrumentConfigured", BindingFlags.Static | BindingFlags.Public);
					if (miInstMatch != null)
					{
						object oRetVal = miInstMatch.Invoke(null, new object[] { _instNames });
						if (typeof(bool).IsInstanceOfType(oRetVal))
							if (false == (bool)oRetVal)
								continue;
					}
					cols.Add((ConfigurationOptions)Activator.CreateInstance(m_configurationOptionTypes[i]));
				}
			}
			return cols.ToArray();
		}

		/// <summary>
		/// Each of these list properties returns a copy, so callers cannot change the registries
		/// through it.
		/// </summary>
		public static Type[] DisplayTypes
		{
			get {
				return m_dataDisplayTypes.ToArray();
			}
		}

		public static Type[] VisualizationTypes
		{
			get {
				return m_dataVisualizationTypes.ToArray();
			}
		}

		public static Type[] VisualizationFormTypes
		{
			get {
				return m_dataVisualizationFormTypes.ToArray();
			}
		}

		static IParametricFilter m_expressionFilter = null;
		/// <summary>
		/// Created on first read with the constructor arguments ("placeholder", HideChart | NoLog)
		/// and cached for good. It stays null while LoadTypes has found no filter type.
		/// </summary>
		public static IParametricFilter ParametricFilter
		{
			get {
				if (null == m_expressionFilter && null != m_parametricFilterType)
				{
					m_expressionFilter = (IParametricFilter)Activator.CreateInstance(m_parametricFilterType, new object[]{"placeholder", SpectralDataProperties.HideChart | SpectralDataProperties.NoLog});
				}
				return m_expressionFilter;
			}
		}

		public static Type[] SuitabilityTests
		{
			get { return m_SuitabilityTestTypes.ToArray(); }
		}

		public static Type[] DisplayExtensionTypes
		{
			get { return m_DisplayExtTypes.ToArray(); }
		}

		/// <summary>
		/// Returns the instances created during LoadTypes, not new ones.
		/// </summary>
		public static IAntiNag[] AntiNagItems
		{
			get { return m_antiNagObjects.ToArray(); }
		}

		/// <summary>
		/// Set during LoadTypes from the assembly defining these full names. They stay null when
		/// none is found.
		/// </summary>
		static Type m_TracerType;
		public static Type TracerType
		{
			get { return m_TracerType; }
		}

		static Type m_MethodInstanceType;
		public static Type MethodInstanceType
		{
			get { return m_MethodInstanceType; }
		}

		/// <summary>
		/// Looks up a data processing definition by full name. A QualQuant-capable entry is hidden
		/// while IgnoreQQ is set, even if it was registered before IgnoreQQ changed.
		/// </summary>
		public static DataProcessorDefinition GetStaticElement(string sKey)
		{
			DataProcessorDefinition dpdRet = null;

			m_procTypes.TryGetValue(sKey, out dpdRet);
			if (null != dpdRet && m_bIgnoreQQ && dpdRet.supportsQualQuantInterface)
				dpdRet = null;

			return dpdRet;
		}

		/// <summary>
		/// Needs the heatmap library in the base directory, and a bitness-specific library whose
		/// MD5 matches either of two Protection values for that bitness.
		/// </summary>
		public static bool SupportsHeatmap
		{
			get {
				if (IntPtr.Size == 4)
				{
					if (File.Exists(Path.Combine(AppBasePath[0], "miheatmap.dll"))
						&&
						(CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "cs32")
						|| CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "cs32d"))
						)
						return true;
					return false;
				}
				else
				{
					if (File.Exists(Path.Combine(AppBasePath[0], "miheatmap.dll"))
						&&
						(CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "cs64")
						|| CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "cs64d"))
						)
						return true;
					return false;
				}
			}
		}


		/// <summary>
		/// Hashes the whole file with MD5 and compares the hash byte by byte with a binary value
		/// under the Protection subkey. It returns false when the file, the subkey or the value is
		/// missing, when the value is not a byte array, or when the lengths differ.
		/// </summary>
		public static bool CheckSumFile(string sFile, string sType)
		{
			bool bRet = false;
			if (File.Exists(sFile))
			{
				MD5 md5 = null;
				byte[] rgHash = null;
				try {
					md5 = MD5.Create();
					byte[] rgBytes = File.ReadAllBytes(sFile);
					rgHash = md5.ComputeHash(rgBytes);
				}
				finally {
					if (md5 != null)
						md5.Dispose();
				}

				RegistryKey key = null;
				RegistryKey protection = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						protection = key.OpenSubKey("Protection", true);

						if (null != protection)
						{
							object o = protection.GetValue(sType);
							if (null != o && typeof(byte[]).IsInstanceOfType(o))
							{
								byte[] rg = (byte[])o;
								if (null != rg && null != rgHash)
								{
									int iLen1 = rg.Length;
									if (iLen1 == rgHash.Length)
									{
										// bRet ends true only when every byte matched. The loop
										// stops at the first difference.
										for (int iCnt = 0; iCnt < iLen1; ++iCnt)
										{
											bRet = rg[iCnt] == rgHash[iCnt];
											if (!bRet)
												break;
										}
									}
								}
							}
						}				
					}
				}
				finally {
					if (protection != null)
						protection.Close();
					if (key != null)
						key.Close();
				}
			}

			return bRet;
		}

		/// <summary>
		/// Decides validity from the bitness-specific library. Either of two primary values passes.
		/// Failing those, the two debug values are tried, and a debug match sets both the validity
		/// and the debug flag. The debug flag is reset first, so it is true only after a debug-only
		/// match.
		/// </summary>
		public static void CalcProtectionCheckSums()
		{
			m_bProtectionCheckSumDbg = false;

			if (IntPtr.Size == 4)
			{
				bool bValid = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "ds32")
					|| CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "cs32");
				if (!bValid)
				{
					m_bProtectionCheckSumDbg = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "ds32d");
					if (!m_bProtectionCheckSumDbg)
						m_bProtectionCheckSumDbg = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin32.dll"), "cs32d");
					bValid = m_bProtectionCheckSumDbg;
				}
				m_bProtectionCheckSum = bValid;
			}
			else
			{
				bool bValid = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "ds64")
					|| CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "cs64");
				if (!bValid)
				{
					m_bProtectionCheckSumDbg = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "ds64d");
					if (!m_bProtectionCheckSumDbg)
						m_bProtectionCheckSumDbg = CheckSumFile(Path.Combine(AppBasePath[0], "dpwin64.dll"), "cs64d");
					bValid = m_bProtectionCheckSumDbg;
				}
				m_bProtectionCheckSum = bValid;
			}
		}

		/// <summary>
		/// Returns the first execution type whose derived code equals sP1, or None when none
		/// matches. A name and a padded copy of sP2 are hashed for each candidate type, and the
		/// hash is folded into a "ddd-ddd-ddd" string.
		/// </summary>
		public static Norrato.TOFDS.GlobalObject.ExecutionType ExecutionType(string sP1, string sP2)
		{
			Norrato.TOFDS.GlobalObject.ExecutionType retValue = Norrato.TOFDS.GlobalObject.ExecutionType.None;

			string s = "";
			int i;
			// Only the digits of sP2 are kept and parsed as the pad length. For example, "AB12C3"
			// gives 123. No digits, or an overflowing number, leaves 0 and an empty pad.
			for (i=0; i < sP2.Length; ++i)
			{
				if ('0' <= sP2[i] && sP2[i] <= '9')
					s += sP2[i];
			}
            int iMultiplier;
            int.TryParse(s, out iMultiplier);

			s = "";
			// The constant is repeated until it is long enough, then cut to exactly the pad
			// length.
			const string c_sRepl = "A0B1C2D3E4F5G6H7I8J9K0L1M2N3O4P5Q6R7S8T9U0V1W2X3Y4Z5";
			while (s.Length < iMultiplier)
				s += c_sRepl;
			s = s.Substring(0, iMultiplier);

            MD5 md5 = null;
            try
            {
                md5 = MD5.Create();
                // Every integer from None up to, but not including, Direct is tried. A code
                // matching None itself is indistinguishable from no match.
                for (i = (int)Norrato.TOFDS.GlobalObject.ExecutionType.None; i < (int)Norrato.TOFDS.GlobalObject.ExecutionType.Direct; ++i)
                {
                    Norrato.TOFDS.GlobalObject.ExecutionType eType = (Norrato.TOFDS.GlobalObject.ExecutionType)i;
                    string sHash = eType.ToString() + s + sP2;
                    byte[] rgHash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(sHash));

                    int iSum = 0;
                    // MD5 gives 16 bytes, so mod is 1. The loop folds bytes 1..15 in groups of
                    // three, highest first, as b[j+2]·10^6 + b[j+1]·10^3 + b[j], and adds
                    // b[0]·10^6 last. The cast back to int keeps the low 32 bits.
                    int len = (int)rgHash.Length;
                    int mod = len % 3;
                    int j;
                    for (j = mod; j < len; j += 3)
                        iSum = (int)(((uint)rgHash[j + 2] * 1000 + rgHash[j + 1]) * 1000 + rgHash[j] + iSum);
                    if (1 == mod) // last block has 1 byte
                        iSum = (int)((uint)rgHash[0] * 1000000 + iSum);
                    else if (2 == mod) // last block has 2 bytes
                        iSum = (int)(((uint)rgHash[1] * 1000 + rgHash[0]) * 1000 + iSum);

                    // Keeps the remainder modulo 10^9 with its sign. For example, 1,234,567,890
                    // gives 234,567,890.
                    iSum = iSum / -1000000000 * 1000000000 + iSum;
                    // Splits the remainder into three-digit groups. For example, 234,567,890 gives
                    // v2=234, v1=567 and v3=890, formatted as "234-567-890". A negative sum yields
                    // negative groups.
                    int v3 = iSum - iSum / 1000 * 1000;
                    int v2 = iSum / 1000000;
                    int v1 = (iSum - v2 * 1000000) / 1000;

                    String sKey = v2.ToString("000") + "-" + v1.ToString("000") + "-" + v3.ToString("000");
                    // The culture-sensitive comparison must return exactly 0 for a match.
                    if (0 == String.Compare(sKey, sP1))
                    {
                        retValue = eType;
                        break;
                    }
                }
            }
            finally
            {
                if (md5 != null)
                    md5.Dispose();
            }

			return retValue;
		}

		/// <summary>
		/// Remembers the pair only when it validates to something other than None. An invalid
		/// non-empty pair leaves the previous one in place, while an empty argument clears both.
		/// </summary>
		public static void StoreExecutionType(string sP1, string sP2)
		{
			if (!string.IsNullOrEmpty(sP1) && !string.IsNullOrEmpty(sP2))
			{
				Norrato.TOFDS.GlobalObject.ExecutionType et = ExecutionType(sP1, sP2);
				if (Norrato.TOFDS.GlobalObject.ExecutionType.None != et)
				{
					m_sETSer = sP1;
					m_sETName = sP2;
				}
			}
			else
			{
				m_sETSer = m_sETName = null;
			}
		}

        /// <summary>
        /// Gathers the byte lengths of ".backup.dat" at the root of each removable drive. It then
        /// looks through the USB disk drives that WMI reports for device ids containing the marker
        /// text. It returns true as soon as a checksum derived from such an id equals one of the
        /// lengths.
        /// </summary>
        public static bool BackupCheck()
        {
            uint iX;
            List<int> lstCrc = new List<int>();

            DriveInfo[] rgDri = DriveInfo.GetDrives();
            foreach (DriveInfo dri in rgDri)
            {
                if (DriveType.Removable == dri.DriveType
                    && File.Exists(dri.Name + ".backup.dat"))
                {
                    lstCrc.Add(File.ReadAllBytes(dri.Name + ".backup.dat").Length);
                }
            }

            System.Management.ManagementClass mgtClass = new System.Management.ManagementClass("Win32_DiskDrive");
            System.Management.ManagementObjectCollection mgtObjs = mgtClass.GetInstances();
            if (0 < mgtObjs.Count)
            {
                foreach (System.Management.ManagementObject mgtObj in mgtObjs)
                {
                    System.Management.PropertyDataCollection propsCln = mgtObj.Properties;
                    // Both properties must be present, and the interface type must be USB,
                    // compared without case.
                    if (propsCln["InterfaceType"].Value != null && propsCln["PNPDeviceId"].Value != null && 0 == String.Compare(propsCln["InterfaceType"].Value.ToString(), "USB", true))
                    {
                        string sDeviceId = propsCln["PNPDeviceId"].Value.ToString();
                        if (sDeviceId.Contains("&PROD_FLASH_DONGLE&"))
                        {
                            byte[] rgBytes = Encoding.UTF8.GetBytes(sDeviceId);
                            iX = 0;
                            int i;
                            for (i = 0; i < rgBytes.Length; ++i)
                            {
                                iX = rgBytes[i] + iX;
                            }
                            // Equals the byte sum modulo 253, plus 127. For example, a sum of 1000
                            // gives 1000 − 759 + 127 = 368, so results fall within 127..379.
                            iX = 127u - iX / 253u * 253u + iX;
                            if (lstCrc.Contains((int)iX))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
		/// <summary>
		/// Fills the outputs only while the stored pair still validates. Otherwise the caller's
		/// values are left untouched.
		/// </summary>
		public static void QueryExecutionType(ref string sP1, ref string sP2)
		{
			if (!string.IsNullOrEmpty(m_sETSer) && !string.IsNullOrEmpty(m_sETName))
			{
				Norrato.TOFDS.GlobalObject.ExecutionType et = ExecutionType(m_sETSer, m_sETName);
				if (Norrato.TOFDS.GlobalObject.ExecutionType.None != et)
				{
					sP1 = m_sETSer;
					sP2 = m_sETName;
				}
			}
		}

        public static string AppSubKeyName
        {
            get { return m_sInstallDir; }
        }
        
        /// <summary>
        /// Initially set by the static constructor from the product name. It can be overridden at
        /// any time.
        /// </summary>
        public static ApplicationFlavour AppFlavour
		{
			get { return m_appFlavour; }
			set { m_appFlavour = value; }
		}

		/// <summary>
		/// Replaces every occurrence of arrFind in place, scanning left to right without overlap.
		/// For example, AAAA with AA→BB gives BBBB, with matches at 0 and 2 only. Nothing happens
		/// when any array is null, the lengths differ or arrFind is empty.
		/// </summary>
		public static void ByteArrayReplace(byte[] arrData, byte[] arrFind, byte[] arrReplace)
		{
			if (null != arrData && null != arrFind && null != arrReplace)
				if (arrFind.Length == arrReplace.Length && 0 < arrFind.Length)
				{
					int i1 = 0, i2, iLen = arrFind.Length;
					int iLenCheck = arrData.Length - iLen;
					for (; i1 <= iLenCheck; ++i1)
					{
						for (i2 = 0; i2 < iLen && i1 + i2 < arrData.Length && arrData[i1 + i2] == arrFind[i2]; ++i2) ;
						if (arrFind.Length == i2)
						{
							// they match somewhere
							for (i2 = 0; i2 < arrFind.Length; ++i2)
								arrData[i1 + i2] = arrReplace[i2];
							i2 = arrFind.Length;
							// Jumps to the last byte of the match, so the loop's ++i1 resumes just
							// after it.
							i1 = i2 + i1 - 1;
						}
					}
				}
		}

		/// <summary>
		/// Returns [modperiod, cutinterval, phaseshift, timeshift] for the entry in External.xml.
		/// The file is read as plain text and searched, not parsed as XML. A missing file or entry
		/// gives zeros, and any value that does not parse, in the current culture, stays 0.
		/// </summary>
		public static double[] LoadAdditionalSettings(string file)
		{
			double[] rgRet = new double[4] { 0, 0, 0, 0 };
			string sFile = AppDataPath("External.xml");
			if (File.Exists(sFile))
			{
				FileStream fs = WaitFileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				StreamReader sr = new StreamReader(fs);
				string sText = sr.ReadToEnd();
				sr.Close();
				fs.Close();
				if (sr != null)
					sr.Dispose();
				if (fs != null)
					fs.Dispose();

				// The file name is matched verbatim inside the quotes, with no escaping.
				int iEntry = sText.IndexOf("<File name=\"" + file + "\"");
				if (iEntry >= 0)
				{
					double dVal;
					// Each search starts at the entry and skips the attribute's opening text. For
					// example, 11 is the length of modperiod=" and of timeshift=".
					int iStart = sText.IndexOf("modperiod=\"", iEntry) + 11;
					int iEnd = sText.IndexOf("\"", iStart);
					if (double.TryParse(sText.Substring(iStart, iEnd - iStart), out dVal))
						rgRet[0] = dVal;
					iStart = sText.IndexOf("cutinterval=\"", iEntry) + 13;
					iEnd = sText.IndexOf("\"", iStart);
					if (double.TryParse(sText.Substring(iStart, iEnd - iStart), out dVal))
						rgRet[1] = dVal;
					iStart = sText.IndexOf("phaseshift=\"", iEntry) + 12;
					iEnd = sText.IndexOf("\"", iStart);
					if (double.TryParse(sText.Substring(iStart, iEnd - iStart), out dVal))
						rgRet[2] = dVal;
					iStart = sText.IndexOf("timeshift=\"", iEntry) + 11;
					iEnd = sText.IndexOf("\"", iStart);
					if (double.TryParse(sText.Substring(iStart, iEnd - iStart), out dVal))
						rgRet[3] = dVal;
				}
			}
			return rgRet;
		}

		/// <summary>
		/// Writes or replaces the entry for the file. A null array becomes four zeros, and a
		/// shorter one is padded with zeros up to four.
		/// </summary>
		public static void StoreAdditionalSettings(string file, double[] settings)
		{
			if (settings == null)
			{
				settings = new double[4] { 0, 0, 0, 0 };
			}
			else if (settings.Length < 4)
			{
				double[] rgPadded = new double[4] { 0, 0, 0, 0 };
				Array.Copy(settings, rgPadded, settings.Length);
				settings = rgPadded;
			}

			// Opened exclusively and created if missing, so readers wait through WaitFileStream
			// until the rewrite finishes.
			FileStream fs = WaitFileStream(AppDataPath("External.xml"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
			StreamReader sr = new StreamReader(fs);
			string sText = sr.ReadToEnd();
			// An empty file starts as a bare root. The append path below relies on the text ending
			// exactly with "</xml>".
			if (sText.Length == 0)
				sText = "<xml>\r\n</xml>";

			string sBefore, sAfter;
			int iEntry = sText.IndexOf("<File name=\"" + file + "\"");
			if (iEntry >= 0)
			{
				// When replacing, the old entry is cut from its start to just past its "/>\r\n".
				// Spaces and tabs around the kept text are trimmed so the indentation is not
				// doubled.
				sBefore = sText.Substring(0, iEntry).Trim(new char[] { ' ', '\t' });
				sAfter = sText.Substring(sText.IndexOf("/>\r\n", iEntry) + 4);
			}
			else
			{
				// Removes the trailing six characters, "</xml>", so the new entry goes just before
				// the closing tag.
				sBefore = sText.Substring(0, sText.Length - 6).Trim(new char[] { ' ', '\t' });
				sAfter = "</xml>";
			}
			// The values are written with up to nine decimals in the current culture, matching the
			// culture LoadAdditionalSettings parses with.
			string sNew = sBefore
				+ string.Format("    <File name=\"{0}\" modperiod=\"{1:0.#########}\" cutinterval=\"{2:0.#########}\" phaseshift=\"{3:0.#########}\" timeshift=\"{4:0.#########}\" />\r\n",
					new object[] { file, settings[0], settings[1], settings[2], settings[3] })
				+ sAfter;

			StreamWriter sw = new StreamWriter(fs);
			// The stream is truncated before writing, so a shorter result leaves no old tail
			// behind.
			sw.BaseStream.Position = 0;
			sw.BaseStream.SetLength(0);
			sw.Write(sNew);
			sw.Close();
			sr.Close();
			fs.Close();
			if (sw != null)
				sw.Dispose();
			if (sr != null)
				sr.Dispose();
			if (fs != null)
				fs.Dispose();
		}

		/// <summary>
		/// Eight fresh non-negative values from the shared generator on each read.
		/// </summary>
		public static int[] RandIntArray
		{
			get
			{
				int[] arrRet = new int[8];
				int i;
				for (i=0; i<arrRet.Length; ++i)
					arrRet[i] = m_random.Next();
				return arrRet;
			}
		}

        /// <summary>
        /// These overloads create background threads, which do not keep the process alive, register
        /// them through AllocateThread(Thread), and return them unstarted.
        /// </summary>
        public static Thread AllocateThread(ParameterizedThreadStart threadStart, string _name)
        {
            Thread thread = new Thread(threadStart);
            thread.Name = _name;
            thread.IsBackground = true;
            Preferences.AllocateThread(thread);
            return thread;
        }

        public static Thread AllocateThread(ParameterizedThreadStart threadStart)
        {
            // The default name is "Running " plus the delegate's method name. For example, a
            // delegate to Poll gives "Running Poll".
            string sName = "Running " + threadStart.Method.Name;
            Thread thread = new Thread(threadStart);
            thread.Name = sName;
            thread.IsBackground = true;
            Preferences.AllocateThread(thread);
            return thread;
        }

        public static Thread AllocateThread(ThreadStart threadStart, string _name)
        {
            Thread thread = new Thread(threadStart);
            thread.Name = _name;
            thread.IsBackground = true;
            Preferences.AllocateThread(thread);
            return thread;
        }

        public static Thread AllocateThread(ThreadStart threadStart)
        {
            string sName = "Running " + threadStart.Method.Name;
            Thread thread = new Thread(threadStart);
            thread.Name = sName;
            thread.IsBackground = true;
            Preferences.AllocateThread(thread);
            return thread;
        }

        /// <summary>
        /// Records a new logger under a fresh Guid and returns that id for the matching
        /// DeadLockExit.
        /// </summary>
        public static Guid DeadLockEnter(string _functionName)
        {
            Guid id = Guid.NewGuid();
            Guid ret = id;
            Monitor.Enter(m_DeadLockLogger);
            try
            {
                m_DeadLockLogger[id] = new DeadLockLogger(_functionName, id);
            }
            finally
            {
                Monitor.Exit(m_DeadLockLogger);
            }
            return ret;
        }

        /// <summary>
        /// A caller-chosen id replaces any logger already stored under it.
        /// </summary>
        public static void DeadLockEnter(Guid _uniqueID, string _functionName)
        {
            Monitor.Enter(m_DeadLockLogger);
            try
            {
                m_DeadLockLogger[_uniqueID] = new DeadLockLogger(_functionName, _uniqueID);
            }
            finally
            {
                Monitor.Exit(m_DeadLockLogger);
            }
        }

        /// <summary>
        /// Calls Exit on the logger but leaves it in the dictionary. Unknown ids are ignored.
        /// </summary>
        public static void DeadLockExit(Guid _uniqueID)
        {
            Monitor.Enter(m_DeadLockLogger);
            try
            {
                if (m_DeadLockLogger.ContainsKey(_uniqueID))
                    m_DeadLockLogger[_uniqueID].Exit();
            }
            finally
            {
                Monitor.Exit(m_DeadLockLogger);
            }
        }


		/// <summary>
		/// A fixed .ini file name inside the AppDataPath folder.
		/// </summary>
		public static string SettingsINIFile
		{
			get { return Preferences.AppDataPath("BenchTOF.ini"); }
		}

		/// <summary>
		/// Reads one section from DefParam.tpl into tpl. The file is a chain of records, each
		/// holding a UInt32 tag, the UInt32 absolute offset of the next record, and a serialised
		/// TOFParameterList. It leaves tpl unchanged when the file or section is missing, and
		/// swallows any exception.
		/// </summary>
		public static void LoadDefaultConfig(string sSection, TOFParameterList tpl)
		{
			BinaryReader br = null;

			try {
				// The tag is the first four UTF-8 bytes of the section name, read as a UInt32.
				// Names sharing those bytes share a record: for example, "Oven1" and "Oven2" both
				// use "Oven". Names shorter than four bytes throw, so nothing is loaded.
				UInt32 uSection = System.BitConverter.ToUInt32(System.Text.Encoding.UTF8.GetBytes(sSection), 0);
				string sFile = Preferences.AppDataPath("DefParam.tpl");
				if (File.Exists(sFile))
				{
					bool bExists = false;
					// Retries every 100 ms until WaitFileStream succeeds.
					while (!bExists)
					{
						try
						{
							br = new BinaryReader(WaitFileStream(sFile, FileMode.Open));
							bExists = true;
						}
						catch (Exception /*e*/)
						{
							Thread.Sleep(100);
						}
					}
					while (br.BaseStream.Position < br.BaseStream.Length)
					{
						UInt32 uStoreValue = br.ReadUInt32();
						UInt32 uPos = br.ReadUInt32();
						if (uStoreValue == uSection)
						{
							tpl.Deserialize(br);
							break;
						}
						// Stops when the stored next offset does not move forward. This covers the
						// zero written for the last record.
						if (uPos <= br.BaseStream.Position)
							break;
						br.BaseStream.Position = uPos;
					}
					br.Close();
					br = null;
				}
			}
			catch (Exception /*e*/)
			{
			}
			finally
			{
				if (null != br)
					br.Close();
			}
		}

		/// <summary>
		/// Rewrites DefParam.tpl with every other section first and this section last, so a saved
		/// section always moves to the end. Records with a different tag are deserialised into
		/// memory, then the file is recreated and all records are written again. Exceptions are
		/// swallowed, with the outer ones logged to Debug.
		/// </summary>
		public static void SaveDefaultConfig(string sSection, TOFParameterList tpl)
		{
			try {
				UInt32 i32Section = System.BitConverter.ToUInt32(System.Text.Encoding.UTF8.GetBytes(sSection), 0);
				string sFile = Preferences.AppDataPath("DefParam.tpl");
				List<KeyValuePair<UInt32, TOFParameterList>> existing = new List<KeyValuePair<UInt32, TOFParameterList>>();
				if (File.Exists(sFile))
				{
					BinaryReader br = null;
					try {
						bool bExists = false;
						while (!bExists)
						{
							try
							{
								br = new BinaryReader(WaitFileStream(sFile, FileMode.Open));
								bExists = true;
							}
							catch (Exception /*e*/)
							{
								Thread.Sleep(100);
								throw;
							}
						}
						while (br.BaseStream.Position < br.BaseStream.Length)
						{
							UInt32 uStoreValue = br.ReadUInt32();
							UInt32 uPos = br.ReadUInt32();
							// The record for this section is skipped, not deserialised. Its next
							// offset is still used to jump over it.
							if (uStoreValue != i32Section)
							{
                                TOFParameterList tplP = new TOFParameterList();
								tplP.Deserialize(br);
								KeyValuePair<UInt32, TOFParameterList> kvp = new KeyValuePair<uint, TOFParameterList>(uStoreValue, tplP);
								existing.Add(kvp);
							}

							// An offset of 0 marks the last record.
							if (0 == uPos)
								break;
							br.BaseStream.Position = uPos;
						}
						br.Close();
						br = null;
					}
					catch (Exception /*e*/)
					{
						if (br != null)
							br.Close();
					}
				}

				BinaryWriter bw = null;
				try {
					bool bExists = false;
					while (!bExists)
					{
						try
						{
							bw = new BinaryWriter(WaitFileStream(sFile, FileMode.Create, FileAccess.Write, FileShare.None));
							bExists = true;
						}
						catch (Exception e)
						{
							string s = e.Message;
							Thread.Sleep(100);
							throw;
						}
					}
					// rewrite existing
					int iStorePos;
					foreach (KeyValuePair<UInt32, TOFParameterList> kvp in existing)
					{
						bw.Write(kvp.Key);
						// Each record is written with a placeholder offset. After serialising, the
						// writer seeks back, stores the current end as the next record's offset,
						// and returns to the end. For example, a record whose data ends at byte
						// 412 stores 412.
						iStorePos = (int)bw.BaseStream.Position;
						bw.Write((UInt32)0);
						kvp.Value.Serialize(bw);
						int iEnd = (int)bw.BaseStream.Position;
						bw.BaseStream.Position = iStorePos;
						bw.Write((UInt32)iEnd);
						bw.BaseStream.Position = iEnd;
					}

					// The new section is written last in the same way, so its offset field holds
					// the file's total length rather than 0.
					bw.Write(i32Section);
					iStorePos = (int)bw.BaseStream.Position;
					bw.Write((UInt32)0);
					tpl.Serialize(bw);
					int i = (int)bw.BaseStream.Position;
					bw.BaseStream.Position = iStorePos;
					bw.Write((UInt32)i);
					bw.Close();
					bw = null;
				}
				catch (Exception /*e*/)
				{
					if (null != bw)
						bw.Close();
				}
			}
			catch (Exception e)
			{
				Debug.WriteLine("Preferences::SaveDefaultConfig::" + e.Message);
			}
		}

		/// <summary>
		/// Reads one value written in a type-tagged binary layout. A marker byte is 0 for null, 1
		/// for the declared type, and anything else for a type name string that follows and is
		/// resolved with Type.GetType. The type then selects a fixed encoding. The reader must
		/// consume exactly what the writer produced, in the same order.
		/// </summary>
		private static object ReadTypeValue(BinaryReader br, Type objType)
		{
			object oRet = null;

            Byte iValType = br.ReadByte();
            switch (iValType)
            {
                case 0:
                    return null;
                case 1:
                    break;
                default:
			        objType = System.Type.GetType(br.ReadString());
                    break;
            }
			// Types in m_brMap take precedence, for example primitives read by a BinaryReader
			// method.
			if (m_brMap.ContainsKey(objType))
			{
				System.Reflection.MethodInfo mi = m_brMap[objType];
				oRet = mi.Invoke(br, null);
			}
			else if (objType == typeof(System.DateTime))
			{
				oRet = System.DateTime.FromBinary(br.ReadInt64());
			}
			else if (objType == typeof(System.Guid))
			{
				byte[] rg = br.ReadBytes(16);
				Guid guid = new Guid(rg);
				oRet = guid;
			}
			else if (objType == typeof(System.Drawing.Color))
			{
				oRet = System.Drawing.Color.FromArgb(br.ReadInt32());
			}
			else if (objType.Name == "KeyValuePair`2")
			{
				// The key and then the value are read recursively against the pair's declared
				// generic types, then passed to its constructor.
				object key = ReadTypeValue(br, objType.GetProperty("Key").PropertyType);
				object val = ReadTypeValue(br, objType.GetProperty("Value").PropertyType);

				oRet = Activator.CreateInstance(objType, new object[] { key, val });
			}
			else if (objType == typeof(System.Drawing.Bitmap))
			{
				// The bitmap is a length-prefixed block of encoded image bytes. A length of 0 or
				// less yields null.
				Int32 len = br.ReadInt32();
				if (0 < len)
				{
					byte[] rg = br.ReadBytes(len);
					System.IO.MemoryStream strm = new System.IO.MemoryStream(rg);
					oRet = Bitmap.FromStream(strm);
					strm.Close();
					if (null != strm)
						strm.Dispose();
				}
			}
			else if (objType.IsArray)
			{
				// Arrays are a length followed by each element, each read recursively with its own
				// marker byte.
				Int32 len = br.ReadInt32();
				oRet = Activator.CreateInstance(objType, new object[]{len});
				MethodInfo miSet = objType.GetMethod("SetValue", new Type[]{typeof(object), typeof(int)});
				for (int i = 0; i < len; ++i)
				{
					miSet.Invoke(oRet, new object[]{ReadTypeValue(br, objType.GetElementType()), i});
				}
			}
			else
			{
				// Any other type needs a parameterless constructor. Public read/write properties
				// are then filled in GetProperties order, followed by public instance fields in
				// GetFields order.
				oRet = Activator.CreateInstance(objType);

				PropertyInfo[] pi = objType.GetProperties();
				for (int i = 0; i < pi.Length; ++i)
				{
					if (pi[i].CanRead && pi[i].CanWrite)
						pi[i].GetSetMethod().Invoke(oRet, new object[]{ReadTypeValue(br, pi[i].PropertyType)});
				}

				FieldInfo[] fi = objType.GetFields();
				for (int i = 0; i < fi.Length; ++i)
				{
					if (!fi[i].IsStatic)
					{
						fi[i].SetValue(oRet, ReadTypeValue(br, fi[i].FieldType));
					}
				}
			}

			return oRet;
		}

		/// <summary>
		/// Serialises any [Serializable] object graph with BinaryFormatter. null gives an empty
		/// array.
		/// </summary>
		public static byte[] StructureToBytes(object objStruct)
		{
			byte[] rgRet = new byte[0];
			if (null != objStruct)
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				bf.Serialize(ms, objStruct);
				rgRet = ms.ToArray();
				if (null != ms)
					ms.Dispose();
			}
			return rgRet;
		}

		/// <summary>
		/// Deserialises the graph from the given slice of the buffer. The slice must hold exactly
		/// what StructureToBytes produced.
		/// </summary>
		public static object BytesToStructure(byte[] buffer, int iOffset, int iLength)
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer, iOffset, iLength);
			object objRet = bf.Deserialize(ms);
			if (null != ms)
				ms.Dispose();

			return objRet;
		}

        /// <summary>
        /// null and empty both count as "0". The strings are then compared ignoring case, not
        /// numerically: "12.5" and "12.50" differ, while null and "" are equal.
        /// </summary>
        public static bool CompareMassDescriptions(object objMass1, object objMass2)
        {
            string sMass1 = objMass1 == null ? "0" : objMass1.ToString();
            string sMass2 = objMass2 == null ? "0" : objMass2.ToString();
            string sMass1Cmp = sMass1;
            string sMass2Cmp = sMass2;
			if (string.IsNullOrEmpty(sMass1))
				sMass1Cmp = "0";
			if (string.IsNullOrEmpty(sMass2))
				sMass2Cmp = "0";
			return 0 == string.Compare(sMass1Cmp, sMass2Cmp, true);
        }
		/// <summary>
		/// Turns Greek letters, and the listed Latin-1 letters paired with them, into dotted
		/// tokens, then doubles single quotes. For example, "β's" becomes ".beta.''s". Genuine
		/// accented text is changed too: "é" becomes ".psi.". On any exception the input is
		/// returned unchanged.
		/// </summary>
		public static string ExtendedStrToNormal(string strName)
		{
			StringBuilder sb = null;
			string sRet = strName;
			try {
				sb = new StringBuilder(strName);
				sb.Replace("à", ".alpha.");
				sb.Replace("α", ".alpha.");
				sb.Replace("á", ".beta.");
				sb.Replace("β", ".beta.");
				sb.Replace("ç", ".gamma.");
				sb.Replace("γ", ".gamma.");
				sb.Replace("ë", ".delta.");
				sb.Replace("δ", ".delta.");
				sb.Replace("î", ".epsilon.");
				sb.Replace("ε", ".epsilon.");
				sb.Replace("ã", ".pi.");
				sb.Replace("π", ".pi.");
				sb.Replace("å", ".sigma.");
				sb.Replace("σ", ".sigma.");
				sb.Replace("é", ".psi.");
				sb.Replace("ψ", ".psi.");
				sb.Replace("æ", ".mu.");
				sb.Replace("μ", ".mu.");
				sb.Replace("ê", ".omega.");
				sb.Replace("ω", ".omega.");
				sb.Replace("ñ", ".+/-.");
				sb.Replace("±", ".+/-.");
				sb.Replace("ü", ".eta.");
				sb.Replace("η", ".eta.");
				// Doubling the quotes makes the result usable inside a single-quoted SQL literal.
				// DBExtendedStrToNormal undoes only this step.
				sb.Replace("'", "''");
				sRet = sb.ToString();
			}
			catch (Exception /*e*/)
			{
			}
			finally
			{
				// Clearing the builder has no effect on sRet, which was already copied out.
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}

		/// <summary>
		/// Turns doubled single quotes back into one and leaves the dotted tokens as they are.
		/// </summary>
		public static string DBExtendedStrToNormal(string strName)
		{
			StringBuilder sb = new StringBuilder(strName);
			string sRet = strName;
			try {
				// replace: '' with '
				sb.Replace("''", "'");
				sRet = sb.ToString();
			}
			catch (Exception /*e*/)
			{
			}
			finally
			{
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}


		/// <summary>
		/// Doubles single quotes only, with no token conversion.
		/// </summary>
		public static string NormalStrToDBExtended(string strName)
		{
			StringBuilder sb = null;
			string sRet = strName;
			try {
				sb = new StringBuilder(strName);
				sb.Replace("'", "''");
				sRet = sb.ToString();
			}
			catch (Exception /*e*/)
			{
			}
			finally
			{
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}

		public static string NormalStrToRtfExtended(string strName)
		{
			StringBuilder sb = new StringBuilder(strName);
			string sRet = strName;
			try {
				sb.Replace(".alpha.", @"\u945?");
				sb.Replace(".alfa.", @"\u945?");
				sb.Replace("α", @"\u945?");
				sb.Replace(".beta.", @"\u946?");
				sb.Replace("β", @"\u946?");
				sb.Replace(".gamma.", @"\u947?");
				sb.Replace("γ", @"\u947?");
				sb.Replace(".delta.", @"\u948?");
				sb.Replace("δ", @"\u948?");
				sb.Replace(".epsilon.", @"\u949?");
				sb.Replace("ε", @"\u949?");
				sb.Replace(".pi.", @"\u960?");
				sb.Replace("π", @"\u960?");
				sb.Replace(".sigma.", @"\u963?");
				sb.Replace("σ", @"\u963?");
				sb.Replace(".mu.", @"\u956?");
				sb.Replace("μ", @"\u956?");
				sb.Replace(".psi.", @"\u968?");
				sb.Replace("ψ", @"\u968?");
				sb.Replace(".omega.", @"\u969?");
				sb.Replace("ω", @"\u969?");
				sb.Replace(".+/-.", @"\u177?");
				sb.Replace("±", @"\u177?");
				sb.Replace(".eta.", @"\u951?");
				sb.Replace("η", @"\u951?");
				sRet = sb.ToString();
			}
			catch (Exception /*e*/)
			{
			}
			finally
			{
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}

		public static string NormalStrToTextExtended(string strName)
		{
			StringBuilder sb = new StringBuilder(strName);
			string sRet = strName;
			try {
				sRet = strName.Replace(".alpha.", "α");	// U+03B1
				sRet = sRet.Replace(".alfa.", "α");		// U+03B1
				sRet = sRet.Replace(".beta.", "β");		// U+03B2
				sRet = sRet.Replace(".gamma.", "γ");		// U+03B3
				sRet = sRet.Replace(".delta.", "δ");		// U+03B4
				sRet = sRet.Replace(".epsilon.", "ε");	// U+03B5
				sRet = sRet.Replace(".pi.", "π");			// U+03C0
				sRet = sRet.Replace(".sigma.", "σ");		// U+03C3
				sRet = sRet.Replace(".mu.", "μ");			// U+03BC
				sRet = sRet.Replace(".psi.", "ψ");		// U+03C8
				sRet = sRet.Replace(".omega.", "ω");		// U+03C9
				sRet = sRet.Replace(".+/-.", "±");			// U+00B1
				sRet = sRet.Replace(".eta.", "η");		// U+03B7
				strName = sRet;
			} catch (Exception /*e*/) {
			} finally {
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}

		public static string NormalStrToExtended(string strName)
		{
			StringBuilder sb = new StringBuilder(strName);
			string sRet = strName;
			try {
				sb.Replace(".alpha.", "α");
				sb.Replace(".alfa.", "α");
				sb.Replace("à", "α");
				sb.Replace(".beta.", "β");
				sb.Replace("á", "β");
				sb.Replace(".gamma.", "γ");
				sb.Replace("ç", "γ");
				sb.Replace(".delta.", "δ");
				sb.Replace("ë", "δ");
				sb.Replace(".epsilon.", "ε");
				sb.Replace("î", "ε");
				sb.Replace(".pi.", "π");
				sb.Replace("ã", "π");
				sb.Replace(".sigma.", "σ");
				sb.Replace("å", "σ");
				sb.Replace(".mu.", "μ");
				sb.Replace("æ", "μ");
				sb.Replace(".psi.", "ψ");
				sb.Replace("é", "ψ");
				sb.Replace(".omega.", "ω");
				sb.Replace("ê", "ω");
				sb.Replace(".+/-.", "±");
				sb.Replace("ñ", "±");
				sb.Replace(".eta.", "η");
				sb.Replace("ü", "η");
				sRet = sb.ToString();
			} catch (Exception /*e*/) {
			} finally {
				if (null != sb)
					sb.Remove(0, sb.Length);
			}
			return sRet;
		}

		/// <summary>
		/// Converts the elements in place. A null element throws, and the exception is swallowed,
		/// leaving later elements unconverted.
		/// </summary>
		public static void NormalStrToExtended(ArrayList alNames)
		{
			try {
				if (null != alNames)
					for (int i = 0; i < alNames.Count; ++i)
						alNames[i] = NormalStrToExtended(alNames[i].ToString());
			} catch (Exception /*e*/) {
			}
		}

		public static void NormalStrToExtended(List<string> alNames)
		{
			try {
				if (null != alNames)
					for (int i = 0; i < alNames.Count; ++i)
						alNames[i] = NormalStrToExtended(alNames[i]);
			} catch (Exception /*e*/) {
			}
		}

		/// <summary>
		/// The cursor's screen position in the owning strip's client coordinates. Returns (0,0)
		/// when the button has no owner or the call fails.
		/// </summary>
		public static System.Drawing.Point GetMousePosition(ToolStripButton ctrl)
		{
			System.Drawing.Point P = new System.Drawing.Point(0, 0);
			try
			{
				if (null != ctrl.Owner)
				{
					P = ctrl.Owner.PointToClient(CursorPos.Position);
				}
			}
			catch (Exception /*e*/)
			{
			}
			return P;
		}

		/// <summary>
		/// The cursor's screen position in the control's client coordinates, or (0,0) on failure.
		/// </summary>
		public static System.Drawing.Point GetMousePosition(Control ctrl)
		{
			System.Drawing.Point P = new System.Drawing.Point(0, 0);
			try
			{
				P = ctrl.PointToClient(CursorPos.Position);
			}
			catch (Exception /*e*/)
			{
			}
			return P;
		}

		/// <summary>
		/// Reads the cursor position in screen pixels through GetCursorPos. The return value is
		/// ignored, so a failed call leaves (0,0).
		/// </summary>
		private class CursorPos
		{
			[DllImport("user32.dll", SetLastError = false)]
			static extern bool GetCursorPos(Win32Point pt);

			/// <summary>
			/// A sequential-layout class is passed as a pointer to its two Int32 fields, so the
			/// native call fills X and Y directly.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			private class Win32Point
			{
				public Int32 X;
				public Int32 Y;
			};

			public static System.Drawing.Point Position
			{
				get {
					Win32Point w32Pt = new Win32Point();
					GetCursorPos(w32Pt);
					System.Drawing.Point ptRet = new System.Drawing.Point(w32Pt.X, w32Pt.Y);
					return ptRet;
				}
			}
		}

		/// <summary>
		/// Opens a file with a buffer size, sleeping 100 ms between attempts. Access-denied errors
		/// and IOExceptions whose HRESULT low 16 bits equal 32 are retried. The shared counter
		/// makes the tenth such failure rethrow, after about 0.9 s.
		/// </summary>
		public static FileStream WaitFileStream(string sPath, FileMode fm, FileAccess fa, FileShare fs, int bufSize)
		{
			int iWait = 0;
			while (true)
			{
				FileStream fsRet = null;
				try {
					fsRet = new FileStream(sPath, fm, fa, fs, bufSize);
				}
				catch (UnauthorizedAccessException uae)
				{
					++iWait;
					if (10 <= iWait)
						throw uae;
				}
				catch (System.IO.IOException e)
				{
					// Any other IOException is rethrown at once without waiting.
					if ((Marshal.GetHRForException(e) & ((1 << 16) - 1)) != 32)
						throw e;
					++iWait;
					if (10 <= iWait)
						throw e;
				}

				if (null != fsRet)
					return fsRet;

                System.Threading.Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Creates the missing parent folder on each attempt, swallowing failures. Only
		/// IOExceptions with HRESULT low word 32 are retried, up to 600 times, about a minute.
		/// Access-denied is not caught here and propagates at once.
		/// </summary>
		public static FileStream WaitFileStream(string sPath, FileMode fm, FileAccess fa, FileShare fs)
		{
			int iWait = 0;
			while (true)
			{
				FileStream fsRet = null;

				if (!Directory.Exists(Path.GetDirectoryName(sPath)))
				{
					try {
						Directory.CreateDirectory(Path.GetDirectoryName(sPath));
					}
					catch (System.Exception) {
					}
				}
				try {
					fsRet = new FileStream(sPath, fm, fa, fs);
				}
				catch (System.IO.IOException e)
				{
					if ((Marshal.GetHRForException(e) & ((1 << 16) - 1)) != 32)
						throw e;
					++iWait;
					if (600 <= iWait)
						throw e;
				}

				if (null != fsRet)
					return fsRet;

                System.Threading.Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Read-only, allowing others to read and write, with the same retry rules.
		/// </summary>
		public static FileStream WaitFileStream(string sPath, FileMode fm)
		{
            var file = WaitFileStream(sPath, fm, FileAccess.Read, FileShare.ReadWrite);
			return file;
		}

		public static FileStream WaitFileStream(string sPath, FileMode fm, FileAccess fa)
		{
            var file = WaitFileStream(sPath, fm, fa, FileShare.ReadWrite);
            return file;
		}

		/// <summary>
		/// Treats Units as ordered. The highest category marker not above unitType picks the
		/// default, tested from Mass downwards. Below Time, the result stays Time.
		/// </summary>
		public static Units DefaultUnit(Units unitType)
		{
			Units uRet = Units.Time;
			if (unitType >= Units.Mass)
				uRet = Units.CelsiusPerSecond;
			else if (unitType >= Units.GasVelocity)
				uRet = Units.MilliLitre;
			else if (unitType >= Units.Velocity)
				uRet = Units.CmPerSec;
			else if (unitType >= Units.Temperature)
				uRet = Units.Celsius;
			else if (unitType >= Units.Presure)
				uRet = Units.psi;
            else if (unitType >= Units.VolumeFlow)
                uRet = Units.mLPerMin;
            else if (unitType >= Units.Time)
                uRet = Units.Minute;
			return uRet;
		}

		/// <summary>
		/// "min…" and "sec…" match as prefixes ignoring case, so "Minutes" and "seconds" both
		/// match. Every other unit must match exactly, ignoring case, with the degree sign
		/// optional. Unrecognised text gives the generic Time.
		/// </summary>
		public static Units LocalizeUnits(String sUnit)
		{
			Units uRet = Units.Time;
			if (sUnit.StartsWith("min", StringComparison.InvariantCultureIgnoreCase))
				uRet = Units.Minute;
			else if (sUnit.StartsWith("sec", StringComparison.InvariantCultureIgnoreCase))
				uRet = Units.Second;
            else if (String.Compare(sUnit, "mL/min", true) == 0)
				uRet = Units.mLPerMin;
			else if (String.Compare(sUnit, "psi", true) == 0)
				uRet = Units.psi;
			else if (String.Compare(sUnit, "kPa", true) == 0)
				uRet = Units.kPa;
			else if (String.Compare(sUnit, "dyne", true) == 0)
				uRet = Units.DynePerCm2;
			else if (String.Compare(sUnit, "C", true) == 0 || String.Compare(sUnit, "°C", true) == 0)
				uRet = Units.Celsius;
			else if (String.Compare(sUnit, "F", true) == 0 || String.Compare(sUnit, "°F", true) == 0)
				uRet = Units.Farenheit;
			else if (String.Compare(sUnit, "K", true) == 0 || String.Compare(sUnit, "°K", true) == 0)
				uRet = Units.Kelvin;
			else if (String.Compare(sUnit, "cm/sec", true) == 0)
				uRet = Units.CmPerSec;
			else if (String.Compare(sUnit, "mL", true) == 0)
				uRet = Units.MilliLitre;
			else if (String.Compare(sUnit, "C/sec", true) == 0 || String.Compare(sUnit, "°C/sec", true) == 0)
				uRet = Units.CelsiusPerSecond;
			else if (String.Compare(sUnit, "F/sec", true) == 0 || String.Compare(sUnit, "°F/sec", true) == 0)
				uRet = Units.FarenheitPerSecond;
			else if (String.Compare(sUnit, "K/sec", true) == 0 || String.Compare(sUnit, "°K/sec", true) == 0)
				uRet = Units.KelvinPerSecond;
			else if (String.Compare(sUnit, "C/min", true) == 0 || String.Compare(sUnit, "°C/min", true) == 0)
				uRet = Units.CelsiusPerMinute;
			else if (String.Compare(sUnit, "F/min", true) == 0 || String.Compare(sUnit, "°F/min", true) == 0)
				uRet = Units.FarenheitPerMinute;
			else if (String.Compare(sUnit, "K/min", true) == 0 || String.Compare(sUnit, "°K/min", true) == 0)
				uRet = Units.KelvinPerMinute;
			return uRet;
		}

		public static double ConvertUnits(double dValue, Units unitIn, Units unitOut)
		{
			return ConvertUnits(dValue, unitIn, unitOut, 0);
		}
		/// <summary>
		/// Converts in two steps through a base unit per category: minutes, kPa, °C and °C per
		/// second. Units from different categories are not rejected; the factors are simply
		/// applied. Equal units return dValue untouched.
		/// </summary>
		public static double ConvertUnits(double dValue, Units unitIn, Units unitOut, double dMax)
		{
			if (unitIn != unitOut)
			{
				// To the base unit. For example, 30 psi × 6.89475728 gives 206.84 kPa, 212 °F
				// gives 100 °C, and 9 °F/min ÷ 108 gives 0.0833 °C/s.
				switch (unitIn)
				{
					case Units.Time:
						break;
					case Units.Minute:
						break;
					case Units.Second:
						dValue /= 60;
						break;
					case Units.mLPerMin:
						break;
					case Units.psi:
						dValue *= 6.89475728;
						break;
					case Units.bar:
						dValue *= 100.0;
						break;
					case Units.kPa:
						break;
					case Units.DynePerCm2:
						dValue *= 0.0001;
						break;
					case Units.Temperature:
						break;
					case Units.Celsius:
						break;
					case Units.Farenheit:
						dValue = (dValue - 32.0) * 5.0 / 9.0;
						break;
					case Units.Kelvin:
						dValue = (dValue - 273.15);
						break;
					case Units.GasVelocity:
						break;
					case Units.CmPerSec:
						break;
					case Units.Percent:
						break;
					case Units.MilliLitre:
						break;
					case Units.Volume:
						break;
					case Units.Velocity:
						break;
					case Units.Mass:
						break;
					case Units.CelsiusPerSecond:
						break;
					case Units.FarenheitPerSecond:
						dValue = dValue * 5 / 9;
						break;
					case Units.FarenheitPerMinute:
						dValue /= 108;
						break;
					case Units.CelsiusPerMinute:
						dValue /= 60;
						break;
					case Units.KelvinPerMinute:
						dValue /= 60;
						break;
				}

				// From the base unit. For example, 206.84 kPa × 0.01 gives 2.068 bar, and 100 °C +
				// 273.15 gives 373.15 K. KelvinPerSecond has no case, because it equals the base
				// rate.
				switch (unitOut)
				{
					case Units.Time:
						break;
					case Units.Minute:
						break;
					case Units.Second:
						dValue *= 60;
						break;
					case Units.mLPerMin:
						break;
					case Units.psi:
						dValue *= 0.145038;
						break;
					case Units.bar:
						dValue *= 0.01;
						break;
					case Units.kPa:
						break;
					case Units.DynePerCm2:
						dValue *= 10000.0;
						break;
					case Units.Temperature:
						break;
					case Units.Celsius:
						break;
					case Units.Farenheit:
						dValue = (dValue * 9.0 / 5.0) + 32.0;
						break;
					case Units.Kelvin:
						dValue = dValue + 273.15;
						break;
					case Units.GasVelocity:
						break;
					case Units.CmPerSec:
						break;
					case Units.Percent:
						// Percent is relative to dMax: 25 with dMax 200 gives 12.5. When dMax is
						// 0, the value passes through unchanged.
						if (0.0 != dMax)
							dValue = (dValue / dMax) * 100.0;
						break;
					case Units.MilliLitre:
						break;
					case Units.Volume:
						break;
					case Units.Velocity:
						break;
					case Units.Mass:
						break;
					case Units.CelsiusPerSecond:
						break;
					case Units.FarenheitPerSecond:
						dValue = dValue * 9 / 5;
						break;
					case Units.FarenheitPerMinute:
						dValue *= 108;
						break;
					case Units.CelsiusPerMinute:
						dValue *= 60;
						break;
					case Units.KelvinPerMinute:
						dValue *= 60;
						break;
				}
			}

			return dValue;
		}

        #region Mapped Columns
        /// <summary>
        /// Returns the live shared dictionary, not a copy, so changes affect every caller.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, Enum>> MappedColumns()
        {
            return m_MappedColumns;
        }
        #endregion

        #region Global settings

        public static string GlobalSetting(Enum eSettingId)
        {
            return GlobalSetting(eSettingId.ToString());
        }
        /// <summary>
        /// The registered default is used first, and a value under Settings overrides it. Numeric
        /// text is parsed invariantly and shown again in the current culture: for example, "1.5"
        /// reads as "1,5" under a comma-decimal culture. Missing everywhere gives "".
        /// </summary>
        public static string GlobalSetting(string sSettingId)
		{
			string sVal = null;
			RegistryKey key = null;
			RegistryKey settings = null;
			sVal = string.Empty;
            if (m_GlobalDefaults.ContainsKey(sSettingId))
				sVal = m_GlobalDefaults[sSettingId].ToString();
			try
			{
				key = null;
				settings = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);
						if (null != settings)
						{
							try {
								object oVal = settings.GetValue(sSettingId);
								if (null != oVal)
									sVal = oVal.ToString();
								double dVal;
								// Non-numeric text is kept as it was stored.
								if (double.TryParse(sVal, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out dVal))
								{
									sVal = dVal.ToString();
								}
							}
							catch (Exception /*e*/)
							{
							}
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
			catch (Exception /*e*/)
			{
			}
			// Undoes UpdateGlobalSetting's escaping. "{{}" is restored last, so an escaped literal
			// such as "{{}t}" comes back as "{t}" rather than a tab.
			sVal = sVal.Replace("{t}", "\t");
			sVal = sVal.Replace("{n}", "\n");
			sVal = sVal.Replace("{r}", "\r");
			sVal = sVal.Replace("{{}", "{");
			return sVal;
		}

        /// <summary>
        /// Registered defaults only, ignoring the registry. Unknown names give "".
        /// </summary>
        public static string GlobalDefault(string _settingName)
        {
            string Retval = string.Empty;
            if (m_GlobalDefaults.ContainsKey(_settingName))
                Retval = m_GlobalDefaults[_settingName].ToString();
            return Retval;
        }

        public static string GlobalDefault(Enum _settingID)
        {
            return GlobalDefault(_settingID.ToString());
        }

		/// <summary>
		/// Parses in the current culture, matching GlobalSetting's output. Text that does not parse
		/// gives double.MinValue as the marker.
		/// </summary>
		public static double GlobalSettingDbl(Enum eSettingId)
		{
			double iReturn;
			string sValue = GlobalSetting(eSettingId.ToString());

			if (!double.TryParse(sValue, out iReturn))
				iReturn = double.MinValue;
			return iReturn;
		}

		/// <summary>
		/// Numbers typed in the current culture are stored in invariant form. Braces, tabs and line
		/// breaks are escaped so the value fits a single-line string. The value is written only
		/// when Settings exists, and errors are swallowed.
		/// </summary>
		public static void UpdateGlobalSetting(Enum eSettingId, string sValue)
		{
			String sSettingId = eSettingId.ToString();
			try
			{
				double dVal;
				if (double.TryParse(sValue, out dVal))
				{
					sValue = dVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				// "{" must be escaped first, or the braces added for tab and newline would be
				// escaped again. For example, "a{b}\tc" is stored as "a{{}b}{t}c".
				sValue = sValue.Replace("{", "{{}");
				sValue = sValue.Replace("\t", "{t}");
				sValue = sValue.Replace("\n", "{n}");
				sValue = sValue.Replace("\r", "{r}");
				RegistryKey key = null;
				RegistryKey settings = null;

				key = null;
				settings = null;
				try {
					key = AppRegistryKey;
					if (null != key)
					{
						settings = key.OpenSubKey("Settings", true);

						if (null != settings)
						{
							settings.SetValue(sSettingId, sValue, RegistryValueKind.String);
						}
					}
				}
				finally
				{
					if (settings != null)
						settings.Close();
					if (key != null)
						key.Close();
				}
			}
			catch (Exception /*e*/)
			{
			}
		}

		/// <summary>
        /// This function will return either a scientific notation OR normal decimal 
		/// representation depending on the magnitude of the number to be formatted.
        /// MaxDecs     is eqivalent to the number of # symbols after the 0.
        /// </summary>
        public static string GetFormattedNumber(double dblNumberToFormat, int maxDecs)
        {
            string Format = null;
            string Decs = null;
            string Frmt = null;

            Format = string.Empty;
            Frmt = string.Empty;
            Decs = string.Empty;

            try
            {
                if (maxDecs > 0)
                {
                    Decs = "." + new String('#', maxDecs);
                }

                Format = "#####0" + Decs;

                // Magnitudes of 100000 and above use "0.#####E+00": 123456 gives "1.23456E+05".
                // From 1 up to that, and exactly 0, use integer digits plus up to maxDecs
                // decimals: 12.345678 with 4 gives "12.3457".
                if (dblNumberToFormat >= 100000 || dblNumberToFormat <= -100000)
                {
                    Format = "0.#####E+00";
                }
                else if (((dblNumberToFormat < 100000 && dblNumberToFormat >= 1) || (dblNumberToFormat <= -1 && dblNumberToFormat >= -100000) || (dblNumberToFormat == 0)))
                {
                    Format = "#####0" + Decs;
                }
                else if ((dblNumberToFormat < 1 && dblNumberToFormat > 0.0001) || (dblNumberToFormat < -0.0001 && dblNumberToFormat > -1))
                {
                    Format = "0" + Decs;
                }
                else if ((dblNumberToFormat < 0.0001 && dblNumberToFormat > 0) || (dblNumberToFormat < 0 && dblNumberToFormat > -0.0001))
                {
                    Format = "#.#####E-00";
                }

                Frmt = dblNumberToFormat.ToString(Format);

            }
            catch (Exception /*ex*/)
            {
            }

            return Frmt;
        }

        public static string GetFormattedNumber(double dblNumberToFormat)
        {
            return GetFormattedNumber(dblNumberToFormat, 4);
        }

		#endregion

        /// <summary>
        /// Converts the raw values of TOF convention time to time in minutes
        /// </summary>
        /// <param name="uTOFDateTime">Seconds since 1970-Jan-01</param>
        /// <param name="uTOFSubSecond">Raw seconds Fraction</param>
        /// <returns>Time in Minutes</returns>
		public static double TOFTimeToMinDouble(UInt32 uTOFDateTime, UInt32 uTOFSubSecond)
		{
			// The fraction counts units of 2^-32 s, so 2^31 adds 0.5 s.
			double dSubSec = RESOLUTION * (double)uTOFSubSecond;
			// The TimeSpan is built from the DateTime's ticks, so the result is minutes since
			// 0001-01-01, not since 1970. This is the same scale as DateTimeToMinDouble.
			TimeSpan ts = new TimeSpan((new DateTime(1970, 1, 1)).AddSeconds(uTOFDateTime).Ticks);
			return (ts.TotalSeconds + dSubSec) / 60.0;
		}

        /// <summary>
        /// Converts the specified Date-Time into time in minutes
        /// </summary>
        /// <param name="dt">Current System Date-Time</param>
        /// <returns>Time in Minutes</returns>
        public static double DateTimeToMinDouble(DateTime dt)
        {
            // Minutes since 0001-01-01, the scale that TOFTimeToMinDouble produces.
            TimeSpan ts = new TimeSpan(dt.Ticks);
            return ts.TotalSeconds / 60.0;
        }

        /// <summary>
        /// Converts the specified time in minutes back into TOF time.
        /// </summary>
        /// <param name="dTime">Time in Minutes</param>
        /// <param name="uTOFDateTime">Seconds since 1970-Jan-01</param>        
        /// <param name="uTOFSubSecond">Raw seconds Fraction</param>
        public static void MinDoubleToTOFTime(double dTime, ref UInt32 uTOFDateTime, ref UInt32 uTOFSubSecond)
		{
			// The inverse of TOFTimeToMinDouble. Minutes become seconds since 0001-01-01, the
			// whole seconds minus the 1970 epoch give the date part, and the fraction is scaled by
			// 2^32. For example, 0.25 s gives 1073741824.
			dTime *= 60;
			Int64 iTOFDateTime = (Int64)Math.Truncate(dTime);
			uTOFSubSecond = (UInt32)((dTime - iTOFDateTime) / RESOLUTION);
			TimeSpan ts = new TimeSpan(new DateTime(1970, 1, 1).Ticks);
			uTOFDateTime = (UInt32)(iTOFDateTime - (Int64)ts.TotalSeconds);
		}

        /// <summary>
        /// Rescans every assembly in the base directory on each read, with the same load fallback
        /// as LoadTypes but silent. It concatenates the arrays returned by every type's public
        /// static ReportDataTables property.
        /// </summary>
        public static ReportParam[] AllReportDataTables
        {
            get
            {
                List<ReportParam> lst = new List<ReportParam>();

                ArrayList alDlls = new ArrayList();
                string[] rgPath = Preferences.AppBasePath;

                int iCnt2;
                for (iCnt2 = 0; iCnt2 < rgPath.Length; ++iCnt2)
                {
                    string sPath = rgPath[iCnt2];
                    alDlls.AddRange(Directory.GetFiles(sPath, "*.dll"));
                    alDlls.AddRange(Directory.GetFiles(sPath, "*.exe"));
                }

                foreach (string sDll in alDlls)
                {
                    Assembly asm = null;
                    try
                    {
                        asm = Assembly.Load(sDll);
                    }
                    catch (Exception /*e*/)
                    {
                    }
                    bool is64bit = (IntPtr.Size == 8);
                    if (null == asm && PortableExecutable.IsAssembly(sDll, ref is64bit)
                        && ((is64bit && IntPtr.Size == 8) || (!is64bit && IntPtr.Size == 4)))
                    {
                        try
                        {
                            asm = Assembly.LoadFrom(sDll);
                        }
                        catch (Exception /*e*/)
                        {
                            asm = null;
                        }
                    }

                    if (null != asm)
                    {
                        Type[] rgTypes = null;
                        try
                        {
                            rgTypes = asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException rtle)
                        {
	                        Exception[] exps = rtle.LoaderExceptions;
                        }
                        catch (Exception et)
                        {
	                        var dt = et.Message;
                        }

                        if (null != rgTypes)
                        {
                            int iTpCnt;
                            for (iTpCnt = 0; iTpCnt < rgTypes.Length; ++iTpCnt)
                            {
                                // Only static getters count. An instance property with the same
                                // name is ignored.
                                PropertyInfo piReportTables = rgTypes[iTpCnt].GetProperty("ReportDataTables");
                                if (null != piReportTables)
                                {
                                    var mi = piReportTables.GetGetMethod();
                                    if (null != mi && mi.IsStatic)
                                    {
                                        lst.AddRange((ReportParam[])mi.Invoke(null, null));
                                    }
                                }
                            }
                        }
                    }
                }

                return lst.ToArray();
            }
        }

        /// <summary>
        /// Lists every global default as "Global_&lt;name&gt;", typed as string, except
        /// CompanyLogo, which is typed as an image. Then it adds User_Name, then the static
        /// ReportParameters of every scanned type. It rescans the assemblies on each read.
        /// </summary>
        public static ReportParam[] AllReportParameters
        {
            get
            {
                List<ReportParam> lst = new List<ReportParam>();

				foreach (string s in m_GlobalDefaults.Keys)
				{
					if ("CompanyLogo" == s)
						lst.Add(new ReportParam("Global_" + s, "System.Drawing.Image", s));
					else
						lst.Add(new ReportParam("Global_" + s, "System.String", s));
				}

				lst.Add(new ReportParam("User_Name", "System.String", "User Name"));

                ArrayList alDlls = new ArrayList();
				string[] rgPath = Preferences.AppBasePath;

                int iCnt2;
                for (iCnt2 = 0; iCnt2 < rgPath.Length; ++iCnt2)
                {
                    string sPath = rgPath[iCnt2];
                    alDlls.AddRange(Directory.GetFiles(sPath, "*.dll"));
                    alDlls.AddRange(Directory.GetFiles(sPath, "*.exe"));
                }

                foreach (string sDll in alDlls)
                {
                    Assembly asm = null;
                    try
                    {
                        asm = Assembly.Load(sDll);
                    }
                    catch (Exception /*e*/)
                    {
                    }
                    bool is64bit = (IntPtr.Size == 8);
                    if (null == asm && PortableExecutable.IsAssembly(sDll, ref is64bit)
                        && ((is64bit && IntPtr.Size == 8) || (!is64bit && IntPtr.Size == 4)))
                    {
                        try
                        {
                            asm = Assembly.LoadFrom(sDll);
                        }
                        catch (Exception /*e*/)
                        {
                            asm = null;
                        }
                    }

                    if (null != asm)
                    {
                        Type[] rgTypes = null;
                        try
                        {
                            rgTypes = asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException rtle)
                        {
							Exception[] exps = rtle.LoaderExceptions;
                        }
                        catch (Exception et)
                        {
							string sMsg = et.Message;
                        }

                        if (null != rgTypes)
                        {
                            int iTpCnt;
                            for (iTpCnt = 0; iTpCnt < rgTypes.Length; ++iTpCnt)
                            {
                                PropertyInfo piReportTables = rgTypes[iTpCnt].GetProperty("ReportParameters");
                                if (null != piReportTables)
                                {
                                    var mi = piReportTables.GetGetMethod();
                                    if (null != mi && mi.IsStatic)
                                    {
                                        lst.AddRange((ReportParam[])mi.Invoke(null, null));
                                    }
                                }
                            }
                        }
                    }
                }

                return lst.ToArray();
            }
        }

        /// <summary>
        /// Used for setting LED's etc
        /// </summary>
        public static void UpdateInstrumentStatusControl(Control ctrl, DPAStatus status, InstrumentCategories cat)
        {
            // The CommsError bit is masked off, so a status combined with it is shown as its base
            // status. Statuses without a case, including PeakCapture, leave the control unchanged.
            switch (status & ~DPAStatus.CommsError)
            {
            // Busy is shown with the Offline text and colours.
            case DPAStatus.Busy:
                ctrl.Text = Localization.EnumString(DPAStatus.Offline);
                ctrl.ForeColor = Color.Black;
                ctrl.BackColor = Color.Orange;
                break;
            case DPAStatus.Offline:
                ctrl.Text = Localization.EnumString(DPAStatus.Offline);
                ctrl.ForeColor = Color.Black;
                ctrl.BackColor = Color.Orange;
                break;
            case DPAStatus.Idle:
				// Idle is shown as the green "Preparing" for a mass spectrometer, and turquoise
				// "Idle" for everything else.
				if (cat == InstrumentCategories.MassSpectrometer)
				{
					ctrl.Text = Localization.LocalizeString("DPAStatus_Preparing");
					ctrl.ForeColor = Color.White;
					ctrl.BackColor = Color.Green;
				}
				else
				{
					ctrl.Text = Localization.LocalizeString("DPAStatus_Idle");
					ctrl.ForeColor = Color.Black;
					ctrl.BackColor = Color.Turquoise;
				}
                break;
            case DPAStatus.StandAlone_Idle:
                ctrl.Text = Localization.LocalizeString("DPAStatus_Idle");
				ctrl.ForeColor = Color.Black;
				ctrl.BackColor = Color.Turquoise;
                break;
            // For an autosampler, Waiting, Running and StandAlone_Instrument all show "Active".
            case DPAStatus.Waiting:
				if (cat == InstrumentCategories.AutoSampler)
				{
					ctrl.Text = Localization.LocalizeString("DPAStatus_Active");
					ctrl.ForeColor = Color.White;
					ctrl.BackColor = Color.Green;
				}
				else
				{
					ctrl.Text = Localization.EnumString(DPAStatus.Waiting);
					ctrl.ForeColor = Color.White;
					ctrl.BackColor = Color.Green;
				}
                break;
            case DPAStatus.StandAlone_Instrument:
            case DPAStatus.Running:
				if (cat == InstrumentCategories.AutoSampler)
				{
					ctrl.Text = Localization.LocalizeString("DPAStatus_Active");
					ctrl.ForeColor = Color.White;
					ctrl.BackColor = Color.Green;
				}
				else
				{
					ctrl.Text = Localization.EnumString(DPAStatus.Running);
					ctrl.ForeColor = Color.White;
					ctrl.BackColor = Color.Green;
				}
                break;
            case DPAStatus.Complete:
                ctrl.Text = Localization.EnumString(DPAStatus.Complete);
				ctrl.ForeColor = Color.White;
				ctrl.BackColor = Color.Green;
                break;
            case DPAStatus.Standby:
                ctrl.Text = Localization.EnumString(DPAStatus.Standby);
                ctrl.ForeColor = Color.Black;
				ctrl.BackColor = Color.Yellow;
                break;
            case DPAStatus.PowerOff:
				ctrl.Text = Localization.EnumString(DPAStatus.PowerOff);
				ctrl.ForeColor = Color.White;
				ctrl.BackColor = Color.Red;
                break;
            case DPAStatus.Error:
				ctrl.Text = Localization.EnumString(DPAStatus.Error);
                ctrl.ForeColor = Color.White;
                ctrl.BackColor = Color.Red;
                break;
            case DPAStatus.PeakCapture:
                break;
            case DPAStatus.Alarm:
				ctrl.Text = Localization.EnumString(DPAStatus.Alarm);
				ctrl.ForeColor = Color.White;
				ctrl.BackColor = Color.Red;
                break;
            }
        }

        #region Synchronisation

        /// <summary>
        /// Defaults to "&lt;LocalIP&gt;:6587". When the SharedObject subkey exists, its
        /// ConnectionInterfaceIP and ConnectionInterfacePort replace that default. A missing port
        /// converts to 0, giving ":0".
        /// </summary>
        public static string SharedObjectIP
        {
            get
            {
                RegistryKey key = null;
                RegistryKey settings = null;
                // LocalIP is evaluated first on every read, even when the registry supplies the
                // address, so each read performs a DNS lookup.
                string sIP = LocalIP + ":6587";
                key = null;
                settings = null;
                try
                {
                    key = AppRegistryKey;
                    if (null != key)
                    {
                        settings = key.OpenSubKey("SharedObject", true);

                        if (null != settings)
                        {
                            sIP = settings.GetValue("ConnectionInterfaceIP").ToString();
                            int iPort = Convert.ToInt32(settings.GetValue("ConnectionInterfacePort"));
                            sIP = sIP + ":" + iPort.ToString();
                        }
                    }
                }
                finally
                {
                    if (settings != null)
                        settings.Close();
                    if (key != null)
                        key.Close();
                }
                return sIP;
            }
        }

        /// <summary>
        /// Returns the first IPv4 address the host name resolves to, or "localhost" when there is
        /// none. A failed lookup throws out of the getter.
        /// </summary>
        public static string LocalIP
        {
            get
            {
                string sIP = "localhost";

                System.Net.IPHostEntry host;
                host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                if (host != null && host.AddressList.Length > 0)
                {
                    foreach (System.Net.IPAddress ip in host.AddressList)
                    {
                        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                            && 4 == ip.GetAddressBytes().Length)
                        {
                            sIP = ip.ToString();
                            break;
                        }
                    }
                }
                return sIP;
            }
        }

        #endregion
    }
}
