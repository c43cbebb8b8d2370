/*
 * Tests the SDK's value types, unit converter, custom fields on sequences, translation of client
 * exceptions and the signature status of an unsigned sequence. The type and unit tests open a
 * CmSdkScope on the folder holding the SDK assembly, while the custom-field and sequence tests
 * open an SdkSession and create sequences in its vault. The class is in the "Sdk" xUnit
 * collection, so its tests never run in parallel with the others in it.
 */
using System;
using System.IO;
using System.Linq;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Utilities;
using Xunit;
using CmData = Mivotor.Torrerix.Data;
using CmUserManagement = Mivotor.Torrerix.Common.UserManagement.Core;
using SdkDataException = Brimerel.Torrerix.Sdk.Interfaces.Data.DataException;
using SdkMissingPrivilegeException = Brimerel.Torrerix.Sdk.Interfaces.UserManagement.MissingPrivilegeException;

namespace Sdk.Tests
{
    // The value types, custom fields and unit conversion of the SDK (070) and its utilities, over the platform's
    // data types and vault content.
    [Collection("Sdk")]
    public class TypesTests
    {
        /// <summary>
        /// The folder of the assembly holding CmSdk is the folder handed to CmSdkScope.
        /// </summary>
        private static readonly string s_Bin = Path.GetDirectoryName(typeof(CmSdk).Assembly.Location);

        [Fact]
        public void TheTypeFactorysNumericTypeAcceptsValuesInItsRangeAndItsNamedValues()
        {
            using (new CmSdkScope(s_Bin, true, false))
            {
                ITypeFactory types = CmSdk.GetTypeFactory();
                // The range asserted below runs up to 100, and 250 lies outside it but is added as
                // the named value "Full loop".
                ITypeNumeric volume = types.CreateNumericType(1, "µl", 10, 0.1, 100, new[] { types.CreateDiscreteValue(250.0, "Full loop") });

                Assert.True(volume.Validate(25).Success);
                Assert.Equal(ValidationError.NoError, volume.Validate(25).Error);
                // 0 falls below the minimum and 120 above the maximum of 100, and each reports its
                // own error kind.
                Assert.Equal(ValidationError.BelowMinimum, volume.Validate(0).Error);
                Assert.Equal(ValidationError.AboveMaximum, volume.Validate(120).Error);
                // 250 passes although it is above the range, because it is one of the type's
                // discrete values.
                Assert.True(volume.Validate(250).Success);
                Assert.Equal("Full loop", volume.DiscreteValues.Single().Name);
                Assert.Equal(100, volume.Range.Maximum);
                // Passing null for the last argument of this overload throws
                // ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => types.CreateNumericType(1, "µl", 10, null));
            }
        }

        [Fact]
        public void TheUnitConverterFindsUnitsByLocalizedNameOrBySymbol()
        {
            using (new CmSdkScope(s_Bin, true, false))
            {
                IUnitConverter units = CmSdk.GetUnitConverter();
                double result;

                // The source is named by a string and the target by the Unit enum; 2 ml/min is 2 ×
                // 1000 = 2000 µl/min, compared to nine decimals.
                Assert.True(units.TryConvert("ml/min", Unit.MicroLiterPerMin, 2, out result));
                Assert.Equal(2000, result, 9);
                // A unit can be named by its localized name or by its symbol: 0 °C + 273.15 gives
                // 273.15 K.
                Assert.True(units.TryConvert("degree Celsius", "K", 0, out result));
                Assert.Equal(273.15, result, 9);
                Assert.Equal(Unit.MilliLiter, units.GetUnit("ml"));
                // A volume cannot be converted to a time, so TryConvert returns false and leaves
                // the input value 3 in result.
                Assert.False(units.TryConvert("ml", Unit.Second, 3, out result));
                Assert.Equal(3, result);
                // An empty unit name is not found, so the conversion fails.
                Assert.False(units.TryConvert(string.Empty, Unit.Second, 3, out result));
            }
        }

