using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SCHEMATICDISPLAYLib
{
	/// <summary>
	/// The control's coclass interface: the default interface and the events in one type, so that
	/// "new SchematicDisplay()" creates SchematicDisplayClass.
	/// </summary>
	[ComImport]
	[Guid("836669BD-94EF-4227-837B-BAC212481FDB")]
	[CoClass(typeof(SchematicDisplayClass))]
	public interface SchematicDisplay : _DSchematicDisplay, _DSchematicDisplayEvents_Event
	{
	}

	/// <summary>
	/// The events of _DSchematicDisplayEvents as .NET events; the runtime serves them on the control
	/// through _DSchematicDisplayEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_DSchematicDisplayEvents), typeof(_DSchematicDisplayEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _DSchematicDisplayEvents_Event
	{
		event _DSchematicDisplayEvents_MakeConnectionEventHandler MakeConnection;

		event _DSchematicDisplayEvents_ComponentClickedEventHandler ComponentClicked;

		event _DSchematicDisplayEvents_MouseOverEventHandler MouseOver;
	}

	public partial class SchematicDisplayClass
	{
		[method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern event _DSchematicDisplayEvents_MakeConnectionEventHandler MakeConnection;

		[method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern event _DSchematicDisplayEvents_ComponentClickedEventHandler ComponentClicked;

		[method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern event _DSchematicDisplayEvents_MouseOverEventHandler MouseOver;
	}

	internal sealed partial class _DSchematicDisplayEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink still advised and releases the connection point. Dispose calls it;
		/// a failure on the way is dropped, as the connection may already be gone.
		/// </summary>
		private void Finalize()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					return;
				}
				foreach (_DSchematicDisplayEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
				{
					this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				}
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
			}
			catch (Exception)
			{
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
	}
}
