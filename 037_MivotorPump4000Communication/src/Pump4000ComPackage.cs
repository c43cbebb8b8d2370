using System;
using Mivotor.Pump4000Utils;

namespace Mivotor.Pump4000Communication
{
	/// <summary>
	/// Communication Package class
	/// </summary>
	public class Pump4000ComPackage
	{
		/// <summary>
		/// Next Index of each Package Object
		/// </summary>
		private static int m_Counter = 0;
		/// <summary>
		/// Index of the Package
		/// </summary>
		private int? m_CmdIndex;
		/// <summary>
		/// Command ID
		/// </summary>
		private string m_Id;
		/// <summary>
		/// Command value to set
		/// </summary>
		private string m_value;
		/// <summary>
		/// Response string received for command
		/// </summary>
		private string m_Response;
		/// <summary>
		/// Binary Data
		/// </summary>
		private char[] m_BinPackage;
		/// <summary>
		/// Flag that the package has a status info
		/// </summary>
		private bool m_HasResponse;
		/// <summary>
		/// Index of the command in an array
		/// </summary>
		private int m_indexInList;
		/// <summary>
		/// Result of a command
		/// </summary>
		private ECommunicationResults m_Result;
		/// <summary>
		/// Callback function to be called after Command got answered
		/// </summary>
		private Pump4000CommCallback m_Callback;
		/// <summary>
		/// Get the Command Index as a hex string
		/// </summary>
		public string CommandIndexStr
		{
			get
			{
				if (!m_CmdIndex.HasValue)
				{
					return string.Empty;
				}

				return string.Format("{0:X4}", m_CmdIndex);
			}
		}
		/// <summary>
		/// Get the Command Index
		/// </summary>
		public int? CommandIndex
		{
			get
			{
				return m_CmdIndex;
			}
		}
		/// <summary>
		/// Get the Command ID
		/// </summary>
		public string ID
		{
			get
			{
				return m_Id;
			}
		}
		/// <summary>
		/// Get the array index
		/// </summary>
		public int IndexInList
		{
			get
			{
				return m_indexInList;
			}
		}
		/// <summary>
		/// Value of the command
		/// </summary>
		public string Value
		{
			get
			{
				// The default index of -1 returns the raw value. Any other index picks that
				// element out of the value list and throws if the list is too short.
				if (m_indexInList == -1)
				{
					return m_value;
				}

				string[] values = Pump4000Utilities.GetStringParametersFromResponse(m_value);
				if (values != null && values.Length > m_indexInList)
				{
					return values[m_indexInList];
				}
				throw new Exception("Array value out of index");
			}
		}
		/// <summary>
		/// Response of the device
		/// </summary>
		public string Response
		{
			get
			{
				return m_Response;
			}

			set
			{
				m_Response = value;
				m_Response.TrimEnd('\n');

				if (m_CmdIndex.HasValue)
				{
					// The reply is judged by the first character after the first '='. With no '=',
					// IndexOf gives -1, so the first character of the reply is checked.
					int colonPos = m_Response.IndexOf('=') + 1;
					switch (colonPos < m_Response.Length ? m_Response[colonPos] : '\0')
					{
						case '.':
							m_Result = ECommunicationResults.Busy;
							break;
						case '!':
							m_Result = ECommunicationResults.Error;
							break;
						// "O" must be followed by "K". Any other letter marks the reply as
						// corrupt.
						case 'O':
							if ((colonPos + 1 < m_Response.Length) && (m_Response[colonPos + 1] == 'K'))
							{
								m_Result = ECommunicationResults.Ok;
							}
							else
							{
								m_Result = ECommunicationResults.Corrupt;
							}
							break;
						default:
						{
							string id;
							// A reply that echoes the command prefix without the value counts as
							// OK. For example, index 42 with id "Id" and value "5" sends
							// "002A~Id=5", and a reply starting with "002A~Id" is accepted.
							if (SendString.Contains("="))
							{
								id = SendString.Remove(SendString.IndexOf('='));
							}
							else
							{
								id = SendString;
							}
							if (Response.StartsWith(id))
							{
								m_Result = ECommunicationResults.Ok;
							}
							else
							{
								m_Result = ECommunicationResults.Corrupt;
							}
						}
						break;
					}
				}
				else
				{
					//Unsolicited message, e.g. status
					m_Result = ECommunicationResults.Ok;
				}

				m_HasResponse = true;
			}
		}

		/// <summary>
		/// Binary data of the package
		/// </summary>
		public char[] DataPackage
		{
			get
			{
				return m_BinPackage;
			}
			set
			{
				m_BinPackage = value;
				m_HasResponse = true;
				m_Result = ECommunicationResults.Data;
			}
		}

		/// <summary>
		/// ASCII String to be send to the device
		/// </summary>
		public string SendString
		{
			get
			{
				string packStr;
				if (string.IsNullOrEmpty(m_value))
				{
					//Request
					packStr = string.Format("{0:X4}~{1:s}", m_CmdIndex, m_Id);
				}
				else
				{
					//Set
					packStr = string.Format("{0:X4}~{1:s}={2:s}", m_CmdIndex, m_Id, m_value);
				}

				return packStr;
			}
		}

