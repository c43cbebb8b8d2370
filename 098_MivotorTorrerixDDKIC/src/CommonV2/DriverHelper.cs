/*
 * Static helpers used by the driver code: they turn property-change arguments into typed values or
 * byte payloads, build firmware commands whose reply bytes update a property, create device
 * properties, check pump and program-step conditions during preflight, and write debug output.
 * Byte payloads for lists are single converted values joined by
 * CommunicationHelper.FieldDelimiter, and GetBytesFromListOfValues and GetListOfValuesFromBytes
 * are the two directions of that format. Both CreateUpdateCommand overloads return a
 * FirmwareCommand carrying a callback; when the reply arrives, the callback audits a null reply or
 * passes the bytes to a property converter and then reports the command id to an optional forward
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using CmHelpers;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;
using ByteConverterHelper = Mivotor.Torrerix.DDK.IC.CommonV2.Communication.ByteConverterHelper;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    internal static class DriverHelper
    {
        /// <summary>
        /// A fixed ten-second span, exposed for callers.
        /// </summary>
        public static readonly TimeSpan LastCommandTimeOutTime = new TimeSpan(0, 0, 10);
        #region extension

        public static TResult GetNewValueV2<TResult>(this SetPropertyEventArgs arguments)
        {
            TResult value;
            PropertyConverterHelper.TryConvertToValue(arguments, out value);
            return value;
        }

        /// <summary>
        /// Tries the int, double and string argument types in that order and updates the matching
        /// property with its new value; any other argument type is left untouched and nothing is
        /// updated.
        /// </summary>
        public static void SimplyUpdatePropertyV2(this SetPropertyEventArgs arguments)
        {
            var intarg = arguments as SetIntPropertyEventArgs;
            if (intarg != null)
            {
                intarg.Property.Update(intarg.NewValue);
                return;
            }
            var doublearg = arguments as SetDoublePropertyEventArgs;
            if (doublearg != null)
            {
                doublearg.Property.Update(doublearg.NewValue);
                return;
            }
            var stringarg = arguments as SetStringPropertyEventArgs;
            if (stringarg != null)
            {
                stringarg.Property.Update(stringarg.NewValue);
                return;
            }
        }

        /// <summary>
        /// Converts the argument's value to TFirmwareType and then to bytes. If either step fails,
        /// the mismatch is reported through the common helper, and an InvalidOperationException
        /// follows so that the method never returns without bytes.
        /// </summary>
        public static byte[] GetBytesFromPropertyV2<TFirmwareType>(this SetPropertyEventArgs arguments)
        {
            if (arguments == null)
            {
                throw (new ArgumentNullException("arguments"));
            }
            TFirmwareType value;
            byte[] bytes;
            if (PropertyConverterHelper.TryConvertToValue(arguments, out value)
                && ByteConverterHelper.TryConvertToBytes(value, out bytes))
            {
                return bytes;
            }
            else
            {
                Common.DriverHelper.ArgumentsMismatchError(arguments.Property, typeof(TFirmwareType));
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Serialises each element separately and joins them with one delimiter byte between
        /// neighbours. If any element cannot be converted, the whole result is null rather than a
        /// partial payload.
        /// </summary>
        public static byte[] GetBytesFromListOfValues<T>(IList<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            IList<byte[]> bytesList = new List<byte[]>();
            int totalLength = 0;
            foreach (var data in list)
            {
                byte[] bytes;
                if (ByteConverterHelper.TryConvertToBytes(data, out bytes))
                {
                    bytesList.Add(bytes);
                    totalLength += bytes.Length;
                }
                else
                {
                    return null;
                }
            }
            // Size is the sum of element bytes plus one delimiter per gap. For example, three
            // elements of 2, 1 and 3 bytes give 6 + 2 = 8 bytes, and an empty list gives an empty
            // array.
            var returnVal = new byte[list.Count > 0 ? totalLength + list.Count - 1 : 0];
            int currentIndex = 0;
            for (int i = 0; i < bytesList.Count; i++)
            {
                Array.Copy(bytesList[i], 0, returnVal, currentIndex, bytesList[i].Length);
                currentIndex += bytesList[i].Length;
                // No delimiter follows the last element, so the array is filled exactly to the
                // length computed above.
                if (i != bytesList.Count - 1)
                {
                    returnVal[currentIndex++] = CommunicationHelper.FieldDelimiter;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Splits the payload at each delimiter byte and converts every segment to T; one failed
        /// conversion makes the result null. An empty array yields an empty list.
        /// </summary>
        public static IList<T> GetListOfValuesFromBytes<T>(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            IList<T> values = new List<T>();
            var separator = CommunicationHelper.FieldDelimiter;
            int startIndex = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                bool isLast = i == bytes.Length - 1;
                if (bytes[i] == separator || isLast)
                {
                    // At the last byte the segment includes that byte itself. For example, bytes
                    // [a, b, D, c] with D the delimiter give segment [a, b] at index 2 and segment
                    // [c] at index 3, where the length is 3 - 3 + 1 = 1.
                    int length = isLast ? i - startIndex + 1 : i - startIndex;
                    byte[] bytesPerValue = new byte[length];
                    Array.Copy(bytes, startIndex, bytesPerValue, 0, length);
                    T data;
                    if (ByteConverterHelper.TryConvertToValue(bytesPerValue, out data))
                    {
                        values.Add(data);
                    }
                    else
                    {
                        return null;
                    }
                    // The next segment starts just after the byte that ended this one.
                    startIndex = i + 1;
                }
            }
            return values;
        }

        /// <summary>
        /// The command's info comes from commandData.Getter(). The callback calls the getter again
        /// when it builds the error text or the forwarded id, so those values come from the getter
        /// at reply time.
        /// </summary>
        public static IFirmwareCommand CreateUpdateCommand(this IProperty property, IDevice device, CommandData commandData, Action<ushort> forward = null)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            if (commandData == null || commandData.PropertyConverter == null)
            {
                throw new ArgumentNullException("commandData");
            }
            return new FirmwareCommand(commandData.Getter(), (data) =>
                {
                    // A null reply leaves the property unchanged, is recorded as an error audit
                    // naming the command and property, and skips the forward callback.
                    if (data == null)
                    {
                        device.AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Common.Properties.Resources.FirmwareReturnsNullCommandData, commandData.Getter().ToString(), property.Name));
                        return;
                    }
                    commandData.PropertyConverter.TryUpdatePropertyFromBytes(property, data);
                    if (forward != null)
                    {
                        forward(commandData.Getter().CommandId);
                    }
                });
        }

        /// <summary>
        /// Looks up the command by the result id that CalibrationIdHelper derives from the given
        /// id, not by the id itself. If the dictionary has no entry for that result id, null is
        /// returned instead of a command.
        /// </summary>
        public static IFirmwareCommand CreateUpdateCommand<TFirmwareType>(this IProperty property, IDevice device, CalibrationId id, IDictionary<CalibrationId, FirmwareByteCommandData<FirmwareCalibrationData>> commandData, Action<ushort> forward = null)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            if (commandData == null)
            {
                throw new ArgumentNullException("commandData");
            }
            var resultId = CalibrationIdHelper.GetResultId(id);
            if (commandData.ContainsKey(resultId))
            {
                // The command info is read once here and captured, so the callback's error message
                // and forwarded id use this same object.
                var info = commandData[resultId].CommandInfos.Getter();
                return new FirmwareCommand(info, (data) =>
                {
                    if (data == null)
                    {
                        device.AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Common.Properties.Resources.FirmwareReturnsNullCommandData, info.ToString(), property.Name));
                        return;
                    }
                    // Reply bytes are decoded with the converter for TFirmwareType instead of a
                    // converter stored with the command data.
                    PropertyConverterHelper.GetConverter<TFirmwareType>().TryUpdatePropertyFromBytes(property, data);
                    if (forward != null)
                    {
                        forward(info.CommandId);
                    }
                });
            }

            return null;
        }

        /// <summary>
        /// Decodes the bytes as TFirmwareType and then converts that value to TResult with
        /// Convert.ChangeType. A failed decode throws InvalidOperationException.
        /// </summary>
        public static TResult ConvertValue<TFirmwareType, TResult>(byte[] bytes)
        {
            TFirmwareType data;
            if (ByteConverterHelper.TryConvertToValue(bytes, out data))
            {
                return (TResult)Convert.ChangeType(data, typeof(TResult));
            }
            throw new InvalidOperationException();
        }

        public static void AddStatusCommand(IDevice device, List<IFirmwareCommand> commands, IDictionary<ISymbol, CommandData> symbolsData, IProperty property)
        {
            // A command is added only for a property that exists and has an entry in symbolsData,
            // so properties that are not constructed or not mapped produce no status command.
            if ((property != null) && symbolsData.ContainsKey(property))
            {
                commands.Add(CreateUpdateCommand(property, device, symbolsData[property]));
            }
        }
        #endregion

        #region startup methods
        /// <summary>
        /// Two nulls count as equal and exactly one null counts as unequal; otherwise the arrays
        /// are compared element by element, including their lengths.
        /// </summary>
        public static bool ArrayEquals(byte[] left, byte[] right)
        {
            if (left == null && right == null)
            {
                return true;
            }
            return (left != null) && (right != null) && left.SequenceEqual(right);
        }

        /// <summary>
        /// Basic keeps the caller's default. AllServices uses the bitwise complement of 0x3F cast
        /// to AuditLevel. Any other level writes an assertion line to the trace and returns the
        /// default.
        /// </summary>
        public static AuditLevel GetAuditLevel(SymbolsLevel symbolsLevel, AuditLevel defaultLevel)
        {
            AuditLevel result = defaultLevel;
            switch (symbolsLevel)
            {
                case SymbolsLevel.Basic:
                    result = defaultLevel;
                    break;
                case SymbolsLevel.AllServices:
                    result = (AuditLevel)(~0x3F);
                    break;
                default:
                    DebugTrace("ASSERT: To be implemented SymbolsLevel");
                    break;
            }
            return result;
        }
        #endregion

        #region PreflightHelper

        /// <summary>
        /// Any run that is neither manual nor a sample counts as pump-on without looking at the
        /// shared parameters, as does a virtual pump. Otherwise the parameters must exist, with
        /// Flow above zero and Mode equal to On. A manual run with Flow 0.5 and Mode On gives true,
        /// and the same run with Flow 0 gives false.
        /// </summary>
        public static bool PreflightPumpOn(IRunContext runContext)
        {
            PreflightSharedParametersV2 preflightSharedParameters = runContext.CustomData as PreflightSharedParametersV2;

            if ((preflightSharedParameters != null && preflightSharedParameters.VirtualPump) ||
                ((runContext.IsManual == false &&
                 runContext.IsSample == false)))
            {
                return true;
            }
            return ((preflightSharedParameters != null) && (preflightSharedParameters.Flow > 0) && (preflightSharedParameters.Mode == CommonConstants.On));
        }

        public static bool IsPumpOn(IPumpFlowV2 pumpFlow)
        {
            // A virtual pump counts as running whatever its flow; a real one needs a positive flow
            // rate and On mode.
            return (pumpFlow.VirtualPump ||
                    ((pumpFlow.FlowRate > 0) &&
                     (pumpFlow.PumpMode == PumpMode.On)));
        }

        /// <summary>
        /// The ready property is an int limited to 0..1 with named NotReady and Ready values. It is
        /// set to Ready as soon as it is created.
        /// </summary>
        public static IIntProperty CreateReadySymbol(IDDK ddk, IDevice device, bool immediateNotReady = true)
        {
            var type = ddk.CreateInt(0, 1);
            type.AddNamedValue(ReadyState.NotReady.ToString(), (int)StandardPropertyReadyState.NotReady);
            type.AddNamedValue(ReadyState.Ready.ToString(), (int)StandardPropertyReadyState.Ready);

            var readySymbol = device.CreateStandardProperty(StandardPropertyID.DevReady, type);
            readySymbol.AuditLevel = AuditLevel.NoService;
            readySymbol.Update((int)StandardPropertyReadyState.Ready);

            return readySymbol;
        }

        public static IDoubleProperty CreateNameRangeDoubleProperty(IDDK ddk, IDevice device, string name, string helpMessage, string item0, double min, double max, int digits, UnitConversion.PhysUnitEnum unit)
        {
            var type = ddk.CreateDouble(min, max, digits);
            // The named value maps item0 to 0.0, so a caller can show a label in place of zero.
            type.AddNamedValue(item0, 0d);
            type.Unit = CmHelpers.UnitConversionEx.PhysUnitName(unit);

            return device.CreateProperty(name, helpMessage, type);
        }

        /// <summary>
        /// Throws ArgumentNullException for an empty array as well as a null one, under the name
        /// valuesArray.
        /// </summary>
        public static IIntProperty CreateLegalValuesIntProperty(IDDK ddk, IDevice device, string name, string helpMessage, int[] values, string unit)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (values == null || values.Length < 1)
            {
                throw new ArgumentNullException("valuesArray");
            }
            int min = int.MaxValue;
            int max = int.MinValue;
            foreach (var value in values)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }
            // The range spans the smallest and largest legal values, and LegalValues then limits
            // input to the listed ones. For example, {5, 10, 2} gives range 2..10, which accepts
            // only 2, 5 or 10.
            var type = ddk.CreateInt(min, max);
            type.LegalValues = values;
            type.Unit = unit;

            return device.CreateProperty(name, helpMessage, type);
        }

        /// <summary>
        /// Only the eight listed total nodes return true; every other node returns false.
        /// </summary>
        public static bool IsTotalChannel(ConfigNode id)
        {
            switch (id)
            {
                case ConfigNode.CD1Total:
                case ConfigNode.CD2Total:
                case ConfigNode.ED1DCAmpTotal:
                case ConfigNode.ED1IntAmpTotal:
                case ConfigNode.ED2DCAmpTotal:
                case ConfigNode.ED2IntAmpTotal:
                case ConfigNode.QD1Total:
                case ConfigNode.QD2Total:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        public static bool IsSpecifiedCommand(PreflightEventArgs args, string command)
        {
            return IsSpecifiedCommand(args, new List<string> { command });
        }

        public static void CheckToRemoveStatusCommand(List<IFirmwareCommand> commands, IProperty property, CommandData commandData)
        {
            // If property is not constructed, remove its status command.
            // This is the mechanism to avoid updating non-constructed properties.
            if (property == null && commands != null)
            {
                // Only the first command whose info equals the getter's result is removed. If none
                // matches, FirstOrDefault yields null and Remove leaves the list unchanged.
                commands.Remove(commands.FirstOrDefault(command => command.FirmwareCommandInfo.Equals(commandData.Getter())));
            }
        }

        /// <summary>
        /// Returns true as soon as any program step is either a command step whose command name is
        /// in the list or a property assignment step whose property name is in the list. Names are
        /// matched with the list's Contains.
        /// </summary>
        public static bool IsSpecifiedCommand(PreflightEventArgs args, IList<string> commands)
        {
            foreach (var step in args.RunContext.ProgramSteps)
            {
                var commandStep = step as ICommandStep;
                if (commandStep != null && commands.Contains(commandStep.Command.Name))
                {
                    return true;
                }
                var assignmentStep = step as IPropertyAssignmentStep;
                if (assignmentStep != null && commands.Contains(assignmentStep.Property.Name))
                {
                    return true;
                }
            }
            return false;
        }

        #region Debug Logging
        /// <summary>
        /// The Conditional attribute drops calls to these DebugLog overloads from the calling code
        /// unless DEBUGLOG is defined where the call is compiled.
        /// </summary>
        [Conditional("DEBUGLOG")]
        public static void DebugLog(ICommunicationContext communicationContext, string format, params object[] args)
        {
            var log = string.Format(CultureInfo.CurrentCulture, format, args);
        }

        [Conditional("DEBUGLOG")]
        public static void DebugLog(IDevice device, string format, params object[] args)
        {
            var log = string.Format(CultureInfo.CurrentCulture, format, args);
        }

        [Conditional("DEBUGLOG")]
        public static void DebugLog(IDDK ddk, string format, params object[] args)
        {
            var log = string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Writes the message to the trace with its audit level as a prefix, then audits it at
        /// NoService level when a context is given.
        /// </summary>
        [Conditional("DEBUGLOG")]
        public static void DebugLog(ICommunicationContext communicationContext, string message)
        {
            const AuditLevel defaultAuditLevel = AuditLevel.NoService;
            DebugTrace("AuditLevel." + defaultAuditLevel.ToString() + " " + message);
            if (communicationContext != null)
            {
                communicationContext.AuditMessage(defaultAuditLevel, message);
            }
        }

        [Conditional("DEBUGLOG")]
        public static void DebugLog(IDevice device, string message)
        {
            const AuditLevel defaultAuditLevel = AuditLevel.NoService;
            DebugTrace("AuditLevel." + defaultAuditLevel.ToString() + " " + message);
            if (device != null)
            {
                device.AuditMessage(defaultAuditLevel, message);
            }
        }

        [Conditional("DEBUGLOG")]
        public static void DebugLog(IDDK ddk, string message)
        {
            const AuditLevel defaultAuditLevel = AuditLevel.NoService;
            DebugTrace("AuditLevel." + defaultAuditLevel.ToString() + " " + message);
            if (ddk != null)
            {
                ddk.AuditMessage(defaultAuditLevel, message);
            }
        }

        /// <summary>
        /// Formats with the current culture and passes the result to the single-string overload.
        /// </summary>
        public static void DebugTrace(string format, params object[] args)
        {
            DebugTrace(string.Format(CultureInfo.CurrentCulture, format, args));
        }

        /// <summary>
        /// Goes to the registered trace listeners under the category CmDrv, whether or not DEBUGLOG
        /// is defined.
        /// </summary>
        public static void DebugTrace(string message)
        {
            Trace.WriteLine(message, "CmDrv");
        }
        #endregion
    }
}
