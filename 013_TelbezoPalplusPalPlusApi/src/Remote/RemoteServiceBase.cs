using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceModel;
using System.Threading;
using System.Xml;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.PalPlusApi;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote {
	/// <summary>
	/// Base class for remote clients.
	/// </summary>
	/// <remarks>
	/// This class normalizes some exceptions returned by the service.
	/// Implementing classes can use the shared <see cref="CheckConnected"/> and one of the <see cref="Call(System.Action)"/>
	/// or <see cref="Call{T}"/> methods.
	/// Subclasses should raise the <see cref="LostUnderlyingConnection"/> flag (or return true)
	/// when the remote process is no longer available (PalService restarted) in order to avoid
	/// exceptions later on.
	/// Always make sure to re-raise an exception in case of an error to make alert the caller of
	/// the problem.
	/// </remarks>
	public abstract class RemoteServiceBase {

		/// <summary>
		/// Shared by every subclass; each logger call is tagged with this base class's name.
		/// </summary>
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Caps the reopen-and-retry cycles in Call; after three faulted attempts the loop ends and
		/// a CommunicationException is thrown.
		/// </summary>
		private const int FaultedChannelRetries = 3;

		/// <summary>
		/// Starts signalled, so WaitForFunctionCallFinished returns at once when no Call is
		/// running. Each Call resets it and its finally block sets it again.
		/// </summary>
		private readonly ManualResetEvent _functionCallRunning = new ManualResetEvent(true);

		/// <summary>
		/// Gets whether the service is currently connected.
		/// </summary>
		public abstract bool IsConnected { get; }

		/// <summary>
		/// Gets the endpoint the service is connected to.
		/// </summary>
		public abstract Uri ConnectedEndpoint { get; }

		/// <summary>
		/// Opens the proxy to <paramref name="remoteAddress"/>.
		/// </summary>
		/// <param name="remoteAddress">Address of the remote service.</param>
		protected internal abstract void OpenProxy(Uri remoteAddress);

		/// <summary>
		/// Closes the proxy.
		/// </summary>
		protected internal abstract void CloseProxy();

		/// <summary>
		/// Sets whether the underlying connection is still alive. When set to true
		/// all implementing classes are required to immediately cease any calls to
		/// <see cref="OpenProxy"/>.
		/// </summary>
		protected internal bool LostUnderlyingConnection { get; set; }

		/// <summary>
		/// Checks that the service is currently connected and throws an exception
		/// in case of an error.
		/// </summary>
		/// <exception cref="PalOperationFailedException"><see cref="IsConnected"/> returns false.</exception>
		protected void CheckConnected() {
			if(!IsConnected) throw new PalOperationFailedException("The service is not or no longer connected.");
		}

		/// <summary>
		/// Resolves <paramref name="host"/> to an IPv4 end point using <paramref name="port"/>.
		/// </summary>
		/// <param name="host">Host name or IP address.</param>
		/// <param name="port">Port number.</param>
		/// <returns>The resolved end point.</returns>
		protected static IPEndPoint DoGetEndPoint(string host, int port) {
			if (string.IsNullOrEmpty(host)) {
				throw new ArgumentException("host");
			}
			if (port <= 0) {
				throw new ArgumentOutOfRangeException("port");
			}
			IPEndPoint endPoint = null;
			IPAddress address;
			// A literal address skips DNS. It is used as given, so an IPv6 literal still yields an
			// IPv6 end point.
			if (IPAddress.TryParse(host, out address)) {
				endPoint = new IPEndPoint(address, port);
			} else {
				IPHostEntry hostEntry = Dns.GetHostEntry(host);
				if (hostEntry.AddressList.Length == 0) {
					throw new CommunicationException("Could not determine ip address from host.");
				}
				// Only the first IPv4 (InterNetwork) address is taken. If the host resolves only
				// to IPv6 addresses, endPoint stays null and the check below throws.
				foreach (IPAddress candidate in hostEntry.AddressList) {
					if (candidate.AddressFamily == AddressFamily.InterNetwork) {
						endPoint = new IPEndPoint(candidate, port);
						break;
					}
				}
			}
			if (endPoint == null) {
				throw new CommunicationException("Cannot determine IP address of the system");
			}
			return endPoint;
		}

		/// <summary>
		/// Wait for all function calls to be finished.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">if greater then 4 minutes</exception>
		internal void WaitForFunctionCallFinished(TimeSpan timeout) {
			// Anything above 4 minutes is rejected, so an exactly 4-minute timeout is still
			// allowed.
			if (timeout.TotalMinutes > 4.0) {
				throw new ArgumentOutOfRangeException("timeout", "The timeout must be lower than the Session Timout!");
			}
			// A negative span passes only its millisecond component, so
			// TimeSpan.FromMilliseconds(-1) becomes -1, which WaitOne treats as infinite. A
			// positive span is cast from TotalMilliseconds.
			_functionCallRunning.WaitOne(timeout < TimeSpan.Zero ? timeout.Milliseconds : (int)timeout.TotalMilliseconds, false);
		}

		/// <summary>
		/// Invokes <paramref name="action"/>.
		/// </summary>
		/// <param name="action">Action to invoke.</param>
		protected void Call(Action action) {
			// Held unsignalled for the whole call, retries included, so waiters block until the
			// call either returns or throws.
			_functionCallRunning.Reset();
			try {
				int faultedAttempts = 0;
				// A null ConnectedEndpoint skips the loop entirely, so the CommunicationException
				// below is thrown without any attempt.
				while (ConnectedEndpoint != null && faultedAttempts < FaultedChannelRetries) {
					try {
						action();
						return;
					} catch(FaultException e) {
						// ResurrectInnerException always throws, so this break is never reached.
						ResurrectInnerException(e);
						break;
					} catch(ObjectDisposedException) {
						logger.Warn("Handling closed channel.");
						break;
					} catch(CommunicationObjectFaultedException) {
						// Faulted, aborted and general communication errors fall through to the
						// reopen step. Disposed channels and service faults leave the loop
						// instead.
						logger.Warn("Handling faulted channel.");
					} catch(CommunicationObjectAbortedException) {
						logger.Warn("Handling aborted channel.");
					} catch(CommunicationException e) {
						logger.Warn("Handling Communication Exception. " + action + " Message:" + e.Message);
					}
					// With the underlying connection gone, OpenProxy must not be called again, so
					// the loop ends here.
					if(LostUnderlyingConnection) {
						logger.Debug("Cannot open proxy anymore du to lost connection.");
						break;
					}
					// in case of any error: abort & reopen the proxy
					Thread.Sleep(250);// next operation failes if inner socket not yet closed (which is normal)
					++faultedAttempts;
					// Reopens the proxy at the same endpoint, then the action is run again. At
					// most FaultedChannelRetries reopens happen.
					OpenProxy(ConnectedEndpoint);
				}
				// Reached on every exit path except a successful return, including the
				// ObjectDisposedException and lost-connection breaks.
				throw new CommunicationException("The channel is in faulted state and cannot be re-opened.");
			} finally {
				_functionCallRunning.Set();
			}
		}

		/// <summary>
		/// Invokes <paramref name="func"/> and handles any exceptions.
		/// </summary>
		/// <typeparam name="T">Function result type.</typeparam>
		/// <param name="func">Function to invoke</param>
		/// <returns>Returns the result of <paramref name="func"/>.</returns>
		protected T Call<T>(Func<T> func) {
			// Same retry scheme as Call(Action). Only the final error message and the less
			// detailed log line differ.
			_functionCallRunning.Reset();
			try {
				int faultedAttempts = 0;
				while (ConnectedEndpoint != null && faultedAttempts < FaultedChannelRetries) {
					try {
						return func();
					} catch(FaultException e) {
						ResurrectInnerException(e);
						break;
					} catch(ObjectDisposedException) {
						logger.Warn("Handling closed channel.");
						break;
					} catch(CommunicationObjectFaultedException) {
						logger.Warn("Handling faulted channel.");
					} catch(CommunicationObjectAbortedException) {
						logger.Warn("Handling aborted channel.");
					} catch(CommunicationException) {
						logger.Warn("Handling Communication Exception.");
					}
					if (LostUnderlyingConnection) {
						logger.Debug("Cannot open proxy anymore du to lost connection.");
						break;
					}
					// in case of any error: abort & reopen the proxy
					Thread.Sleep(250);// next operation failes if inner socket not yet closed (which is normal)
					++faultedAttempts;
					OpenProxy(ConnectedEndpoint);
				}
				throw new CommunicationException("The connection is in a state where it can no longer be used for any calls.");
			} finally {
				_functionCallRunning.Set();
			}
		}

		/// <devdoc>About unmarshall localization arguments: http://stackoverflow.com/questions/4866047/wcf-fault-with-array-of-values-as-detail</devdoc>
		protected static void ResurrectInnerException(FaultException e) {
			// Fault messages of the form "TypeName: text" are split at the first colon, so
			// "PalAccessDeniedException: no rights" gives type "PalAccessDeniedException" and
			// message "no rights". Without a colon, type stays empty and the full message is kept.
			string type = string.Empty;
			string message = e.Message;
			var errorDetails = new Dictionary<string, object>();

			if(e.Message != null) {
				int splitPositionName = e.Message.IndexOf(':');
				if (splitPositionName >= 0)
				{
					type = e.Message.Substring(0, splitPositionName);
					message = e.Message.Substring(splitPositionName + 1).Trim();
				}
			}
			
			var messageFault = e.CreateMessageFault();
			if (messageFault.HasDetail) {
				using (var xmlReader = messageFault.GetReaderAtDetailContents()) {
					if (!xmlReader.IsEmptyElement) {
						try {
							xmlReader.Read();
							// Each child element of the detail becomes an entry in errorDetails
							// keyed by element name. A name that appears twice makes Add throw,
							// which the generic catch turns into an empty dictionary.
							while(xmlReader.NodeType != XmlNodeType.EndElement) {
								string nodeName = xmlReader.Name;
								if (nodeName.Equals("LocalizationArguments")) {
									using (var subXmlReader = xmlReader.ReadSubtree()) {
										subXmlReader.Read();//Needed to avoid nested element issue.
										IList<object> arguments = new List<object>();
										int argCounter = 1;
										// Arguments are read in order Argument1, Argument2, and so
										// on. The counter advances only for elements that have
										// attributes, so an Argument element without attributes is
										// read past and the next search reuses the same number.
										while (subXmlReader.ReadToFollowing(string.Format("Argument{0}", argCounter))) {
											if (subXmlReader.HasAttributes) {
												subXmlReader.MoveToFirstAttribute();
												string valueType = null;
												string valueContent = null;
												do {
													if (xmlReader.Name == "Type") {
														valueType = xmlReader.Value;
													}
													if (xmlReader.Name == "Value") {
														valueContent = xmlReader.Value;
													}
													// Convert only once both Type and Value attributes
													// have been seen. If Type is not one of the listed
													// kinds, a null element is added.
													if (!string.IsNullOrEmpty(valueType) && !string.IsNullOrEmpty(valueContent)) {
														object element = null;
														var elementType = Type.GetType(valueType);
														if (elementType.IsPrimitive || elementType.Equals(typeof(string))) {
															element = Convert.ChangeType(valueContent, elementType, CultureInfo.InvariantCulture);
														} else if (elementType.Equals(typeof(Enum))) {
															element = int.Parse(valueContent);
														} else if (elementType.Equals(typeof(decimal))) {
															element = decimal.Parse(valueContent);
														} else if (elementType.Equals(typeof(Guid))) {
															element = new Guid(valueContent);
														} else if (elementType.Equals(typeof(DateTime))) {
															element = DateTime.Parse(valueContent);
														} else if (elementType.Equals(typeof(DateTimeOffset))) {
															element = DateTimeOffset.Parse(valueContent);
														} else if (elementType.Equals(typeof(TimeSpan))) {
															element = TimeSpan.Parse(valueContent);
														}
														arguments.Add(element);
													}
												} while (subXmlReader.MoveToNextAttribute());
												++argCounter;
											}
										}
										errorDetails.Add(nodeName, arguments);
									}
									xmlReader.ReadEndElement();
								} else {
									errorDetails.Add(nodeName, xmlReader.ReadElementContentAsString());
								}
							}
						} catch (XmlException exc) {
							// Malformed detail is dropped as a whole, so mapping falls back to the
							// default code and an empty localization key.
							errorDetails.Clear();
							logger.InfoException("Can't parse error details, presumably due to a version conflict!", exc);
						} catch (Exception exc) {
							errorDetails.Clear();
							logger.WarnException("Can't parse error details, due to an unexpected exception!", exc);
						}
					}
				}
			}

			#region Local Exceptions
			// These types are thrown before detail values are used, so their localization data is
			// ignored.
			if (type == "ArgumentException") {
				throw new ArgumentException(message);
			}
			if (type == "ArgumentNullException") {
				throw new ArgumentNullException(message);
			}
			if (type == "CommunicationException") {
				throw new CommunicationException("Communication interrupted.");
			}
			#endregion
	
			// 9000 is used when the detail carries no ErrorCodeId. A non-numeric ErrorCodeId makes
			// int.Parse throw a FormatException instead of a mapped exception.
			int errorCodeId = errorDetails.ContainsKey("ErrorCodeId") ? int.Parse((string) errorDetails["ErrorCodeId"]) : 9000;
			string localizationKey = errorDetails.ContainsKey("LocalizationKey") ? (string) errorDetails["LocalizationKey"] : string.Empty;
			object[] localizationArguments = new object[0];
			if(errorDetails.ContainsKey("LocalizationArguments")) {
				localizationArguments = ((IEnumerable<object>)errorDetails["LocalizationArguments"]).ToArray();
			}

			#region Resource Exceptions
			if (type == "PalAccessDeniedException") {
				throw new PalAccessDeniedException(message);
			}
			if (type == "PalInvalidResourceException") {
				throw new PalInvalidResourceException(message);
			}
			if (type == "PalResourceNotAvailableException") {
				// Localized constructors are used only when a LocalizationKey came with the fault.
				// Otherwise only the message is passed on.
				throw string.IsNullOrEmpty(localizationKey)
					? new PalResourceNotAvailableException(message)
					: new PalResourceNotAvailableException(message, null, localizationKey, localizationArguments);
			}
			if (type == "PalAmbiguousResourceException") {
				throw string.IsNullOrEmpty(localizationKey)
					? new PalAmbiguousResourceException(message)
					: new PalAmbiguousResourceException(message, null, localizationKey, localizationArguments);
			}
			#endregion

			#region Operation Exceptions
			if (type == "PalIllegalStateException") {
				throw new PalIllegalStateException(message);
			}
			if (type == "PalInvalidStateException") {
				throw new PalInvalidStateException(message);
			}
			if (type == "PalInvalidOperationException") {
				throw string.IsNullOrEmpty(localizationKey)
					? new PalInvalidOperationException(message)
					: new PalInvalidOperationException(message, (PalError)errorCodeId, null, localizationKey, localizationArguments);
			}
			if (type == "PalOperationFailedException") {
				throw string.IsNullOrEmpty(localizationKey)
					? new PalOperationFailedException(message)
					: new PalOperationFailedException(message, (PalError)errorCodeId, null, localizationKey, localizationArguments);
			}
			if (type == "PalActivityRuntimeError") {
				throw new PalActivityRuntimeError(message, (PalError)errorCodeId, localizationKey, localizationArguments);
			}
			if (type == "PalIntrinsicAbortActivityException") {
				throw new PalIntrinsicAbortActivityException();
			}
			if (type == "PalUserAbortActivityException") {
				throw new PalUserAbortActivityException();
			}
			#endregion

			// Unknown or empty type names rethrow the original FaultException, which resets its
			// stack trace.
			throw e;
		}
	}
}
