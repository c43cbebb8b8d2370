namespace MasterSHSControlLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The event of _IAlarmManagerEvents as a .NET event, served through _IAlarmManagerEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IAlarmManagerEvents), typeof(_IAlarmManagerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IAlarmManagerEvents_Event
    {
        event _IAlarmManagerEvents_alarmsVectorChangedEventHandler alarmsVectorChanged;
    }

    internal sealed partial class _IAlarmManagerEvents_EventProvider
    {
        event _IAlarmManagerEvents_alarmsVectorChangedEventHandler _IAlarmManagerEvents_Event.alarmsVectorChanged
        {
            add { this.add_alarmsVectorChanged(value); }
            remove { this.remove_alarmsVectorChanged(value); }
        }

        /// <summary>
        /// Unadvises every sink still advised and releases the connection point. Dispose calls it;
        /// a failure on the way is dropped, as the connection may already be gone.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        return;
                    }
                    foreach (_IAlarmManagerEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The event of _ILogManagerEvents as a .NET event, served through _ILogManagerEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_ILogManagerEvents), typeof(_ILogManagerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _ILogManagerEvents_Event
    {
        event _ILogManagerEvents_logsVectorChangedEventHandler logsVectorChanged;
    }

    internal sealed partial class _ILogManagerEvents_EventProvider
    {
        event _ILogManagerEvents_logsVectorChangedEventHandler _ILogManagerEvents_Event.logsVectorChanged
        {
            add { this.add_logsVectorChanged(value); }
            remove { this.remove_logsVectorChanged(value); }
        }

        /// <summary>
        /// Unadvises every sink still advised and releases the connection point. Dispose calls it;
        /// a failure on the way is dropped, as the connection may already be gone.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        return;
                    }
                    foreach (_ILogManagerEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The event of _IParameterEvents as a .NET event, served through _IParameterEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IParameterEvents), typeof(_IParameterEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IParameterEvents_Event
    {
        event _IParameterEvents_valueChangedEventHandler valueChanged;
    }

    internal sealed partial class _IParameterEvents_EventProvider
    {
        event _IParameterEvents_valueChangedEventHandler _IParameterEvents_Event.valueChanged
        {
            add { this.add_valueChanged(value); }
            remove { this.remove_valueChanged(value); }
        }

        /// <summary>
        /// Unadvises every sink still advised and releases the connection point. Dispose calls it;
        /// a failure on the way is dropped, as the connection may already be gone.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        return;
                    }
                    foreach (_IParameterEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
