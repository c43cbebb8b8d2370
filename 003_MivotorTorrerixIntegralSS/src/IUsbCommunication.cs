using System.Linq;
using Mivotor.Torrerix.CmUsbTcpCommImp;


namespace Mivotor.Torrerix.IntegralSS
{
    /// <summary>
    /// Interface IUsbCommunication
    /// </summary>
    internal interface IUsbCommunication
    {
        #region NEW

        /// <summary>
        /// Attach the driver instance to the IusbCommunication instance
        /// </summary>
        /// <param name="driver"></param>
        void Attach(Driver driver);

        /// <summary>
        /// Dettach the IUsbCommunication
        /// </summary>
        void Detach();

        /// <summary>
        /// Set the address (IP address or USB address)
        /// </summary>
        /// <param name="address"></param>
        void SetAddress(string address);

        /// <summary>
        /// Set the name of the module
        /// </summary>
        /// <param name="name"></param>
        void SetProductName(string name);

        /// <summary>
        /// Connect to the module
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnect from the module
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Send the command
        /// </summary>
        /// <param name="cmd"></param>
        void Send(ushort cmd);

        /// <summary>
        /// Send the command and unsigned short data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        void Send(ushort cmd, ushort data);

        /// <summary>
        /// Send the command and signed long data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        void Send(ushort cmd, long data);

        /// <summary>
        /// Send the command and unsigned long data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        void Send(ushort cmd, ulong data);

        /// <summary>
        /// Send the comamnd and float data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        void Send(ushort cmd, float data);

        /// <summary>
        /// Send the command and data
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        void Send(ushort cmd, byte[] data);

        /// <summary>
        /// Send the command and receive response
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="rspData"></param>
        /// <param name="sizeRspData"></param>
        /// <returns></returns>
        bool SendGetCmd(ushort cmd, byte[] rspData, uint sizeRspData);

        /// <summary>
        /// Send the command with specificed system command and receive response
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="rspData"></param>
        /// <param name="sizeRspData"></param>
        /// <param name="syscmd"></param>
        /// <returns></returns>
        bool SendGetCmd(ushort cmd, byte[] rspData, uint sizeRspData, byte syscmd);

        /// <summary>
        /// Send command with data and receive response
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="cmdData"></param>
        /// <param name="sizeCmdData"></param>
        /// <param name="rspData"></param>
        /// <param name="sizeRspData"></param>
        /// <returns></returns>
        bool SendGetCmd(ushort cmd, byte[] cmdData, uint sizeCmdData, byte[] rspData, uint sizeRspData);

        /// <summary>
        /// Send command with data and specicif system command and receive response
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="cmdData"></param>
        /// <param name="sizeCmdData"></param>
        /// <param name="rspData"></param>
        /// <param name="sizeRspData"></param>
        /// <param name="syscmd"></param>
        /// <returns></returns>
        bool SendGetCmd(ushort cmd, byte[] cmdData, uint sizeCmdData, byte[] rspData, uint sizeRspData, byte syscmd);

        /// <summary>
        /// Stop the reader task
        /// </summary>
        void StopReaderTask();

        /// <summary>
        /// Get the USB communication object
        /// </summary>
        /// <returns></returns>
        MUsbTcpComm GetUsbComm();

        #endregion
    }
}
