/*
 * Runs a named object either as a local instance that serves method calls arriving over sockets,
 * or as a proxy that forwards calls to a remote instance and raises the events it receives. A
 * proxy's ProxyMethod encodes the method name and arguments into a frame tagged with a fresh call
 * id. It sends the frame and waits for SocketMonitor to match the reply by that id, then decodes
 * the return value and out/ref values. On the serving side, each ListenerComms decodes the frame,
 * invokes the method by reflection and writes back a status, the return value and out/ref values
 * in the same length-prefixed layout. Frames with an all-zero call id are events, which the proxy
 * hands to per-event queue threads or to a one-off thread. Argument bytes come from
 * BinaryFormatter restricted by ExpectedTypeBinder, from a four-byte integer for enums, or from
 * TOFParameterList's own serializer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.Interop
{
	/// <summary>
	/// A generic abstract class for derived shared objects to handle proxying
	/// </summary>
	public abstract partial class SharedObject : SharedObjectInterface, IDisposable
	{
		/// <summary>
		/// Fires events on all clients without involving this class.
		/// </summary>
		/// <param name="sEvent">Event name</param>
		/// <param name="arrParams">Parameters</param>
		protected abstract void RaiseEvent(string sEvent, object[] arrParams);

		/// <summary>
		/// Converts a byte stream to an object, any object, using a memory stream.
		/// </summary>
		/// <param name="buffer">Buffer containing data</param>
		/// <param name="iOffset">bytes to discard at the beginning.</param>
		/// <param name="iLen">number of bytes to use from the array after the offset.</param>
		/// <returns>The reconstituted object.</returns>
		private static object ByteArrayToObj(Type t, byte[] buffer, int iOffset, int iLen)
		{
			// The binder rejects any type outside the allowed set while the graph is read; t only
			// widens which assembly is accepted, it does not force the result's type.
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new ExpectedTypeBinder(t);
			MemoryStream ms = new MemoryStream(buffer, iOffset, iLen);
			// A rejected or unresolvable type surfaces here as a SerializationException, which
			// propagates to the caller; ProcessMessage turns it into an exception reply.
			object obj = bf.Deserialize(ms);
			ms.Dispose();
			return obj;
		}

		/// <summary>
		/// Limits the types that may be reconstituted from a byte stream.
		/// </summary>
		private sealed class ExpectedTypeBinder : SerializationBinder
		{
			/// <summary>
			/// Type the caller expects to decode; its assembly is admitted in addition to this
			/// class's own assembly.
			/// </summary>
			private readonly Type m_typeExpected;

			public ExpectedTypeBinder(Type t)
			{
				m_typeExpected = t;
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				// With throwOnError false, a name that cannot be resolved gives null and is
				// refused the same way as a disallowed type.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
					throw new SerializationException("Type not permitted: " + typeName);
				return type;
			}

			private bool IsAllowed(Type type)
			{
				// Arrays, pointers and by-ref types are judged by their element type, so int[]
				// passes because int is primitive.
				if (type.HasElementType)
					return IsAllowed(type.GetElementType());
				// All generic arguments must pass, and the generic type itself must still pass the
				// checks below; List<string> passes because string is allowed and its namespace
				// matches.
				if (type.IsGenericType)
				{
					foreach (Type arg in type.GetGenericArguments())
						if (!IsAllowed(arg))
							return false;
				}
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
					type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
					return true;
				// Any type in that namespace passes by name alone, for example Dictionary<int,
				// string> once both arguments passed above.
				if (type.Namespace == "System.Collections.Generic")
					return true;
				Assembly asm = type.Assembly;
				// Excluding the core library's assembly means an expected type such as int does
				// not admit every core type.
				return asm == typeof(SharedObject).Assembly ||
					(m_typeExpected != null && asm == m_typeExpected.Assembly && asm != typeof(object).Assembly);
			}
		}

		private delegate object ByteArrayToObjDelegate(Type t,byte[] buffer, int iOffset, int iLen);
		/// <summary>
		/// Converts an object to an array of bytes using a memory stream. Don't forget to pass it through the
		/// deserializer class.
		/// </summary>
		/// <param name="obj">Object to be converted to a byte stream</param>
		/// <returns>returns the byte array.</returns>
		private static byte[] ObjToByteArray(Object obj)
		{
			byte[] arrBytes = null;
			// A null object yields null, which the callers write as a zero length prefix.
			if (obj != null)
			{
				BinaryFormatter bf = new BinaryFormatter();
				MemoryStream ms = new MemoryStream();
				try
				{
					bf.Serialize(ms, obj);
				}
				catch (Exception ex)
				{
					// The failure is traced and not rethrown; ToArray below then returns whatever
					// was written so far, which may be empty.
					Tracer.Exception(ex);
				}
				arrBytes = ms.ToArray();
				if (ms != null)
					(ms as IDisposable).Dispose();
			}
			return arrBytes;
		}
		private delegate byte[] ObjToByteArrayDelegate(object obj);

		private static byte[] EnumToByteArray(Object obj)
		{
			// Unboxing to int requires the enum's underlying type to be Int32, otherwise the cast
			// throws; the value travels as four bytes in BitConverter's machine byte order.
			return BitConverter.GetBytes((int)obj);
		}

		private static object ByteArrayToEnum(Type t, byte[] buffer, int iOffset, int iLen)
		{
			// t and iLen are not used: exactly four bytes at iOffset are read and a boxed Int32 is
			// returned, not a value of type t.
			return BitConverter.ToInt32(buffer, iOffset);
		}

		private static byte[] TOFParameterListToByteArray(object obj)
		{
			// TOFParameterList writes itself through its own Serialize instead of BinaryFormatter.
			BinaryWriter bw = new BinaryWriter(new MemoryStream());
			((TOFParameterList)obj).Serialize(bw);
			byte[] arrBytes = (bw.BaseStream as MemoryStream).ToArray();
			bw.Close();
			return arrBytes;
		}

		private static object ByteArrayToTOFParameterList(Type t, byte[] buffer, int iOffset, int iLen)
		{
			// Reads from the buffer slice only, mirroring TOFParameterListToByteArray.
			TOFParameterList obj = new TOFParameterList();
			BinaryReader br = new BinaryReader(new MemoryStream(buffer, iOffset, iLen));
			obj.Deserialize(br);
			br.Close();
			return obj;
		}

		private partial class ListenerComms : SocketComms
		{
			protected override void ProcessMessage(byte[] message)
			{
				// Message layout: 16-byte call id, 4-byte name length at offset 16, UTF-16 method
				// name from offset 20, then each argument as a 4-byte length followed by its
				// bytes.
				Int32 iFullLen = BitConverter.ToInt32(message, 16);
				String sMethod = "";
				if (iFullLen > 0)
					sMethod = Encoding.Unicode.GetString(message, 20, iFullLen);
				byte[] bytesRet = null;
				try
				{
					int iParamsLen;
					int iIdx = iFullLen + 20;
					// Only public instance methods are found by name. An unknown name gives null,
					// which throws on GetParameters, and an overloaded name throws
					// AmbiguousMatchException; either way the catch below sends an exception
					// reply.
					MethodInfo mi = m_typeActual.GetMethod(sMethod,BindingFlags.Instance|BindingFlags.Public);
					object[] arrParams = new object[mi.GetParameters().Length];
					for (int x = 0; x < mi.GetParameters().Length; x++)
					{
						ParameterInfo info = mi.GetParameters()[x];
						// A zero length means the caller sent null for this argument.
						iParamsLen = BitConverter.ToInt32(message, iIdx);
						iIdx += 4;
						if (iParamsLen == 0)
							arrParams[x] = null;
						else if (info.ParameterType.IsEnum)
							arrParams[x] = ByteArrayToEnum(info.ParameterType, message, iIdx, iParamsLen);
						else
							arrParams[x] = ByteArrayToObj(info.ParameterType,message, iIdx, iParamsLen);
						iIdx += iParamsLen;
					}
					// Exceptions thrown by the target arrive wrapped in TargetInvocationException,
					// so the message sent back is the wrapper's.
					object objRet = mi.Invoke(m_objActual, arrParams);
					// The base size is 16 id + 4 name length + name + 4 status + 4 return length
					// prefix, i.e. 28 plus the name bytes.
					iParamsLen = 28 + iFullLen;
					List<byte[]> arrBuffers = new List<byte[]>();
					byte[] arrRetBytes = null;
					if (objRet != null)
					{
						if (mi.ReturnType.IsEnum)
							arrRetBytes = EnumToByteArray(objRet);
						else
							arrRetBytes = ObjToByteArray(objRet);
						iParamsLen = arrRetBytes.Length + iParamsLen;
					}
					// Added even when null so the return value always occupies the first slot of
					// the reply.
					arrBuffers.Add(arrRetBytes);
					for (int x = 0; x < mi.GetParameters().Length; x++)
					{
						ParameterInfo info = mi.GetParameters()[x];
						// Only out and ref arguments are echoed back, in declaration order, after
						// the return value.
						if (info.IsOut || info.ParameterType.IsByRef)
						{
							if (info.ParameterType.IsEnum)
								arrRetBytes = EnumToByteArray(arrParams[x]);
							else if(typeof(TOFParameterList) == info.ParameterType)
								arrRetBytes = TOFParameterListToByteArray(arrParams[x]);
							else
								arrRetBytes = ObjToByteArray(arrParams[x]);
							// A null value costs only its 4-byte zero length prefix.
							if (arrRetBytes == null)
								iParamsLen += 4;
							else
								iParamsLen = arrRetBytes.Length + iParamsLen + 4;
							arrBuffers.Add(arrRetBytes);
						}
					}
					// Example: name "Go" gives iFullLen 4; with a void result and no out arguments
					// the reply is 32 bytes: 24 copied header bytes, a zero status and a zero
					// return length.
					bytesRet = new byte[iParamsLen];
					iIdx = 20 + iFullLen; // Where we start at
					// The call id and method name are copied unchanged so the proxy can match the
					// reply to its waiting call.
					Array.Copy(message, bytesRet, iIdx);
					BitConverter.GetBytes(0).CopyTo(bytesRet, iIdx); // Zero length exception
					int iCopyAt = 20 + 4 + iFullLen; // Where we start at
					foreach (byte[] buf in arrBuffers)
					{
						if (buf == null)
						{
							BitConverter.GetBytes(0).CopyTo(bytesRet, iCopyAt);
							iCopyAt += 4;
						}
						else
						{
							BitConverter.GetBytes(buf.Length).CopyTo(bytesRet, iCopyAt);
							buf.CopyTo(bytesRet, iCopyAt + 4);
							iCopyAt = buf.Length + iCopyAt + 4;
						}
					}
				}
				catch (Exception ex)
				{
					Tracer.Exception(ex, true, false);
					byte[] arrException = Encoding.Unicode.GetBytes(ex.Message);
					// Exception reply: copied header, status UInt32.MaxValue, 4-byte message
					// length, then the UTF-16 message; 28 plus the name covers the fixed parts.
					bytesRet = new byte[iFullLen + arrException.Length + 28];
					int iCopyAt = 20 + iFullLen;
					Array.Copy(message, bytesRet, iCopyAt);
					// The proxy treats any nonzero status as failure and reads the message after
					// it.
					BitConverter.GetBytes(UInt32.MaxValue).CopyTo(bytesRet, iCopyAt);
					BitConverter.GetBytes((UInt32)arrException.Length).CopyTo(bytesRet, iFullLen+24);
					if( arrException.Length > 0 )
						arrException.CopyTo(bytesRet, iFullLen+28);
				}
				try
				{
					// Holding m_csWrite keeps the signature, length and body of one frame together
					// against any other holder of this mutex; write errors are dropped.
					m_csWrite.WaitOne();
					// Each frame is the 8-byte signature, a 4-byte body length, then the body.
					byte[] bytesResp =Encoding.UTF8.GetBytes("TOFDS_01");
					WriteSocket(bytesResp, 0);
					bytesResp = BitConverter.GetBytes((UInt32)bytesRet.Length);
					WriteSocket(bytesResp, 0);
					WriteSocket(bytesRet, 0);
				}
				catch (Exception)
				{
				}
				finally
				{
					m_csWrite.ReleaseMutex();
				}
			}

			protected override IPEndPoint ServerEndPoint()
			{
				// Port 0 lets the operating system choose the listening port.
				IPEndPoint iep = new IPEndPoint(IPAddress.Parse(Preferences.LocalIP), 0);
				RegistryKey rk = null;
				RegistryKey rkSub = null;
				try
				{
					rk = Preferences.AppRegistryKey;
					if (rk != null)
					{
						rkSub = rk.OpenSubKey("SharedObject");
						if (rkSub != null)
						{
							String sIP = Preferences.LocalIP;
							// A non-empty string value ConnectionInterfaceIP under the
							// SharedObject subkey overrides Preferences.LocalIP; a present subkey
							// without it still yields the default address.
							Object oTmp = rkSub.GetValue("ConnectionInterfaceIP");
							if( (oTmp!=null)&&(typeof(String).IsInstanceOfType(oTmp) )&&(!String.IsNullOrEmpty(oTmp.ToString()) ) )
								sIP = oTmp.ToString();
							iep = new IPEndPoint(IPAddress.Parse(sIP), 0);
						}
					}
				}
				finally
				{
					// Both keys are closed here, including the one obtained from
					// Preferences.AppRegistryKey.
					if (rkSub != null)
					{
						rkSub.Close();
						(rkSub as IDisposable).Dispose();
					}
					if (rk != null)
					{
						rk.Close();
						(rk as IDisposable).Dispose();
					}
				}
				Tracer.Info("SOLC::ServerEndPoint = " + iep.ToString());
				return iep;
			}

			private SharedObject m_objActual = null;
			private Type m_typeActual = null;
			private Mutex m_csWrite = null;

			/// <summary>
			/// Serves calls for obj: methods are looked up on its runtime type, its FireEvent is
			/// subscribed, and listening starts at once.
			/// </summary>
			public ListenerComms(SharedObject obj, string sName)
				: base(sName)
			{
				m_csWrite = new Mutex();
				m_objActual = obj;
				m_typeActual = obj.GetType();
				m_objActual.FireEvent += new SharedObject.FireEventDelegate(FireEvent);
				m_bCloseWithClient = true;
				StartListening();
			}

			/// <summary>
			/// A new delegate over the same target and method compares equal, so this removes the
			/// handler added in the constructor.
			/// </summary>
			public void DisconnectEvent()
			{
                if (m_objActual != null)
                {
                    m_objActual.FireEvent -= new SharedObject.FireEventDelegate(FireEvent);
                }
			}

			/// <summary>
			/// True only while a client socket exists and reports connected; AddNewConnection
			/// treats any other listener as dead.
			/// </summary>
			public bool IsConnected
			{
				get
				{
					if (m_clientSocket != null && m_clientSocket.Connected)
						return true;
					return false;
				}
			}
		}
		protected delegate void FireEventDelegate(string sEvent, object[] arrObj);
		/// <summary>
		/// Subscribed by each ListenerComms; raised only through InvokeFireEvent.
		/// </summary>
		private event FireEventDelegate FireEvent;

		/// <summary>
		/// Only a local instance raises FireEvent; on a proxy the call does nothing. The delegate
		/// is copied first so a concurrent unsubscribe cannot null it between the check and the
		/// call.
		/// </summary>
		protected void InvokeFireEvent(string sEvent, object[] arrArgs)
		{
			if (!m_isProxy)
			{
				FireEventDelegate fea = FireEvent;
				if (fea != null)
					fea(sEvent, arrArgs);
			}
		}

        /// <summary>
        /// Host entries given to the proxy constructor, without duplicates.
        /// </summary>
        private List<string> m_lstHosts = null;
        /// <summary>
        /// Listeners serving remote clients for this object; pruned by AddNewConnection and
        /// RemoveConnection.
        /// </summary>
        private List<ListenerComms> m_listListeners = null;
        /// <summary>
        /// Event names requested through AddEventQueue, kept even while no proxy connection exists.
        /// </summary>
        private List<string> m_listEventQueues = null;
        protected bool m_isProxy = false;
        protected string m_sSharedObjectName = null;
        // Proxy data
		private partial class ProxyComms : SocketComms
		{
			/// <summary>
			/// Does nothing; replies and events on m_proxySocket are parsed in SocketMonitor.
			/// </summary>
			protected override void ProcessMessage(byte[] message)
			{
			}
			protected override IPEndPoint ServerEndPoint()
			{
				return null;
			}

			private SocketEx m_proxySocket = null;
			/// <summary>
			/// Replies keyed by call id string, stored by SocketMonitor and taken by ProxyMethod.
			/// </summary>
			private Dictionary<string, byte[]> m_queueReceived = null;
			/// <summary>
			/// Wait handles of synchronous calls still awaiting a reply, keyed by call id string.
			/// </summary>
			private Dictionary<string, ManualResetEvent> m_pendingEvents = null;
			
			SharedObject m_objProxy = null;
			/// <summary>
			/// Guards m_queueReceived; SocketMonitor takes it only while holding m_csPendingEvts.
			/// </summary>
			private Mutex m_csQueueRecd = null;
			private Mutex m_csPendingEvts = null;

			public Boolean Connected
			{
				get
				{
					if (m_proxySocket != null && m_proxySocket.Connected)
						return true;
					return false;
				}
			}

			/// <summary>
			/// Reads frames from m_proxySocket until m_evtClose is set, the socket goes away, or a
			/// read throws, then tears the socket down.
			/// </summary>
			public void SocketMonitor()
			{
				try
				{
					while (!m_evtClose.WaitOne(0))
					{
						SocketEx socketCopy = m_proxySocket;
						if (socketCopy == null || (socketCopy.Connected == false))
							break;
						try
						{
							byte[] arrSig = null;
							string sSig = "";
							string sInSig = "TOFDS_01";

							arrSig = new byte[8];
							// Resynchronizes on the signature: only the missing number of bytes is
							// read, then leading characters are dropped until what remains is a
							// prefix of it.
							while (sSig != "TOFDS_01")
							{
								socketCopy = m_proxySocket;
								if (socketCopy == null || (socketCopy.Connected == false) || m_evtClose.WaitOne(0))
									break;
								if (ReadSocket(m_proxySocket, arrSig, 8 - sSig.Length))
									sSig += Encoding.UTF8.GetString(arrSig, 0, 8 - sSig.Length);
								// Example: reading "xxTOFDS_" trims to "TOFDS_", so the next pass
								// reads just two bytes to complete the signature.
								while ((sSig != "") && (!sInSig.StartsWith(sSig)))
									sSig = sSig.Substring(1);
							}

							socketCopy = m_proxySocket;
                            if (socketCopy != null && socketCopy.Connected && !m_evtClose.WaitOne(0))
							{
								byte[] arrLen = new byte[4];
								if (ReadSocket(m_proxySocket, arrLen, 4))
								{
									// Body length followed by the body in the layout
									// ProcessMessage writes: call id, name length, name, then the
									// rest.
									int iLen = BitConverter.ToInt32(arrLen, 0);
									byte[] data = new byte[iLen];
									if (ReadSocket(m_proxySocket, data, iLen))
									{
										byte[] arrGuidBytes = new byte[16];
										Array.Copy(data, 0, arrGuidBytes, 0, 16);
										Guid guidResp = new Guid(arrGuidBytes);
										Guid guidEmpty = new Guid();
										int iMethodsLen = BitConverter.ToInt32(data, 16);
										String sMethod = "";
										if (iMethodsLen > 0)
											sMethod = Encoding.Unicode.GetString(data, 20, iMethodsLen);
										// arrRest holds everything after the name: status and
										// values for replies, or length-prefixed arguments for
										// events.
										byte[] arrRest = new byte[data.Length - 20 - iMethodsLen];
										Array.Copy(data, iMethodsLen+20, arrRest, 0, arrRest.Length);
										// An all-zero call id marks an event, not a reply.
										if (guidResp == guidEmpty)
										{
											// Events!
											if (m_mapEventThreads.ContainsKey(sMethod))
											{
												try
												{
													Monitor.Enter(m_mapEventThreads);
													KeyValuePair<Thread, List<FireEventArgs>> kvp = m_mapEventThreads[sMethod];
													kvp.Value.Add(new FireEventArgs(sMethod, arrRest));
													// The queue thread exits once its list is empty, so
													// a new one is started when the previous one has
													// finished.
													if (m_mapEventThreads[sMethod].Key.IsAlive == false)
													{
														Thread thrd = Preferences.AllocateThread(new ParameterizedThreadStart(ProxyEvent), "Event " + sMethod + " Proxy Event Queue");
														m_mapEventThreads[sMethod] = new KeyValuePair<Thread, List<FireEventArgs>>(thrd, m_mapEventThreads[sMethod].Value);
														m_mapEventThreads[sMethod].Key.Start(sMethod);
													}
												}
												finally
												{
													Monitor.Exit(m_mapEventThreads);
												}
											}
											else
											{
												// if no queue just fire within seperate thread
												Thread thrd = Preferences.AllocateThread(new ParameterizedThreadStart(NonQueuedProxyEvent), "Sequencer " + sMethod + "Event");
												// Without a queue, each event runs on its own
												// thread, so order between events is not kept.
												thrd.Start(new FireEventArgs(sMethod, arrRest));
											}
										}
										else
										{
											try
											{
												// A reply is delivered only if a synchronous call
												// with that id is still registered.
												m_csPendingEvts.WaitOne();
												if (m_pendingEvents.ContainsKey(guidResp.ToString()))
												{
													try
													{
														m_csQueueRecd.WaitOne();
														m_queueReceived.Add(guidResp.ToString(), arrRest);
													}
													finally
													{
														m_csQueueRecd.ReleaseMutex();
													}
													// The reply is stored before the event is set, so
													// the woken caller finds it.
													m_pendingEvents[guidResp.ToString()].Set();
												}
												else if ((BitConverter.ToUInt32(arrRest, 0) != 0))
												{
													// Exception thrown ; )
													Int32 iLenTmp = BitConverter.ToInt32(arrRest, 4);
													// Replies with no waiting caller are dropped; only
													// failures are written to the debug output.
													String sException = Encoding.Unicode.GetString(arrRest, 8, iLenTmp);
													Debug.WriteLine("Exception:" + sException);
												}
											}
											catch (Exception)
											{
											}
											finally
											{
												m_csPendingEvts.ReleaseMutex();
											}
										}
									}
								}
							}
						}
						catch (Exception ex)
						{
							// Any read or parse failure ends monitoring and disposes the socket.
							Debug.WriteLine("Close SharedObject socket:" + ex.Message);
							SocketEx socket = m_proxySocket;
							if (socket != null)
							{
								socket.Disconnect(false);
								m_proxySocket.Close();
								IDisposable dispose = m_proxySocket as IDisposable;
								if (dispose != null)
									dispose.Dispose();
								m_proxySocket = null;
							}
							break;
						}
					}
					// Reached when the loop ends without an exception; NullReferenceExceptions
					// from these calls are caught and ignored.
					if (m_proxySocket != null)
					{
						Tracer.Info("Close ProxySocket (outside loop)");
						try
						{
							if (m_proxySocket.Connected)
								m_proxySocket.Disconnect(false);
						}
						catch (NullReferenceException nulEx)
						{
							String sOut = nulEx.Message;
						}
						catch (Exception ex)
						{
							Tracer.Exception(ex);
						}

						try
						{
							m_proxySocket.Close();
						}
						catch (NullReferenceException nulEx)
						{
							String sOut = nulEx.Message;
						}
						catch (Exception ex)
						{
							Tracer.Exception(ex);
						}
						IDisposable dispose = m_proxySocket as IDisposable;
						if (dispose != null)
							dispose.Dispose();
						m_proxySocket = null;
					}
				}
				catch (Exception ex)
				{
					Tracer.Exception(ex, true, false);
				}
			}
			/// <summary>
			/// Sends one call; when bAsync is false, waits for the reply, throws on a failure
			/// status and writes returned out/ref values into arrObj.
			/// </summary>
			public object ProxyMethod(string sMethodName, bool bAsync, object[] arrObj)
			{
				object objRet = null;

				SocketEx socketCopy = m_proxySocket;
				if (socketCopy != null && socketCopy.Connected)
				{
					Guid guidCall = Guid.NewGuid();
					if (!bAsync)
					{
						// Registered before sending so a fast reply already finds the entry.
						ManualResetEvent mre = new ManualResetEvent(false);
						try
						{
							m_csPendingEvts.WaitOne();
							m_pendingEvents.Add(guidCall.ToString(), mre);
						}
						finally
						{
							m_csPendingEvts.ReleaseMutex();
						}
					}

					List<byte[]> arrBuffers = new List<byte[]>();
					byte[] arrParam = Encoding.Unicode.GetBytes(sMethodName);
					// 20 covers the 16-byte id and the name's length prefix; each argument then
					// adds 4 plus its bytes.
					int iLen = arrParam.Length + 20;
					arrBuffers.Add(arrParam);
					byte[] arrBytes = null;
					if (arrObj != null)
					{
						for (int x = 0; x < arrObj.Length; x++)
						{
							object obj = arrObj[x];
							if (obj == null)
							{
								iLen += 4;
								arrBuffers.Add(null);
							}
							else
							{
								if (obj.GetType().IsEnum)
									arrBytes = EnumToByteArray(obj);
								else
									arrBytes = ObjToByteArray(obj);
								iLen = arrBytes.Length + iLen + 4;
								arrBuffers.Add(arrBytes);
							}
						}
					}
					// 12 extra bytes hold the 8-byte signature and the length field; the call id
					// starts at 12 and the name's length prefix at 28.
					byte[] data = new byte[iLen + 12];
					Encoding.UTF8.GetBytes("TOFDS_01").CopyTo(data, 0);
					BitConverter.GetBytes(iLen).CopyTo(data, 8);
					guidCall.ToByteArray().CopyTo(data, 12);
					int iIdx = 28; 
					foreach(byte[] buf in arrBuffers)
					{
						if (buf == null)
						{
							BitConverter.GetBytes(0).CopyTo(data, iIdx);
							iIdx += 4;
						}
						else
						{
							BitConverter.GetBytes(buf.Length).CopyTo(data, iIdx);
							buf.CopyTo(data, iIdx + 4);
							iIdx = buf.Length + iIdx + 4;
						}
					}
					m_proxySocket.Send(data);

					// Replies are awaited for 30 seconds, and without limit for FlashFirmware,
					// with the name compared case-insensitively.
					int siResponseTimeout = 30000;
					if (0 == String.Compare("FlashFirmware", sMethodName, true))
					{
						siResponseTimeout = -1;
					}

					if (!bAsync)
					{
						DateTime dtnow = DateTime.Now;

						WaitHandle[] wait = new WaitHandle[2];
						wait[0] = m_pendingEvents[guidCall.ToString()];
						wait[1] = m_evtClose;
						// Wakes on the reply (index 0), on m_evtClose (index 1) or on timeout;
						// only index 0 decodes anything.
						int iWaitIdx = WaitHandle.WaitAny(wait, siResponseTimeout);
						if (0 == iWaitIdx)
						{
							byte[] arrReply = null;
							try
							{
								m_csPendingEvts.WaitOne();
								ManualResetEvent mre;
								if (m_pendingEvents.TryGetValue(guidCall.ToString(), out mre))
								{
									// The using block disposes the ManualResetEvent before its
									// entry is removed.
									using (mre)
									{
									}
									m_pendingEvents.Remove(guidCall.ToString());
								}
							}
							finally
							{
								m_csPendingEvts.ReleaseMutex();
							}
							try
							{
								m_csQueueRecd.WaitOne();
								if (m_queueReceived.ContainsKey(guidCall.ToString()))
								{
									arrReply = m_queueReceived[guidCall.ToString()];
									m_queueReceived.Remove(guidCall.ToString());
								}
							}
							finally
							{
								m_csQueueRecd.ReleaseMutex();
							}

							if (arrReply != null)
							{
								// Zero status means success: the return value's length is at
								// offset 4 and its bytes from offset 8.
								if (BitConverter.ToUInt32(arrReply, 0) == 0)
								{
									MethodInfo mi = m_objProxy.GetType().GetMethod(sMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
									iLen = BitConverter.ToInt32(arrReply, 4);
									iIdx = 8;
									if (iLen > 0)
									{
										if (mi.ReturnType != null && mi.ReturnType.IsEnum)
											objRet = ByteArrayToEnum(mi.ReturnType, arrReply, 8, iLen);
										else if(mi.ReturnType != null)
											objRet = ByteArrayToObj(mi.ReturnType, arrReply, 8, iLen);
										iIdx = iLen + 8;
									}
									for (int x = 0; x < mi.GetParameters().Length; x++)
									{
										ParameterInfo pi = mi.GetParameters()[x];
										// Only out and ref parameters have slots, matching the
										// order ProcessMessage wrote them.
										if (!pi.IsOut && !pi.ParameterType.IsByRef)
											continue;
										iLen = BitConverter.ToInt32(arrReply, iIdx);
										iIdx += 4;
										// A zero length leaves arrObj[x] as the caller passed it.
										if (iLen > 0)
										{
											if (pi.ParameterType.IsEnum)
												arrObj[x] = ByteArrayToEnum(pi.ParameterType, arrReply, iIdx, iLen);
											else
												arrObj[x] = ByteArrayToObj(pi.ParameterType, arrReply, iIdx, iLen);
											iIdx = iLen + iIdx;
										}
									}
								}
								else
								{
									Int32 iLenTmp = BitConverter.ToInt32(arrReply, 4);
									String sException = "";
									if (iLenTmp > 0)
										sException = Encoding.Unicode.GetString(arrReply, 8, iLenTmp);
									// The remote failure is rethrown locally with only its
									// message.
									throw new Exception(sException);
								}
							}
						}
						else if (258 == iWaitIdx)
						{
							// 258 is WaitHandle.WaitTimeout; the timeout is only traced and null
							// is returned.
							Object[] arrArgs = new Object[2];
							arrArgs[0] = (Object)siResponseTimeout;
							arrArgs[1] = (Object)sMethodName;
							Tracer.InfoFormat("Event wait timed out after {0}ms '{1}'", arrArgs);
						}
						// some debugging, not core functionality - FlashFirmware takes 
						// horrifically long to complete and the timing has to be recorded to validate performance
						if (0 == String.Compare("FlashFirmware", sMethodName, true))
						{
							Object[] arrArgs = new Object[1];
							// Measured from just before the wait, so it covers the wait and
							// decoding.
							TimeSpan tsp = DateTime.Now - dtnow;
							arrArgs[0] = (Object)tsp.TotalMilliseconds;
							Tracer.InfoFormat("FlashFirmware time taken {0}ms", arrArgs);
						}
					}
				}
				return objRet;
			}

			/// <summary>
			/// Event name with its undecoded argument bytes, queued or handed to a thread.
			/// </summary>
			private class FireEventArgs
			{
				public String Name;
				public byte[] Params;

				public FireEventArgs(String sName, byte[] bArgs)
				{
					Name = sName;
					Params = bArgs;
				}
			} // End class FireEventArgs

			/// <summary>
			/// Decodes an event's arguments against the handler method registered under its name
			/// and raises it on the proxy object; exceptions are traced, not rethrown.
			/// </summary>
			public void NonQueuedProxyEvent(object args)
			{
				Tracer.FunctionPrologue();
				try
				{
					FireEventArgs fea = (FireEventArgs)args;
					// These checks only trace the condition.
					if (fea == null)
						Tracer.Info("NonQueuedProxyEvent: fea is null");
					else if(String.IsNullOrEmpty(fea.Name))
						Tracer.Info("NonQueuedProxyEvent: fea name is null");
					else if (m_mapEventMethods == null)
						Tracer.Info("NonQueuedProxyEvent: m_mapEventMethods is null");
                    if (m_objProxy != null && m_mapEventMethods.ContainsKey(fea.Name))
					{
						MethodInfo mi = m_mapEventMethods[fea.Name];
						int idx = 0;
						List<object> lstParams = new List<object>();
						foreach(ParameterInfo pi in mi.GetParameters())
						{
							// A parameter of type object named sender or _sender, in any case,
							// takes no bytes from the event data.
							if (pi.ParameterType.FullName == "System.Object" &&
								((pi.Name.ToLower() == "sender") || (pi.Name.ToLower() == "_sender")))
								continue;

							// Each remaining parameter consumes a 4-byte length and that many
							// bytes, in declaration order.
							int dataLen = BitConverter.ToInt32(fea.Params, idx);
							idx += 4;
							if (pi.ParameterType.IsEnum)
								lstParams.Add(ByteArrayToEnum(pi.ParameterType, fea.Params, idx, dataLen));
							else
								lstParams.Add(ByteArrayToObj(pi.ParameterType, fea.Params, idx, dataLen));
							idx = dataLen + idx;
						}
						m_objProxy.RaiseEvent(fea.Name, lstParams.ToArray());
					}
				}
				catch (Exception ex)
				{
					Tracer.Info(ex.Message + "\r\n" + ex.StackTrace);
				}
				Tracer.FunctionEpilogue();
			}


			/// <summary>
			/// Queue worker for one event name: takes events from the head of its list under the
			/// map's lock and raises them one by one until the list is empty or m_evtClose is set.
			/// </summary>
			public void ProxyEvent(object args)
			{
				Tracer.FunctionPrologue();
				String sEvent = (String)args;
				try
				{
					while (!m_evtClose.WaitOne(0))
					{
						if (m_mapEventThreads[sEvent].Value.Count <= 0 || m_evtClose.WaitOne(0))
							break;
						FireEventArgs fea = null;
						try
						{
							Monitor.Enter(m_mapEventThreads);
							KeyValuePair<Thread, List<FireEventArgs>> kvpInner = m_mapEventThreads[sEvent];
							fea = kvpInner.Value[0];
							kvpInner = m_mapEventThreads[sEvent];
							// Removing under the lock keeps the head consistent with SocketMonitor
							// appending to the same list.
							kvpInner.Value.RemoveAt(0);
						}
						finally
						{
							Monitor.Exit(m_mapEventThreads);
						}
						NonQueuedProxyEvent(fea);
					}
				}
				catch (Exception ex)
				{
					Tracer.Info("Exception:Event Queue " + sEvent);
					Tracer.Exception(ex, true, false);
				}
				Tracer.FunctionEpilogue();
			}
			/// <summary>
			/// Per event name, the worker thread and its pending events; the map object itself is
			/// the lock.
			/// </summary>
			private Dictionary<string, KeyValuePair<Thread, List<FireEventArgs>> > m_mapEventThreads = null;

			/// <summary>
			/// Handler method per event name, used by NonQueuedProxyEvent to decode arguments.
			/// </summary>
			private Dictionary<string, MethodInfo> m_mapEventMethods = null;


			/// <summary>
			/// Creates the queue for an event name if missing, keeping an existing list, and starts
			/// a worker when none is alive.
			/// </summary>
			public void AddEventQueue(string sEventName)
			{
				try
				{
					Monitor.Enter(m_mapEventThreads);
					KeyValuePair<Thread, List<FireEventArgs>> kvpBase = new KeyValuePair<Thread, List<FireEventArgs>>(null, new List<FireEventArgs>());
					KeyValuePair<Thread, List<FireEventArgs>> kvp = kvpBase;
					if(m_mapEventThreads.ContainsKey(sEventName))
						 m_mapEventThreads.TryGetValue(sEventName, out kvp);
					// The started worker finds an empty list and exits at once; SocketMonitor
					// starts another when an event arrives.
					if (!m_mapEventThreads.ContainsKey(sEventName) || m_mapEventThreads[sEventName].Key.IsAlive == false)
					{
						Thread thrd = Preferences.AllocateThread(new ParameterizedThreadStart(ProxyEvent), "Event " + sEventName + " Proxy Event Queue");
						m_mapEventThreads[sEventName] = new KeyValuePair<Thread, List<FireEventArgs>>(thrd, kvp.Value);
						m_mapEventThreads[sEventName].Key.Start(sEventName);
					}
				}
				finally
				{
					Monitor.Exit(m_mapEventThreads);
				}
			}

		} // End class ProxyComms
		private ProxyComms m_proxy = null;
		/// <summary>
		/// Remembers the name without duplicates and, when a proxy connection exists, registers the
		/// queue with it.
		/// </summary>
		public void AddEventQueue(string sEventName)
		{
            if (!m_listEventQueues.Contains(sEventName))
                m_listEventQueues.Add(sEventName);

			ProxyComms comms = m_proxy;
			if (comms != null)
				comms.AddEventQueue(sEventName);
		}

		/// <summary>
		/// Instantiate as proxy class that connects to a remote shared object with a known URL.
		/// </summary>
		/// <param name="sHosts">Hostnames and port numbers.</param>
		public SharedObject(List<string> sHosts, string sInstanceId)
		{
			// Duplicate hosts are skipped; the object starts in proxy mode under sInstanceId.
			if (m_lstHosts == null)
				m_lstHosts = new List<string>();
            if (m_listListeners == null)
                m_listListeners = new List<ListenerComms>();
			foreach (string sHost in sHosts)
			{
				if (!m_lstHosts.Contains(sHost))
					m_lstHosts.Add(sHost);
			}
			m_isProxy = true;
			m_sSharedObjectName = sInstanceId;
            m_listEventQueues = new List<string>();
		}

        /// <summary>
        /// Prunes dead listeners, then adds a listener for the object registered under sIdentifier
        /// and returns its IP string.
        /// </summary>
        public virtual String AddNewConnection(string sIdentifier)
        {
            bool bChange = false;
            ListenerComms connection;
            // Any listener whose client socket is missing or not connected counts as dead and is
            // unsubscribed, removed and closed; the outer loop repeats until a pass removes
            // nothing.
            do
            {
                bChange = false;
                // Close any dead connections first
                for (int x=0; x<m_listListeners.Count; x++)
                {
                    connection=m_listListeners[x];
                    if (!connection.IsConnected)
                    {
                        connection.DisconnectEvent();
                        m_listListeners.Remove(connection);
                        connection.Close();
                        bChange = true;
                        x--;
                    }
                }
            } while (bChange);

            // The served object comes from SharedObjectManager, not necessarily this instance; the
            // listener count distinguishes the listener names.
            connection = new ListenerComms((SharedObject)SharedObjectManager.Manager.GetSharedObject(sIdentifier), sIdentifier + " Listener " + m_listListeners.Count);
            connection.Disconnected += new EventHandler(OnListenerDisconnected);
            // Waits until the listener is up so ServerIPString has an address to report.
            connection.BlockUntilListening();
            String sIP = connection.ServerIPString();
            m_listListeners.Add(connection);
            if (string.IsNullOrEmpty(sIP))
                Tracer.Info("-->IP Address cannot be blank!<--");
            Tracer.Info("Added listener on " + sIP + ". Now " + m_listListeners.Count + " on SharedObject " + m_sSharedObjectName);
            return sIP;
        }

        /// <summary>
        /// Removes the listener by its server IP; failures are traced.
        /// </summary>
        public void OnListenerDisconnected(object sender,EventArgs e)
        {
            try
            {
                RemoveConnection((sender as ListenerComms).ServerIPString());
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Compares IP strings case-insensitively, removes only the first match, and returns
        /// whether one was removed.
        /// </summary>
        public virtual bool RemoveConnection(String sConnIP)
        {
            bool bRet = false;
            for (int x = 0; x < m_listListeners.Count; x++)
            {
                ListenerComms connection = m_listListeners[x];
                if (String.Compare(connection.ServerIPString(), sConnIP, true) == 0)
                {
                    connection.DisconnectEvent();
                    m_listListeners.Remove(connection);
                    connection.Close();
                    Tracer.Info("Removed listener on " + sConnIP + ". Now " + m_listListeners.Count + " on SharedObject " + m_sSharedObjectName);
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Registers this object as the local instance, if none is registered yet, and drops the proxy connection.
        /// </summary>
        public void Quicken()
        {
            // Nothing changes if another object is already registered under this name.
            if (SharedObjectManager.Manager.GetSharedObject(m_sSharedObjectName) == null)
            {
                SharedObjectManager.Manager.AddSharedObject(m_sSharedObjectName, this);
                // With m_isProxy already false, CloseProxy would skip, so the proxy is
                // disconnected and closed directly.
                m_isProxy = false;
                ProxyComms comms = m_proxy;
                if (comms != null)
                {
                    comms.Disconnect();
                    m_proxy.Close();
                    m_proxy = null;
                }
            }
        }

        /// <summary>
        /// Stops acting as a proxy and drops the proxy connection.
        /// </summary>
        public void Standalone()
        {
            // Drops proxy mode without registering this object with SharedObjectManager.
            m_isProxy = false;
            ProxyComms comms = m_proxy;
            if (comms != null)
            {
                comms.Disconnect();
                m_proxy.Close();
                m_proxy = null;
            }
        }

        /// <summary>
        /// Initializes only the host and listener lists; the object is not in proxy mode.
        /// </summary>
        private SharedObject()
        {
            m_lstHosts = new List<string>();
            m_listListeners = new List<ListenerComms>();
        }
		/// <summary>
		/// Looks up the object registered under sName.
		/// </summary>
		private static object GetLocal(string sName)
		{
			return SharedObjectManager.Manager.GetSharedObject(sName);
		}

		/// <summary>
		/// Finalization closes any proxy connection, ignoring exceptions.
		/// </summary>
		~SharedObject()
		{
			SafeDispose();
		}

        /// <summary>
        /// Exceptions from closing are swallowed, as a finalizer requires.
        /// </summary>
        void SafeDispose()
        {
            try
            {
                CloseProxy();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Called only in situations where we are a client connecting to a server for which we act as a proxy.
		/// </summary>
		private void DestroyProxy()
		{
			CloseProxy();
		}

		/// <summary>
		/// Acts only in proxy mode with an open proxy; disconnects, closes and disposes it, then
		/// clears the field.
		/// </summary>
		protected void CloseProxy()
		{
			if (m_isProxy && m_proxy != null)
			{
                Tracer.Info("Disconnect proxy called.");
				m_proxy.Disconnect();
				m_proxy.Close();
				IDisposable dispose = m_proxy as IDisposable;
				if(dispose!=null)
					dispose.Dispose();
				m_proxy = null;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(Boolean bDisposing)
		{
			// Disposing swallows close errors; the other path lets them propagate.
			if (bDisposing)
				SafeDispose();
			else
				CloseProxy();
        }	
		
		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization prevents a second close from the finalizer.
			GC.SuppressFinalize(this);
		}
	}
}
