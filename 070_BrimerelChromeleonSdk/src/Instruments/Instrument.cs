/*
 * Implements the SDK instrument operations by delegating to the wrapped client instrument,
 * Adaptee. Most operations run their adaptee call inside InstrumentExtensions.PerformAction and
 * copy the result out through a captured local. Server ready-check results are wrapped in the SDK
 * ReadyCheckResults type. A single command or property write is turned into a one-step online
 * method built from the adaptee's symbol table, which is then executed; ExpressionExceptions are
 * turned into an error result instead of propagating. Connecting blocks on the
 * PropertySynchronization event until the derived Connection state changes to something other than
 * Busy. Sampler positions and inject volume types are read from an offline copy of the symbol
 * table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Core;
using Mivotor.Torrerix.Common.Symbols.Helper;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Torrerix.Instruments.Server;
using Mivotor.Torrerix.InstrumentMethod.Implementation;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Common.LogicUtil.TrayLayout;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Utilities;
using AuditLevel = Mivotor.Torrerix.Common.Symbols.Interfaces.AuditLevel;
using StringValue = Brimerel.Torrerix.Sdk.Types.StringValue;
using NumericValue = Brimerel.Torrerix.Sdk.Types.NumericValue;
using InstrumentMethodScript = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal partial class Instrument : AdapterItem<Mivotor.Torrerix.Instruments.Client.IInstrument>,
                                        Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument,
                                        INotifyPropertyChanged,
                                        IDisposable,
                                        Mivotor.Torrerix.Instruments.Client.IConnectionDemandsProvider
    {
        #region Operations

        /// <summary>
        /// A null adaptee error is normalized to an empty string, so callers never receive null.
        /// </summary>
        public string Error
        {
            get
            {
                string error = Adaptee.Error;
                return !String.IsNullOrEmpty(error) ? error : String.Empty;
            }
        }

        /// <summary>
        /// Passes the Start operation with the given url. The overloads below reuse the same
        /// adaptee entry point and differ only in the SmartXOperation they pass: Clear, Standby or
        /// Shutdown.
        /// </summary>
        public IReadyCheckResults ExecuteSmartStartup(Uri url, Boolean ignoreWarnings)
        {
            if (url == null)
                throw new ArgumentNullException("url");

            // Assigned from inside the lambda; it stays null if the action never reaches the
            // assignment.
            IReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    StartSmartXParameters parameter = new StartSmartXParameters(SmartXOperation.Start, url);
                    results = new ReadyCheckResults(Adaptee.ExecuteSmartStartup(parameter, ignoreWarnings));
                });

            return results;
        }

        /// <summary>
        /// Passes SmartXOperation.Clear with no url.
        /// </summary>
        public IReadyCheckResults ExecuteSmartStartup(Boolean ignoreWarnings)
        {
            IReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    StartSmartXParameters parameter = new StartSmartXParameters(SmartXOperation.Clear);
                    results = new ReadyCheckResults(Adaptee.ExecuteSmartStartup(parameter, ignoreWarnings));
                });

            return results;
        }

        public IReadyCheckResults ExecuteSmartStandby(Boolean ignoreWarnings)
        {
            IReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    StartSmartXParameters parameter = new StartSmartXParameters(SmartXOperation.Standby);
                    results = new ReadyCheckResults(Adaptee.ExecuteSmartStartup(parameter, ignoreWarnings));
                });

            return results;
        }

        public IReadyCheckResults ExecuteSmartShutdown(Boolean ignoreWarnings)
        {
            IReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    StartSmartXParameters parameter = new StartSmartXParameters(SmartXOperation.Shutdown);
                    results = new ReadyCheckResults(Adaptee.ExecuteSmartStartup(parameter, ignoreWarnings));
                });

            return results;
        }

        /// <summary>
        /// Passes the module name and command through unchanged and returns the adaptee's reply
        /// string, or null if the lambda never assigns it.
        /// </summary>
        public String ExecuteExternalDriverCommand(string moduleName, string command)
        {
            String results = null;
            InstrumentExtensions.PerformAction(
                () =>
                    {
                        results = Adaptee.ExecuteExternalDriverCommand(moduleName, command);
                    });

            return results;
        }

        /// <summary>
        /// Gets the value of a given property of an instrument controller by its property
        /// navigation path starting from the instrument method root symbol.
        /// </summary>
        /// <param name="symbolPath">The symbol path of the requested property.</param>
        /// <param name="formatOption">Format option of the value conversion result.</param>
        /// <param name="propertyValue">When this method returns, contains the value of the specified property as a <see cref="string">String</see>.</param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="propertyValue"/> has been updated with the value of the specified property;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public bool TryGetPropertyValue(string symbolPath, PropertyValueFormatOption formatOption, out string propertyValue)
        {
            // tempValue starts empty, so a failed lookup returns false together with an empty
            // string rather than null.
            bool result = false;
            string tempValue = String.Empty;
            InstrumentExtensions.PerformAction(() =>
                {
                    IValue symbolValue;
                    if (TryGetSymbolValue(symbolPath, ResolvePathOptions.None, out symbolValue))
                    {
                        // A path that resolves to a null value still counts as success and is
                        // reported as an empty string.
                        if (symbolValue == null)
                        {
                            tempValue = String.Empty;
                        }
                        else
                        {
                            // The default format is cloned before CultureInvariant is changed,
                            // which leaves the value's own format info untouched. DataBinding
                            // selects culture-invariant output; any other option keeps
                            // culture-specific output.
                            FormatInfo format = symbolValue.DefaultFormatInfo.Clone() as FormatInfo;
                            if (format != null)
                            {
                                format.CultureInvariant = (formatOption == PropertyValueFormatOption.DataBinding);
                                tempValue = symbolValue.ToString(format);
                            }
                            else
                            {
                                // Falls back to the value's own ToString when the clone is not a
                                // FormatInfo.
                                tempValue = symbolValue.ToString();
                            }
                        }
                        result = true;
                    }
                });
            propertyValue = tempValue;
            return result;
        }

        /// <summary>
        /// Gets the value of a generic state variable of a device given by its unique device name.
        /// </summary>
        /// <param name="deviceName">The device unique name.</param>
        /// <param name="genericName">The state variable generic name.</param>
        /// <param name="formatOption">If the property value is of a numeric type, the format option specifies the format of the value string returned.</param>
        /// <returns>A string representing the value of the state variable or null if the state variable was not found.</returns>
        public string GetGenericSymbolValue(string deviceName, string genericName, PropertyValueFormatOption formatOption)
        {
            // Both names are validated before any adaptee call; the exception carries the
            // parameter name as its message.
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentException("deviceName");
            if (string.IsNullOrEmpty(genericName))
                throw new ArgumentException("genericName");

            // Stays null when the adaptee cannot resolve the device and generic name pair, and the
            // method returns that null.
            string value = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    IValue valueTemp;
                    if (Adaptee.TryGetGenericSymbolValue(deviceName, genericName, out valueTemp))
                    {
                        FormatInfo formatCopy = valueTemp.DefaultFormatInfo.Clone() as FormatInfo;
                        if (formatCopy != null)
                        {
                            formatCopy.CultureInvariant = (formatOption == PropertyValueFormatOption.DataBinding);
                            value = valueTemp.ToString(formatCopy);
                        }
                        else
                        {
                            value = valueTemp.ToString();
                        }
                    }
                });

            return value;
        }

        /// <summary>
        /// Gets a generic string symbol.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="genericName">The generic name.</param>
        /// <param name="value">The value.</param>
        public bool TryGetGenericSymbolValue(string deviceName, string genericName, out Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue value)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentException("deviceName");
            if (string.IsNullOrEmpty(genericName))
                throw new ArgumentException("genericName");

            // A found value of any type is wrapped. The result is true whenever the adaptee found
            // the symbol, and false otherwise, with value set to null.
            Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue valueTemp = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    IValue val;
                    if (Adaptee.TryGetGenericSymbolValue(deviceName, genericName, out val))
                    {
                        valueTemp = new StringValue(val as IStringValue);
                    }
                });
            value = valueTemp;
            return (valueTemp != null);
        }

        /// <summary>
        /// Gets a generic numeric symbol.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <param name="genericName">The generic name.</param>
        /// <param name="value">The value.</param>
        public bool TryGetGenericSymbolValue(string deviceName, string genericName, out Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue value)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentException("deviceName");
            if (string.IsNullOrEmpty(genericName))
                throw new ArgumentException("genericName");

            // Same lookup as the string overload, with the found value wrapped as a numeric value
            // instead.
            Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue valueTemp = null;
            InstrumentExtensions.PerformAction(() =>
                {
                    IValue val;
                    if (Adaptee.TryGetGenericSymbolValue(deviceName, genericName, out val))
                    {
                        valueTemp = new NumericValue(val as INumericValue);
                    }
                });
            value = valueTemp;
            return (valueTemp != null);
        }

        /// <summary>
        /// Sets the value of a generic state variable of a device given by its unique device name.
        /// </summary>
        /// <param name="deviceName">The device unique name.</param>
        /// <param name="genericName">The state variable generic name.</param>
        /// <param name="value">The new value to be set to the state variable.</param>
        /// <param name="ignoreWarnings">True if warnings must not be considered as ready check conditions which prevent the action from continuing.</param>
        /// <returns>A <see cref="IReadyCheckResults"/>IReadyCheckResults that details the results of the command execution.</returns>
        /// <exception cref="ArgumentException">If <paramref name="deviceName"/> or <paramref name="genericName"/> is null or empty.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is a null reference (Nothing in Visual Basic).</exception>
        public IReadyCheckResults SetGenericSymbolValue(string deviceName, string genericName, string value, bool ignoreWarnings)
        {
            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentException("deviceName");
            if (string.IsNullOrEmpty(genericName))
                throw new ArgumentException("genericName");
            if (value == null)
                throw new ArgumentNullException("value");

            // Control is taken before the write. If the instrument is Connecting or Disconnected,
            // TakeControl first connects and blocks until that finishes.
            TakeControl();

            IReadyCheckResults readyCheckResults = null;

            InstrumentExtensions.PerformAction(() =>
                {
                    try
                    {
                        var results = Adaptee.SetGenericSymbolValue(deviceName, genericName, value,
                                                                                          ignoreWarnings);
                        readyCheckResults = new ReadyCheckResults(results);
                    }
                    catch (Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionException ex)
                    {
                        // An ExpressionException is reported as a single Error item tagged with
                        // the instrument's ApplicationUri, so the caller sees a failed ready check
                        // instead of an exception.
                        List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> resultItems = new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>()
                                                                                                            {
                                                                                                                new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(ex.Message, AuditLevel.Error,
                                                                                                                                         ApplicationUri)
                                                                                                            };
                        readyCheckResults = new ReadyCheckResults(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(resultItems));
                    }


                });

            return readyCheckResults;
        }


        public IReadyCheckResults ExecuteCommand(string commandName, bool ignoreWarnings)
        {
            // Shortcut with no parameters and current-culture parsing.
            return ExecuteCommand(commandName, null, PropertyValueParseOption.CurrentCulture, ignoreWarnings);
        }

        public IReadyCheckResults ExecuteCommand(string commandName,
                                                 Dictionary<string, string> parameters,
                                                 PropertyValueParseOption parseOption,
                                                 bool ignoreWarnings)
        {
            // Only null is rejected here; an unknown name is reported through the InvalidCommand
            // result below.
            if (null == commandName)
                throw new ArgumentNullException("commandName");

            ReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                                  {
                                      try
                                      {
                                          // Builds a throwaway online method from the current
                                          // symbol table. The command step is added under the
                                          // first child of the edit-options stage, and the whole
                                          // method is then executed.
                                          IMethod method = MethodFactory.CreateMethod(Adaptee.SymbolTable,
                                                                                                 Mivotor.Torrerix.InstrumentMethod.Interfaces.MethodType.Online);
                                          ITimeStepNode firstStep = (method.GetStage(Mivotor.Torrerix.Instruments.Server.ServerConstants.StageEditOptions.ToString(), true, SyntaxNodeEditContext.None)).Children[0] as ITimeStepNode;
                                          // Null when the name does not resolve to a command step,
                                          // which leads to the InvalidCommand result.
                                          ICommandStepNode commandStepNode = method.CreateSymbolStep(commandName) as ICommandStepNode;


                                          if (null != commandStepNode)
                                          {
                                              if ((null != parameters) && (parameters.Count > 0))
                                              {
                                                  StringBuilder sb = new StringBuilder();

                                                  // Entries with a null or empty value are skipped.
                                                  // For example, {Flow="1.0", Mode=""} gives "Flow =
                                                  // 1.0", and two non-empty entries are joined by the
                                                  // list separator of the chosen culture, such as
                                                  // "Flow = 1.0,Ramp = 2" under en-US.
                                                  foreach (var item in parameters.SafeToArray())
                                                  {
                                                      if (!String.IsNullOrEmpty(item.Value))
                                                      {
                                                          if (sb.Length > 0)
                                                          {
                                                              sb.Append(
                                                                  parseOption == PropertyValueParseOption.CurrentCulture ?
                                                                  System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator :
                                                                  System.Globalization.CultureInfo.InvariantCulture.TextInfo.ListSeparator
                                                                  );
                                                          }
                                                          // Keys and values are inserted as given. Only the
                                                          // separator depends on parseOption, and the same
                                                          // option tells Parse whether to read the values in
                                                          // the current culture.
                                                          sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                                                              "{0} = {1}", item.Key, item.Value);
                                                      }
                                                  }

                                                  commandStepNode.Parse(sb.ToString(),
                                                                        parseOption == PropertyValueParseOption.
                                                                                           CurrentCulture);
                                              }

                                              // The step is added only after parsing succeeds, so
                                              // a parse error ends in the catch block without
                                              // anything being executed.
                                              firstStep.Children.Add(commandStepNode);

                                              results = new ReadyCheckResults(Adaptee.ExecuteMethod(method, ignoreWarnings));


                                          }
                                          else
                                          {
                                              List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> resultItems = new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>()
                                                                                                                  {
                                                                                                                      new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(ImplResources.InvalidCommand,
                                                                                                                                               AuditLevel.Error,
                                                                                                                                               ApplicationUri)
                                                                                                                  };
                                              results = new ReadyCheckResults(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(resultItems));
                                          }
                                      }
                                      catch (Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionException ex)
                                      {
                                          List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> resultItems = new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>()
                                                                                                              {
                                                                                                                  new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(ex.Message, AuditLevel.Error,
                                                                                                                                           ApplicationUri)
                                                                                                              };
                                          results = new ReadyCheckResults(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(resultItems));
                                      }
                                  });

            return results;
        }

        /// <summary>
        /// Uses the same one-step online method approach as ExecuteCommand, but with a property
        /// step whose value expression is parsed from propertyValue.
        /// </summary>
        public IReadyCheckResults RequestPropertyChange(string symbolPath, string propertyValue,
                                                        PropertyValueParseOption parseOption,
                                                        bool ignoreWarnings)
        {
            if (symbolPath == null)
                throw new ArgumentNullException("symbolPath");
            if (propertyValue == null)
                throw new ArgumentNullException("propertyValue");
            ReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
                            {
                                try
                                {
                                    var method = MethodFactory.CreateMethod(Adaptee.SymbolTable, Mivotor.Torrerix.InstrumentMethod.Interfaces.MethodType.Online);
                                    ITimeStepNode firstStep = (method.GetStage(Mivotor.Torrerix.Instruments.Server.ServerConstants.StageEditOptions.ToString(), true, SyntaxNodeEditContext.None)).Children[0] as ITimeStepNode;

                                    // Null when the path does not resolve to a property step,
                                    // which gives the InvalidWritableProperty result.
                                    IPropertyStepNode propertyStep = method.CreateSymbolStep(symbolPath) as IPropertyStepNode;

                                    if (null != propertyStep)
                                    {
                                        // CurrentCulture maps to culture-sensitive expression
                                        // parsing; any other option parses invariantly.
                                        Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionParseOptions format = (parseOption == PropertyValueParseOption.CurrentCulture) ?
                                            Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionParseOptions.CurrentCulture : Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionParseOptions.InvariantCulture;

                                        propertyStep.ValueExpression.Parse(propertyValue, format);

                                        firstStep.Children.Add(propertyStep);

                                        results = new ReadyCheckResults(Adaptee.ExecuteMethod(method, ignoreWarnings));
                                    }
                                    else
                                    {
                                        List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> resultItems = new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>()
                                                                                                        {
                                                                                                            new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(ImplResources.InvalidWritableProperty,
                                                                                                                                     AuditLevel.Error,
                                                                                                                                     ApplicationUri)
                                                                                                        };
                                        results = new ReadyCheckResults(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(resultItems));
                                    }

                                }
                                catch (Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionException ex)
                                {
                                    List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> resultItems = new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>()
                                                                                                        {
                                                                                                            new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(ex.Message, AuditLevel.Error,
                                                                                                                                     ApplicationUri)
                                                                                                        };
                                    results = new ReadyCheckResults(new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(resultItems));
                                }
                            });
            return results;
        }

        /// <summary>
        /// Gets the instrument controller's connection status with the instrument server.
        /// </summary>
        /// <value>The connection status with the instrument server.</value>
        public Progress Connection
        {
            get
            {
                // Reads the state UpdateConnection maintains, under the same lock that guards its
                // writes.
                lock (m_ConnectSync)
                    return m_Connection;
            }
        }

        public Uri ApplicationUri
        {
            get
            {
                return Adaptee.ApplicationUri;
            }
        }


        public string Name
        {
            get
            {
                return Adaptee.Name;
            }
        }

        public InstrumentRunState RunState
        {
            get
            {
                var val = Adaptee.RunState;
                // The adaptee's run state is converted to the SDK enumeration by GetSdkWrapper.
                return val.GetSdkWrapper();
            }
        }

        public Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols.ISymbol RootSymbol
        {
            get
            {
                // Null until the adaptee has a symbol table.
                if (ClientSymbols != null)
                    return ClientSymbols.RootSymbol;
                return null;
            }
        }

        public string ServerName
        {
            get
            {
                return Adaptee.ServerName;
            }
        }

        public string UniqueName
        {
            get
            {
                return Adaptee.UniqueName;
            }
        }

        /// <summary>
        /// Connects to the instrument on the instrument server asynchronously.
        /// </summary>
        /// <param name="state">The state object.</param>
        private Task<Progress> ConnectAsync(object state)
        {
            // The whole connect runs inside a task. state becomes the task's AsyncState, so the
            // IAsyncResult returned by BeginConnect carries it.
            return Task<Progress>.Factory.StartNew(
                (taskstate) =>
                {
                    InstrumentExtensions.PerformAction(() =>
                    {
                        // Set when a Connection or QueueItemsReady transition leaves the derived
                        // state anything other than Busy.
                        ManualResetEvent resetEvent = new ManualResetEvent(false);

                        //hook into the event to synchronize on connect.
                        EventHandler<PropertyChangedEventArgs> handler = (sender, args) =>
                        {
                            // The handler runs only for real transitions, because
                            // PropertySynchronization fires only when UpdateConnection returned
                            // true. Any new state other than Busy, including Connecting or
                            // Disconnected, releases the wait.
                            if (String.Equals(args.PropertyName, Mivotor.Torrerix.Instruments.Client.InstrumentPropertyNames.Connection) ||
                                String.Equals(args.PropertyName, Mivotor.Torrerix.Instruments.Client.QueueControlPropertyNames.QueueItemsReady))
                            {
                                if (Connection != Progress.Busy)
                                {
                                    resetEvent.Set();
                                }
                            }
                        };

                        try
                        {
                            // Subscribed before ConnectAsync is called, so a transition reported
                            // during that call is not missed.
                            PropertySynchronization += handler;

                            Adaptee.ConnectAsync(this);

                            //If already connected after calling the above operation, we will set the event.
                            if (Progress.Connected == Connection)
                                resetEvent.Set();

                            // Blocks with no timeout until the handler or the check above sets the
                            // event. For example, Connected with QueueItemsReady false becomes
                            // Busy and keeps waiting; QueueItemsReady turning true yields
                            // Connected and releases it.
                            resetEvent.WaitOne();

                            //Check for errors on the instrumentAccess and log them.
                            string error;
                            // The adaptee is read through IDataErrorInfo. A non-empty Error is
                            // logged but does not fail the task.
                            if (!string.IsNullOrEmpty(error = ((System.ComponentModel.IDataErrorInfo)this.Adaptee).Error))
                                s_Logger.Error(error);
                            s_Logger.Info("Connection completed");
                        }
                        finally
                        {
                            // Always unhooked, so later connection changes never touch this call's
                            // event.
                            PropertySynchronization -= handler;
                        }
                    });

                    // The task result is the derived state when the wait ended, which is not
                    // necessarily Connected.
                    return Connection;
                },
                state);

        }

        public Task<Progress> ConnectAsync()
        {
            return ConnectAsync(null);
        }

        public IAsyncResult BeginConnect(AsyncCallback callback, object state)
        {
            // The task itself serves as the IAsyncResult. The callback runs in a continuation
            // after the task completes and receives the task as its argument.
            Task<Progress> task = ConnectAsync(state);
            if (null != callback)
                task.ContinueWith((t) => { callback(t); });

            return task;
        }

        public Progress EndConnect(IAsyncResult asyncResult)
        {
            // The cast requires an IAsyncResult produced by BeginConnect. Result blocks until
            // completion and rethrows a task failure wrapped in AggregateException.
            Task<Progress> task = (Task<Progress>)asyncResult;
            return task.Result;
        }

        public void Disconnect()
        {
            InstrumentExtensions.PerformAction(() =>
            {
                // Passes this instance, as Dispose does, and does not wait for the disconnect to
                // finish.
                Adaptee.DisconnectAsync(this);
            });
        }

        public bool Controlled
        {
            get { return Adaptee.Controlled; }
        }

        public void ReleaseControl()
        {
            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.ReleaseControl();
            });
        }



        public void TakeControl()
        {
            // Connects synchronously first when the state is Connecting or Disconnected; Busy or
            // Connected go straight to taking control.
            if (Connection == Progress.Connecting || Connection == Progress.Disconnected)
            {
                IAsyncResult result = BeginConnect(null, null);
                EndConnect(result);
            }

            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.TakeControl();
            });
        }

        public bool UserCanTakeControl
        {
            get
            {
                return Adaptee.UserCanTakeControl;
            }
        }

        public string UserWithControl
        {
            get
            {
                return Adaptee.UserWithControl;
            }
        }

        public IQueueControl QueueControl
        {
            get
            {
                // Created on first access and reused afterwards; the adaptee is passed as both
                // constructor arguments.
                if (m_QueueControlAdapter == null)
                    m_QueueControlAdapter = new QueueControl(Adaptee, Adaptee);

                return m_QueueControlAdapter;
            }
        }


        public IEnumerable<string> GetInjectDeviceNames()
        {
            ISymbolTable symbolTable;
            lock (m_SymbolsSync)
            {
                symbolTable = Adaptee.SymbolTable;
            }
            if (symbolTable != null)
            {
                return DeviceHelper.GetInjectDevices(Adaptee.SymbolTable).Select(
                              device => device.Name).ToList();
            }
            // Returns an empty sequence rather than null when no symbol table is loaded yet.
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Gets the sampler positions that are contained in the instrument method.
        /// </summary>
        /// <returns>A <see cref="PositionResult"/>structure that contains the collection of positions in the rack tray.</returns>
        public IPositionResult GetSamplerPositions()
        {
            // A null name selects the first inject device found.
            return GetSamplerPositions(null);
        }

        /// <summary>
        /// Picks the inject device from an offline copy of the symbol table: the first device when
        /// no name is given, otherwise a case-insensitive name match. Each failure sets Successful
        /// to false with a message and leaves Positions untouched.
        /// </summary>
        public IPositionResult GetSamplerPositions(string injectDeviceName)
        {
            ISymbolTable symbolTable;
            lock (m_SymbolsSync)
            {
                symbolTable = Adaptee.SymbolTable;
            }
            var result = new PositionResult();

            if (symbolTable != null)
            {
                IDevice injectDevice = null;

                // The positions are read from an offline copy of the table; the table held in
                // symbolTable is not queried directly for devices.
                var tempSymbolTable = symbolTable.XmlSymbolTable.CreateOfflineSymbolTable(true);
                var injectDevices = DeviceHelper.GetInjectDevices(tempSymbolTable.RootSymbol).ToList();
                if (injectDevices.Any())
                {
                    if (string.IsNullOrEmpty(injectDeviceName))
                    {
                        injectDevice = injectDevices.FirstOrDefault();
                    }
                    else
                    {
                        injectDevice =
                            injectDevices.FirstOrDefault(
                                device =>
                                string.Equals(device.Name, injectDeviceName, StringComparison.InvariantCultureIgnoreCase));

                        if (injectDevice == null)
                        {
                            result.Successful = false;
                            result.ErrorMessage = ImplResources.NoInjectDeviceName;
                        }
                    }
                }
                else
                {
                    result.Successful = false;
                    result.ErrorMessage = ImplResources.NoInjectDeviceAvailable;
                }

                if (injectDevice != null)
                {
                    IEnumerable<Mivotor.Common.LogicUtil.TrayLayout.RackPosition> samplerPositions = null;
                    string trayDefinition;
                    // A tray definition with at least one position is used. An absent or empty
                    // definition falls back to the positions PositionHelper derives from the
                    // device.
                    if (DeviceHelper.TryGetTrayDefinition(injectDevice, out trayDefinition))
                    {
                        RackDescription desc = new RackDescription(trayDefinition);
                        if (desc.Any())
                            samplerPositions = desc;
                    }

                    if (samplerPositions == null)
                    {
                        var positionHelper = new PositionHelper(injectDevice);
                        samplerPositions = positionHelper.SamplerPositions();
                    }

                    // The projection is lazy, so each enumeration of Positions wraps the
                    // underlying rack positions again.
                    result.Positions = samplerPositions.Select(rackPosition => new RackPosition(rackPosition));
                    result.Successful = true;
                }
            }
            else
            {
                result.Successful = false;
                result.ErrorMessage = ImplResources.SymbolTableNotReady;
            }
            
            return result;
        }

        /// <summary>
        /// Subscribing creates an InjectPositionsMonitor on the adaptee's current symbol table if
        /// none exists. Removing the last subscriber disposes it. The monitor reports through
        /// OnInjectPositionsChangeMonitorSamplerPositionsChanged.
        /// </summary>
        public event EventHandler<SamplerPositionsChangedEventArgs> SamplerPositionsChanged
        {
            add
            {
                m_SamplerPositionsChanged += value;
                if (m_SamplerPositionsChanged.GetInvocationList().Length > 0)
                {
                    if (m_InjectPositionsChangeMonitor == null)
                    {
                        m_InjectPositionsChangeMonitor = new InjectPositionsMonitor(
                                                                                        Adaptee.SymbolTable,
                                                                                        OnInjectPositionsChangeMonitorSamplerPositionsChanged);
                    }
                }
            }
            remove
            {
                m_SamplerPositionsChanged -= value;
                // Removing the last handler leaves the delegate null, which is checked before
                // GetInvocationList is called.
                if (m_SamplerPositionsChanged == null || m_SamplerPositionsChanged.GetInvocationList().Length == 0)
                {
                    if (m_InjectPositionsChangeMonitor != null)
                    {
                        m_InjectPositionsChangeMonitor.Dispose();
                        m_InjectPositionsChangeMonitor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Called when [inject device positions changed].
        /// </summary>
        /// <param name="args">The <see cref="SamplerPositionsChangedEventArgs"/> instance containing the event data.</param>
        private void OnInjectPositionsChangeMonitorSamplerPositionsChanged(SamplerPositionsChangedEventArgs args)
        {
            // Forwards the monitor's change with this instrument as sender, and only when someone
            // is subscribed.
            if (m_SamplerPositionsChanged != null)
                m_SamplerPositionsChanged(this, args);
        }

        public IAuditTrailMessages OnlineAuditTrail
        {
            get
            {
                // Created on first access from the adaptee's event log and reused afterwards.
                if (m_OnlineAuditTrailAdapter == null)
                    m_OnlineAuditTrailAdapter = new AuditTrailMessages(Adaptee.EventLog);

                return m_OnlineAuditTrailAdapter;
            }
        }

        /// <summary>
        /// Only SDK methods that wrap a client instrument method can be checked. Any other
        /// IInstrumentMethod implementation raises SdkException with InternalError from inside
        /// PerformAction.
        /// </summary>
        public IReadyCheckResults CheckMethod(IInstrumentMethod method,
                                              MethodCheckOption methodCheckOption)
        {
            if (method == null)
                throw new ArgumentNullException("method");


            ReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
            {
                IDataItemAdapter methodAdapter = method as IDataItemAdapter;
                if (methodAdapter == null)
                    throw new SdkException(ImplResources.InternalError);
                var instrumentMethod = methodAdapter.Adaptee as Mivotor.Torrerix.Data.IInstrumentMethod;
                if (instrumentMethod == null)
                    throw new SdkException(ImplResources.InternalError);
                results = new ReadyCheckResults(Adaptee.CheckMethod(instrumentMethod.Method,
                                                                                 methodCheckOption.GetAdaptee()));
            });

            return results;
        }

        public IReadyCheckResults ExecuteMethod(IInstrumentMethod method, bool ignoreWarnings)
        {
            if (method == null)
                throw new ArgumentNullException("method");

            ReadyCheckResults results = null;
            InstrumentExtensions.PerformAction(() =>
            {
                // A script that is not online returns a single Warning item tagged with the
                // method's Url instead of executing. A method without a script goes on to
                // execution.
                if ((method.Script != null) && (method.Script.ScriptType != InstrumentMethodScript.ScriptType.IsOnline))
                {
                    //Not support Offline scripts
                    var resultItem = new Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem(
                        ImplResources.ExecuteMethodWrongScriptType,
                        AuditLevel.Warning,
                        method.Url);

                    Mivotor.Torrerix.Instruments.Server.ReadyCheckResults readyCheckResults = new Mivotor.Torrerix.Instruments.Server.ReadyCheckResults(new List<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem> { resultItem });
                    results = new ReadyCheckResults(readyCheckResults);
                    // Leaves only the lambda, with results already holding the warning.
                    return;

                }

                IDataItemAdapter methodAdapter = method as IDataItemAdapter;
                if (methodAdapter == null)
                    throw new SdkException(ImplResources.InternalError);
                var instrumentMethod = methodAdapter.Adaptee as Mivotor.Torrerix.Data.IInstrumentMethod;
                if (instrumentMethod == null)
                    throw new SdkException(ImplResources.InternalError);
                // Runs the wrapped client method with the caller's ignoreWarnings flag and wraps
                // the server's ready-check results.
                results = new ReadyCheckResults(Adaptee.ExecuteMethod(instrumentMethod.Method, ignoreWarnings));
            });

            return results;
        }

        public void SetDxControlOperationMode(Boolean newDxControlOperationMode)
        {
            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.SetDxControlOperationMode(newDxControlOperationMode);
            });
        }

        public void PauseQueueRunAfterEachInjection(Boolean pauseAfterEachInjection)
        {
            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.PauseQueueRunAfterEachInjection(pauseAfterEachInjection);
            });
        }

        public void ContinueToNextStage()
        {
            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.ContinueToNextStage();
            });
        }

        public void ContinueToNextInjection()
        {
            InstrumentExtensions.PerformAction(() =>
            {
                Adaptee.ContinueToNextInjection();
            });
        }

        public void PauseAfterInjection()
        {
            InstrumentExtensions.PerformAction(() =>
            {
                //Pause queue after injection
                Adaptee.QueueControl.StopQueue(Mivotor.Torrerix.Instruments.Client.StopOption.StopAfterInjection);
            });
        }

        public Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric GetInjectVolumeType()
        {
            // A null name selects the first inject device found.
            return GetInjectVolumeType(null);
        }

        /// <summary>
        /// Unlike GetSamplerPositions, this reports no error text. Null covers a missing table, a
        /// missing XML table, no inject device, an unmatched name, no inject-volume property, or a
        /// value type with no numeric SDK wrapper.
        /// </summary>
        public Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric GetInjectVolumeType(string injectDeviceName)
        {
            var symbolTable = Adaptee.SymbolTable;
            Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric volumeType = null;

            if (symbolTable != null)
            {
                IXmlSymbolTable xmlSymbolTable = symbolTable.XmlSymbolTable;
                if (xmlSymbolTable != null)
                {
                    IDevice injectDevice = null;
                    var tempSymbolTable = xmlSymbolTable.CreateOfflineSymbolTable(true);
                    var injectDevices = DeviceHelper.GetInjectDevices(tempSymbolTable.RootSymbol).ToList();
                    if (injectDevices.Any())
                    {
                        if (string.IsNullOrEmpty(injectDeviceName))
                        {
                            injectDevice = injectDevices.FirstOrDefault();
                        }
                        else
                        {
                            injectDevice =
                                injectDevices.FirstOrDefault(
                                    device =>
                                    string.Equals(device.Name, injectDeviceName,
                                                  StringComparison.InvariantCultureIgnoreCase));
                        }

                    }

                    if (injectDevice != null)
                    {
                        var injectVolume = GenericSampler.GetInjectVolumeProperty(injectDevice);
                        if (injectVolume != null && injectVolume.ValueType != null)
                        {
                            // The as cast yields null when the SDK wrapper of the value type is
                            // not numeric.
                            volumeType = (TypeCache.GetSdkWrapper(injectVolume.ValueType) as Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric);
                        }
                    }
                }
            }

            return volumeType;
        }

        #endregion Operations

        /// <summary>
        /// Mirrors the current symbol table's readiness flag. It is set only through
        /// UpdateOnlineValuesReady, which raises PropertyChanged when the value changes.
        /// </summary>
        public bool OnlineValuesReady
        {
            get;
            private set;
        }
    }
}