		/// <summary>
		/// Successfull receive of a binary package
		/// </summary>
		public bool IsBinary
		{
			get
			{
				// Setting DataPackage leaves the response empty, so an answered package with no
				// text reply is treated as binary.
				return m_HasResponse && string.IsNullOrEmpty(m_Response);
			}
		}

		/// <summary>
		/// Has already been answered by the device
		/// </summary>
		public bool HasResponse
		{
			get
			{
				return m_HasResponse;
			}
		}

		/// <summary>
		/// If the package is an undemanded response of a device
		/// </summary>
		public bool IsUnsolicited
		{
			get
			{
				return string.IsNullOrEmpty(m_Id);
			}
		}

		/// <summary>
		/// The Callback function that will be called after this command has been answered
		/// </summary>
		public Pump4000CommCallback Callback
		{
			get
			{
				return m_Callback;
			}
		}

		/// <summary>
		/// The result of the communication
		/// </summary>
		public ECommunicationResults Result
		{
			get
			{
				return m_Result;
			}
		}

		/// <summary>
		/// Hash Code for placement in a Dictionary
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			if (m_CmdIndex.HasValue)
			{
				// Indexes stay within 0 to 0xFFFF, so the hash equals the sequence number. Every
				// unsolicited package shares -1.
				return m_CmdIndex.Value;
			}
			return -1;
		}

		/// <summary>
		/// Checks if Status Response is from Property
		/// </summary>
		/// <param name="propName"></param>
		/// <returns></returns>
		public bool IsStatusFromProperty(string propName)
		{
			bool isPropertyStatus = false;
			if (!string.IsNullOrEmpty(m_Response) &&
				m_Response.Contains("~" + propName + "="))
				isPropertyStatus = true;
			return isPropertyStatus;
		}

		/// <summary>
		/// Default constructor for automatic new ID
		/// </summary>
		public Pump4000ComPackage()
			: this(string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Constructor for automatic new ID
		/// </summary>
		/// <param name="id">Command ID</param>
		public Pump4000ComPackage(string id)
			: this(id, (Pump4000CommCallback)null)
		{
		}

		/// <summary>
		/// Constructor for automatic new ID
		/// </summary>
		/// <param name="id">Command ID</param>
		/// <param name="cb">Callback for async</param>
		public Pump4000ComPackage(string id, Pump4000CommCallback cb)
			: this(id, string.Empty, cb)
		{
		}

		/// <summary>
		/// Constructor for automatic new ID
		/// </summary>
		/// <param name="id">Command ID</param>
		/// <param name="value">Value of the command</param>
		public Pump4000ComPackage(string id, int value)
			: this(id, value.ToString())
		{
		}

		/// <summary>
		/// Constructor for automatic new ID
		/// </summary>
		/// <param name="id">Command ID</param>
		/// <param name="value">Value of the command</param>
		/// <param name="cb">Callback for async</param>
		public Pump4000ComPackage(string id, int value, Pump4000CommCallback cb)
			: this(id, value.ToString(), cb)
		{
		}

		/// <summary>
		/// Constructor for automatic new ID
		/// </summary>
		/// <param name="id">Command ID</param>
		/// <param name="index">Position in property array</param>
		/// <param name="value">Value of the command</param>
		/// <param name="cb">Callback for async</param>
		public Pump4000ComPackage(string id, int index, int value, Pump4000CommCallback cb)
			: this(id, index, value.ToString(), cb)
		{
		}

		public Pump4000ComPackage(string id, string value)
			: this(id, value, null)
		{
		}

		public Pump4000ComPackage(string id, string value, Pump4000CommCallback cb)
			: this(id, -1, value, cb)
		{
		}

		public Pump4000ComPackage(string id, int index, string value, Pump4000CommCallback cb)
		{
			m_Id = id;
			m_indexInList = index;
			// A positive index prefixes that many commas, so the value lands at that slot of the
			// property array. For example, index 2 and value "7" give ",,7".
			if (index <= 0)
			{
				m_value = value;
			}
			else
			{
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				strBuilder.Append(',', index);
				strBuilder.Append(value);
				m_value = strBuilder.ToString();
			}
			m_Response = string.Empty;
			m_BinPackage = null;
			m_HasResponse = false;
			m_Result = ECommunicationResults.Unknown;
			m_Callback = cb;

			// Only packages with an id or a value get a sequence number. The default constructor
			// builds an unsolicited package with a null index.
			if (!string.IsNullOrEmpty(id) || !string.IsNullOrEmpty(value))
			{
				m_CmdIndex = m_Counter;
				// The shared counter wraps from 0xFFFF back to 0, so the index always fits the
				// four hex digits of the packet prefix.
				if (m_Counter < 0xffff)
				{
					m_Counter++;
				}
				else
				{
					m_Counter = 0;
				}
			}
			else
			{
				m_CmdIndex = null;
			}
		}

		public Pump4000ComPackage(Pump4000ComPackage cmd)
		{
			m_Id = cmd.ID;
			m_value = cmd.m_value;
			m_Response = cmd.Response;
			m_indexInList = cmd.IndexInList;
			if (cmd.DataPackage != null)
			{
				// The binary data is copied into a new array rather than shared with the source
				// package.
				m_BinPackage = new char[cmd.DataPackage.Length];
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
		}
	}
}