        [Fact]
        public void ASequenceHoldsTheCustomFieldsAddedToItWithTheirValuesAndChecks()
        {
            using (var sdk = new SdkSession())
            {
                ISequence run = sdk.Factory.CreateSequence("Run_1", sdk.Vault);
                ITypeFactory types = CmSdk.GetTypeFactory();

                // The string type allows 20 characters, and the value is set at the moment the
                // field is added.
                run.CustomFields.Add("Analyst", "Who ran it", types.CreateStringType(20, null), "J. Doe");
                run.CustomFields.Add("Dilution", "Dilution factor", types.CreateNumericType(2, string.Empty, 1, 0.1, 1000), 10);
                // Fields are reached by name and cast to the interface of their value type.
                var dilution = (INumericCustomField)run.CustomFields["Dilution"];

                Assert.Equal("J. Doe", ((IStringCustomField)run.CustomFields["Analyst"]).Value);
                Assert.Equal(10, dilution.Value);
                Assert.Equal("Dilution factor", dilution.Definition.Description);
                Assert.Equal(FieldDefinitionContext.Sequence, dilution.Definition.Context);
                // Reading the field again from the collection returns 20, so the value set here is
                // the one the sequence holds.
                dilution.Value = 20;
                Assert.Equal(20, ((INumericCustomField)run.CustomFields["Dilution"]).Value);
                // Validate checks 5000 against the type's maximum of 1000 without changing the
                // field's value.
                Assert.Equal(ValidationError.AboveMaximum, dilution.Validate(5000).Error);
                // A second field with an existing name is refused.
                Assert.Throws<InvalidOperationException>(() => run.CustomFields.Add("Analyst", "Again", types.CreateStringType(20, null), null));
                Assert.True(run.CustomFields.Remove("Analyst"));
                Assert.Equal(new[] { "Dilution" }, run.CustomFields.Select(field => field.Definition.Name));
            }
        }

        [Fact]
        public void ACustomStringFieldLongerThanTheDatabaseColumnIsRefused()
        {
            using (var sdk = new SdkSession())
            {
                ISequence run = sdk.Factory.CreateSequence("Run_1", sdk.Vault);
                ITypeFactory types = CmSdk.GetTypeFactory();

                // A string type one character longer than CustomVariableMaxStringLength is refused
                // when the field is added.
                Assert.Throws<InvalidOperationException>(() => run.CustomFields.Add("Notes", "Notes", types.CreateStringType(Brimerel.Torrerix.Sdk.Types.TypeFactory.CustomVariableMaxStringLength + 1, null), null));
                // A default of four characters cannot belong to a type limited to three.
                Assert.Throws<ArgumentException>(() => types.CreateStringType(3, "abcd"));
                // Neither failed attempt leaves a field behind.
                Assert.Equal(0, run.CustomFields.Count);
            }
        }

        [Fact]
        public void PerformActionHandsTheClientsErrorsOnAsTheSdksExceptions()
        {
            // PerformAction runs the action and turns the client's DataException into the SDK's,
            // keeping the message and the original as the inner exception.
            var dataError = Assert.Throws<SdkDataException>(() => DataItemImplExtensions.PerformAction(() => { throw new CmData.DataException("Vault offline"); }));
            Assert.Equal("Vault offline", dataError.Message);
            Assert.IsType<CmData.DataException>(dataError.InnerException);
            // The client's MissingPrivilegeException comes out as the SDK's exception of the same
            // name.
            Assert.Throws<SdkMissingPrivilegeException>(() => DataItemImplExtensions.PerformAction(() => { throw new CmUserManagement.MissingPrivilegeException("Delete"); }));
            // Exceptions without an SDK counterpart pass through unchanged.
            Assert.Throws<InvalidOperationException>(() => DataItemImplExtensions.PerformAction(() => { throw new InvalidOperationException(); }));
        }

        [Fact]
        public void AnUnsignedSequenceShowsNoSignatureAndCanBeDeleted()
        {
            using (var sdk = new SdkSession())
            {
                ISequence run = sdk.Factory.CreateSequence("Run_1", sdk.Vault);

                // A sequence that was never signed reports SignatureStatus.None.
                Assert.Equal(SignatureStatus.None, run.ElectronicSignature.Status);
                run.Delete();
                IDataItem found;
                // After Delete the factory no longer finds the item under its URL.
                Assert.False(sdk.Factory.TryGetItem(run.Url, out found));
            }
        }
    }
}
