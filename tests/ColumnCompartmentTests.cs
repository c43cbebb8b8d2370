/*
 * Checks that the driver's internal error-code resource class has a non-empty text for each of
 * exactly 240 firmware error codes.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Parts.Tests
{
    // Part 017: the firmware error texts of the internal resource class, read from the embedded resx.
    public class ColumnCompartmentTests
    {
        [Fact]
        public void EveryFirmwareErrorCode_HasAText()
        {
            Type codes = Assembly.Load("Brimerel.Vanquish.ColumnCompartmentDriver")
                .GetType("Brimerel.Vanquish.ColumnCompartmentDriver.Properties.DriverErrorCodes", true);
            // Resource classes expose their strings as internal static properties, hence
            // NonPublic.
            PropertyInfo[] properties = codes.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.Name.StartsWith("Firmware_ErrorCode_")).ToArray();

            // The count is exact, so adding or removing a code without updating it fails the test.
            Assert.Equal(240, properties.Length);
            string[] withoutText = properties.Where(p => string.IsNullOrEmpty((string)p.GetValue(null))).Select(p => p.Name).ToArray();
            Assert.Empty(withoutText);
        }
    }
}
