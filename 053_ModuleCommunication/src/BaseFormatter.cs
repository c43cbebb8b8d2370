using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ModuleCommunication
{
    /// <summary>
    /// This class serializes and deserializes transactions and transport layer communication of the Communication Module.
    /// </summary>
    public abstract class BaseFormatter
    {
        /// <summary>
        /// Explicit layouts overlay the bytes with the integer views. byte0 is the least
        /// significant byte only on little-endian hosts, and the big-endian decoding in the
        /// formatters relies on this.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt16
        {
            [FieldOffset(0)] public byte byte0;
            [FieldOffset(1)] public byte byte1;
            /// <summary>
            /// result and uresult share storage, so the same bits read as signed or unsigned: 0xFF
            /// 0xFF gives -1 or 65535.
            /// </summary>
            [FieldOffset(0)] public short result;
            [FieldOffset(0)] public ushort uresult;
        }

        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt32
        {
            [FieldOffset(0)] public byte byte0;
            [FieldOffset(1)] public byte byte1;
            [FieldOffset(2)] public byte byte2;
            [FieldOffset(3)] public byte byte3;
            [FieldOffset(0)] public int result;
            [FieldOffset(0)] public uint uresult;
        }

        [StructLayout(LayoutKind.Explicit)]
        protected struct UnionInt64
        {
            [FieldOffset(0)] public byte byte0;
            [FieldOffset(1)] public byte byte1;
            [FieldOffset(2)] public byte byte2;
            [FieldOffset(3)] public byte byte3;
            [FieldOffset(4)] public byte byte4;
            [FieldOffset(5)] public byte byte5;
            [FieldOffset(6)] public byte byte6;
            [FieldOffset(7)] public byte byte7;
            [FieldOffset(0)] public long result;
            [FieldOffset(0)] public ulong uresult;
        }
    

        protected Dictionary<string, object> m_options;
        private CommunicationManager m_previous;
        private BaseTransportLayer m_next;
        
        /// <summary>
        /// Exposes the private <see cref="m_previous">m_previous</see> member via
        ///  a public <see cref="Previous">Previous</see> property
        /// </summary>
        public CommunicationManager Previous
        {
            get { return m_previous; }
            set { m_previous = value; }
        }

        /// <summary>
        /// Exposes the private <see cref="m_next">m_next</see> member via
        ///  a public <see cref="Next">Next</see> property
        /// </summary>
        public BaseTransportLayer Next
        {
            get { return m_next; }
            set { m_next = value; }
        }

        /// <summary>
        /// The name of the module that hols the CommunicationManager
        /// </summary>
        protected string m_moduleName;

        /// <summary>
        /// The type of the module, ex. PHEI, WPS(HPG), MTC(SRD)
        /// </summary>       
        protected string m_moduleType;

        /// <summary>
        /// Gets the next message id.
        /// </summary>
        /// <returns>The next message id.</returns>
        public abstract string GetNextMessageId();

        /// <summary>
        /// This function converts the communication transaction into a text message for the next communication layer.
        /// </summary>
        /// <param name="transaction">The communication transaction to be forwarded.</param>
        /// <param name="messageId">The id of the serialized text message.</param>
        /// <returns>The status of the communication transaction serialization and next layer communication.</returns>
        public abstract TransactionStatus ForwardMessage(CommunicationTransaction transaction, string messageId);
    
        /// <summary>
        /// This function receives text messages from the next communication layer and invokes the command dispatcher.
        /// </summary>
        /// <param name="messageText">The text message received</param>
        /// <param name="header">The header of the next layer communication protocol</param>
        public abstract void MessageReceived(string messageText, Dictionary<string, string> header);

        /// <summary>
        /// The base of formatter classes. Provides common functionality to serialize and deserialize data transfered to and from the <see cref="CommunicationModule">CommunicationModule</see>
        /// </summary>
        public BaseFormatter()
        {
            m_options = new Dictionary<string, object>();
        }

        /// <summary>
        /// This function is normally used to initialize the communication stack.
        /// </summary>
        /// <param name="options">A set of properties normally read from a configuration file.</param>
        public virtual void Initialize(Dictionary<string, object> options)
        {
            // A null options dictionary is replaced, so Connect can query it without null checks.
            m_options = options;
            if (m_options == null)
            {
                m_options = new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// This function is normally used to enable communication and call the connect function in the next layer.
        /// </summary>
        /// <returns>The connection status.</returns>
        public virtual bool Connect()
        {
            bool status = false;

            // ModuleType is read after Product, so it wins when both are set. A non-string value
            // gives null. If neither is set, m_moduleType keeps its previous value, null at first,
            // which concatenates as empty in display keys.
            if (this.m_options.ContainsKey("Product"))
            {
                this.m_moduleType = this.m_options["Product"] as string;
            }

            if (this.m_options.ContainsKey("ModuleType"))
            {
                this.m_moduleType = this.m_options["ModuleType"] as string;
            }
                        
            // Without a next layer, Connect returns false.
            if (Next != null)
            {
                status = Next.Connect();
            }

            return status;
        }

        /// <summary>
        /// This function is normally used to disable communication and call the disconnect function in the next layer.
        /// </summary>
        /// <returns>The disconnect status.</returns>
        public virtual bool Disconnect()
        {
            bool status = false;

            if (m_next != null)
            {
                status = m_next.Disconnect();
            }

            return status;
        }

        /// <summary>
        /// This function is normally used to test communication by calling the isConnect function in the next layer.
        /// </summary>
        /// <returns>True if connected, so on.</returns>
        public virtual bool IsConnected()
        {
            bool status = false;

            if (m_next != null)
            {
                status = m_next.IsConnected();
            }

            return status;
        }

        /// <summary>
        /// This function is normally triggered by the communication layer when disconnection occurs.
        /// </summary>
        /// <param name="reason">The reason for the disconnection.</param>
        public virtual void OnDisconnect(DisconnectReasonType reason)
        {
            if (m_previous != null)
            {
                m_previous.OnDisconnect(reason);
            }
        }

        /// <summary>
        /// Instantiate an instance of a ModulStatus subclass and populates it with the provided content.
        /// </summary>
        /// <param name="modulePropertyType">The class type to instantiate.</param>
        /// <param name="content">The content with which to populate the ModuleStatus instance.</param>
        /// <param name="context">The context in which this ModuleStatus instance is created.</param>
        protected ModuleStatus CreateModuleStatus(Type modulePropertyType, Dictionary<string, object> content, string context)
        {
            ModuleStatus moduleStatus = null;
            // If SetObjectData throws, the instance already created is still returned, partly
            // populated. Only a failed creation or cast returns null. Errors are raised as audit
            // events, not rethrown.
            try
            {
                moduleStatus = (ModuleStatus)Activator.CreateInstance(modulePropertyType);
                moduleStatus.SetObjectData(content, context);
            }
            catch (Exception exception)
            {
                string message = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, exception.Message, modulePropertyType);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "CreateModuleStatus",
                    new object[] { AuditMessageLevel.Error, message }));
            }
            return moduleStatus;
        }
    }
}
