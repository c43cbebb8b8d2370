using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Provides methods to kernelize the <see cref="ProductDataPropertyGroup"/> code and improve the design using object-oriented concepts.
    /// The goal is to improve the old code, enhance the design and maintainability, and reduce 'if' branches.
    /// </summary>
    internal static class ProductDataHelper
    {
        /// <summary>
        /// Specifies the week prefix.
        /// </summary>
        public static readonly string WeekPrefix = "wk";

        /// <summary>
        /// Specifies the maximum installation date.
        /// </summary>
        public static readonly int MaxInstallationDate = 999999;

        /// <summary>
        /// Sets the maximum size of ID field (in bytes).
        /// It is only applicable for IDs having name with PrefixID_02.
        /// </summary>
        public const int IdSize = 6;

        /// <summary>
        /// Sets the maximum size of ID field (in bytes).
        /// </summary>
        public const int IdSizeMax = 32;

        /// <summary>
        /// Specifies the EPC.
        /// </summary>
        public static readonly string Epc = "Epc";

        /// <summary>
        /// Sets the maximum size of type field (in bytes).
        /// </summary>
        public const int TypeSize = 6;

        /// <summary>
        /// Sets the maximum size of a serial number (in bytes).
        /// </summary>
        public static readonly int SerialNoSize = 9;

        /// <summary>
        /// Sets the maximum size of a lot number (in bytes).
        /// </summary>
        public static readonly int LotNoSize = 9;

        /// <summary>
        /// Sets the maximum size of a best used by date (in bytes).
        /// </summary>
        public const int BestUsedByDateSize = 16;

        /// <summary>
        /// Specifies the audit level.
        /// </summary>
        public static readonly AuditLevel DefaultAuditLevel = unchecked((AuditLevel)(-48));

        /// <summary>
        /// Specifies the real-time string.
        /// </summary>
        public static readonly string RealTime = "RealTime";

        /// <summary>
        /// Specifies the total injections string.
        /// </summary>
        public static readonly string TotalInjections = "TotalInjections";

        /// <summary>
        /// Specifies the real-time, total injections string.
        /// </summary>
        public static readonly string RealTimeTotalInjections = RealTime + TotalInjections;

        /// <summary>
        /// Specifies the maximum voltage seen string.
        /// </summary>
        public static readonly string MaxVoltageSeen = "MaxVoltageSeen";

        /// <summary>
        /// Specifies the maximum current seen string.
        /// </summary>
        public static readonly string MaxCurrentSeen = "MaxCurrentSeen";

        /// <summary>
        /// Specifies the real-time, maximum voltage seen string.
        /// </summary>
        public static readonly string RealTimeMaxVoltageSeen = RealTime + MaxVoltageSeen;

        /// <summary>
        /// Specifies the real-time, maximum current seen string.
        /// </summary>
        public static readonly string RealTimeMaxCurrentSeen = RealTime + MaxCurrentSeen;

        /// <summary>
        /// Gets product data count.
        /// </summary>
        public static readonly int ProductDataCount = 5;

        /// <summary>
        /// Specifies the ID converter.
        /// </summary>
        public static readonly PaddedFirmwareStringPropertyConverter IdConverter = new PaddedFirmwareStringPropertyConverter();

        /// <summary>
        /// Specifies the rename ID converter.
        /// </summary>
        public static readonly RenameFirmwareStringPropertyConverter RenameIdConverter = new RenameFirmwareStringPropertyConverter(IdPrefix_02.Number, IdPrefix_02.Text);

        /// <summary>
        /// Specifies the serial number converter.
        /// </summary>
        public static readonly FirmwareStringPropertyConverter SerialNoConverter = new FirmwareStringPropertyConverter(SerialNoSize);

        /// <summary>
        /// Specifies the product type converter.
        /// </summary>
        public static readonly FirmwareStringPropertyConverter TypeConverter = new FirmwareStringPropertyConverter(TypeSize);

        /// <summary>
        /// Specifies the best used by date converter.
        /// </summary>
        public static readonly ManufacturingDatePropertyConverter BestUsedByDateConverter = new ManufacturingDatePropertyConverter(ManufacturingDateFormat.YYMMDD);

        /// <summary>
        /// Specifies the lot number converter.
        /// </summary>
        public static readonly IPropertyConverter LotNoConverter = new LotNoPropertyConverter();

        /// <summary>
        /// Specifies the product id string.
        /// </summary>
        public static readonly string ProductId = "ProductId";

        /// <summary>
        /// Specifies the serial number string.
        /// </summary>
        public static readonly string SerialNo = "SerialNo";

        /// <summary>
        /// Specifies the lot number string.
        /// </summary>
        public static readonly string LotNo = "LotNo";

        /// <summary>
        /// Specifies the product type string.
        /// </summary>
        public static readonly string ProductType = "ProductType";

        /// <summary>
        /// Specifies the best used by date string.
        /// </summary>
        public static readonly string BestUsedByDate = "BestUsedByDate";

        /// <summary>
        /// Specifies the ID prefix with number 02.
        /// </summary>
        public static class IdPrefix_02
        {
            /// <summary>
            /// Specifies the ID prefix number 02.
            /// </summary>
            public static readonly string Number = "02";

            /// <summary>
            /// Specifies the ID prefix text  SP.
            /// </summary>
            public static readonly string Text = "SP";
        }

        /// <summary>
        /// Creates product data properties.
        /// </summary>
        /// <param name="ddk">Specifies the DDK reference.</param>
        /// <param name="device">Specifies the device.</param>
        /// <param name="commandDictionary">Specifies the command dictionary.</param>
        /// <param name="startCommandId">Specifies the start command id.</param>
        /// <param name="prefix">Specifies the prefix string.</param>
        /// <param name="suffix">Specifies the suffix string.</param>
        /// <param name="emulatorHelper">Specifies the emulator helper.</param>
        /// <param name="level">Specifies the audit level.</param>
        /// <param name="emulators">Specifies the list of emulators.</param>
        /// <returns>The product data propeties.</returns>
        public static IProperty[] CreateProductDataProperties(IDDK ddk, IDevice device, IDictionary<int, CommandData> commandDictionary, int startCommandId, string prefix, string suffix, EmulatorHelper emulatorHelper, AuditLevel level, IList<Func<byte[], byte[]>> emulators)
        {
            // Every emulator list entry is indexed by the ProductDataInfo value, so the list must
            // hold at least one function per product data field; a shorter list would fail later
            // with an index error instead of here.
            if (emulators.Count < ProductDataCount)
            {
                throw new ArgumentOutOfRangeException("emulators");
            }

            // The array always has ProductDataCount slots, but a slot stays null when the device
            // has no command for that field, so callers must expect null entries.
            IProperty[] properties = new IProperty[ProductDataCount];
            int currentIndex = 0;

            // id
            properties[currentIndex] = CreateProperty(ddk, device, commandDictionary, startCommandId, prefix, suffix, emulatorHelper, level, emulators, ProductDataInfo.Id, ProductId, HelpId.ProductDataProductId, IdSizeMax);

            // type
            currentIndex = 1;
            // Each field's command ID is startCommandId plus its ProductDataInfo value, so the
            // commands for one product data block must be registered at consecutive IDs.
            properties[currentIndex] = CreateProperty(ddk, device, commandDictionary, startCommandId, prefix, suffix, emulatorHelper, level, emulators, ProductDataInfo.Type, ProductType, HelpId.ProductDataType, TypeSize);

            // best used by date
            currentIndex = 2;
            properties[currentIndex] = CreateProperty(ddk, device, commandDictionary, startCommandId, prefix, suffix, emulatorHelper, level, emulators, ProductDataInfo.BestUsedByDate, BestUsedByDate, HelpId.ProductDataBestUsedByDate, BestUsedByDateSize);

            // Slot 3 is the serial number; with no prefix it becomes the device's standard serial
            // number property, otherwise a named property like the other fields.
            currentIndex = 3;
            if (string.IsNullOrEmpty(prefix))
            {
                // Without a prefix the serial number is created as the standard serial number property
                int commandId = startCommandId + 3 /* ProductDataInfo.SerialNumber */;
                // The offset 3 here must stay equal to ProductDataInfo.SerialNumber, because the
                // emulator below is looked up with that enum value.
                if (commandDictionary.ContainsKey(commandId) == true)
                {
                    // The standard property ignores prefix and suffix, which is why this branch is
                    // taken only when there is no prefix.
                    properties[currentIndex] = device.CreateStandardProperty(StandardPropertyID.SerialNumber, ddk.CreateString(SerialNoSize));
                    // The audit level and empty start value match what CreateProperty sets on the
                    // other fields, so all five behave the same on reset.
                    properties[currentIndex].AuditLevel = level;
                    (properties[currentIndex] as IStringProperty).Update(string.Empty);
                    // The emulator is registered for the getter command only, so reads from an
                    // emulated device return product data for this field.
                    emulatorHelper.Add(commandDictionary[commandId].Getter(), emulators[(int)ProductDataInfo.SerialNumber]);
                }
            }
            else
            {
                // Without a prefix the serial number is created on the other branch as the
                // standard property instead.
                properties[currentIndex] = CreateProperty(ddk, device, commandDictionary, startCommandId, prefix, suffix, emulatorHelper, level, emulators, ProductDataInfo.SerialNumber, SerialNo, HelpId.ProductDataSerialNo, SerialNoSize);
            }

            // lot number
            currentIndex = 4;
            // Slot order must stay ID, type, date, serial, lot, because ResetProperties uses fixed
            // indices.
            properties[currentIndex] = CreateProperty(ddk, device, commandDictionary, startCommandId, prefix, suffix, emulatorHelper, level, emulators, ProductDataInfo.LotNumber, LotNo, HelpId.ProductDataLotNo, LotNoSize);

            return properties;
        }

        /// <summary>
        /// Returns null and registers nothing when the device has no command for this field, so
        /// devices without a given field simply leave it out.
        /// </summary>
        private static IProperty CreateProperty(IDDK ddk, IDevice device, IDictionary<int, CommandData> commandDictionary, int startCommandId, string prefix, string suffix, EmulatorHelper emulatorHelper, AuditLevel level, IList<Func<byte[], byte[]>> emulators, ProductDataInfo dataInfo, string name, string helpMessage, int size)
        {
            IStringProperty property = null;
            int commandId = startCommandId + (int)dataInfo;
            if (commandDictionary.ContainsKey(commandId))
            {
                // The property name is prefix + name + suffix, for example an empty prefix,
                // "LotNo" and suffix "2" give "LotNo2"; the size limits the string length.
                property = device.CreateProperty(prefix + name + suffix, helpMessage, ddk.CreateString(size));
                property.AuditLevel = level;
                // Starting from an empty string means an unread field shows blank rather than
                // undefined.
                property.Update(string.Empty);
                // The emulator is picked by the ProductDataInfo value, not by the command ID.
                emulatorHelper.Add(commandDictionary[commandId].Getter(), emulators[(int)dataInfo]);
            }

            return property;
        }

        /// <summary>
        /// Resets product data properties.
        /// </summary>
        /// <param name="properties">Specifies the properties.</param>
        public static void ResetProperties(IProperty[] properties)
        {
            // The literal 5 must stay in step with ProductDataCount.
            if (properties.Length != 5)
            {
                throw new ArgumentOutOfRangeException("properties");
            }

            (properties[0] as IStringProperty)?.Update(string.Empty);
            (properties[1] as IStringProperty)?.Update(string.Empty);
            (properties[3] as IStringProperty)?.Update(string.Empty);
            (properties[2] as IStringProperty)?.Update(string.Empty);
            (properties[4] as IStringProperty)?.Update(string.Empty);
        }

        /// <summary>
        /// Creates total injections property.
        /// </summary>
        /// <param name="ddk">Specifies the ddk.</param>
        /// <param name="device">Specifies the device.</param>
        /// <param name="name">Specifies the name.</param>
        /// <param name="help">Specifies the help.</param>
        /// <param name="level">Specifies the audit level.</param>
        /// <returns>The total injections integer property.</returns>
        public static IIntProperty CreateTotalInjectionsProperty(IDDK ddk, IDevice device, string name, string help, AuditLevel level)
        {
            // The range is 0 to int.MaxValue, so a negative injection count cannot be stored.
            ITypeInt typeInteger = ddk.CreateInt(0, int.MaxValue);
            IIntProperty property = device.CreateProperty(name, help, typeInteger);
            property.AuditLevel = level;
            return property;
        }

        /// <summary>
        /// Creates maximum data seen property.
        /// </summary>
        /// <param name="ddk">Specifies the ddk.</param>
        /// <param name="device">Specifies the device.</param>
        /// <param name="name">Specifies the name.</param>
        /// <param name="help">Specifies the help.</param>
        /// <param name="unit">Specifies the unit.</param>
        /// <param name="level">Specifies the audit level.</param>
        /// <param name="precision">Specifies the precision.</param>
        /// <returns>The maximum data seen double property.</returns>
        public static IDoubleProperty CreateMaxDataSeenProperty(IDDK ddk, IDevice device, string name, string help, string unit, AuditLevel level, int precision)
        {
            // The upper bound is float.MaxValue and not double.MaxValue, even though the type is
            // double.
            ITypeDouble typeDouble = ddk.CreateDouble(0, float.MaxValue, precision);
            typeDouble.Unit = unit;
            IDoubleProperty property = device.CreateProperty(name, help, typeDouble);
            property.AuditLevel = level;
            return property;
        }
    }
}
