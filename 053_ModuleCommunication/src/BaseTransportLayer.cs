using System.Collections.Generic;

namespace ModuleCommunication
{
    public abstract class BaseTransportLayer
    {
        #region Member variables
        /// <summary>
        /// The formatter above this layer; the transport hands received frames and disconnect
        /// notices to it.
        /// </summary>
        private BaseFormatter m_previous;
        /// <summary>
        /// Never null: the constructor creates an empty dictionary, and Initialize replaces a null
        /// argument with one.
        /// </summary>
        protected Dictionary<string, object> m_options;
        #endregion
        #region Initialization
        /// <summary>
        /// This method is called to connect to the instrument
        /// </summary>
        /// <returns>True is successfully connected, otherwise False</returns>
        public abstract bool Connect();
        /// <summary>
        /// This method is called to disconnect from the instrument
        /// </summary>
        public abstract bool Disconnect();
        /// <summary>
        /// is connected to instrument?
        /// </summary>
        /// <returns></returns>
        public abstract bool IsConnected();
        /// <summary>
        /// forwards a message to the instrument
        /// </summary>
        /// <param name="text"> the formatted text to send</param>
        /// <param name="header"> unused</param>
        /// <returns>a value indicating whether the message was successfully forwarded or not</returns>
        public abstract TransactionStatus ForwardMessage(string text, Dictionary<string, string> header);
        #endregion

        public BaseFormatter Previous
        {
            get { return m_previous; }
            set { m_previous = value; }
        }

        public BaseTransportLayer()
        {
            m_options = new Dictionary<string, object>();
        }

        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="options">configuration options</param>
        public void Initialize(Dictionary<string, object> options)
        {
            // Keeps the caller's dictionary itself rather than a copy, so later changes the caller
            // makes to it are seen by Connect.
            m_options = options;
            if (m_options == null)
            {
                m_options = new Dictionary<string, object>();
            }
        }
    }

}
