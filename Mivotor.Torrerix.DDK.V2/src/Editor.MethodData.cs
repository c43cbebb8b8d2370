namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>The device views' editing session of a method opened (enter) or closed for saving (leave).</summary>
    public class SessionEventArgs : EventArgs
    {
    }

    /// <summary>The key of a plug-in's own data stored with the method.</summary>
    public interface IBlobDataId
    {
        string Key { get; }
    }

    /// <summary>The key of a printable summary stored with the method.</summary>
    public interface IFormattedMethodDataId
    {
        string Key { get; }
    }

    /// <summary>A printable summary: short and long name, and the formatted data (XML).</summary>
    public interface IFormattedMethodData
    {
        IFormattedMethodDataId Id { get; }
        string ShortName { get; }
        string LongName { get; }
        string Data { get; }
    }

    /// <summary>What a plug-in stores with the method besides its steps: data blobs and printable summaries.</summary>
    public interface IMethodData
    {
        IBlobDataId CreateBlobDataId(string key);
        /// <summary>The stored blob; null when there is none.</summary>
        byte[] GetBlobData(IBlobDataId id);
        void AddBlobData(IBlobDataId id, byte[] data);
        IFormattedMethodDataId CreateFormattedDataId(string key, string context);
        IFormattedMethodData CreateFormattedMethodData(IFormattedMethodDataId id, string shortName, string longName, string data);
        void AddFormattedMethodData(IFormattedMethodData data);
    }

    public partial interface IEditMethod
    {
        IMethodData MethodData { get; }
        /// <summary>Marks the method changed (e.g. after a plug-in adjusted it).</summary>
        void SetModified();
    }

    public partial interface IEditorComponent
    {
        event EventHandler<SessionEventArgs> DeviceViewSessionEnterEvent;
        event EventHandler<SessionEventArgs> DeviceViewSessionLeaveEvent;
    }

    /// <summary>The blobs and summaries of a method, by key.</summary>
    public sealed class MethodData : IMethodData
    {
        private readonly Dictionary<string, byte[]> m_Blobs = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, IFormattedMethodData> m_Formatted = new Dictionary<string, IFormattedMethodData>();

        public IDictionary<string, byte[]> Blobs
        {
            get { return m_Blobs; }
        }

        public IEnumerable<IFormattedMethodData> FormattedData
        {
            get { return m_Formatted.Values; }
        }

        public IBlobDataId CreateBlobDataId(string key)
        {
            return new Id(key);
        }

        public byte[] GetBlobData(IBlobDataId id)
        {
            byte[] data;
            return m_Blobs.TryGetValue(id.Key, out data) ? data : null;
        }

        public void AddBlobData(IBlobDataId id, byte[] data)
        {
            m_Blobs[id.Key] = data;
        }

        public IFormattedMethodDataId CreateFormattedDataId(string key, string context)
        {
            return new Id(key);
        }

        public IFormattedMethodData CreateFormattedMethodData(IFormattedMethodDataId id, string shortName, string longName, string data)
        {
            return new Formatted { Id = id, ShortName = shortName, LongName = longName, Data = data };
        }

        public void AddFormattedMethodData(IFormattedMethodData data)
        {
            m_Formatted[data.Id.Key] = data;
        }

        private sealed class Id : IBlobDataId, IFormattedMethodDataId
        {
            public Id(string key)
            {
                Key = key;
            }

            public string Key { get; private set; }
        }

        private sealed class Formatted : IFormattedMethodData
        {
            public IFormattedMethodDataId Id { get; set; }
            public string ShortName { get; set; }
            public string LongName { get; set; }
            public string Data { get; set; }
        }
    }

    public sealed partial class EditMethod
    {
        private readonly MethodData m_MethodData = new MethodData();

        public MethodData MethodData
        {
            get { return m_MethodData; }
        }

        IMethodData IEditMethod.MethodData
        {
            get { return m_MethodData; }
        }

        public void SetModified()
        {
            Modified = true;
        }
    }

    public sealed partial class EditorComponent
    {
        public event EventHandler<SessionEventArgs> DeviceViewSessionEnterEvent;
        public event EventHandler<SessionEventArgs> DeviceViewSessionLeaveEvent;

        internal void RaiseSession(bool enter)
        {
            EventHandler<SessionEventArgs> handler = enter ? DeviceViewSessionEnterEvent : DeviceViewSessionLeaveEvent;
            if (handler != null)
                handler(this, new SessionEventArgs());
        }
    }

    public sealed partial class MethodEditor
    {
        /// <summary>Opens the editing session of the method: the device models' components load what is stored with it.</summary>
        public void EnterDeviceViewSession()
        {
            foreach (DeviceModel model in m_DeviceModels)
                ((EditorComponent)model.Component).RaiseSession(true);
        }

        /// <summary>Closes the editing session: the device models' components store their data with the method.</summary>
        public void LeaveDeviceViewSession()
        {
            foreach (DeviceModel model in m_DeviceModels)
                ((EditorComponent)model.Component).RaiseSession(false);
        }
    }
}
