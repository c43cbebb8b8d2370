using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.Symbols;
using AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Driver helper class.
    /// </summary>
    public static class DriverHelper
    {
        #region GetErrorMessage
        /// <summary>
        /// Gets error message from <see cref="ResponseError"/>.
        /// </summary>
        /// <param name="responseError"><see cref="ResponseError"/>.</param>
        /// <returns>Error message.</returns>
        public static string GetErrorMessage(ResponseError responseError)
        {
            string message = string.Empty;

            switch (responseError)
            {
                case ResponseError.InvalidParameter:
                    message = string.Format(CultureInfo.CurrentCulture, Error.InvalidParameter);
                    break;
                case ResponseError.UnknownCommand:
                    message = string.Format(CultureInfo.CurrentCulture, Error.UnknownCommand);
                    break;
                case ResponseError.ModuleInDirectControl:
                    message = string.Format(CultureInfo.CurrentCulture, Error.ModuleIsInDirectControl);
                    break;
                case ResponseError.DiagnosticIsRunning:
                    message = string.Format(CultureInfo.CurrentCulture, Error.DiagnosticIsRunning);
                    break;
                case ResponseError.CalibrationIsRunning:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CalibrationIsRunning);
                    break;
                case ResponseError.CRCChecksumFailed:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CRCChecksumFailed);
                    break;
                case ResponseError.ResynchronizationOccurred:
                    message = string.Format(CultureInfo.CurrentCulture, Error.ResynchronizationOccurred);
                    break;
                case ResponseError.CommunicationBufferOverflowed:
                    message = string.Format(CultureInfo.CurrentCulture, Error.CommunicationBufferOverflowed);
                    break;
                case ResponseError.HardwareNotInstalled:
                    message = string.Format(CultureInfo.CurrentCulture, Error.HardwareNotInstalled);
                    break;
                default:
                    // Unlisted codes reuse the unknown-command text. The code is passed as a
                    // format argument and appears only if that resource contains a placeholder.
                    message = string.Format(CultureInfo.CurrentCulture, Error.UnknownCommand, responseError);
                    break;
            }

            return message;
        }
        #endregion

        #region AnalogOut
        /// <summary>
        /// Gets the number of the specified <see cref="ConfigNode"/> of analog out source.
        /// </summary>
        /// <param name="configManager"><see cref="ConfigManager"/>.</param>
        /// <param name="detectorNodes">The detector config nodes.</param>
        /// <param name="analogOutNode">The analog out <see cref="ConfigNode"/> instance.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>The config node count as the analog out source.</returns>
        public static int GetAnalogOutSourceCount(ConfigManager configManager, ConfigNode[] detectorNodes, ConfigNode analogOutNode, out string errorMessage)
        {
            if (detectorNodes == null)
            {
                throw new ArgumentNullException("detectorNodes");
            }

            errorMessage = string.Empty;
            StringBuilder builder = new StringBuilder();

            int count = 0;
            foreach (ConfigNode detectorNode in detectorNodes)
            {
                // A detector counts only when it is enabled itself and also has this analog out
                // node enabled.
                if (configManager.IsChecked(ConfigNode.Detectors, detectorNode) && configManager.IsChecked(ConfigNode.Detectors, detectorNode, analogOutNode))
                {
                    count++;
                    builder.Append(detectorNode.ToString() + ", ");
                }
            }

            // The trailing ", " separator is removed from the list before it is placed in the
            // message. Exactly one source leaves the error message empty.
            if (count > 1)
            {
                builder.Remove(builder.Length - 2, 2);
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.MultipleAnanlogOutSource, builder);
            }
            else if (count == 0)
            {
                errorMessage = Resources.NoAnanlogOutSource;
            }

            return count;
        }
        #endregion

        #region ConvertToConfigValue
        /// <summary>
        /// Converts value from original type into the type which we can wrote in configfile.
        /// </summary>
        /// <param name="pressureUnitType">The original pressure unit type.</param>
        /// <returns>The converted type.</returns>
        public static string GetConfigPressureUnitType(PressureUnitType pressureUnitType)
        {
            return CmHelpers.UnitConversionEx.PhysUnitName(SharedHelper.GetPhysicalPressureUnitType(pressureUnitType));
        }
        #endregion

        #region Convert to byte array or struct from bankchListArray

        /// <summary>
        /// Convert structure type to byte array.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="structure">The structure instance.</param>
        /// <returns>The bytes array.</returns>
        internal static byte[] StructToBytes<T>(object structure) where T : struct, ITransmittable
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            // The buffer is sized from T, so structure must be a T. A different boxed struct would
            // be copied with the wrong layout.
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];

            IntPtr p = Marshal.AllocHGlobal(size);
            try
            {
                // Passing true frees any data that the destination block already points to. This
                // applies to fresh AllocHGlobal memory, whose contents are undefined.
                Marshal.StructureToPtr(structure, p, true);
                Marshal.Copy(p, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }

            return bytes;
        }

        /// <summary>
        /// Convert byte array to structure type.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="bytes">The bytes array.</param>
        /// <returns>The structure instance.</returns>
        internal static T BytesToStruct<T>(byte[] bytes) where T : struct, ITransmittable
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The array is pinned so that the GC cannot move it while PtrToStructure reads from
            // its address. It is freed in finally even when marshaling throws. The array must be
            // at least Marshal.SizeOf(T) bytes long.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        #endregion

        #region Create Property
        /// <summary>
        /// Creates a int property which value is stored in firmware and showed by name in Torrerix.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="propertyName">The name of the int property.</param>
        /// <param name="helpMessage">The help message of the property.</param>
        /// <param name="list">The string list of the int type.</param>
        /// <param name="unit">The int type unit.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        /// <see cref="IIntProperty"/>
        public static IIntProperty CreateNamedValueIntProperty(IDDK ddk, IDevice device, string propertyName, string helpMessage, IEnumerable<string> list, string unit)
        {
            return CreateNamedValueIntPropertyFromList(ddk, device, propertyName, helpMessage, list, unit);
        }

        /// <summary>
        /// Creates a int property which value is stored in firmware and showed by name in Torrerix.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="propertyName">The name of the int property.</param>
        /// <param name="helpMessage">The help message of the property.</param>
        /// <param name="list">The string list of the int type.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        /// <see cref="IIntProperty"/>
        public static IIntProperty CreateNamedValueIntProperty(IDDK ddk, IDevice device, string propertyName, string helpMessage, IEnumerable<string> list)
        {
            return CreateNamedValueIntPropertyFromList(ddk, device, propertyName, helpMessage, list, string.Empty);
        }

        /// <summary>
        /// Creates a int property which value is stored in firmware and showed by name in Torrerix.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="structure">The <see cref="IStruct"/> instance.</param>
        /// <param name="propertyName">The name of the int property.</param>
        /// <param name="helpMessage">The help message of the property.</param>
        /// <param name="enumerateType">The enum type.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        /// <see cref="IIntProperty"/>
        public static IIntProperty CreateNamedValueIntProperty(IDDK ddk, IStruct structure, string propertyName, string helpMessage, Type enumerateType)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (string.IsNullOrEmpty(helpMessage))
            {
                throw new ArgumentNullException("helpMessage");
            }

            if (!enumerateType.IsEnum)
            {
                throw new InvalidOperationException("need to pass enum type");
            }

            return structure.CreateProperty(propertyName, helpMessage, CreateNamedValueIntType(ddk, enumerateType));
        }

        /// <summary>
        /// Creates a int property which value is stored in firmware and showed by name in Torrerix.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="propertyName">The name of the int property.</param>
        /// <param name="helpMessage">The help message of the property.</param>
        /// <param name="enumerateType">The enum type.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        /// <see cref="IIntProperty"/>
        public static IIntProperty CreateNamedValueIntProperty(IDDK ddk, IDevice device, string propertyName, string helpMessage, Type enumerateType)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (string.IsNullOrEmpty(helpMessage))
            {
                throw new ArgumentNullException("helpMessage");
            }

            if (!enumerateType.IsEnum)
            {
                throw new InvalidOperationException("need to pass enum type");
            }

            return device.CreateProperty(propertyName, helpMessage, CreateNamedValueIntType(ddk, enumerateType));
        }

        /// <summary>
        /// Create named value int type and its legal values from an enum type.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="enumerateType">The enum type.</param>
        /// <returns>The int type.</returns>
        public static ITypeInt CreateNamedValueIntType(IDDK ddk, Type enumerateType)
        {
            // The integer range covers the smallest through the largest enum value. Gaps between
            // values remain inside the range. The cast to int requires an enum with an int
            // underlying type.
            ITypeInt type = ddk.CreateInt(Enum.GetValues(enumerateType).Cast<int>().Min(), Enum.GetValues(enumerateType).Cast<int>().Max());
            foreach (int enumItem in Enum.GetValues(enumerateType))
            {
                type.AddNamedValue(Enum.GetName(enumerateType, enumItem), enumItem);
            }

            return type;
        }

        /// <summary>
        /// Create named value int type and its legal values from an enum type.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="list">The string list of the int type.</param>
        /// <param name="unit">The int type unit.</param>
        /// <returns>The int type.</returns>
        public static ITypeInt CreateNamedValueIntType(IDDK ddk, IEnumerable<string> list, string unit)
        {
            // Each list entry is given its index as its value, so the range is 0 to count-1. An
            // empty list gives an upper bound of -1.
            ITypeInt type = ddk.CreateInt(0, list.Count() - 1);
            type.Unit = unit;
            // Count and ElementAt enumerate the sequence again on each pass, so a lazily built
            // sequence is re-evaluated every time.
            for (int i = 0; i < list.Count(); i++)
            {
                type.AddNamedValue(list.ElementAt(i), i);
            }

            // Only the listed names can be set, not arbitrary integers inside the range.
            type.NamedValuesOnly = true;
            return type;
        }
        #endregion

        #region Strip Struct
        /// <summary>
        /// Create a property which legal values are from an limited array.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The property name.</param>
        /// <param name="helpMessage">The help <see cref="IStructProperty"/> instance.</param>
        /// <param name="valuesArray">The double values array.</param>
        /// <param name="digits">The double property digits number.</param>
        /// <param name="unit">The property unit.</param>
        /// <returns></returns>
        public static IDoubleProperty CreateLegalValuesDoubleProperty(IDDK ddk, IDevice device, string name, string helpMessage, double[] valuesArray, int digits, string unit)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // An empty array is rejected as well, because the min and max below would otherwise
            // stay at their inverted initial values.
            if (valuesArray == null || valuesArray.Count() < 1)
            {
                throw new ArgumentNullException("valuesArray");
            }

            // The bounds start inverted so that the first element replaces both. For example,
            // {0.5, 2, 1} gives min 0.5 and max 2.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (double flow in valuesArray)
            {
                min = Math.Min(min, flow);
                max = Math.Max(max, flow);
            }

            ITypeDouble type = ddk.CreateDouble(min, max, digits);
            // Legal values restrict input to exactly the array entries. Min and max only frame
            // them.
            type.LegalValues = valuesArray;
            type.Unit = unit;

            return device.CreateProperty(name, helpMessage, type);
        }
        #endregion

        #region Serial Number
        /// <summary>
        /// Create a <see cref="IStringProperty"/> instance to set serial number.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <returns>The <see cref="IStringProperty"/> instance.</returns>
        public static IStringProperty CreateSetSerialNumberProperty(IDDK ddk, IDevice device)
        {
            return CreateSetSerialNumberProperty(ddk, device, CommonStringId.SetSerialNo.ToString());
        }

        /// <summary>
        /// Create a <see cref="IStringProperty"/> instance to set serial number.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the property.</param>
        /// <returns>The <see cref="IStringProperty"/> instance.</returns>
        public static IStringProperty CreateSetSerialNumberProperty(IDDK ddk, IDevice device, string name)
        {
            return CreateSetSerialNumberProperty(ddk, device, name, Properties.HelpId.SetSerialNumber);
        }

        /// <summary>
        /// Create a <see cref="IStringProperty"/> instance to set serial number.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="helpId">The help Id.</param>
        /// <returns>The <see cref="IStringProperty"/> instance.</returns>
        public static IStringProperty CreateSetSerialNumberProperty(IDDK ddk, IDevice device, string name, string helpId)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            IStringProperty property = null;
            // The serial number string is limited to 32 characters, the same limit IsValidSerialNo
            // enforces.
            property = device.CreateProperty(name, helpId, ddk.CreateString(32));
            property.Writeable = true;
            property.AuditLevel = AuditLevel.Configuration;

            return property;
        }
        #endregion

        #region SimplyUpdateProperty
        /// <summary>
        /// Simplify arguments update.
        /// </summary>
        /// <param name="arguments"><see cref="SetPropertyEventArgs"/>.</param>
        public static void SimplyUpdateProperty(this SetPropertyEventArgs arguments)
        {
            SetIntPropertyEventArgs intArguments = arguments as SetIntPropertyEventArgs;
            if (intArguments != null)
            {
                intArguments.Property.Update(intArguments.NewValue);
                return;
            }

            SetDoublePropertyEventArgs doubleArguments = arguments as SetDoublePropertyEventArgs;
            if (doubleArguments != null)
            {
                doubleArguments.Property.Update(doubleArguments.NewValue);
                return;
            }

            SetStringPropertyEventArgs stringArguments = arguments as SetStringPropertyEventArgs;
            if (stringArguments != null)
            {
                stringArguments.Property.Update(stringArguments.NewValue);
                return;
            }
        }
        #endregion

        #region ConvertType
        internal static int GetSize(Type dataType)
        {
            return Marshal.SizeOf(dataType);
        }

        /// <summary>
        /// Gets the TransmitSize of <see cref="ITransmittable"/>.
        /// </summary>
        /// <typeparam name="TFirmwareType">The <see cref="ITransmittable"/> type.</typeparam>
        /// <returns>TransmitSize or the result of sizeof().</returns>
        public static int GetTransmitSize<TFirmwareType>()
        {
            if (typeof(ITransmittable).IsAssignableFrom(typeof(TFirmwareType)))
            {
                // The instance is created only to read its reported Size, which may differ from
                // the marshaled size. Non-transmittable types fall back to Marshal.SizeOf.
                ITransmittable firmwareType = (ITransmittable)Activator.CreateInstance<TFirmwareType>();
                if (firmwareType != null)
                {
                    return firmwareType.Size;
                }
            }

            return GetSize(typeof(TFirmwareType));
        }
        #endregion

        #region bool related
        /// <summary>
        /// Wrap bool.TryParse method.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns><c>true</c> if it is true, otherwise <c>false</c>.</returns>
        public static bool IsTrue(string value)
        {
            // Null, unparsable text and "false" all yield false.
            return bool.TryParse(value, out bool result) && result;
        }
        #endregion

        #region Log
        /// <summary>
        /// Writes audit message with the specified <see cref="string"/> and array of object.
        /// Using <see cref="ConditionalAttribute"/> makes it only available if DEBUG is defined.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="format">The <see cref="string"/> format.</param>
        /// <param name="args">The array of objects.</param>
        [Conditional("DEBUG")]
        public static void DebugLog(IDDK ddk, string format, params object[] args)
        {
            if (ddk != null)
            {
                string text = string.Format(CultureInfo.InvariantCulture, format, args);
                ddk.AuditMessage(s_DebugLogLevel, DebugText + text);
            }
        }

        /// <summary>
        /// Writes audit message with the specified <see cref="string"/> and array of object.
        /// Using <see cref="ConditionalAttribute"/> makes it only available if DEBUG is defined.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="format">The <see cref="string"/> format.</param>
        /// <param name="args">The array of objects.</param>
        [Conditional("DEBUG")]
        public static void DebugLog(IDevice device, string format, params object[] args)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            string text = string.Format(CultureInfo.InvariantCulture, format, args);
            device.AuditMessage(s_DebugLogLevel, DebugText + text);
        }

        /// <summary>
        /// Writes audit message with the specified <see cref="string"/>.
        /// Using <see cref="ConditionalAttribute"/> makes it only available if DEBUG is defined.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="message">The text message.</param>
        [Conditional("DEBUG")]
        public static void DebugLog(IDevice device, string message)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            device.AuditMessage(s_DebugLogLevel, DebugText + message);
        }
        #endregion

        /// <summary>
        /// Determines whether the <paramref name="serialNo"/> passed in is valid.
        /// The <paramref name="serialNo"/> can only 32 characters or less.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="serialNo">The serial number.</param>
        /// <returns> <c>true</c> if the value of the serialNo parameter is listed in the specified array; otherwise,
        /// <c>false</c>.</returns>
        public static bool IsValidSerialNo(IDevice device, string serialNo)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (serialNo == null)
            {
                throw new ArgumentNullException("serialNo");
            }

            // The 32-character upper bound matches the string length given to the serial number
            // property in CreateSetSerialNumberProperty. An empty string is rejected here, after
            // the null check above has already thrown for null.
            if (serialNo.Length <= 0 || serialNo.Length > 32)
            {
                device.AuditMessage(AuditLevel.Error, Resources.InvalidSerialNoLength);
                return false;
            }

            // A match means the value holds at least one character outside the accepted set. Any
            // single such character is enough to reject the whole serial number.
            if (s_SerialNoPattern.IsMatch(serialNo))
            {
                device.AuditMessage(AuditLevel.Error, Resources.InvalidSerialNo);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Preflights the set serial no.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="arguments"><see cref="SetPropertyEventArgs"/>.</param>
        public static void PreflightSetSerialNo(IDevice device, SetPropertyEventArgs arguments)
        {
            SetStringPropertyEventArgs setValue = arguments as SetStringPropertyEventArgs;
            if (setValue != null)
            {
                // The result is discarded. A bad serial number only produces the error audit
                // messages written by IsValidSerialNo, and this method does not throw for it.
                IsValidSerialNo(device, setValue.NewValue);
                return;
            }

            throw new InvalidOperationException("The arguments type should be SetStringPropertyEventArgs");
        }

        #region Preflight shared parameters

        /// <summary>
        /// Sets the preflight cell control.
        /// </summary>
        /// <param name="runContext"><see cref="IRunContext"/>.</param>
        /// <param name="detectorNode">The detector's name.</param>
        /// <param name="cellControl">The detector cell control.</param>
        public static void SetPreflightCellControl(
            IRunContext runContext, 
            ConfigNode detectorNode, 
            int? cellControl)
        {
            PreflightSharedParameters preflightSharedParameters = 
                GetPreflightSharedParameters(runContext);

            if (preflightSharedParameters != null)
            {
                // A null cell control is stored as a value, so the key exists afterwards and
                // GetPreflightCellControl returns null either way.
                preflightSharedParameters.CellControls[detectorNode] = cellControl;
            }
        }

        /// <summary>
        /// Gets the cached cell control value in the <see cref="IRunContext"/>.
        /// </summary>
        /// <param name="runContext"><see cref="IRunContext"/>.</param>
        /// <param name="detectorNode">The detector's name.</param>
        /// <returns>If success, return the specified cell control node in the <see cref="IRunContext"/>; 
        /// otherwise, return null.</returns>
        public static int? GetPreflightCellControl(IRunContext runContext, ConfigNode detectorNode)
        {
            PreflightSharedParameters preflightSharedParameters = 
                GetPreflightSharedParameters(runContext);

            if (preflightSharedParameters != null && 
                preflightSharedParameters.CellControls.ContainsKey(detectorNode))
            {
                return preflightSharedParameters.CellControls[detectorNode];
            }

            return null;
        }

        /// <summary>
        /// Sets the pump flow port preflight flow.
        /// </summary>
        /// <param name="pumpFlowPortUser"><see cref="IPumpFlowPort_User"/>.</param>
        /// <param name="runContext"><see cref="IRunContext"/>.</param>
        public static void SetPumpFlowPortPreflightFlow(
            IPumpFlowPort_User pumpFlowPortUser, 
            IRunContext runContext)
        {
            if (pumpFlowPortUser != null)
            {
                SetPumpFlowPortPreflightFlow(
                    pumpFlowPortUser, 
                    runContext, 
                    pumpFlowPortUser.GetFlowRate());
            }
        }

        /// <summary>
        /// Sets the pump flow port preflight flow.
        /// </summary>
        /// <param name="pumpFlowPortUser"><see cref="IPumpFlowPort_User"/>.</param>
        /// <param name="runContext"><see cref="IRunContext"/>.</param>
        /// <param name="flow">The preflight flow.</param>
        public static void SetPumpFlowPortPreflightFlow(
            IPumpFlowPort_User pumpFlowPortUser, 
            IRunContext runContext, 
            float? flow)
        {
            PreflightSharedParameters preflightSharedParameters = 
                GetPreflightSharedParameters(runContext);

            if (preflightSharedParameters != null && pumpFlowPortUser != null)
            {
                preflightSharedParameters.Flow = flow;
                // A null or non-positive flow sets the mode to Off, because the lifted comparison
                // with null is false.
                preflightSharedParameters.Mode = flow > 0 ? CommonConstants.On : CommonConstants.Off;
            }
        }

        /// <summary>
        /// Determines whether [is preflight pump on] [the specified pump flow port user].
        /// </summary>
        /// <param name="runContext">The run context.</param>
        /// <param name="virtualPummp">if set to <c>true</c> [virtual pummp].</param>
        /// <returns>
        ///   <c>true</c> if [is preflight pump on] [the specified pump flow port user]; 
        ///   otherwise, <c>false</c>.
        /// </returns>
        public static bool PreflightPumpOn(IRunContext runContext, bool virtualPummp)
        {
            // A virtual pump is always treated as running, so the flow check is skipped.
            if (virtualPummp)
            {
                return true;
            }

            // CustomData is read directly, without creating the cache. When nothing was cached,
            // the pump counts as off.
            PreflightSharedParameters preflightSharedParameters = runContext.CustomData as PreflightSharedParameters;
            bool isPumpOn = preflightSharedParameters != null && preflightSharedParameters.Flow > 0;

            // In manual runs the mode must also be On. The dereference is reached only when
            // isPumpOn is true, and that already implies the parameters exist.
            if (runContext.IsManual)
            {
                return isPumpOn && (preflightSharedParameters.Mode == CommonConstants.On);
            }
            else
            {
                return isPumpOn;
            }
        }
        #endregion

        #region AddReadOnlyStringSymbol
        /// <summary>
        /// Add a readonly string symbol to a <see cref="IDevice"/> instance.
        /// </summary>
        /// <param name="ddk"><see cref="IDDK"/>.</param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The property name.</param>
        /// <param name="helpMessage">The help message.</param>
        /// <param name="data">The data to be added.</param>
        /// <param name="length">The property length.</param>
        /// <param name="level">The <see cref="AuditLevel"/> instance.</param>
        /// <returns>The <see cref="IStringProperty"/> instance.</returns>
        public static IStringProperty AddReadOnlyStringSymbol(IDDK ddk, IDevice device, string name, string helpMessage, string data, int length, AuditLevel level)
        {
            IStringProperty property = device.CreateProperty(name, helpMessage, ddk.CreateString(length));
            property.AuditLevel = level;
            property.Update(data);
            return property;
        }
        #endregion

        /// <summary>
        /// Genenrates an exception when device not found on the specified USB and serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number.</param>
        /// <param name="usbAddress">USB Address.</param>
        public static void ThrowDeviceNotFoundException(string serialNumber, string usbAddress)
        {
            if (serialNumber == null)
            {
                throw new ArgumentNullException("serialNumber");
            }

            if (usbAddress == null)
            {
                throw new ArgumentNullException("usbAddress");
            }

            string message = string.Format(CultureInfo.CurrentCulture, Resources.DeviceNotFound, serialNumber, usbAddress);
            throw new CommunicationException(message);
        }

        /// <summary>
        /// Sets the Olympic average of the data list.
        /// </summary>
        /// <param name="values">The array of the data.</param>
        /// <returns>The average data.</returns>
        public static double OlympicAverage(IList<double> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // The maximum and minimum are computed only for non-empty lists, because Max and Min
            // throw on an empty sequence.
            double maximum = values.Count > 0 ? values.Max() : 0;
            double minimum = values.Count > 0 ? values.Min() : 0;
            double sum = values.Sum();

            double average;

            // The highest and lowest values are dropped only when there are more than three
            // values. For example, [1, 2, 3, 10] gives (16 - 1 - 10) / 2 = 2.5, while [1, 2, 10]
            // is averaged plainly to 13 / 3. Only one instance of a repeated extreme is removed.
            if (values.Count > 3)
            {
                average = (sum - minimum - maximum) / (values.Count - 2);
            }
            else if (values.Count > 0)
            {
                average = sum / values.Count;
            }
            else
            {
                // An empty list yields 0 rather than NaN.
                average = 0;
            }

            return average;
        }

        #region Create Hardware presence property
        /// <summary>
        /// Creates a hardware presence property.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the hardware.</param>
        /// <param name="helpText">The help text to be displayed.</param>
        /// <param name="level"><see cref="AuditLevel"/>.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        public static IIntProperty CreateHardwarePresenceProperty(
            IDevice device, 
            string name, 
            string helpText, 
            AuditLevel level)
        {
            // The boolean property maps 0 to Not_Installed and 1 to Installed.
            IIntProperty installedHW = device.CreateBooleanProperty(name, helpText, CommonConstants.InstallState.Not_Installed.ToString(), CommonConstants.InstallState.Installed.ToString());
            installedHW.AuditLevel = level; // set the property invisible
            return installedHW;
        }

        /// <summary>
        /// Creates a hardware presence property.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the hardware.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        public static IIntProperty CreateHardwarePresenceProperty(IDevice device, string name)
        {
            return CreateHardwarePresenceProperty(device, name, Properties.HelpId.InstalledOption, AuditLevel.Configuration);
        }

        /// <summary>
        /// Creates a hardware presence property.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the hardware.</param>
        /// <param name="level"><see cref="AuditLevel"/>.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        public static IIntProperty CreateHardwarePresenceProperty(IDevice device, string name, AuditLevel level)
        {
            return CreateHardwarePresenceProperty(device, name, Properties.HelpId.InstalledOption, level);
        }

        /// <summary>
        /// Creates a hardware presence property.
        /// </summary>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="name">The name of the hardware.</param>
        /// <param name="helpId">The help Id.</param>
        /// <returns>The <see cref="IIntProperty"/> instance.</returns>
        public static IIntProperty CreateHardwarePresenceProperty(IDevice device, string name, string helpId)
        {
            return CreateHardwarePresenceProperty(device, name, helpId, AuditLevel.Configuration);
        }
        #endregion

        #region Error Message
        /// <summary>
        /// Do an error if the passed arguments type is not equel to the orignal one.
        /// </summary>
        /// <param name="property">The <see cref="IProperty"/> instance.</param>
        /// <param name="firmwareDataType">The <see cref="Type"/> instance.</param>
        public static void ArgumentsMismatchError(IProperty property, Type firmwareDataType)
        {
            string log = string.Format(CultureInfo.CurrentCulture, "Property {0} and type {1} mismatches. Please check passed parameters.", property.Name, firmwareDataType.ToString());
        }
        #endregion

        #region GetName
        /// <summary>
        /// Gets version string.
        /// </summary>
        /// <param name="major">Major version.</param>
        /// <param name="minor">Minor version.</param>
        /// <param name="buildNumber">Build number.</param>
        /// <returns>Version string.</returns>
        public static string GetVersion(int major, int minor, int buildNumber)
        {
            return new Version(major, minor, buildNumber).ToString();
        }
        #endregion

        private static IIntProperty CreateNamedValueIntPropertyFromList(IDDK ddk, IDevice device, string propertyName, string helpMessage, IEnumerable<string> list, string unit)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (string.IsNullOrEmpty(helpMessage))
            {
                throw new ArgumentNullException("helpMessage");
            }

            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            return device.CreateProperty(propertyName, helpMessage, CreateNamedValueIntType(ddk, list, unit));
        }

        /// <summary>
        /// The parameters are cached in the run context so that cell control, flow and mode set
        /// during preflight can be read back by later checks in the same run. This returns null
        /// when CustomData already holds an object of another type, and callers treat that as
        /// "nothing cached".
        /// </summary>
        private static PreflightSharedParameters GetPreflightSharedParameters(IRunContext runContext)
        {
            // Create a cache for later use in the following properties and symbols.
            PreflightSharedParameters preflightSharedParameters;
            if (runContext.CustomData == null)
            {
                preflightSharedParameters = new PreflightSharedParameters();
                runContext.CustomData = preflightSharedParameters;
            }
            else
            {
                preflightSharedParameters = runContext.CustomData as PreflightSharedParameters;
            }

            return preflightSharedParameters;
        }

        #region Static Extension

        #region GetBytesFromProperty
        /// <summary>
        /// Gets bytes value from the specified <see cref="SetPropertyEventArgs"/>.
        /// </summary>
        /// <typeparam name="TFirmwareType">The convert firmware type.</typeparam>
        /// <param name="arguments"><see cref="SetPropertyEventArgs"/>.</param>
        /// <returns>The byte value.</returns>
        public static byte[] GetBytesFromProperty<TFirmwareType>(this SetPropertyEventArgs arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            // Both conversions must succeed. A failure in either one throws, because no fallback
            // bytes exist.
            if (PropertyConverterHelper.TryConvertToValue(arguments, out TFirmwareType value) && ByteConverterHelper.TryConvertToBytes(value, out byte[] bytes))
            {
                return bytes;
            }
            else
            {
                // This only builds a log string and records nothing. The exception that follows
                // carries no message.
                ArgumentsMismatchError(arguments.Property, typeof(TFirmwareType));
                throw new InvalidOperationException();
            }
        }
        #endregion

        #region CreateUpdateCommand
        /// <summary>
        /// Create unified <see cref="Command"/>
        /// </summary>
        /// <param name="property">The <see cref="IProperty"/> instance.</param>
        /// <param name="commandData">The <see cref="FirmwareCommandData"/> instance.</param>
        /// <returns>The <see cref="Command"/> instance.</returns>
        public static Command CreateUpdateCommand(this IProperty property, FirmwareCommandData commandData)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            if (commandData == null || commandData.PropertyConverter == null)
            {
                throw new ArgumentNullException("commandData");
            }

            // The lambda captures the property, so the command writes replies back into this exact
            // property.
            Action<byte[]> setter = (byte[] data) => commandData.PropertyConverter.TryUpdatePropertyFromBytes(property, data);

            return new Command(commandData.Getter, commandData.PropertyConverter.FirmwareTransmitSize, setter); 
        }

        /// <summary>
        /// Create unified <see cref="Command"/>
        /// </summary>
        /// <typeparam name="TFirmwareType">The firmware type.</typeparam>
        /// <param name="property">The <see cref="IProperty"/> instance.</param>
        /// <param name="commandId">The command Id in firmware.</param>
        /// <returns>The <see cref="Command"/> instance.</returns>
        public static Command CreateUpdateCommand<TFirmwareType>(this IProperty property, ushort commandId)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            // The command id is given to the converter data together with the not-available marker
            // as the second value.
            FirmwareCommandData commandData = new FirmwareCommandData(commandId, CommonConstants.NotAvailable, PropertyConverterHelper.GetConverter<TFirmwareType>());
            return CreateUpdateCommand(property, commandData);
        }
        #endregion

        #region GetNewValue
        /// <summary>
        /// Gets the new value from the specified <see cref="SetPropertyEventArgs"/>.
        /// </summary>
        /// <typeparam name="TResult">The type of the new value.</typeparam>
        /// <param name="arguments"><see cref="SetPropertyEventArgs"/>.</param>
        /// <returns>The new value.</returns>
        public static TResult GetNewValue<TResult>(this SetPropertyEventArgs arguments)
        {
            // The conversion result is ignored. On failure, the default value of TResult is
            // returned silently.
            PropertyConverterHelper.TryConvertToValue(arguments, out TResult value);
            return value;
        }
        #endregion

        #region ConvertValue
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <typeparam name="TFirmwareType">The firmware type.</typeparam>
        /// <typeparam name="TResult">The result type.</typeparam>
        /// <param name="bytes">The new value.</param>
        /// <returns>The value.</returns>
        public static TResult ConvertValue<TFirmwareType, TResult>(byte[] bytes)
        {
            if (ByteConverterHelper.TryConvertToValue(bytes, out TFirmwareType value))
            {
                // ChangeType requires the firmware value to implement IConvertible. An
                // incompatible TResult throws here.
                return (TResult)Convert.ChangeType(value, typeof(TResult));
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
        #endregion

        #region UpdateFirmwareStringProperty
        /// <summary>
        /// Updates the firmware string property.
        /// </summary>
        /// <param name="communication"><see cref="ICommunication"/>.</param>
        /// <param name="commandId">The command Id in firmware.</param>
        /// <param name="property"><see cref="IProperty"/>.</param>
        /// <param name="size">The max size of the string property.</param>
        public static void UpdateFirmwareStringProperty(ICommunication communication, ushort commandId, IProperty property, int size)
        {
            if (communication == null)
            {
                throw new ArgumentNullException("communication");
            }

            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            if (communication != null)
            {
                FirmwareStringPropertyConverter converter = new FirmwareStringPropertyConverter(size);
                // The reply is expected to be at most size bytes and is decoded into the property
                // by the converter of that size.
                Command updateSerialNumberCommand = new Command(
                    commandId,
                    size,
                    (byte[] data) => converter.TryUpdatePropertyFromBytes(property, data));

                communication.Execute(updateSerialNumberCommand);
            }
        }
        #endregion

        #endregion // Static Extension

        #region Create / Destroy Communication
        /// <summary>
        /// Create a virtual communication instance.
        /// </summary>
        /// <param name="communicationContext"><see cref="ICommunicationContext"/>.</param>
        /// <param name="symbolGroups">The array of all symbol group.</param>
        /// <param name="usbAddress">The Usb address.</param>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        /// <remarks>The usb address parameter is an output parameter. It is set to demo.</remarks>
        public static void CreateVirtualCommunication(
            ICommunicationContext communicationContext,
            IEnumerable<ISymbolGroup> symbolGroups,
            ref string usbAddress,
            ref ICommunication communication)
        {
            // The previous connection is disposed before it is replaced, so the caller's reference
            // never points to an instance that is still open but orphaned.
            if (communication != null)
            {
                Trace.WriteLine("***** CreateVirtualCommunication Dispose previous comm");
                communication.Dispose();
            }

            // The address is set to the demo marker, so a later CreateRealCommunication with a
            // real address sees a different address and disposes this emulator.
            usbAddress = CommonConstants.Demo;
            IDataProvider dataProvider = new Emulator(symbolGroups);
            communication = new Communication.Communication(communicationContext, dataProvider, usbAddress);
            communication.Open();
            Trace.WriteLine("***** CreateVirtualCommunication open comm");
        }

        /// <summary>
        /// Create a real communication instance.
        /// </summary>
        /// <param name="communicationContext"><see cref="ICommunicationContext"/>.</param>
        /// <param name="usbAddress">The Usb address.</param>
        /// <param name="modelNo">The product model number.</param>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        /// <returns><c>true</c>if the real communication is opened, <c>false</c>otherwise.</returns>
        public static bool CreateRealCommunication(
            ICommunicationContext communicationContext,
            string usbAddress,
            string modelNo,
            ref ICommunication communication)
        {
            bool created = false;
            try
            {
                if (communication != null)
                {
                    // Reusing a connection to the same address avoids reopening it. True is
                    // returned even if that connection was never successfully opened.
                    if (communication.UsbAddress == usbAddress)
                    {
                        Trace.WriteLine("***** CreateRealCommunication same address, do nothing");
                        return true;
                    }

                    Trace.WriteLine("***** CreateRealCommunication different address, Dispose");
                    communication.Dispose();
                }

                IDataProvider dataProvider = new UsbDataProvider(usbAddress, modelNo);
                communication = new Communication.Communication(communicationContext, dataProvider, usbAddress);
                // A false return from Open leaves the new instance assigned to the caller while
                // created stays false. Only an exception leads to the close below.
                if (communication.Open())
                {
                    Trace.WriteLine(string.Format("***** CreateRealCommunication new comm address = {0}", usbAddress));
                    created = true;
                }
            }
            catch
            {
                Trace.WriteLine(string.Format("***** CreateRealCommunication exception close comm addr = {0}", usbAddress));
                CloseCommunication(ref communication);
                created = false;
            }

            return created;
        }

        /// <summary>
        /// Close a communication instance.
        /// </summary>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        public static void CloseCommunication(ref ICommunication communication)
        {
            if (communication != null)
            {
                Trace.WriteLine(string.Format("***** CloseCommunication addr = {0}", communication.UsbAddress));
                communication.Dispose();
                // The caller's reference is cleared so that later null checks, such as
                // CheckCommunication, treat the connection as gone.
                communication = null;
            }
        }
        #endregion

        #region DownloadFirmware
        /// <summary>
        /// Starts downloading the firmware.
        /// </summary>
        /// <param name="communicationContext"><see cref="ICommunicationContext"/>.</param>
        /// <param name="filename">The firmware file name.</param>
        /// <param name="modelNo">The product model number.</param>
        /// <param name="disconnectAction">The action to disconnect the communication if it is established.</param>
        /// <param name="usbAddress">The USB address.</param>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        /// <param name="stream">The <see cref="FileStream"/> instance to read the firmware.</param>
        /// <returns>O on success and !=0 if the operation has failed.</returns>
        public static string StartDownloadFirmware(
            ICommunicationContext communicationContext,
            string filename,
            string modelNo,
            Action disconnectAction,
            string usbAddress,
            ref ICommunication communication,
            ref System.IO.FileStream stream)
        {
            // The result stays Abort unless every step succeeds. Only communication and access
            // exceptions are caught here; others, such as a missing file, propagate.
            string output = CommonConstants.Abort;
            try
            {
                // An existing connection is handed to the caller's disconnect action before a
                // fresh real connection is created for the download.
                if (communication != null)
                {
                    disconnectAction.Invoke();
                }

                // The return value is ignored. If no connection is left at all, Abort is returned;
                // otherwise a failed open is surfaced by the Execute call below.
                CreateRealCommunication(communicationContext, usbAddress, modelNo, ref communication);
                if (communication == null)
                {
                    return output;
                }

                stream = System.IO.File.OpenRead(filename);
                // The stream is positioned at the start so that DownloadFirmware reads the image
                // from its first byte.
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                // Set the device in the download mode.
                communication.Execute(new Command(s_StartDownload, null, 0, null, s_FirmwareDownloadInterval));
                output = CommonConstants.OK;
            }
            catch (CommunicationException communicationException)
            {
                Trace.Write(communicationException.Message);
                CloseCommunication(ref communication);
            }
            catch (UnauthorizedAccessException accessException)
            {
                Trace.Write(accessException.Message);
                CloseCommunication(ref communication);
            }

            return output;
        }

        /// <summary>
        /// Downloads the firmware.
        /// </summary>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        /// <param name="stream">The <see cref="FileStream"/> instance to read the firmware.</param>
        /// <returns>O on success and !=0 if the operation has failed.</returns>
        public static string DownloadFirmware(
            ref ICommunication communication,
            ref System.IO.FileStream stream)
        {
            // Abort is returned only when a CommunicationException was caught, and in that case
            // the connection has already been closed. Any other exception propagates to the
            // caller.
            string output = CommonConstants.Abort;
            try
            {
                // A new zeroed buffer is allocated for every block.
                byte[] buffer = new byte[s_BlockToTransfer];
                // A short read only happens at the end of the file.
                int readLength = stream.Read(buffer, 0, s_BlockToTransfer);
                if (readLength > 0)
                {
                    // The full block size is always sent. When the last read is short, the rest of
                    // the block is zero bytes. For example, a 2500-byte file is sent as blocks of
                    // 1024, 1024 and 452, and the last block is padded with 572 zeros.
                    communication.Execute(new Command(s_Download, buffer, s_BlockToTransfer, null, s_FirmwareDownloadInterval));
                    // OK means the caller should call again for the next block. Done means the
                    // file is exhausted. A file whose length is an exact multiple of 1024 needs
                    // one more call that reads 0 bytes and then returns Done.
                    if (s_BlockToTransfer == readLength)
                    {
                        output = CommonConstants.OK;
                    }
                    else
                    {
                        output = CommonConstants.Done;
                    }
                }
                else
                {
                    output = CommonConstants.Done;
                }
            }
            catch (CommunicationException communicationException)
            {
                Trace.Write(communicationException.Message);
                CloseCommunication(ref communication);
            }

            return output;
        }

        /// <summary>
        /// Ends downloading the firmware.
        /// </summary>
        /// <param name="communicationContext"><see cref="ICommunicationContext"/>.</param>
        /// <param name="modelNo">The product model number.</param>
        /// <param name="communication">The <see cref="ICommunication"/> instance.</param>
        /// <param name="previousRealCommunicationExisted">Indicates whether previous real communication existed.</param>
        /// <param name="stream">The <see cref="FileStream"/> instance to read the firmware.</param>
        /// <returns>O on success and !=0 if the operation has failed.</returns>
        public static string EndDownloadFirmware(
            ICommunicationContext communicationContext,
            string modelNo,
            ref ICommunication communication,
            ref bool previousRealCommunicationExisted,
            ref System.IO.FileStream stream)
        {
            string output = CommonConstants.Abort;

            try
            {
                byte[] buffer = new byte[sizeof(ushort)];
                // The file is closed before the end command is sent. A failure after this point
                // still leaves the stream closed.
                stream.Close();

                // Receive result.
                bool success = communication.Execute(
                    new Command(
                        s_EndDownload,
                        null,
                        sizeof(ushort),
                        (byte[] x) =>
                        {
                            // This placeholder is overwritten two lines later. It only lasts if
                            // ToUInt16 throws on a reply shorter than two bytes.
                            output = CommonConstants.Done;
                            ushort result = BitConverter.ToUInt16(x, 0);
                            // Any nonzero 16-bit result reported by the device counts as success,
                            // and only zero maps to the failure text. The value is read in the
                            // host's byte order through BitConverter.
                            output = result > 0 ?
                                CommonResources.GetResource<string>(ResourcesType.Resources, CommonResourceId.DownloadOK) : CommonResources.GetResource<string>(ResourcesType.Resources, CommonResourceId.DownloadFailed);
                        },
                        s_FirmwareDownloadInterval));

                // If Execute reports failure, Abort is forced here, even when the callback already
                // stored a result text.
                if (!success)
                {
                    output = CommonConstants.Abort;
                }

                // The connection is closed before the wait, so the device is not being polled
                // while it processes the new image.
                CloseCommunication(ref communication);

                // Wait 12 seconds for device processing downloaded firmware.
                System.Threading.Thread.Sleep(12000);
            }
            catch (Exception exception)
            {
                Trace.Write(exception.Message);
                CloseCommunication(ref communication);
            }

            return output;
        }
        #endregion

        #region CheckCommunication
        /// <summary>
        /// Check communication before sending the command to device.
        /// </summary>
        /// <param name="communication"><see cref="ICommunication"/></param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="args"><see cref="PreflightEventArgs"/>.</param>
        /// <param name="connected">Specifies if the communication module is connected.</param>
        public static void CheckCommunication(ICommunication communication, IDevice device, PreflightEventArgs args, bool connected)
        {
            // In the per-run check, a lost connection is reported only during manual pre-execution
            // checks. The batch overload below reports it whenever the connection is expected but
            // missing.
            if (connected && communication == null && args.RunContext.IsManual && args.RunContext.IsPreExecCheck)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.LostCommunication);
            }
        }

        /// <summary>
        /// Check communication before sending the command to device.
        /// </summary>
        /// <param name="communication"><see cref="ICommunication"/></param>
        /// <param name="device"><see cref="IDevice"/>.</param>
        /// <param name="args"><see cref="BatchPreflightEventArgs"/>.</param>
        /// <param name="connected">Specifies if the communication module is connected.</param>
        public static void CheckCommunication(ICommunication communication, IDevice device, BatchPreflightEventArgs args, bool connected)
        {
            if (connected && communication == null)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.LostCommunication);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The virtual pump name.
        /// </summary>
        public static readonly string VirtualPump = "VirtualPump";

        /// <summary>
        /// The maxflow rate value.
        /// </summary>
        public static readonly string MaxFlowRate = "MaxFlowRate";

        /// <summary>
        /// Indicates that EG2 board can be installed.
        /// </summary>
        public static readonly string AllowEG2Boards = "AllowEGC2Boards";

        /// <summary>
        /// The Debug text.
        /// </summary>
        public static readonly string DebugText = "[Debug]: ";
        #endregion

        #region Private
        private const int s_BlockToTransfer = 1024;
        private const ushort s_StartDownload = 1;
        private const ushort s_Download = 2;
        private const ushort s_EndDownload = 3;
        private const byte s_FirmwareDownloadInterval = 3;
        /// <summary>
        /// Any character other than a digit, whitespace, '+' or '$' makes a match, and
        /// IsValidSerialNo rejects on a match. So "A12" is rejected and "12 34" is accepted. The
        /// '+' and '$' sit inside the brackets, so they are literal characters and do not anchor
        /// the pattern.
        /// </summary>
        private static readonly Regex s_SerialNoPattern = new Regex(@"[^\d\s+$]");        
        private static readonly AuditLevel s_DebugLogLevel = AuditLevel.Debug;
        #endregion

    }
}
