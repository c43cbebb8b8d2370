using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Class used to create a command data package to be sent to a vanquish pump module
    /// </summary>
    public class VanquishCommPackage
    {
        #region static command index counter
        /// <summary>
        /// Shared by all packages in the process, so command indices are unique across all
        /// instances until they wrap.
        /// </summary>
        private static int m_st_cmdIdxCounter = 0;
        /// <summary>
        /// Guards the counter against constructors running on several threads.
        /// </summary>
        private static readonly object m_st_cmdIdxCountSyncObj = new object();
        #endregion


        #region function members

        /// <summary>
        /// returns the command index in hexadecimal representation (4 digits) as a string
        /// </summary>
        public string CommandIndexStr
        {
            // Four uppercase hex digits, zero-padded, so index 26 gives "001A". Empty for packages
            // without an index.
            get { return (m_CmdIndex.HasValue) ? string.Format("{0:X4}", m_CmdIndex) : string.Empty; }
        }

        public int? CommandIndex { get { return m_CmdIndex; } }

        /// <summary>
        /// Parameter ID
        /// </summary>
        public string ID
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// returns the parameter index, if the parameter value is a array out of a importent list, for example the valve commands.
        /// </summary>
        public int IndexInList { get { return m_indexInList; } }

        /// <summary>
        /// Parameter value
        /// </summary>
        public string Value
        {
            get
            {
                // -1 returns the whole value. A list index returns only that comma-separated
                // entry: index 2 built from "5" stores ",,5" and returns "5". Index 0 returns the
                // first entry of a comma list.
                if(m_indexInList==-1) {
                    return m_value;
                } else {
                    if (!string.IsNullOrEmpty(m_value))
                    {
                        // Throws when the list has fewer entries than the index, or when the
                        // stored value is empty.
                        string[] values = m_value.Split(new char[] {','});
                        if (values != null && values.Length > m_indexInList) {
                            return values[m_indexInList];
                        } else {
                            // index out of range ...
                            throw new Exception("Array value out of index");
                        }
                    } else  {
                        throw new Exception("Array value out of index");
                    }
                }
            }
        }

        /// <summary>
        /// Instrument response
        /// </summary>
        /// <remarks>trailing linefeed is removed</remarks>
        public string Response
        {
            set
            {
                // Value must not be null. Only trailing line feeds are removed; a trailing
                // carriage return stays in the compared text.
                m_Response = value.TrimEnd('\n');

                if (m_CmdIndex.HasValue)
                {
                    // The status marker is the character after the first '='. Without '=', IndexOf
                    // gives -1, so position is 0 and the first character is checked instead. An
                    // empty response, or one ending in '=', becomes Corrupt.
                    int position = (m_Response.IndexOf('=')+1);
                    if ((position >= 0) && (position < m_Response.Length))
                    {
                        // Example: "001A~Valve=." is Busy, "001A~Valve=!" is Error and
                        // "001A~Valve=OK" is Ok.
                        switch (m_Response[position])
                        {
                            case '.':
                                m_Result = ECommunicationResults.Busy;
                                break;
                            case '!':
                                m_Result = ECommunicationResults.Error;
                                break;
                            // 'O' counts as Ok only when it is followed by 'K', so "=ON" is
                            // Corrupt.
                            case 'O':
                                // check if we really get OK from the device
                                if ((position + 1 < m_Response.Length) && (m_Response[position + 1] == 'K'))
                                {
                                    m_Result = ECommunicationResults.Ok;
                                }
                                else
                                {
                                    m_Result = ECommunicationResults.Corrupt;
                                }
                                break;
                            // Any other character means the reply carries a value. It is accepted
                            // only when it starts with the sent index and ID, so an echo for
                            // another command index is Corrupt. Example: sent "001A~Temp=20" gives
                            // key "001A~Temp", and reply "001A~Temp=20.5" is Ok.
                            default:
                                string key;

                                // check if we've got the right echo from the instrument....
                                if (SendString.Contains("="))
                                {
                                    key = SendString.Remove(SendString.IndexOf('='));
                                }
                                else
                                {
                                    key = SendString;
                                }

                                // Response here reads the trimmed text just stored.
                                if (Response.StartsWith(key))
                                {
                                    m_Result = ECommunicationResults.Ok;
                                }
                                else
                                {
                                    m_Result = ECommunicationResults.Corrupt;
                                }
                                break;

                        }
                    }
                    else
                    {
                        m_Result = ECommunicationResults.Corrupt;
                    }
                }
                else
                {
                    // Packages without an index are Ok whatever the reply says.
                    m_Result = ECommunicationResults.Ok;
                }

                // Set on every assignment, including replies classified as Corrupt.
                m_HasResponse = true;
            }

            get { return m_Response; }
        }

        /// <summary>
        /// Binary data of instrument response
        /// </summary>
        public char[] DataPackage
        {
            get { return m_BinPackage; }
            set
            {
                // Binary data marks the package as answered with Result Data and leaves Response
                // unchanged, so IsBinary is true only while Response is empty.
                m_BinPackage = value;
                m_HasResponse = true;
                m_Result = ECommunicationResults.Data;
            }
        }


        /// <summary>
        /// Application command string to be sent to instrument
        /// </summary>
        public string SendString
        {
            get
            {
                // Query form "IIII~ID" when the value is empty, set form "IIII~ID=value"
                // otherwise. The stored value is used, so an indexed package sends its padding, as
                // in "001A~Valve=,,5". A null index renders as an empty prefix, giving "~ID".
                string idJoin;
                if (string.IsNullOrEmpty(m_value))
                {
                    idJoin = string.Format("{0:X4}~{1}", m_CmdIndex, m_Id);
                }
                else
                {
                    idJoin = string.Format("{0:X4}~{1}={2}", m_CmdIndex, m_Id, m_value);
                }
                return idJoin;
            }
        }

        /// <summary>
        /// Indicates if a response was received without a response string (binary data).
        /// </summary>
        public bool IsBinary { get { return m_HasResponse && string.IsNullOrEmpty(m_Response); } }

        /// <summary>
        /// Indicates if this package has been executed.
        /// </summary>
        public bool HasResponse { get { return m_HasResponse; } }

        /// <summary>
        /// Indicates if this package was not sent from application (aka: message from back-end unit)
        /// </summary>
        public bool IsUnsolicited { get { return string.IsNullOrEmpty(m_Id); } }


        /// <summary>
        /// Callback to be performed after this package has been executed
        /// </summary>
        public VanquishCommandCallback Callback { get { return m_Callback; } }

        /// <summary>
        /// The result of sending this command. Undefined until command has been sent.
        /// </summary>
        public ECommunicationResults Result { get { return m_Result; } }


        /// <summary>
        /// allows custom data should be kept with the communication package
        /// </summary>
        public object CustomData { get { return m_CustomData; }  set {m_CustomData = value;} }

        /// <summary>
        /// The hash is the command index, or -1 for packages without one. After the counter wraps,
        /// two live packages can share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return m_CmdIndex??-1;
        }
        #endregion
    
    #region parsing helper functions
    /// <summary>
        /// A convenience function to determine if a response string is a status report (as opposed to an execute or set report)
        /// </summary>
        /// <returns>true if the response string is a status report</returns>
        public bool IsStatusFromProperty(String propName)
        {

            // Matches "~name=" anywhere, so the name must be complete: "Temp" matches
            // "001A~Temp=5" but not "001A~TempMax=5".
            if (!string.IsNullOrEmpty(m_Response) && (m_Response.Contains("~" + propName + "=")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A convenience function to determine if a response string went the property is an error
        /// </summary>
        /// <returns>true if the response string is an error report for the property</returns>
        public bool IsErrorFromProperty(String propName)
        {
            // An error report is the property echo followed by '!' as the first value character.
            if (!string.IsNullOrEmpty(m_Response) && m_Response.Contains("~" + propName + "=!"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region public constructors
        /// <summary>
        /// Used for creating an empty package without parameter ID, value and callback.
        /// </summary>
        public VanquishCommPackage()
            : this(string.Empty, string.Empty, null)
        {
        }

        /// <summary>
        /// Used for creating GET commands.  Simply set the parameter ID
        /// </summary>
        /// <param name="id">The parameter to be gotten</param>
        /// <remarks>Calls the general constructor with a null callback.</remarks>
        public VanquishCommPackage(string id)
            : this(id, (VanquishCommandCallback)null)
        {
        }

        /// <summary>
        /// Used for creating SET commands with a callback
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="cb">The callback function to be performed once the appropriate response is received from the instrument.</param>
        /// <remarks>Calls the general constructor with a null value string.</remarks>
        public VanquishCommPackage(string id,VanquishCommandCallback cb)
            : this(id, string.Empty, cb)
        {
        }

        /// <summary>
        /// Used for creating set commands without callback
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        /// <remarks>Calls the general constructor with a null callback.</remarks>
        public VanquishCommPackage(String id,int value): this(id,value.ToString(CultureInfo.InvariantCulture))
        {
        }


        /// <summary>
        /// Used for creating Set commands with a callback
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        /// <param name="cb">The callback function to be performed once the appropriate response is received from the instrument.</param>
        /// <remarks>Calls the general constructor with a null value string.</remarks>
        public VanquishCommPackage(string id,int value,VanquishCommandCallback cb)
            : this(id, value.ToString(CultureInfo.InvariantCulture), cb)
        {
        }


        /// <summary>
        /// Used for creating Set commands with a callback
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        /// <param name="cb">The callback function to be performed once the appropriate response is received from the instrument.</param>
        /// <remarks>Calls the general constructor with a null value string.</remarks>
        public VanquishCommPackage(string id, int index, int value, VanquishCommandCallback cb)
            : this(id, index, value.ToString(CultureInfo.InvariantCulture), cb)
        {
        }


        /// <summary>
        /// Used for creating Set commands with a string value but no callback.
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        public VanquishCommPackage(string id,string value): this(id,value,null)
        {

        }

        /// <summary>
        /// Used for creating Set commands with a string value and callback.
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        /// <param name="cb">The callback function to be performed once the appropriate response is received from the instrument.</param>
        public VanquishCommPackage(string id,string value,VanquishCommandCallback cb):this(id,-1,value,cb)
        {
        }

        /// <summary>
        /// Used for creating SET commands with a callback. Usually they are
        /// used when a message with multiple lines or a string instead of a number
        /// returns from the instrument.
        /// </summary>
        /// <param name="id">Parameter name to be SET</param>
        /// <param name="value">Value to set the parameter</param>
        /// <param name="cb">The callback function to be performed once the appropriate response is received from the instrument.</param>
        /// <remarks>mit dem index ist es einfahc das kopmlette kommando fuer das AlternativEluente zu schreiben
        /// Valve* ist die Position fuer die Valve, '1' und '2' sind die Positionen der AlternativEluenten
        /// </remarks>
        public VanquishCommPackage(string id, int index, string value, VanquishCommandCallback cb)
        {
            m_Id = id;
            m_indexInList = index;

            // Index 0 and -1 store the value unchanged and differ only in what Value returns. A
            // positive index prepends that many commas so the value lands in that slot of the
            // firmware list: index 2 and "1" give ",,1".
            if(index<=0) {
                m_value = value;
            } else {
                // fill missing values with empty strings
                StringBuilder sb = new StringBuilder();
                sb.Append(',', index);
                sb.Append(value);
                m_value = sb.ToString();
            }
            m_Response = string.Empty;
            m_BinPackage = null;
            m_HasResponse = false;
            m_Result = ECommunicationResults.Unknown;
            m_Callback = cb;

            //cmd layer
            if (string.IsNullOrEmpty(id) && string.IsNullOrEmpty(value))
            {
                // Used for reporting that device is online (may not have CMD_INDEX)
                m_CmdIndex = null;
            }
            else
            {
                // Indices run from 0 to 0xFFFF, matching the four hex digits of CommandIndexStr,
                // then restart at 0. They are unique only among 65536 consecutive packages.
                // Packages with both ID and value empty take no index and leave the counter alone.
                lock (m_st_cmdIdxCountSyncObj)//gets command index
                {
                    m_CmdIndex = m_st_cmdIdxCounter;
                    if (m_st_cmdIdxCounter < 0xffff)//maximal value for section index is hexadecimal:FFFF
                    {
                        m_st_cmdIdxCounter++;
                    }
                    else//restarting numbering
                    {
                        m_st_cmdIdxCounter = 0;
                    }
                }
            }
        }
        #endregion

        

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="cmd">The package to copy this one from.</param>
        public VanquishCommPackage(VanquishCommPackage cmd)
        {
            // A copy keeps the original command index and takes no new one, so replies still match
            // it.
            m_Id = cmd.ID;
            m_value = cmd.m_value;
            // Assigned to the field rather than the property, so the reply is not classified
            // again. Result is copied below.
            m_Response = cmd.Response;

            m_indexInList = cmd.IndexInList;

            if (cmd.DataPackage != null)
            {
                m_BinPackage = new char[cmd.DataPackage.Length];
                // The binary data is copied into a new array. Callback and CustomData below are
                // shared by reference.
                Array.ConstrainedCopy(cmd.DataPackage, 0, m_BinPackage, 0, cmd.DataPackage.Length);
            }
            else
            {
                m_BinPackage = null;
            }
            m_HasResponse = cmd.HasResponse;
            m_Result = cmd.Result;
            m_CmdIndex = cmd.CommandIndex;

            m_Callback = cmd.Callback;
            m_CustomData = cmd.CustomData;
        }




        #region private data

        private int? m_CmdIndex;                    // command index number, an incremental number counter identifier of the actual command communication, NULL means unsolicited package (pressure, aciduention status, errors, etc.)
        private string m_Id;                        // real firmware parameter id, which is send to and sets a value or queries a value (if the value is empty - its a query - else set !
        private string m_value;                     // contains a string which tell the "value" to be set - coulkd be a simpel "true" or "false" or a value as well as a list of parameters.
        private string m_Response;                  // echo and value of the instrument!
        private char[] m_BinPackage;                // holds the raw ascii values from the byte stream after instrument call !?
        private bool m_HasResponse;                 // one-time send command and one-time receives...
        private int m_indexInList;                  // uses the value as a array. (for instance for the valves commands)
        private ECommunicationResults m_Result;
        private VanquishCommandCallback m_Callback;

        private object m_CustomData;                //free item for additional data or logic storage.
        #endregion
    }
}
