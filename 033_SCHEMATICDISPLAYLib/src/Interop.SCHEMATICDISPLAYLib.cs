/*
 * Wraps a COM schematic-display control for .NET callers. Calls go out through an IDispatch
 * interface by dispatch ID, and events come back through connection-point sinks. The event
 * provider finds the control's connection point the first time a handler is added. For each
 * handler it advises one sink helper and keeps that helper in a list, so a later removal can
 * unadvise it by its cookie. When the last sink is removed, or when Dispose runs, it releases the
 * connection point. The next handler added then looks it up again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SCHEMATICDISPLAYLib
{
	/// <summary>
	/// The sink object handed to the COM connection point. With ClassInterfaceType.None, COM sees
	/// only the events interface it implements and no class interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DSchematicDisplayEvents_SinkHelper : _DSchematicDisplayEvents
	{
		/// <summary>
		/// Each helper is advised separately, so the source calls all three event methods on every
		/// helper. Only the delegate set by the matching add is non-null, and the null checks below
		/// drop the other two events.
		/// </summary>
		public _DSchematicDisplayEvents_MakeConnectionEventHandler m_MakeConnectionDelegate;

		public _DSchematicDisplayEvents_ComponentClickedEventHandler m_ComponentClickedDelegate;

		public _DSchematicDisplayEvents_MouseOverEventHandler m_MouseOverDelegate;

		/// <summary>
		/// The cookie returned by IConnectionPoint.Advise. Unadvise needs the same value to detach
		/// exactly this helper.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Forwards all four names by reference to the handler stored for this event, if there is
		/// one. With no handler, the call returns and does nothing.
		/// </summary>
		public void MakeConnection(ref string device1Name, ref string component1Name, ref string device2Name, ref string component2Name)
		{
			if (m_MakeConnectionDelegate != null)
			{
				m_MakeConnectionDelegate(ref device1Name, ref component1Name, ref device2Name, ref component2Name);
			}
		}
		/// <summary>
		/// Same forwarding pattern as MakeConnection, for the click handler stored on this helper.
		/// </summary>
		public void ComponentClicked(ref string deviceName, ref string componentName)
		{
			if (m_ComponentClickedDelegate != null)
			{
				m_ComponentClickedDelegate(ref deviceName, ref componentName);
			}
		}
		/// <summary>
		/// Same forwarding pattern, for the mouse-over handler stored on this helper.
		/// </summary>
		public void MouseOver(ref string deviceName, ref string componentName)
		{
			if (m_MouseOverDelegate != null)
			{
				m_MouseOverDelegate(ref deviceName, ref componentName);
			}
		}
		/// <summary>
		/// Internal, so only this assembly creates helpers. The event add accessors fill in the
		/// cookie and one delegate right after construction.
		/// </summary>
		internal _DSchematicDisplayEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_MakeConnectionDelegate = null;
			m_ComponentClickedDelegate = null;
			m_MouseOverDelegate = null;
		}
	}
	internal sealed partial class _DSchematicDisplayEvents_EventProvider : _DSchematicDisplayEvents_Event, IDisposable
	{
		/// <summary>
		/// The COM control, cast once in the constructor. Init uses it to find the connection point
		/// again after a full release.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One entry per advised helper, in the order the handlers were added. It is null before
		/// the first add and after the connection point is released.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means not yet looked up or already released. Every add accessor tests this to
		/// decide whether to call Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and starts an empty helper list. Callers hold the lock on
		/// this object first.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
			// The 16 bytes form the interface ID passed to FindConnectionPoint. The control must
			// support a connection point for exactly this ID.
			Guid iID = new Guid(new byte[]
			{
				44,
				128,
				196,
				112,
				254,
				99,
				211,
				78,
				159,
				164,
				179,
				216,
				154,
				193,
				104,
				139
			});
			// Hands back the connection point for the given interface ID through the out
			// parameter.
			m_ConnectionPointContainer.FindConnectionPoint(ref iID, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			// A new list replaces any earlier one, so helpers from a released connection point are
			// never mixed with new ones.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		public event _DSchematicDisplayEvents_MakeConnectionEventHandler MakeConnection
		{
			add
			{
				// Add and remove for all three events, and ReleaseSinks, all lock on this same
				// object. This keeps the list and the connection point consistent across threads.
				System.Threading.Monitor.Enter(this);
				try
				{
					// This runs on the very first subscription, and again after the last handler
					// was removed and the connection point was released.
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DSchematicDisplayEvents_SinkHelper sinkHelper = new _DSchematicDisplayEvents_SinkHelper();
					int dwCookie = 0;
					// Advise registers the helper with the control and returns its cookie. Adding
					// the same delegate twice creates two helpers and two cookies.
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_MakeConnectionDelegate = value;
					// The helper is stored only after Advise succeeds. If Advise throws, nothing
					// is added to the list.
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// A null list means no handler is subscribed, so removal does nothing.
					if (this.m_aEventSinkHelpers != null)
					{
						// The count is read before any RemoveAt. The later count <= 1 test
						// therefore means the list held just the helper being removed.
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							while (true)
							{
								_DSchematicDisplayEvents_SinkHelper sinkHelper = (_DSchematicDisplayEvents_SinkHelper)this.m_aEventSinkHelpers[index];
								// The first helper whose delegate equals the one given is chosen.
								// If that delegate was added twice, one removal detaches only one
								// of its two helpers.
								if (sinkHelper.m_MakeConnectionDelegate != null && sinkHelper.m_MakeConnectionDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									// Unadvise uses the cookie saved in the helper, so the control
									// stops calling this helper only.
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// Example: with one helper, count is 1, so after removal the
									// connection point is released and the list is set to null.
									// With three helpers, count is 3, so the other two stay
									// advised.
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
										break;
									}
									break;
								}
								else
								{
									// The scan stops at count. A delegate that was never added
									// leaves the list and the connection point unchanged.
									index++;
									if (index >= count)
									{
										break;
									}
								}
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same add and remove logic as MakeConnection, matching on the ComponentClicked delegate
		/// instead.
		/// </summary>
		public event _DSchematicDisplayEvents_ComponentClickedEventHandler ComponentClicked
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DSchematicDisplayEvents_SinkHelper sinkHelper = new _DSchematicDisplayEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_ComponentClickedDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							while (true)
							{
								_DSchematicDisplayEvents_SinkHelper sinkHelper = (_DSchematicDisplayEvents_SinkHelper)this.m_aEventSinkHelpers[index];
								// Only the ComponentClicked delegate is compared here. A helper
								// made for another event never matches, even if it holds the same
								// target method.
								if (sinkHelper.m_ComponentClickedDelegate != null && sinkHelper.m_ComponentClickedDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
										break;
									}
									break;
								}
								else
								{
									index++;
									if (index >= count)
									{
										break;
									}
								}
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// Same add and remove logic as MakeConnection, matching on the MouseOver delegate.
		/// </summary>
		public event _DSchematicDisplayEvents_MouseOverEventHandler MouseOver
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DSchematicDisplayEvents_SinkHelper sinkHelper = new _DSchematicDisplayEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_MouseOverDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							while (true)
							{
								_DSchematicDisplayEvents_SinkHelper sinkHelper = (_DSchematicDisplayEvents_SinkHelper)this.m_aEventSinkHelpers[index];
								// Only the MouseOver delegate is compared, so each event's
								// handlers are removed apart from the others.
								if (sinkHelper.m_MouseOverDelegate != null && sinkHelper.m_MouseOverDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
										break;
									}
									break;
								}
								else
								{
									index++;
									if (index >= count)
									{
										break;
									}
								}
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		/// <summary>
		/// The argument must implement IConnectionPointContainer, or the cast throws. No connection
		/// point is looked up until the first handler is added.
		/// </summary>
		public _DSchematicDisplayEvents_EventProvider(object connectionPointContainer)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
		}
		public void Dispose()
		{
			// Dispose unadvises every sink and releases the connection point now, then stops the
			// runtime from running the finalizer.
			this.ReleaseSinks();
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Unadvises every helper still in the list, then releases the connection point. Afterwards
		/// the provider is back in its never-subscribed state.
		/// </summary>
		private void ReleaseSinks()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint != null)
				{
					// The null test on the connection point stands for both fields, because add,
					// remove and this method always set or clear them together.
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_DSchematicDisplayEvents_SinkHelper sinkHelper = (_DSchematicDisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					// The connection point is released after all its sinks are unadvised. Both
					// fields are then cleared, so a later add starts again through Init.
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
					this.m_ConnectionPoint = null;
					this.m_aEventSinkHelpers = null;
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
	}
	[ComImport]
	[ComSourceInterfaces(typeof(_DSchematicDisplayEvents))]
	[Guid("C09C52A0-E7E7-4B90-8BC6-C74EDAAF33CF")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
	public partial class SchematicDisplayClass : _DSchematicDisplay, SchematicDisplay, _DSchematicDisplayEvents_Event
	{
		/// <summary>
		/// The COM coclass for the control. Each extern method has runtime-provided code, so a call
		/// goes straight to the COM object under the dispatch ID shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(15)]
		public virtual extern short addDevice([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(16)]
		public virtual extern short removeDevice([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(17)]
		public virtual extern short statusDevice([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sDevMetrics, [MarshalAs(UnmanagedType.BStr)] string sDevStatus, short iStatus);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
		public virtual extern short addDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sDevComponentType, [MarshalAs(UnmanagedType.BStr)] string sDevComponentName, int iX, int iY);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(19)]
		public virtual extern short removeDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
		public virtual extern short activateDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, [MarshalAs(UnmanagedType.BStr)] string sActivationString);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(21)]
		public virtual extern short connectDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDev1Name, [MarshalAs(UnmanagedType.BStr)] string sComponent1Name, short sComponent1ConnId, [MarshalAs(UnmanagedType.BStr)] string sDev2Name, [MarshalAs(UnmanagedType.BStr)] string sComponent2Name, short sComponent2ConnId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(22)]
		public virtual extern short disconnectDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, short iComponentConnId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(23)]
		public virtual extern short statusDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, [MarshalAs(UnmanagedType.BStr)] string sComponentMetrics, [MarshalAs(UnmanagedType.BStr)] string sComponentStatus, short iStatus);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(24)]
		public virtual extern short clear();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(25)]
		public virtual extern short load([MarshalAs(UnmanagedType.BStr)] string sSchematicXMLFile, [MarshalAs(UnmanagedType.BStr)] string sMapping, short iPos);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(26)]
		public virtual extern short save([MarshalAs(UnmanagedType.BStr)] string sSchematicXMLFile, [MarshalAs(UnmanagedType.BStr)] string sSaveNote);
		/// <summary>
		/// The ComAliasName attributes mark x and y as pixel positions. The result comes back as a
		/// BSTR and is marshaled to a .NET string.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(27)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetDeviceAt([ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(28)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetDeviceComponentFreeConnPts([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(29)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getState();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(30)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getDeviceNames();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(31)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getDeviceComponentNames([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(32)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getDeviceFWType([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(33)]
		public virtual extern short setLanguage([MarshalAs(UnmanagedType.BStr)] string sLang, [MarshalAs(UnmanagedType.BStr)] string sFilterKey);
		/// <summary>
		/// Dispatch ID -552 is the standard OLE ID for an about-box method.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-552)]
		public virtual extern void AboutBox();
	}
	/// <summary>
	/// A dispatch-only interface. Each call becomes an IDispatch invoke by its DispId, so these
	/// IDs, and not the method names or their order, decide which member of the control runs.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("836669BD-94EF-4227-837B-BAC212481FDB")]
	public interface _DSchematicDisplay
	{
		/// <summary>
		/// Strings are passed as BSTRs. The short result is returned as is, because PreserveSig
		/// stops it from being turned into an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(15)]
		short addDevice([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(16)]
		short removeDevice([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(17)]
		short statusDevice([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sDevMetrics, [MarshalAs(UnmanagedType.BStr)] string sDevStatus, short iStatus);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
		short addDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sDevComponentType, [MarshalAs(UnmanagedType.BStr)] string sDevComponentName, int iX, int iY);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(19)]
		short removeDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
		short activateDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, [MarshalAs(UnmanagedType.BStr)] string sActivationString);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(21)]
		short connectDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDev1Name, [MarshalAs(UnmanagedType.BStr)] string sComponent1Name, short sComponent1ConnId, [MarshalAs(UnmanagedType.BStr)] string sDev2Name, [MarshalAs(UnmanagedType.BStr)] string sComponent2Name, short sComponent2ConnId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(22)]
		short disconnectDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, short iComponentConnId);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(23)]
		short statusDeviceComponent([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName, [MarshalAs(UnmanagedType.BStr)] string sComponentMetrics, [MarshalAs(UnmanagedType.BStr)] string sComponentStatus, short iStatus);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(24)]
		short clear();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(25)]
		short load([MarshalAs(UnmanagedType.BStr)] string sSchematicXMLFile, [MarshalAs(UnmanagedType.BStr)] string sMapping, short iPos);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(26)]
		short save([MarshalAs(UnmanagedType.BStr)] string sSchematicXMLFile, [MarshalAs(UnmanagedType.BStr)] string sSaveNote);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(27)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDeviceAt([ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(28)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDeviceComponentFreeConnPts([MarshalAs(UnmanagedType.BStr)] string sDevName, [MarshalAs(UnmanagedType.BStr)] string sComponentName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(29)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getState();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(30)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getDeviceNames();
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(31)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getDeviceComponentNames([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(32)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getDeviceFWType([MarshalAs(UnmanagedType.BStr)] string sDevName);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(33)]
		short setLanguage([MarshalAs(UnmanagedType.BStr)] string sLang, [MarshalAs(UnmanagedType.BStr)] string sFilterKey);
		/// <summary>
		/// Same dispatch ID -552 as the coclass method, so both resolve to the same member of the
		/// control.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-552)]
		void AboutBox();
	}
}
