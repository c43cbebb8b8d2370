/*
 * Presents a chart data source that runs in another process, reached over a socket, through the
 * IChartDataSource interface. A static registry keeps one proxy per address and port.
 * GetChartProxy creates, connects and registers a new one when none exists, and close handling
 * prunes entries whose address or port has been cleared. Most members send a named command through
 * TransmitCommand and use the reply only when its element count and types match, falling back to a
 * default otherwise. Chart series, extents, X counts and axis captions are cached locally.
 * RemoteEvent receives pushed notifications, resets those caches when an acquisition starts or
 * ends, and re-raises them as .NET events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.TracerUtils;
using Norrato.TOFDS.Interop; 

using PrefsDll = Norrato.TOFDS.Preferences;
 
namespace Norrato.TOFDS.UserInterface
{
    public class RemoteChartProxy : SocketProxy, IChartDataSource, IDisposable
    {
        #region Static Stuff
        /// <summary>
        /// One entry from the binary reply read by FunctionSettings: the settings class name, the
        /// child proxy's address and port, the GUID of its settings blob, and named links to other
        /// blobs by GUID. An empty GUID means the entry or link has no blob.
        /// </summary>
        class FunctionSettingsPackage
        {
            public string Class;
            public string IPAddr;
            public int Port;
            public Guid Settings;
            public List<KeyValuePair<string, Guid>> Links;
        }
        /// <summary>
        /// Registry shared by every instance; each read and write holds a lock on the list itself.
        /// Entries are matched on address and port only, so the class name passed to GetChartProxy
        /// plays no part in lookup.
        /// </summary>
        static List<RemoteChartProxy> g_listRCPs = new List<RemoteChartProxy>();
        /// <summary>
        /// Parses a key of the form class:address:port. For "Cls:host:4000" the first cut yields
        /// "Cls" and leaves "host:4000", the second cut yields "host", and the remainder parses to
        /// 4000. A key with fewer than two colons makes Substring throw, and a port that does not
        /// parse stays 0.
        /// </summary>
        public static RemoteChartProxy GetChartProxy(string sKey)
        {
            string sClass = sKey.Substring(0, sKey.IndexOf(':'));
            sKey = sKey.Substring(sKey.IndexOf(':') + 1);
            string sIP = sKey.Substring(0, sKey.IndexOf(':'));
            sKey = sKey.Substring(sKey.IndexOf(':') + 1);
            int iPort = 0;
            int.TryParse(sKey, out iPort);
            return GetChartProxy(sClass, sIP, iPort);
        }
        /// <summary>
        /// Returns the registered proxy for this address and port. If there is none, it creates one
        /// with the given class, connects it and registers it, all under the registry lock so two
        /// callers cannot create duplicates. Connect runs while the lock is held, so other lookups
        /// wait until it finishes.
        /// </summary>
        public static RemoteChartProxy GetChartProxy(string sClass, string sAddr, int iPort)
        {
            RemoteChartProxy rcp = null;
            lock (g_listRCPs)
            {
                foreach (RemoteChartProxy p in g_listRCPs)
                {
                    // A match depends only on address and port. An existing proxy is returned even
                    // when sClass differs from the class it was created with.
                    if (p != null && p.IP == sAddr && p.Port == iPort)
                    {
                        rcp = p; break;
                    }
                }
                if (rcp == null)
                {
                    rcp = new RemoteChartProxy(sClass);
                    rcp.Connect(sAddr, iPort);
                    g_listRCPs.Add(rcp);
                }
            }
            return rcp;
        }
        /// <summary>
        /// Uses the same lookup as the three-argument overload, but a newly created proxy gets
        /// addGuid as its pending add key, so a NoMoreScansets event carrying that GUID raises
        /// ScansetAdded. An existing proxy keeps its current key. Any exception, such as a failed
        /// connect, is traced and null is returned instead of the exception being thrown.
        /// </summary>
        public static RemoteChartProxy GetChartProxy(string sClass, string sAddr, int iPort, Guid addGuid)
        {
          RemoteChartProxy rcp = null;
          try {
            lock (g_listRCPs)
            {
                foreach (RemoteChartProxy p in g_listRCPs)
                {
                    if (p != null && p.IP == sAddr && p.Port == iPort)
                    {
                        rcp = p; break;
                    }
                }
                if (rcp == null)
                {
                    rcp = new RemoteChartProxy(sClass);
                  // Assigned before Connect and registration, so the proxy already holds the key
                  // by the time it can be reached through the registry.
                  rcp.m_AddGuid = addGuid;
                  rcp.Connect(sAddr, iPort);
                    g_listRCPs.Add(rcp);
                }
            }
          } catch (Exception e) {
            Tracer.Exception(e);
            // Add comes after Connect, so a proxy whose connect threw was never registered and
            // nothing needs removing.
            rcp = null;
          }
            return rcp;
        }
        /// <summary>
        /// Drops the first entry with this address and port from the registry without disposing or
        /// closing it. Any further cleanup is left to the caller.
        /// </summary>
        protected static void RemoveChartProxy(string sAddr, int iPort)
        {
            RemoteChartProxy rcp = null;
            lock (g_listRCPs)
            {
                foreach (RemoteChartProxy p in g_listRCPs)
                {
                    if (p.IP == sAddr && p.Port == iPort)
                    {
                        rcp = p; break;
                    }
                }
                if (rcp != null)
                {
                    g_listRCPs.Remove(rcp);
                }
            }
        }
        /// <summary>
        /// Removes and disposes each registry entry that is null, has an empty address, or has port
        /// -1. Dead entries are gathered first, because removing inside the index loop would shift
        /// later items past the counter.
        /// </summary>
        protected static void RemoveClosedChartProxies()
        {
            List<RemoteChartProxy> listdDeadRCPs = new List<RemoteChartProxy>();
            lock (g_listRCPs)
            {
                for (int iRCP = 0; iRCP < g_listRCPs.Count; iRCP++)
                {
                    RemoteChartProxy rcp = g_listRCPs[iRCP];
                    if (rcp == null || string.IsNullOrEmpty(rcp.IP) || rcp.Port == -1)
                    {
                        listdDeadRCPs.Add(rcp);
                    }
                }
                foreach (RemoteChartProxy rcpD in listdDeadRCPs)
                {
                    // Dispose calls CloseRemoteProxy(false), which calls this method again on the
                    // same thread. The registry lock is re-entrant for its holder, so this does
                    // not deadlock. A null entry is removed and its Dispose then throws, which the
                    // empty catch swallows along with any other failure during disposal.
                    try {
                        g_listRCPs.Remove(rcpD);
                        rcpD.Dispose();
                    } catch (Exception) {
                    }
                }
            }
        }
        #endregion
        #region Public Classes
        /// <summary>
        /// A ChartData facade that holds only the owning proxy and a cache key, not the data. Each
        /// member locks the proxy's allCharts, looks up the key at call time and forwards to
        /// whatever instance is stored there. It therefore follows replacements made by
        /// GetChartData and sees nothing once the cache is cleared. When the proxy is null or the
        /// key is missing, members return a neutral default instead of throwing.
        /// </summary>
        public class ChartDataWrapper : ChartData
        {
          private RemoteChartProxy rcp;
          private string sChartKey;
          /// <summary>
          /// s is the allCharts key that GetChartData builds from the flavour, chart type and axis
          /// type.
          /// </summary>
          public ChartDataWrapper(RemoteChartProxy r, string s)
          {
            rcp = r;
            sChartKey = s;
          }

          /// <summary>
          /// Returns 0 when there is no cached entry for the key.
          /// </summary>
          public override double dKey
          {
            get
            {
              double dRes = 0;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    dRes = rcp.allCharts[sChartKey].dKey;
                }
              }
              return dRes;
            }
          }

          public override Annotation AnnotationStyle
          {
            get
            {
              // Zero cast to the enum is the fallback when nothing is cached.
              Annotation aRes = 0;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    aRes = rcp.allCharts[sChartKey].AnnotationStyle;
                }
              }
              return aRes;
            }
          }

          public override AnnotationData DefaultAnnotation
          {
            get
            {
              // Reference-typed members such as this one return null when the key is absent, so
              // callers must check the result before using it.
              AnnotationData adRes = null;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    adRes = rcp.allCharts[sChartKey].DefaultAnnotation;
                }
              }
              return adRes;
            }
          }

          public override AnnotationData[] arrNotes
          {
            get
            {
              AnnotationData[] adRes = null;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    adRes = rcp.allCharts[sChartKey].arrNotes;
                }
              }
              return adRes;
            }
          }

          public override Dictionary<int, KeyValuePair<FlagTypes, string>> mapFlags
          {
            get
            {
              Dictionary<int, KeyValuePair<FlagTypes, string>> dRes = null;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    dRes = rcp.allCharts[sChartKey].mapFlags;
                }
              }
              return dRes;
            }
          }

          /// <summary>
          /// Returns false when there is no entry for this key, so peak-related callers see no
          /// peaks rather than an error.
          /// </summary>
          public override bool HasPeakData
          {
            get
            {
              bool bRes = false;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    bRes = rcp.allCharts[sChartKey].HasPeakData;
                }
              }
              return bRes;
            }
          }

          /// <summary>
          /// Index checking is left to the cached ChartData. With no entry, the result is 0 for any
          /// index.
          /// </summary>
          public override double XData(int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].XData(iIndex);
              }
            }
            return dRes;
          }

          /// <summary>
          /// The lock is held only while the cached chart is asked for its array. The caller then
          /// uses the returned array without holding the lock.
          /// </summary>
          public override double[] XDataArray()
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].XDataArray();
              }
            }
            return oRes;
          }

          public override double YData(int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].YData(iIndex);
              }
            }
            return dRes;
          }

          public override double[] YDataArray()
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].YDataArray();
              }
            }
            return oRes;
          }

          public override int Flags(int iIndex)
          {
            int iRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  iRes = rcp.allCharts[sChartKey].Flags(iIndex);
              }
            }
            return iRes;
          }


          public override int[] PropArray()
          {
            int[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PropArray();
              }
            }
            return oRes;
          }

          public override int[] FlagsArray()
          {
            int[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].FlagsArray();
              }
            }
            return oRes;
          }

          /// <summary>
          /// Void members like this one run the cached chart's method under the lock and do nothing
          /// when the key is absent.
          /// </summary>
          public override void ResetPeakProfileExtent(int iPeak, bool bExact)
          {
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  rcp.allCharts[sChartKey].ResetPeakProfileExtent(iPeak, bExact);
              }
            }
          }

          public override int PeakProfileCount(int iPeak)
          {
            int iRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  iRes = rcp.allCharts[sChartKey].PeakProfileCount(iPeak);
              }
            }
            return iRes;
          }

          public override double PeakProfileXData(int iPeak, int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakProfileXData(iPeak, iIndex);
              }
            }
            return dRes;
          }

          public override double[] PeakProfileXDataArray(int iPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakProfileXDataArray(iPeak);
              }
            }
            return oRes;
          }

          public override double PeakProfileYData(int iPeak, int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakProfileYData(iPeak, iIndex);
              }
            }
            return dRes;
          }

          public override double[] PeakProfileYDataArray(int iPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakProfileYDataArray(iPeak);
              }
            }
            return oRes;
          }

          /// <summary>
          /// Passes the caller's arrays straight to the cached chart while holding the cache lock,
          /// so the call cannot overlap a replacement or merge in GetChartData.
          /// </summary>
          public override void PeakProfile(int _peak, double[] _xdata, double[] _ydata)
          {
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  rcp.allCharts[sChartKey].PeakProfile(_peak, _xdata, _ydata);
              }
            }
          }

          public override void PeakBaseline(int _peak, double[] _xdata, double[] _ydata)
          {
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  rcp.allCharts[sChartKey].PeakBaseline(_peak, _xdata, _ydata);
              }
            }
          }

          /// <summary>
          /// Falls back to 0, whereas FindNearest falls back to -1.
          /// </summary>
          public override int FindPeakProfileNearest(int iIndex, double value)
          {
            int iRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  iRes = rcp.allCharts[sChartKey].FindPeakProfileNearest(iIndex, value);
              }
            }
            return iRes;
          }

          public override int PeakBaselineCount(int iPeak)
          {
            int iRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  iRes = rcp.allCharts[sChartKey].PeakBaselineCount(iPeak);
              }
            }
            return iRes;
          }

          public override double PeakBaselineXData(int iPeak, int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakBaselineXData(iPeak, iIndex);
              }
            }
            return dRes;
          }

          public override double[] PeakBaselineXDataArray(int iPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakBaselineXDataArray(iPeak);
              }
            }
            return oRes;
          }

          public override double PeakBaselineYData(int iPeak, int iIndex)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakBaselineYData(iPeak, iIndex);
              }
            }
            return dRes;
          }

          public override double[] PeakBaselineYDataArray(int iPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakBaselineYDataArray(iPeak);
              }
            }
            return oRes;
          }

          public override double PeakArea(int iPeak)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakArea(iPeak);
              }
            }
            return dRes;
          }

          public override double PeakHeight(int iPeak)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakHeight(iPeak);
              }
            }
            return dRes;
          }

          public override double PeakWidth(int iPeak)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakWidth(iPeak);
              }
            }
            return dRes;
          }

          public override double PeakSignalToNoise(int iPeak)
          {
            double dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakSignalToNoise(iPeak);
              }
            }
            return dRes;
          }

          public override string PeakGroup(int iPeak)
          {
            string sRes = "";
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  sRes = rcp.allCharts[sChartKey].PeakGroup(iPeak);
              }
            }
            return sRes;
          }

          /// <summary>
          /// Black is the fallback colour when no chart is cached.
          /// </summary>
          public override Color PeakColour(int iIndex)
          {
            Color dRes = Color.Black;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakColour(iIndex);
              }
            }
            return dRes;
          }

          public override IntegrationBaseLine PeakBaselineType(int iIndex)
          {
            IntegrationBaseLine dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakBaselineType(iIndex);
              }
            }
            return dRes;
          }

          public override IntegrationResult PeakEventResult(int iIndex)
          {
            IntegrationResult dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].PeakEventResult(iIndex);
              }
            }
            return dRes;
          }

          public override IntegrationResult GetEventResult(int iIndex)
          {
            IntegrationResult dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].GetEventResult(iIndex);
              }
            }
            return dRes;
          }
          public override bool HasSubPeaks(int iIndex)
          {
            bool bRes = false;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  bRes = rcp.allCharts[sChartKey].HasSubPeaks(iIndex);
              }
            }
            return bRes;
          }

          public override double[] SubPeakProfileXDataArray(int iPeak, int iSubPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].SubPeakProfileXDataArray(iPeak, iSubPeak);
              }
            }
            return oRes;
          }

          public override double[] SubPeakProfileYDataArray(int iPeak, int iSubPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].SubPeakProfileYDataArray(iPeak, iSubPeak);
              }
            }
            return oRes;
          }

          public override double[] PeakBaselineXDataArray(int iPeak, int iSubPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakBaselineXDataArray(iPeak, iSubPeak);
              }
            }
            return oRes;
          }

          public override double[] PeakBaselineYDataArray(int iPeak, int iSubPeak)
          {
            double[] oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].PeakBaselineYDataArray(iPeak, iSubPeak);
              }
            }
            return oRes;
          }

          /// <summary>
          /// Sub-peak measures fall back to double.MinValue rather than 0, which lets callers tell
          /// a missing chart apart from a real zero result.
          /// </summary>
          public override double SubPeakArea(int iPeak, int iSubPeak)
          {
            double dRes = double.MinValue;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakArea(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override double SubPeakHeight(int iPeak, int iSubPeak)
          {
            double dRes = double.MinValue;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakHeight(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override double SubPeakWidth(int iPeak, int iSubPeak)
          {
            double dRes = double.MinValue;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakWidth(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override double SubPeakApex(int iPeak, int iSubPeak)
          {
            double dRes = double.MinValue;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakApex(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override double SubPeakSignalToNoise(int iPeak, int iSubPeak)
          {
            double dRes = double.MinValue;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakSignalToNoise(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override IntegrationBaseLine SubPeakBaselineType(int iPeak, int iSubPeak)
          {
            IntegrationBaseLine dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakBaselineType(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          public override IntegrationResult SubPeakEventResult(int iPeak, int iSubPeak)
          {
            IntegrationResult dRes = 0;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  dRes = rcp.allCharts[sChartKey].SubPeakEventResult(iPeak, iSubPeak);
              }
            }
            return dRes;
          }

          /// <summary>
          /// The setter writes through to the cached chart. With no entry the value is discarded,
          /// and the getter keeps returning false.
          /// </summary>
          public override bool ReplaceData
          {
            get
            {
              bool bRes = false;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    bRes = rcp.allCharts[sChartKey].ReplaceData;
                }
              }
              return bRes;
            }
            set
            {
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    rcp.allCharts[sChartKey].ReplaceData = value;
                }
              }
            }
          }

          /// <summary>
          /// Returns double.MinValue when absent, the same as Right.
          /// </summary>
          public override double Left
          {
            get
            {
              double dRes = double.MinValue;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    dRes = rcp.allCharts[sChartKey].Left;
                }
              }
              return dRes;
            }
          }

          public override double Right
          {
            get
            {
              double dRes = double.MinValue;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    dRes = rcp.allCharts[sChartKey].Right;
                }
              }
              return dRes;
            }
          }

          /// <summary>
          /// Recomputes the cached chart's extent under the lock. Nothing happens when no chart is
          /// cached for the key.
          /// </summary>
          public override void ResetExtent(bool bExact)
          {
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  rcp.allCharts[sChartKey].ResetExtent(bExact);
              }
            }
          }

          /// <summary>
          /// Returns 0 when absent. GetChartData reads this on a fresh wrapper to refresh
          /// allXCounts.
          /// </summary>
          public override int Count
          {
            get
            {
              int iRes = 0;
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    iRes = rcp.allCharts[sChartKey].Count;
                }
              }
              return iRes;
            }
          }

          /// <summary>
          /// The ref arguments are changed only by the cached chart's method. With no entry they
          /// keep the caller's values and the result is false.
          /// </summary>
          public override bool PeakGCxGCLocation(int iPeak, float fModPeriod, ref double d1tr, ref double d2tr, ref double d1trOffset)
          {
            bool bRes = false;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  bRes = rcp.allCharts[sChartKey].PeakGCxGCLocation(iPeak, fModPeriod, ref d1tr, ref d2tr, ref d1trOffset);
              }
            }
            return bRes;
          }

          /// <summary>
          /// Returns -1, meaning no index, when nothing is cached.
          /// </summary>
          public override int FindNearest(double dVal)
          {
            int iRes = -1;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  iRes = rcp.allCharts[sChartKey].FindNearest(dVal);
              }
            }
            return iRes;
          }

          /// <summary>
          /// Unlike the wrapper itself, the result is whatever object the cached chart's Extract
          /// returns, fetched once under the lock. It is null when the key is absent.
          /// </summary>
          public override ChartData Extract(int iStart, int iLen)
          {
            ChartData oRes = null;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  oRes = rcp.allCharts[sChartKey].Extract(iStart, iLen);
              }
            }
            return oRes;
          }

          /// <summary>
          /// Returns an all-zero RectangleF when absent. GetChartData copies this value into
          /// allExtents.
          /// </summary>
          public override RectangleF Extent
          {
            get
            {
              RectangleF rfRes = new RectangleF();
              if (rcp != null)
              {
                lock (rcp.allCharts)
                {
                  if (rcp.allCharts.ContainsKey(sChartKey))
                    rfRes = rcp.allCharts[sChartKey].Extent;
                }
              }
              return rfRes;
            }
          }

          /// <summary>
          /// Forwards obj to the cached chart's own comparison and returns false when no chart is
          /// cached.
          /// </summary>
          public override bool Compare(object obj)
          {
            bool bRes = false;
            if (rcp != null)
            {
              lock (rcp.allCharts)
              {
                if (rcp.allCharts.ContainsKey(sChartKey))
                  bRes = rcp.allCharts[sChartKey].Compare(obj);
              }
            }
            return bRes;
          }

          /// <summary>
          /// Reports no features, the value 0, when the key is absent.
          /// </summary>
          public override SupportedChartFeature SupportedChartFeatures
          {
              get
              {
                  SupportedChartFeature scfRes = 0;
                  if (rcp != null)
                  {
                      lock (rcp.allCharts)
                      {
                          if (rcp.allCharts.ContainsKey(sChartKey))
                              scfRes = rcp.allCharts[sChartKey].SupportedChartFeatures;
                      }
                  }
                  return scfRes;
              }
          }
        }
      
      /// <summary>
      /// Records a pending snapshot request. UpdateFunctionSettings with command 10 stores one
      /// under its response key, and the SnapshotChanged event consumes and removes it.
      /// </summary>
      public class RemoteChartData
      {
        /// <summary>
        /// Captured from FileName when the request is registered. The SnapshotChanged handler reads
        /// FileName again rather than using this field.
        /// </summary>
        public string sFilename;
        public Guid chartID = Guid.Empty;
      }
        #endregion

        #region Private Members
        /// <summary>
        /// Serialises the scanset and method event handlers in RemoteEvent. The MethodChanged and
        /// AppendScanset cases only try the lock without waiting and skip their guarded work when
        /// it is held. NoMoreScansets and FlavoursChanged wait for it.
        /// </summary>
        private object m_objLock;
        /// <summary>
        /// Chart cache keyed by the text of flavour, chart type and axis type. Its own monitor
        /// guards it, and ChartDataWrapper locks the same object, so reads and writes of entries go
        /// through that lock.
        /// </summary>
        internal Dictionary<string, ChartData> allCharts;
        /// <summary>
        /// Extents keyed by flavour number only. GetChartExtent creates entries, GetChartData
        /// refreshes the ones that already exist, and a scanset restart or end clears them.
        /// </summary>
        private Dictionary<int, RectangleF> allExtents;
        /// <summary>
        /// Keyed in two ways. GetXCount uses the flavour plus 1000 times the chart type value,
        /// while GetChartData refreshes entries keyed by the bare flavour if they exist.
        /// </summary>
        private Dictionary<int, int> allXCounts;
        /// <summary>
        /// Axis captions cached per flavour on the first successful fetch and kept until a scanset
        /// restart or end clears them.
        /// </summary>
        private Dictionary<int, string> m_XCaptions;
        private Dictionary<int, string> m_YCaptions;
        /// <summary>
        /// Pending snapshot requests keyed by response GUID; see RemoteChartData.
        /// </summary>
        private Dictionary<Guid, RemoteChartData> m_arrCharts;
        /// <summary>
        /// Response key of an outstanding add-scanset request (command 4), with Guid.Empty meaning
        /// none is pending. A NoMoreScansets event carrying the same GUID clears it and raises
        /// ScansetAdded.
        /// </summary>
        private Guid m_AddGuid;
        /// <summary>
        /// Set to true once the remote side reports no more scansets or the proxy closes. Reset to
        /// false when a scanset arrives with start index 0. Exposed as IsComplete.
        /// </summary>
        private bool m_bComplete;
        private string m_sClass;
        /// <summary>
        /// Signalled while a close is being handled. The Close, Close1 and Close2 events check it
        /// without waiting and return early if it is set, so a close already in progress is not run
        /// twice. It is reset once handling ends, so later closes are not blocked.
        /// </summary>
        private ManualResetEvent m_mreHandlingClose;
        /// <summary>
        /// Holds the last value read by IsPrimaryNode. OnClose uses it to choose between asking the
        /// remote side to close and closing locally.
        /// </summary>
        private bool m_bSavePrimaryNode;
        /// <summary>
        /// Settings object bound to this proxy. FunctionSettings creates it lazily for its first
        /// entry and reuses it afterwards, so its reload handler is subscribed only once.
        /// </summary>
        private VolatileData m_vdData;
        #endregion

        /// <summary>
        /// When true, GetChartData returns an already cached series without asking the remote side
        /// again. A key seen for the first time is still fetched.
        /// </summary>
        public bool UseCachedPeaks;

        #region Constructor, Destructor
        /// <summary>
        /// Protected, so instances come from GetChartProxy, which also connects and registers them.
        /// Only the collections and the close event are set up here; no connection is made.
        /// </summary>
        protected RemoteChartProxy(string sClass)
        {
            allCharts = new Dictionary<string, ChartData>();
            allExtents = new Dictionary<int, RectangleF>();
            allXCounts = new Dictionary<int, int>();
            m_XCaptions = new Dictionary<int, string>();
            m_YCaptions = new Dictionary<int, string>();
            m_arrCharts = new Dictionary<Guid,RemoteChartData>();
            m_objLock = new object();
            m_mreHandlingClose = new ManualResetEvent(false);
            m_AddGuid = Guid.Empty;
            m_sClass = sClass;
        }

        /// <summary>
        /// Closes locally without asking the remote side to save, through CloseRemoteProxy(false).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseRemoteProxy(false);
            }
        }

        /// <summary>
        /// Returns only the address and port, for example host:4000; the class name is left out.
        /// </summary>
        public override string ToString()
        {
            return IP + ":" + Port.ToString();
        }

        /// <summary>
        /// Resolver passed to VolatileData.ApplyCDSKey. It accepts only class:address:port with
        /// exactly three colon-separated parts and a numeric port. Anything else, including null or
        /// empty input, yields null rather than an exception, unlike the string overload of
        /// GetChartProxy. A valid key may connect a new proxy.
        /// </summary>
        public static IChartDataSource FindCDSKey(string sKey)
        {
            IChartDataSource cdsRes = null;
            if (!string.IsNullOrEmpty(sKey))
            {
                string[] arrCDS = sKey.Split(new char[] { ':' });
                int iPort = 0;
                if (arrCDS.Length == 3 && int.TryParse(arrCDS[2], out iPort))
                    cdsRes = RemoteChartProxy.GetChartProxy(arrCDS[0], arrCDS[1], iPort);
            }
            return cdsRes;
        }
        #endregion

        #region Public Properties
        public string UnderlyingClass
        {
            get { return m_sClass; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Event-handler form of closing. AllowClose asks the remote side and falls back to true
        /// when there is no valid reply. The save choice comes from the last IsPrimaryNode read. If
        /// that property was never read, m_bSavePrimaryNode is false and the proxy closes locally.
        /// </summary>
        public void OnClose(object sender, EventArgs e)
        {
            if (AllowClose)
            {
                CloseRemoteProxy(m_bSavePrimaryNode);
            }
        }

        /// <summary>
        /// Always drops the local chart cache first, disposing each series so that open wrappers
        /// fall back to their defaults. With bSave, the remote side receives CloseEvent and the
        /// socket is left open here. Otherwise the socket is closed and the registry is pruned.
        /// </summary>
        public void CloseRemoteProxy(bool bSave)
        {
            lock (allCharts)
            {
                foreach (ChartData cdData in allCharts.Values)
                {
                    cdData.Dispose();
                }
                allCharts.Clear();
            }

            if (bSave)
            {
                TransmitCommand(true, "CloseEvent", null);
            }
            else
            {
                // Signalled before CloseProxy, so a Close event that arrives during shutdown
                // returns early instead of closing again.
                m_mreHandlingClose.Set();
                CloseProxy();
                m_bComplete = true;

                // Prunes registry entries left with no address or port. This proxy is removed here
                // only if CloseProxy left it in that state.
                RemoveClosedChartProxies();
                m_mreHandlingClose.Reset();
            }
        }

        /// <summary>
        /// Set from the second argument of the AppendScanset event and to -1 on NoMoreScansets.
        /// Callers may also set it.
        /// </summary>
        public double PercentComplete
        {
            get;
            set;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// A remote event has been received by this Proxy from the remote
        /// interface and must be passed back to the user interface.
        /// </summary>
        /// <param name="sName">The name of the event.</param>
        /// <param name="bArgs">The arguments of the event.</param>
        protected override void RemoteEvent(string sName, object[] bArgs)
        {
            // Any failure inside a case, such as a cast error on an argument or a bad GUID string,
            // is caught below and traced, so it does not propagate to the caller.
            try
            {
                // Holds GUIDs parsed from event arguments in the NoMoreScansets and
                // SnapshotChanged cases.
                Guid dummy = Guid.Empty;

                switch (sName)
                {
                    case "MethodChanged": { 
                        // The first argument must be a VolatileData. Keys inside it are bound to
                        // local proxies through FindCDSKey before any handler sees it.
                        VolatileData vData = (VolatileData)bArgs[0];
                        vData.ApplyCDSKey(FindCDSKey);
                        if (MethodChanged != null)
                            MethodChanged(this, vData);

                        // MethodChanged is raised without the lock. The follow-up AppendScanset
                        // refresh fires only if no other handler holds m_objLock at that moment,
                        // and is skipped otherwise.
                        bool lockTaken = false;
                        try
                        {
                            if (Monitor.TryEnter(m_objLock, 0))
                            {
                                lockTaken = true;
                      if (AppendScanset != null)
                        AppendScanset(this);
                            }
                        }
                        finally
                        {
                            if (lockTaken) Monitor.Exit(m_objLock);
                        }
                    }
                        break;
                    // Reports newly arrived data together with the start index and progress of the
                    // delivery.
                    case "AppendScanset":
                    {
                        bool lockTaken = false;
                        try
                        {
                            // Uses TryEnter with zero wait. If a concurrent handler holds the
                            // lock, the argument reads and cache reset below are skipped, but the
                            // AppendScanset event still fires after the block.
                            if (Monitor.TryEnter(m_objLock, 0))
                            {
                                lockTaken = true;
                                // Both arguments are unboxed as int, so the sender must box exact
                                // ints. Any other type throws and is traced.
                                int iStart = (int)bArgs[0];
                                PercentComplete = (int)bArgs[1];
                                // A start index of 0 means the acquisition restarted. Every cache
                                // is emptied and cached series are disposed, so wrappers return
                                // defaults until GetChartData refills them, and completion is
                                // reset.
                                if (iStart == 0)
                                {
                    lock (allExtents)
                    {
                      allExtents.Clear();
                    }
                    lock (m_XCaptions)
                    {
                      m_XCaptions.Clear();
                    }
                    lock (m_YCaptions)
                    {
                      m_YCaptions.Clear();
                    }
                    lock (allXCounts)
                    {
                      allXCounts.Clear();
                    }
                    m_bComplete = false;
                    lock (allCharts)
                    {
                      foreach (ChartData cdOld in allCharts.Values)
                      {
                        cdOld.Dispose();
                      }
                      allCharts.Clear();
                    }
                                }
                            }
                      // Fires whether or not the lock was taken.
                      if (AppendScanset != null)
                        AppendScanset(this);
                        }
                        finally
                        {
                            if (lockTaken) Monitor.Exit(m_objLock);
                        }
                    }
                        break;
                    case "NoMoreScansets":
                        // Waits for the lock, unlike the scanset case, so the final reset is never
                        // skipped.
                        lock (m_objLock)
                        {
                            // -1 marks progress as finished. The caches are cleared so the next
                            // GetChartData calls fetch the final data from the start.
                            PercentComplete = -1;
                lock (allExtents)
                {
                  allExtents.Clear();
                }
                lock (m_XCaptions)
                {
                  m_XCaptions.Clear();
                }
                lock (m_YCaptions)
                {
                  m_YCaptions.Clear();
                }
                lock (allXCounts)
                {
                  allXCounts.Clear();
                }
                lock (allCharts)
                {
                  foreach (ChartData cdOld in allCharts.Values)
                  {
                    cdOld.Dispose();
                  }
                  allCharts.Clear();
                }

                            m_bComplete = true;
                            // An optional first argument is a GUID string. If it matches the
                            // pending add key, the key is cleared before ScansetAdded fires, so
                            // the same add is reported once. FileName here is a remote round trip.
                            if (bArgs != null && bArgs.Length > 0)
                            {
                                dummy = new Guid(bArgs[0].ToString());
                                if (dummy != Guid.Empty && dummy == m_AddGuid)
                                {
                                    m_AddGuid = Guid.Empty;
                                    if (ScansetAdded != null)
                                        ScansetAdded(FileName);    
                                }
                            }

                      if (NoMoreScansets != null)
                        NoMoreScansets(this);
                        }

                        break;
                    case "FlavoursChanged":
                        // Raised while holding m_objLock, so it waits for any scanset handler that
                        // is in progress.
                        lock (m_objLock)
                        {
                            if (FlavoursChanged != null)
                                FlavoursChanged(this);
                        }
                        break;
                    case "Close":
                        // Returns if another close is already being handled. The event is set for
                        // the duration of this handling and reset at the end.
                        if (m_mreHandlingClose.WaitOne(0))
                            return;
                        m_mreHandlingClose.Set();
                        // Closes the socket and marks the source complete before telling
                        // subscribers. Registry pruning runs after the Close handlers.
                        CloseProxy();
                        m_bComplete = true;

                  if (Close != null)
                    Close(this);

                        RemoveClosedChartProxies();
                        m_mreHandlingClose.Reset();
                        break;
                    case "Close1":
                        // This variant marks the source complete and raises Close, but leaves the
                        // socket open and the registry untouched.
                        if (m_mreHandlingClose.WaitOne(0))
                            return;
                        m_mreHandlingClose.Set();
                        m_bComplete = true;
                  if (Close != null)
                    Close(this);
                        m_mreHandlingClose.Reset();
                        break;
                    case "Close2":
                        // This variant only checks the close event and never sets it. It prunes
                        // the registry before closing the socket and raises no Close event.
                        if (m_mreHandlingClose.WaitOne(0))
                            return;
                        RemoveClosedChartProxies();

                        CloseProxy();

                        m_mreHandlingClose.Reset();
                        break;
                    case "SnapshotChanged":
                        // Ignored entirely when nobody subscribes, which leaves any matching
                        // pending request in m_arrCharts.
                        if (SnapshotChanged != null)
                        {
                            dummy = new Guid(bArgs[0].ToString());
                            // Optional arguments: the second is a collapse flag that defaults to
                            // true, and the third is a name that defaults to empty.
                            bool bCollapse = true;
                            string sPninterName = string.Empty;
                            if (bArgs.Length >= 2)
                              bCollapse = (bool)bArgs[1];
                            if (bArgs.Length >= 3)
                              sPninterName = bArgs[2].ToString();
                            // Only GUIDs registered by UpdateFunctionSettings with command 10 are
                            // reported. Each is removed so it fires once, and unknown GUIDs are
                            // ignored.
                            if (m_arrCharts.ContainsKey(dummy))
                            {
                                Guid chartID = m_arrCharts[dummy].chartID;
                                m_arrCharts.Remove(dummy);
                                SnapshotChanged(
                                    this,
                                    new CDSSnapshotChangedEventArgs(
                                        FileName,
                                        sPninterName,
                                        chartID.ToString(),
                                        bCollapse));
                            }
                        }
                        break;
                    default:
                        // Any event name not handled above is shown to the user in a message box.
                        MessageBox.Show("Error unknown event " + sName + " received\r\n");
                        break;
                }
            }
            catch (Exception e)
            {
                Tracer.Info("Exception:" + e.Message + "\r\n" + e.StackTrace);
            }
        }
        #endregion

        #region IChartDataSource Implementation

        /// <summary>
        /// Pattern followed by the remote members below: TransmitCommand returns the reply as an
        /// object array, and the result is used only when the element count and runtime type match.
        /// A null or malformed reply gives the default, which here is 0.
        /// </summary>
        public SupportFunctionType SupportsFunction(string sFunction)
        {
            SupportFunctionType sftRes = 0;
            object[] oArr = TransmitCommand(false, "SupportsFunction", sFunction);
            if (oArr != null && oArr.Length == 1 && typeof(SupportFunctionType).IsInstanceOfType(oArr[0]))
            {
                sftRes = (SupportFunctionType)oArr[0];
            }
            return sftRes;
        }
        /// <summary>
        /// Returns an empty string when there is no valid reply. ParentDataSource parses this
        /// value.
        /// </summary>
        public string ParentString
        {
            get
            {
                string sRes = "";
                object[] oArr = TransmitCommand(false, "get_ParentString");
                if (oArr != null && oArr.Length == 1 && typeof(String).IsInstanceOfType(oArr[0]))
                {
                    sRes = oArr[0].ToString();
                }
                return sRes;
            }
        }
        /// <summary>
        /// Defaults to true when the remote side gives no usable reply, so closing is allowed by
        /// default. The getter passes 1000 through TransmitCommand's numeric argument, where other
        /// calls pass 60000 or -1. The setter sends with true as the first argument, the form this
        /// class uses for commands whose reply it ignores.
        /// </summary>
        public bool AllowClose
        {
            get
            {
                bool bRes = true;
                object[] oArr = TransmitCommand(false, 1000, "get_AllowClose");
                if (oArr != null && oArr.Length == 1 && typeof(bool).IsInstanceOfType(oArr[0]))
                {
                    bRes = (bool)oArr[0];
                }
                return bRes;
            }
            set
            {
                TransmitCommand(true, "set_AllowClose", value);
            }
        }
        /// <summary>
        /// A local flag only; no remote call is made.
        /// </summary>
        public bool IsComplete
        {
            get { return m_bComplete; }
        }
        /// <summary>
        /// Besides returning the value, stores it for OnClose. A failed reply stores false.
        /// </summary>
        public bool IsPrimaryNode
        {
            get
            {
                bool bRes = false;
                object[] oArr = TransmitCommand(false, "get_IsPrimaryNode");
                if (oArr != null && oArr.Length == 1 && typeof(bool).IsInstanceOfType(oArr[0]))
                {
                    bRes = (bool)oArr[0];
                }
                m_bSavePrimaryNode = bRes;
                return bRes;
            }
        }
        /// <summary>
        /// Returns false when the reply is missing or is not a bool.
        /// </summary>
        public bool IsModified
        {
            get
            {
                bool bRes = false;
                object[] oArr = TransmitCommand(false, "get_IsModified");
                if (oArr != null && oArr.Length == 1 && typeof(bool).IsInstanceOfType(oArr[0]))
                {
                    bRes = (bool)oArr[0];
                }
                return bRes;
            }
        }
        public bool IsMethodReadOnly
        {
            get
            {
                bool bRes = false;
                object[] oArr = TransmitCommand(false, "get_IsMethodReadOnly");
                if (oArr != null && oArr.Length == 1 && typeof(bool).IsInstanceOfType(oArr[0]))
                {
                    bRes = (bool)oArr[0];
                }
                return bRes;
            }
        }
        /// <summary>
        /// Returns an empty string when there is no valid reply.
        /// </summary>
        public string MethodName
        {
            get
            {
                string sRes = "";
                object[] oArr = TransmitCommand(false, "get_MethodName");
                if (oArr != null && oArr.Length == 1 && typeof(string).IsInstanceOfType(oArr[0]))
                {
                    sRes = oArr[0].ToString();
                }
                return sRes;
            }
        }

        public bool IsFileOpen
        {
            get
            {
                bool bRes = false;
                object[] oArr = TransmitCommand(false, "get_IsFileOpen");
                if (oArr != null && oArr.Length == 1 && typeof(bool).IsInstanceOfType(oArr[0]))
                {
                    bRes = (bool)oArr[0];
                }
                return bRes;
            }
        }
        /// <summary>
        /// Makes a remote round trip on every read. RemoteEvent and UpdateFunctionSettings read it
        /// too.
        /// </summary>
        public string FileName
        {
            get
            {
                string sRes = "";
                object[] oArr = TransmitCommand(false, "get_FileName");
                if (oArr != null && oArr.Length == 1 && typeof(string).IsInstanceOfType(oArr[0]))
                {
                    sRes = oArr[0].ToString();
                }
                return sRes;
            }
        }
        /// <summary>
        /// Returns an empty string and Guid.Empty when there is no valid reply.
        /// </summary>
        public KeyValuePair<string, Guid> StateData
        {
            get
            {
                KeyValuePair<string, Guid> kvRes = new KeyValuePair<string, Guid>(string.Empty, Guid.Empty);
                object[] oArr = TransmitCommand(false, "get_StateData");
                if (oArr != null && oArr.Length == 1 && typeof(KeyValuePair<string, Guid>).IsInstanceOfType(oArr[0]))
                {
                    kvRes = (KeyValuePair<string, Guid>)oArr[0];
                }
                return kvRes;
            }
        }

        /// <summary>
        /// The reply must be a RegionOfInterestList, which is then cast to
        /// List&lt;RegionOfInterest&gt;; otherwise an empty list is returned. The setter copies the
        /// given regions into a new RegionOfInterestList before sending. AddRange throws on a null
        /// value.
        /// </summary>
        public List<RegionOfInterest> ActiveRegionsOfInterest
        { 
            get
            {
                List<RegionOfInterest> lstRes = new List<RegionOfInterest>();
                object[] oArr = TransmitCommand(false, "GetActiveRegionsOfInterest");
                if (oArr != null && oArr.Length == 1 && typeof(RegionOfInterestList).IsInstanceOfType(oArr[0]))
                {
                    lstRes = (List<RegionOfInterest>)oArr[0];
                }
                return lstRes;
            }
            set
            {
                RegionOfInterestList lstRoi = new RegionOfInterestList();
                lstRoi.AddRange(value);
                TransmitCommand(true, "SetActiveRegionsOfInterest", lstRoi);
                return;
            }
        }
        public VolatileData VData
        {
          get { return m_vdData; }
        }
        /// <summary>
        /// The out parameters are set to 0 and null first, and those values are sent as
        /// placeholders in the argument list. 60000 is passed as the numeric argument. The indices
        /// in the reply may be null. Any other mismatch leaves the outputs at 0 and null and
        /// returns null.
        /// </summary>
        public double[] ExtractSubset(int iFlavour, PointF[] range, int[] dim, double dMod, bool bInterpolate, out double dMaxIntensity, out int[] arrIndices)
        {
            dMaxIntensity = 0;
            double[] dRes = null;
            arrIndices = null;
            object[] oArr = TransmitCommand(false, 60000, "ExtractSubset", iFlavour, range, dim, dMod, bInterpolate, dMaxIntensity, arrIndices);
            if (oArr != null && oArr.Length == 3 && typeof(double[]).IsInstanceOfType(oArr[0]) && typeof(double).IsInstanceOfType(oArr[1]) &&
                (oArr[2] == null || typeof(int[]).IsInstanceOfType(oArr[2])))
            {
                dRes = (double[])oArr[0];
                dMaxIntensity = (double)oArr[1];
                arrIndices = (int[])oArr[2];
            }
            return dRes;
        }
        /// <summary>
        /// Copies the reply's points into the caller's existing range array element by element, so
        /// the caller keeps the same array instance. The loop runs range.Length times, so the reply
        /// array must be at least that long or the copy throws.
        /// </summary>
        public string[] ExtractSubsetCaptions(int iFlavour, ref PointF[] range, double dMod)
        {
            string[] sRes = null;
            object[] oArr = TransmitCommand(false, "ExtractSubsetCaptions", iFlavour, range, dMod);
            if (oArr != null && oArr.Length == 2 && typeof(string[]).IsInstanceOfType(oArr[0])
                && typeof(PointF[]).IsInstanceOfType(oArr[1]))
            {
                sRes = (string[])oArr[0];
                for (int iR = 0; iR < range.Length; iR++)
                    range[iR] = ((PointF[])oArr[1])[iR];
            }
            return sRes;
        }
		/// <summary>
		/// Main cached fetch. Each call sends the count of already cached points, merges the reply
		/// into the cache entry, and returns a ChartDataWrapper over that entry, so the caller sees
		/// later updates through it. iStart is the caller's start index and takes part in the
		/// replace-or-append choice.
		/// </summary>
		public ChartData GetChartData(int iFlavour, GetChartType gct, AxisType at, int iZedIndex, int iStart)
        {
            ChartData cdRes = null;
            // The key joins the flavour and the enum names without separators. For flavour 3, the
            // key is "3" followed by the chart type name and then the axis type name.
            string sChartKey = iFlavour.ToString() + gct.ToString() + at.ToString();
            bool bFromCache = false;
            // A blank entry is inserted under the lock so that concurrent callers share one entry
            // for the key. bFromCache records whether something was already cached.
            lock (allCharts)
            {
                if (!allCharts.ContainsKey(sChartKey))
                    allCharts.Add(sChartKey, new ChartData());
                else
                    bFromCache = true;
            }
            if (!UseCachedPeaks || !bFromCache)
            {
                // The last argument is the cached point count: for example 250 after 250 points
                // have been merged, or 0 for a new blank entry.
                object[] oArr = TransmitCommand(false, "GetChartData", iFlavour, gct, at, iZedIndex, allCharts[sChartKey].Count);
                if (oArr != null && oArr.Length == 1 && typeof(ChartData).IsInstanceOfType(oArr[0]))
                {
                    lock (allCharts)
                    {
                        ChartData cdNew = (ChartData)oArr[0];
                        // The reply's ReplaceData flag is saved because, after an append, the
                        // cache entry is a different object from the reply. The flag is copied
                        // onto the entry at the end.
                        bool oldReplaceData = cdNew.ReplaceData;
                        // Checked again because a scanset reset may have cleared the cache while
                        // the remote call was running.
                        if (!allCharts.ContainsKey(sChartKey))
                            allCharts.Add(sChartKey, new ChartData());

                        // Replaces instead of appending when the reply says so, when the cache is
                        // empty, or when iStart is 0 and both series begin at the same X. For
                        // example, with 100 cached points starting at X 1.5 and a reply starting
                        // at 1.5, iStart 0 replaces the cache, while iStart 100 appends and gives
                        // 100 plus the reply's count.
                        if (cdNew.ReplaceData || allCharts[sChartKey].Count == 0 || 
                            ((iStart == 0) && (cdNew.Count > 0) && (allCharts[sChartKey].Count > 0) && (allCharts[sChartKey].XData(0) == cdNew.XData(0))))
                        {
                            // The old series is disposed before being dropped; wrappers pick up
                            // the new one on their next call.
                            allCharts[sChartKey].Dispose();
                            allCharts[sChartKey] = cdNew;
                        }
                        else
                        {
                            // After appending, the reply object is no longer needed and is
                            // disposed.
                            allCharts[sChartKey].Add(cdNew);
                            cdNew.Dispose();
                        }
                        // The extent is recomputed only for a non-empty series.
                        if (allCharts[sChartKey].Count > 0)
                            allCharts[sChartKey].ResetExtent(false);
                        allCharts[sChartKey].ReplaceData = oldReplaceData;
                    }
                }
            }
            lock (allCharts)
            {
                // allXCounts and allExtents are refreshed only where an entry for the bare flavour
                // already exists. This method never adds such entries.
                if (allCharts.ContainsKey(sChartKey) && (allCharts[sChartKey] != null))
                {
                    cdRes = new ChartDataWrapper(this, sChartKey);
                    lock (allXCounts)
                    {
                        if (allXCounts.ContainsKey(iFlavour))
                            allXCounts[iFlavour] = cdRes.Count;
                    }
                    lock (allExtents)
                    {
                        if (allExtents.ContainsKey(iFlavour))
                            allExtents[iFlavour] = cdRes.Extent;
                    }
                }
                else
                {
                    // Reached when the entry is missing or null. A missing entry is re-added as
                    // blank, and any existing count and extent entries for the flavour are zeroed.
                    if (!allCharts.ContainsKey(sChartKey))
                        allCharts.Add(sChartKey, new ChartData());

                    lock (allXCounts)
                    {
                        if (allXCounts.ContainsKey(iFlavour))
                            allXCounts[iFlavour] = 0;
                    }
                    lock (allExtents)
                    {
                        if (allExtents.ContainsKey(iFlavour))
                            allExtents[iFlavour] = new RectangleF(0, 0, 0, 0);
                    }
                }
            }
            // Null only on the branch above. Otherwise it is a wrapper, which may still be empty
            // if no valid reply arrived.
            return cdRes;
        }

        /// <summary>
        /// Returns 0 when the reply is missing or is not an int.
        /// </summary>
        public int GetMassFlavour(string sMass, bool bSpectrum)
        {
            int iMassFlavour = 0;
            object[] oArr = TransmitCommand(false, "GetMassFlavour", sMass, bSpectrum);
            if (oArr != null && oArr.Length == 1 && typeof(int).IsInstanceOfType(oArr[0]))
            {
                iMassFlavour = (int)oArr[0];
            }
            return iMassFlavour;
        }

        /// <summary>
        /// Uncached fetch. iIndex is set to -1 and sent, then updated from the reply's second
        /// element only if that element is an int. Never returns null: a missing reply gives a new
        /// empty ChartData.
        /// </summary>
        public ChartData GetChartData(GetChartDataInfo _getChartDataInfo, ref int iIndex)
        {
            ChartData cdRes = null;
            iIndex = -1;
            object[] oArr = TransmitCommand(false, "GetChartData2", _getChartDataInfo, iIndex);
            if (oArr != null && oArr.Length == 2 && typeof(ChartData).IsInstanceOfType(oArr[0]))
            {
                cdRes = (ChartData)oArr[0];
                if (typeof(int).IsInstanceOfType(oArr[1]))
                    iIndex = (int)oArr[1];
            }
            if (cdRes == null) 
                cdRes = new ChartData();
            return cdRes;
        }
        /// <summary>
        /// Uncached like the overload above, and it also falls back to an empty ChartData.
        /// </summary>
        public ChartData GetChartData(Norrato.TOFDS.Interop.DetectionType peakDetector, IntegrationBaseLine blType, int iFlavour, double dRT)
        {
            ChartData cdRes = null;
            object[] oArr = TransmitCommand(false, "GetChartData3", peakDetector, blType, iFlavour, dRT);
            if (oArr != null && oArr.Length == 1 && typeof(ChartData).IsInstanceOfType(oArr[0]))
            {
                cdRes = (ChartData)oArr[0];
            }
            if (cdRes == null) 
                cdRes = new ChartData();
            return cdRes;
        }
        /// <summary>
        /// Keyed by flavour only, so the chart types, axes and zed indices of one flavour share one
        /// cached extent. The remote extent is requested on every call. A bad reply returns the
        /// cached value, which is an empty rectangle for a flavour seen for the first time.
        /// </summary>
        public RectangleF GetChartExtent(int iFlavour, GetChartType gct, AxisType at, int iZedIndex)
        {
            RectangleF rfRes = new RectangleF(); 
            lock (allExtents)
            {
                // The entry is created first so the final read below always finds the key.
                if (!allExtents.ContainsKey(iFlavour))
                    allExtents.Add(iFlavour, new RectangleF());
            }

            bool bRequiresReset = true;
            if (bRequiresReset)
            {
                object[] oArr = TransmitCommand(false, "GetChartExtent", iFlavour, gct, at, iZedIndex);
                if (oArr != null && oArr.Length == 1 && typeof(RectangleF).IsInstanceOfType(oArr[0]))
                {
                    rfRes = (RectangleF)oArr[0];
                    lock (allExtents)
                    {
                        if (!allExtents.ContainsKey(iFlavour))
                            allExtents.Add(iFlavour, new RectangleF());
                        allExtents[iFlavour] = rfRes;
                    }
                }
            }
            // After a good reply this equals rfRes.
            return allExtents[iFlavour];
        }

        /// <summary>
        /// Cached per flavour only, so gct matters only for the first successful fetch. A failed
        /// reply is not cached, so the next call tries again, and this call returns an empty
        /// string.
        /// </summary>
        public string GetXAxisCaption(int iFlavour, GetChartType gct)
        {
            string sRes = "";
            if (!m_XCaptions.ContainsKey(iFlavour))
            {
                object[] oArr = TransmitCommand(false, "GetXAxisCaption", iFlavour, gct);
                if (oArr != null && oArr.Length == 1 && typeof(string).IsInstanceOfType(oArr[0]))
                {
                    sRes = oArr[0].ToString();
                    lock (m_XCaptions)
                    {
                        // Checked again under the lock because another thread may have stored a
                        // caption since the first check; the first value stored wins.
                        if (!m_XCaptions.ContainsKey(iFlavour))
                            m_XCaptions.Add(iFlavour, sRes);
                    }
                }
            }
            if (m_XCaptions.ContainsKey(iFlavour))
                return m_XCaptions[iFlavour];
            else
                return "";
        }
        /// <summary>
        /// Follows the same caching and retry rules as the X caption, using m_YCaptions.
        /// </summary>
        public string GetYAxisCaption(int iFlavour, GetChartType gct)
        {
            string sRes = "";
            if (!m_YCaptions.ContainsKey(iFlavour))
            {
                object[] oArr = TransmitCommand(false, "GetYAxisCaption", iFlavour, gct);
                if (oArr != null && oArr.Length == 1 && typeof(string).IsInstanceOfType(oArr[0]))
                {
                    sRes = oArr[0].ToString();
                    lock (m_YCaptions)
                    {
                        if (!m_YCaptions.ContainsKey(iFlavour))
                            m_YCaptions.Add(iFlavour, sRes);
                    }
                }
            }
            if (m_YCaptions.ContainsKey(iFlavour))
                return m_YCaptions[iFlavour];
            else
                return "";
        }

        /// <summary>
        /// Always queries the remote side, stores the result and returns the stored value. A bad
        /// reply stores and returns 0.
        /// </summary>
        public int GetXCount(int iFlavour, GetChartType gct, int iZedIndex)
        {
            int iRes = 0;
            // The combined key is the flavour plus 1000 times the chart type's numeric value;
            // flavour 5 with a type value of 2 gives 2005. Keys stay distinct only while flavours
            // are below 1000.
            int flavZedKey = iFlavour + (((int)gct) * 1000);
            lock (allXCounts)
            {
                if (!allXCounts.ContainsKey(flavZedKey))
                    allXCounts.Add(flavZedKey, 0);
            }
            object[] oArr = TransmitCommand(false, "GetXCount", iFlavour, gct, iZedIndex);
            if (oArr != null && oArr.Length == 1 && typeof(int).IsInstanceOfType(oArr[0]))
            {
                iRes = (int)oArr[0];
            }
            lock (allXCounts)
            {
                if (!allXCounts.ContainsKey(flavZedKey))
                    allXCounts.Add(flavZedKey, iRes);
                else 
                    allXCounts[flavZedKey] = iRes;
            }
            iRes = allXCounts[flavZedKey];
            return iRes;
        }

        /// <summary>
        /// Returns an empty array, not null, when the reply is unusable.
        /// </summary>
        public ChartFlavour[] GetZedFlavours(int iFlavour, GetChartType gct)
        {
            ChartFlavour[] cfRes = new ChartFlavour[0];
            object[] oArr = TransmitCommand(false, "GetZedFlavours", iFlavour, gct);
            if (oArr != null && oArr.Length == 1 && typeof(ChartFlavour[]).IsInstanceOfType(oArr[0]))
            {
                cfRes = (ChartFlavour[])oArr[0];
            }
            return cfRes;
        }
        /// <summary>
        /// The ref values are sent as arguments. Each is updated only if the matching reply element
        /// has the expected type, and the reply must have exactly four elements starting with a
        /// string.
        /// </summary>
        public string GetFlavourCaption(GetChartDataInfo _getChartDataInfo, ref int iZedIndex, ref double dblPosX, ref double dblPosY)
        {
            string sRes = "";
            object[] oArr = TransmitCommand(false, "GetFlavourCaption", _getChartDataInfo, iZedIndex, dblPosX, dblPosY);
            if (oArr != null && oArr.Length == 4 && typeof(string).IsInstanceOfType(oArr[0]))
            {
                sRes = oArr[0].ToString();
                if (typeof(int).IsInstanceOfType(oArr[1]))
                    iZedIndex = (int)oArr[1];
                if (typeof(double).IsInstanceOfType(oArr[2]))
                    dblPosX = (double)oArr[2];
                if (typeof(double).IsInstanceOfType(oArr[3]))
                    dblPosY = (double)oArr[3];
            }
            return sRes;
        }

        /// <summary>
        /// Returns an empty array, not null, when the reply is unusable.
        /// </summary>
        public ChartFlavour[] GetChartFlavours()
        {
            ChartFlavour[] cfRes = new ChartFlavour[0];
            object[] oArr = TransmitCommand(false, "GetChartFlavours");
            if (oArr != null && oArr.Length == 1 && typeof(ChartFlavour[]).IsInstanceOfType(oArr[0]))
            {
                cfRes = (ChartFlavour[])oArr[0];
            }
            return cfRes;
        }
        /// <summary>
        /// The fallback is an array of zeros, one per expression name, and a null names array
        /// throws before anything is sent. A valid reply array is returned as it is, without
        /// checking its length against the names.
        /// </summary>
        public double[] GetExpressionResults(string[] _expressionNames, double _retentionTime, double _modulationPeriod)
        {
            double[] arrReuslt = new double[_expressionNames.Count()];
            object[] oArr = TransmitCommand(false, "GetExpressionResults", _expressionNames, _retentionTime, _modulationPeriod);
            if (oArr != null && oArr.Length == 1 && typeof(double[]).IsInstanceOfType(oArr[0]))
            {
                arrReuslt = (double[])oArr[0];
            }
            return arrReuslt;
        }

        /// <summary>
        /// Returns an empty list when the reply is unusable.
        /// </summary>
        public List<string> Tools(int iFlavour, double dValue)
        {
            List<string> sRes = new List<string>();
            object[] oArr = TransmitCommand(false, "Tools", iFlavour, dValue);
            if (oArr != null && oArr.Length == 1 && typeof(List<string>).IsInstanceOfType(oArr[0]))
            {
                sRes = (List<string>)oArr[0];
            }
            return sRes;
        }
        /// <summary>
        /// Returns an empty list when the reply is not a list of name and number pairs.
        /// </summary>
        public List<KeyValuePair<string, int>> Reports(int iFlavour, GetChartType gct, double dValue)
        {
          List<KeyValuePair<string, int>> sRes = new List<KeyValuePair<string, int>>();
            object[] oArr = TransmitCommand(false, "Reports", iFlavour, gct, dValue);
            if (oArr != null && oArr.Length == 1 && typeof(List<KeyValuePair<string, int>>).IsInstanceOfType(oArr[0]))
            {
                sRes = (List<KeyValuePair<string, int>>)oArr[0];
            }
            return sRes;
        }
        /// <summary>
        /// The reply is one byte array in two sections. First comes an Int32 entry count; each
        /// entry holds a class string, an address string, an Int32 port, a 16-byte settings GUID,
        /// an Int32 link count and that many name and GUID pairs. Then come an Int32 blob count
        /// and, per blob, a 16-byte GUID, a type name string and the blob's own serialised data.
        /// </summary>
        public List<KeyValuePair<string, VolatileData>> FunctionSettings(int iFlavour, double dValue)
        {
            List<KeyValuePair<string, VolatileData>> sRes = new List<KeyValuePair<string, VolatileData>>();
            object[] oArr = TransmitCommand(false, "FunctionSettings", iFlavour, dValue);
            if (oArr != null && oArr.Length == 1 && typeof(byte[]).IsInstanceOfType(oArr[0]))
            {
                BinaryReader br = new BinaryReader(new MemoryStream((byte[])oArr[0]));
                int iListLen = br.ReadInt32();
                List<FunctionSettingsPackage> lstSettings = new List<FunctionSettingsPackage>(iListLen);
                for (int i = 0; i < iListLen; i++)
                {
                    FunctionSettingsPackage fspElem = new FunctionSettingsPackage();
                    fspElem.Class = br.ReadString();
                    fspElem.IPAddr = br.ReadString();
                    fspElem.Port = br.ReadInt32();
                    fspElem.Settings = new Guid(br.ReadBytes(16));
                    int iLinkLen = br.ReadInt32();
                    fspElem.Links = new List<KeyValuePair<string, Guid>>(iLinkLen);
                    for (int j = 0; j < iLinkLen; j++)
                    {
                        string sKey = br.ReadString();
                        fspElem.Links.Add(new KeyValuePair<string, Guid>(sKey, new Guid(br.ReadBytes(16))));
                    }
                    lstSettings.Add(fspElem);
                }
                iListLen = br.ReadInt32();
                // Blobs are keyed by GUID so that entries and links can refer to the same settings
                // object. A duplicate GUID makes Dictionary.Add throw.
                Dictionary<Guid, VolatileData> vdSettings = new Dictionary<Guid, VolatileData>(iListLen);
                for (int i = 0; i < iListLen; i++)
                {
                    Guid g = new Guid(br.ReadBytes(16));
                    // The type is resolved from the name in the reply and checked by
                    // CreateVolatileData before any data is read into it.
                    VolatileData vd = CreateVolatileData(br.ReadString());
                    vd.Deserialize(br);
                    vdSettings.Add(g, vd);
                }
                // Reading ends here; the rest only links the parsed objects together.
                br.Close();
                for (int i = 0; i < lstSettings.Count; i++)
                {
                    VolatileData d1 = null;
                    // An entry with an empty settings GUID gets no d1. Otherwise every referenced
                    // GUID must be in vdSettings or the indexer throws KeyNotFoundException. Links
                    // with an empty GUID become null values.
                    if (lstSettings[i].Settings != Guid.Empty)
                    {
                        d1 = vdSettings[lstSettings[i].Settings];
                        List<KeyValuePair<string, VolatileData>> lstLinks = new List<KeyValuePair<string, VolatileData>>(lstSettings[i].Links.Count);
                        for (int j = 0; j < lstSettings[i].Links.Count; j++)
                        {
                            if (lstSettings[i].Links[j].Value != Guid.Empty)
                                lstLinks.Add(new KeyValuePair<string, VolatileData>(lstSettings[i].Links[j].Key, vdSettings[lstSettings[i].Links[j].Value]));
                            else
                                lstLinks.Add(new KeyValuePair<string, VolatileData>(lstSettings[i].Links[j].Key, null));
                        }
                        d1.LinkedSettings = lstLinks;
                    }
                    // Binds keys inside the received settings to local proxies.
                    if (d1 != null)
                        d1.ApplyCDSKey(FindCDSKey);

                    VolatileData d2 = null;
                    // A combined settings object is always built for entry 0, and for later
                    // entries only when they carried settings. Other entries contribute a null
                    // value.
                    if (i == 0 || d1 != null)
                    {
                        // Needs a preferences element for the class; without one, d2 stays null.
                        if (PrefsDll.GetStaticElement(lstSettings[i].Class) != null)
                        {
                            d2 = PrefsDll.GetStaticElement(lstSettings[i].Class).CombinedMethod(null);
                            // Entry 0 belongs to this proxy. Its settings object is created once
                            // and reused afterwards, and its FireReloadEvent is subscribed to
                            // MethodChanged only at creation, so repeated calls add no duplicate
                            // handlers.
                            if (i == 0)
                            { //is this event relating to this RemoteChartProxy or one of it's children
                                if (m_vdData == null)
                                {
                                    m_vdData = d2;
                                    MethodChanged += m_vdData.FireReloadEvent;
                                }
                                else
                                {
                                    d2 = m_vdData;
                                }
                                d2.SetToolSource(null, this, null, 0);
                                d2.ApplyCDSKey(FindCDSKey);
                            }
                            else if (!string.IsNullOrEmpty(lstSettings[i].IPAddr) && lstSettings[i].Port > 0)
                            {
                                // Later entries that carry an address and port are bound to that
                                // child proxy, found or connected through the registry, with the
                                // same create-once rule for its settings object.
                                RemoteChartProxy rcpChild = RemoteChartProxy.GetChartProxy(
                                    lstSettings[i].Class, 
                                    lstSettings[i].IPAddr, 
                                    lstSettings[i].Port);
                                
                  if (rcpChild != null)
                  {
                    if (rcpChild.m_vdData == null)
                    {
                      rcpChild.m_vdData = d2;
                      rcpChild.MethodChanged += rcpChild.m_vdData.FireReloadEvent;
                    }
                    else
                    {
                      d2 = rcpChild.m_vdData;
                    }
                    d2.SetToolSource(null, rcpChild, null, 0);
                    d2.ApplyCDSKey(FindCDSKey);
                  }
                            }
                            // Copies the received settings into the long-lived object, then binds
                            // keys again after the copy.
                            d2.CopyFrom(d1);
                            d2.ApplyCDSKey(FindCDSKey);
                        }
                    }
                    // Adds one pair per entry, in order, with the class name as the key.
                    sRes.Add(new KeyValuePair<string, VolatileData>(lstSettings[i].Class, d2));
                }
            }
            return sRes;
        }

        /// <summary>
        /// Throws InvalidDataException for a name that does not resolve, names an abstract type, or
        /// is not VolatileData or a type derived from it. Type.GetType with a name that is not
        /// assembly-qualified searches only the calling assembly and the core library.
        /// Activator.CreateInstance needs a parameterless constructor.
        /// </summary>
        private static VolatileData CreateVolatileData(string sTypeName)
        {
            Type tSettings = Type.GetType(sTypeName);
            if (tSettings == null || tSettings.IsAbstract || !typeof(VolatileData).IsAssignableFrom(tSettings))
                throw new InvalidDataException("Unexpected settings type: " + sTypeName);
            return (VolatileData)Activator.CreateInstance(tSettings);
        }

        /// <summary>
        /// Sends a settings change to the remote side. Commands 4 and 10 first record local state:
        /// 4 stores responseKey as the pending add key, and 10 registers a pending snapshot under
        /// it. A valid reply yields a child proxy from the registry. A missing or non-string reply
        /// returns -1 and null.
        /// </summary>
        public KeyValuePair<int, IChartDataSource> UpdateFunctionSettings(Guid responseKey, int iFlavour, string sClass, VolatileData vData, int iChild, int iCmd)
        {
            if (iCmd == 4)
            {
                m_AddGuid = responseKey;
            }
            else if (iCmd == 10)
            {
                RemoteChartData chartData = new RemoteChartData();
                chartData.sFilename = this.FileName;
                chartData.chartID = responseKey;

                // Dictionary.Add throws if this responseKey is still pending from an earlier
                // command 10.
                m_arrCharts.Add(responseKey, chartData);
            }

            KeyValuePair<int, IChartDataSource> kvpRes = new KeyValuePair<int, IChartDataSource>(-1, null);
            object[] oArr = TransmitCommand(false, "UpdateFunctionSettings", responseKey, iFlavour, sClass, vData, iChild, iCmd);
            if (oArr != null && oArr.Length == 1 && typeof(string).IsInstanceOfType(oArr[0]))
            {
                // The reply string "2:host:4000:Cls" gives iFirst 2, address host, port 4000 and
                // class Cls. The class from the reply replaces the sClass argument.
                string[] arrChars = oArr[0].ToString().Split(new char[] { ':' });
                int iFirst = -1, iPort = -1;
                int.TryParse(arrChars[0], out iFirst);
                string sIPAddr = arrChars[1];
                        int.TryParse(arrChars[2], out iPort);
                        sClass = arrChars[3];
                if (!string.IsNullOrEmpty(sIPAddr) && iPort > 0)
                {
                    RemoteChartProxy rcpChild = null;
                    if (iCmd == 4)
                    {
                        // For an add, the child is looked up with the response key, so a newly
                        // created child can report its own ScansetAdded. That event is forwarded
                        // by adding this proxy's current ScansetAdded handlers to the child;
                        // handlers subscribed here later are not forwarded.
                        rcpChild = RemoteChartProxy.GetChartProxy(sClass, sIPAddr, iPort, responseKey);
                        if (rcpChild != null)
                            rcpChild.ScansetAdded += ScansetAdded;
                    }
                    else
                    {
                        rcpChild = RemoteChartProxy.GetChartProxy(sClass, sIPAddr, iPort);
                    }
                    kvpRes = new KeyValuePair<int, IChartDataSource>(iFirst, rcpChild);
                }
                else
                {
                    kvpRes = new KeyValuePair<int, IChartDataSource>(iFirst, null);
                }
            }
            return kvpRes;
        }

        /// <summary>
        /// sError is sent to the remote side. It is replaced by the reply's message only when the
        /// reply is a bool followed by a string; otherwise it keeps its value and false is
        /// returned.
        /// </summary>
        public bool SaveUnderlyingMethod(string sNewName, string sAuthor, string sCompany, string sComment, bool _readOnly, ref string sError)
        {
            bool bRes = false;
            object[] oArr = TransmitCommand(false, "SaveUnderlyingMethod", sNewName, sAuthor, sCompany, sComment, _readOnly, sError);
            if (oArr != null && oArr.Length == 2 && typeof(bool).IsInstanceOfType(oArr[0]) && typeof(string).IsInstanceOfType(oArr[1]))
            {
                sError = (string)oArr[1];
                bRes = (bool)oArr[0];
            }
            return bRes;
        }
        /// <summary>
        /// A remote source offers no drop-down menu, so callers always get null.
        /// </summary>
        public ContextMenuStrip DropMenu()
        {
            return null;
        }
        /// <summary>
        /// Null collections are replaced with empty ones before sending, so the caller never gets
        /// nulls back. The reply must have five elements, with a null first element and a table
        /// dictionary second. The other outputs are updated only when their elements have the right
        /// types.
        /// </summary>
        public void CreateReport(   string sReport, 
                                    ref Dictionary<string, DataTable> paramTables,
                                    ref Dictionary<string, object> paramValues,  
                                    ref List<Image> images, ref string sBatchPreFilter)
        {
            if (paramTables == null) paramTables = new Dictionary<string, DataTable>();
            if (paramValues == null) paramValues = new Dictionary<string, object>();
            if (images == null) images = new List<Image>();
            
            object[] oArr = TransmitCommand(false, -1, "CreateReport", sReport, paramTables, paramValues, images, sBatchPreFilter);
            if (oArr != null && oArr.Length == 5 && oArr[0] == null &&
                typeof(Dictionary<string, DataTable>).IsInstanceOfType(oArr[1]))
            {
                paramTables = (Dictionary<string, DataTable>)oArr[1];
                if (typeof(Dictionary<string, object>).IsInstanceOfType(oArr[2]))
                    paramValues = (Dictionary<string, object>)oArr[2];
                if (typeof(List<Image>).IsInstanceOfType(oArr[3]))
                    images = (List<Image>)oArr[3];
                if (typeof(string).IsInstanceOfType(oArr[4]))
                    sBatchPreFilter = oArr[4].ToString();
            }
        }
		/// <summary>
		/// The ref arrays are sent, and all three are replaced together only when the reply's first
		/// element is null and the three arrays have the right types. Otherwise they keep the
		/// caller's values.
		/// </summary>
		public void ExtractIonPeak(int iFlavour, double dStartRT, double dEndRT, ref double[] arrTimes, ref uint[] arrState, ref ExtractPeakInfo[] arrPeakInfo)
		{
            object[] arrResult = TransmitCommand(false, -1, "ExtractIonPeak", iFlavour, dStartRT, dEndRT, arrTimes, arrState, arrPeakInfo);
            if (arrResult != null && arrResult.Length == 4 && arrResult[0] == null &&
                typeof(double[]).IsInstanceOfType(arrResult[1]) && typeof(uint[]).IsInstanceOfType(arrResult[2]) &&
                typeof(ExtractPeakInfo[]).IsInstanceOfType(arrResult[3]))
            {
                arrTimes = (double[])arrResult[1];
                arrState = (uint[])arrResult[2];
                arrPeakInfo = (ExtractPeakInfo[])arrResult[3];
            }
            return;
        }
		/// <summary>
		/// Sends the command MassOfInterest2 and falls back to the string "0".
		/// </summary>
		public string MassOfInterest(int iFlavour)
		{
			string sRes = "0";
			object[] arrResult = TransmitCommand(false, -1, "MassOfInterest2", iFlavour);
			if (arrResult != null && arrResult.Length == 1 && typeof(string).IsInstanceOfType(arrResult[0]))
            {
				sRes = (string)arrResult[0];
            }
			return sRes;
		}
		/// <summary>
		/// Returns false when the reply is missing or is not a bool.
		/// </summary>
		public bool IsChart2D(int iFlavour, GetChartType gct)
		{
			bool bRes = false;
			object[] arrResult = TransmitCommand(false, -1, "IsChart2D", iFlavour, gct);
			if (arrResult != null && arrResult.Length == 1 && typeof(bool).IsInstanceOfType(arrResult[0]))
            {
				bRes = (bool)arrResult[0];
            }
			return bRes;
		}

		/// <summary>
		/// Works like ExtractIonPeak, but the first reply element is an int that is returned. The
		/// result is 0 when the reply does not fit.
		/// </summary>
		public int ExtractIonTrace(int iFlavour, double dStartRT, double dEndRT, ref double[] arrTimes, ref uint[] arrState, ref ExtractPeakInfo[] arrPeakInfo)
		{
			int iRes = 0;
            object[] arrResult = TransmitCommand(false, -1, "ExtractIonTrace", iFlavour, dStartRT, dEndRT, arrTimes, arrState, arrPeakInfo);
            if (arrResult != null && arrResult.Length == 4 && typeof(int).IsInstanceOfType(arrResult[0]) &&
                typeof(double[]).IsInstanceOfType(arrResult[1]) && typeof(uint[]).IsInstanceOfType(arrResult[2]) &&
                typeof(ExtractPeakInfo[]).IsInstanceOfType(arrResult[3]))
            {
                iRes = (int)arrResult[0];
                arrTimes = (double[])arrResult[1];
                arrState = (uint[])arrResult[2];
                arrPeakInfo = (ExtractPeakInfo[])arrResult[3];
            }
               return iRes;
        }

        /// <summary>
        /// sDefault is only sent to the remote side. If the reply is not a string, the result is
        /// empty, not sDefault.
        /// </summary>
        public string GetConfigString(string sName, string sMass, string sDefault)
        {
            string sRes = string.Empty;
            object[] arrResult = TransmitCommand(false, -1, "GetConfigString", sName, sMass, sDefault);
            if (arrResult != null && arrResult.Length == 1 && typeof(string).IsInstanceOfType(arrResult[0]))
            {
                sRes = arrResult[0].ToString();
            }
            return sRes;
        }

        /// <summary>
        /// Sent with true as the first argument, as with the other calls whose reply is ignored.
        /// </summary>
        public void SetConfigString(string sName, string sMass, string sValue, bool bUpdate)
        {
            TransmitCommand(true, -1, "SetConfigString", sName, sMass, sValue, bUpdate);
        }

        /// <summary>
        /// Passes the raw reply through without checking it, so the result may be null.
        /// </summary>
        public object[] RemoteInvoke(string sName, object[] args)
        {
            return TransmitCommand(false, -1, "RemoteInvoke", sName, args);
        }

        /// <summary>
        /// Raises AppendScanset locally, without contacting the remote side or taking m_objLock.
        /// </summary>
        public void ForceRefresh()
        {
            if (AppendScanset != null)
                AppendScanset(this);
        }

        /// <summary>
        /// Falls back to DataType.TOFMS when the reply is missing or is not a DataType.
        /// </summary>
        public DataType GetCurrentOutputType()
        {
            object[] arrResult = TransmitCommand(false, -1, "GetCurrentOutputType");
            if (arrResult != null && arrResult.Length == 1 && typeof(DataType).IsInstanceOfType(arrResult[0]))
            {
                return (DataType)arrResult[0];
            }

            return DataType.TOFMS; // By default
        }
        #endregion

        #region Public Events
        /// <summary>
        /// These events are raised from RemoteEvent. FunctionSettings subscribes settings reload
        /// handlers to MethodChanged, and UpdateFunctionSettings forwards ScansetAdded from child
        /// proxies.
        /// </summary>
        public event MethodChangedEventHandler MethodChanged;
        public event CDSAppendScansetEvent AppendScanset;
        public event CDSFlavoursChangedEvent FlavoursChanged;
        public event CDSNoMoreScansetsEvent NoMoreScansets;
        public event CDSSnapshotChangedEventHandler SnapshotChanged;
        public event CDSScansetAddedEvent ScansetAdded;
        public event CDSCloseEvent Close;
        #endregion

        /// <summary>
        /// Parses ParentString as an address, a port and further text. The address is the text
        /// before the first colon and the port the text between the first and second colons, so
        /// "host:4000:x" gives host and 4000. The registry is queried with an empty class, which
        /// returns an existing proxy for that address and port or connects a new one with no class
        /// name. Returns null when ParentString is empty or the port does not parse.
        /// </summary>
        public IChartDataSource ParentDataSource
        {
            get
            {

                RemoteChartProxy rcpRes = null;
                string sParent = ParentString;
                if (string.IsNullOrEmpty(sParent))
                {
                    rcpRes = null;
                }
                else
                {
                    string sParentIP = sParent.Substring(0, sParent.IndexOf(":"));
                    string sParPort = sParent.Substring(sParent.IndexOf(":") + 1);

                    sParPort = sParPort.Substring(0, sParPort.IndexOf(":"));

                    int iPort = 0;
                    if (int.TryParse(sParPort, out iPort))
                        rcpRes = RemoteChartProxy.GetChartProxy("", sParentIP, iPort);
                }
                return rcpRes;
            }
        }
    }
}
