/*
 * Tests the instrument-method script, its plug-in data blocks and the instrument symbol tree,
 * first through a full SDK session and then directly on script contexts and methods built from
 * symbol tables. WithInstrument writes a one-instrument list to a temporary folder and points
 * INSTRUMENT_LIST at it. It then opens an SdkSession, finds and connects that instrument and hands
 * both to the test before undoing the variable and the folder. Symbols and NewScript load a table
 * from the output folder and build a script root without any session, so the rule tests need no
 * connected instrument. The class sits in the "Sdk" xUnit collection, so it never runs in parallel
 * with the other tests of that collection.
 */
using System;
using System.IO;
using System.Linq;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Data.InstrumentMethodData;
using Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Devices;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Mivotor.Torrerix.Common.Symbols.Xml;
using Mivotor.Torrerix.InstrumentMethod.Implementation;
using Xunit;
using CmMethodType = Mivotor.Torrerix.InstrumentMethod.Interfaces.MethodType;

namespace Sdk.Tests
{
    /// <summary>
    /// The instrument-method script, its plug-in data blocks and the instrument symbol tree: first as
    /// an SDK client reaches them (an instrument method created in a vault of the data-vault stand-in for an
    /// instrument of the controller stand-in, which runs the AS-3000 symbol table), then the rules they rest on over
    /// 070's adapters of the client's method and symbol table (the controller stand-in's symbol tables).
    /// </summary>
    [Collection("Sdk")]
    public class ScriptTests
    {
        private const string Lab = @"<InstrumentServers>
  <InstrumentServer Name='ScriptLab'>
    <Instrument Name='AS_{0}' RunState='Ready' SymbolTable='AS-3000.xml' />
  </InstrumentServer>
</InstrumentServers>";

        private static ClientSymbols Symbols(string driver)
        {
            // The table is read from SymbolTables/<driver>.xml next to the test binaries, so each
            // driver used here must be copied to the output folder or File.ReadAllText throws.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SymbolTables", driver + ".xml");
            // Only the root symbol of the parsed XML table is kept, and ClientSymbols wraps it as
            // the tree the script and the symbol tests walk.
            return new ClientSymbols(XmlSymbolTable.Load(File.ReadAllText(file)).RootSymbol);
        }

        private static IScript NewScript(string driver, Action privilegeCheck = null)
        {
            // A null privilegeCheck is replaced by a no-op, so every edit is allowed unless a test
            // passes a check that throws; the returned RootElement is the script the tests edit.
            return new ScriptContext(ScriptType.InstrumentMethod, Symbols(driver), privilegeCheck ?? (() => { })).RootElement;
        }

        // an SDK session whose controller stand-in has one instrument running the AS-3000 table
        private static void WithInstrument(Action<SdkSession, IInstrument> test)
        {
            // The 32-hex-digit "N" form of a fresh GUID keeps parallel or repeated runs from
            // sharing a folder.
            string folder = Path.Combine(Path.GetTempPath(), "Sdk.Script." + Guid.NewGuid().ToString("N"));
            // The first eight hex digits of another GUID name the instrument, which the template
            // turns into AS_ plus those digits.
            string name = Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "instruments.xml"), string.Format(Lab, name));
            // The variable is set before SdkSession is created and is cleared only after the
            // session is disposed, so the list is in place for the whole test.
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", Path.Combine(folder, "instruments.xml"));
            try
            {
                using (var sdk = new SdkSession())
                {
                    IInstrument instrument;
                    // The URI repeats the server and instrument names written into the list, so a
                    // change to the Lab template must be matched here.
                    Assert.True(CmSdk.GetInstrumentAccess().TryFindInstrument(new Uri("instrument://ScriptLab/AS_" + name), out instrument));
                    // Result blocks until the connection attempt ends, and the test only runs once
                    // the instrument reports Connected.
                    Assert.Equal(Progress.Connected, instrument.ConnectAsync().Result);
                    test(sdk, instrument);
                }
            }
            finally
            {
                // The finally runs even when an assertion fails, so later tests in the process
                // never see a variable naming a deleted file.
                Environment.SetEnvironmentVariable("INSTRUMENT_LIST", null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Script_StepsEditedThroughTheAdaptersLandInTheMethod()
        {
            WithInstrument((sdk, instrument) =>
            {
                // The method is created in the session's factory for the connected instrument, so
                // its script uses that instrument's AS-3000 symbols.
                IInstrumentMethod method = sdk.Factory.CreateInstrumentMethod("Assay", instrument, ScriptType.InstrumentMethod);
                IScript script = method.Script;
                // GetOrInsertStage creates "Run" when absent, and the time step at 1.5 minutes is
                // added or reused the same way.
                ITimeStep timeStep = script.Stages.GetOrInsertStage("Run").TimeSteps.GetOrInsertTimeStep(MethodTime.FromMinutes(1.5));
                // A step made from a property path and a value becomes a SetProperty step, as the
                // assertion below checks.
                IStep volume = script.ElementFactory.CreateStep("AS.Volume", "25");
                IStep flush = script.ElementFactory.CreateStep("AS.Flush");
                timeStep.Steps.Add(volume);
                timeStep.Steps.Add(flush);
                // The parameter is looked up as "volume" while the script text prints "Volume", so
                // this test also relies on that lookup not depending on case.
                flush.Parameters["volume"].Expression.Set("300", ExpressionParseOptions.None);

                Assert.Equal(StepType.SetProperty, volume.StepType);
                Assert.Equal(25.0, volume.ValueAsDouble);
                Assert.Equal("AS.Volume", volume.Symbol.Path);
                Assert.Same(timeStep, volume.Parent);
                Assert.True(flush.ParameterValidationState.IsValid);
                // Casting to ScriptElement reaches the adaptee, whose text writes times with three
                // decimals: 1.5 minutes prints as 1.500 and the value 25 as 25.0.
                string text = ((ScriptElement)script).Adaptee.ToString();
                Assert.Contains("1.500 AS.Volume = 25.0", text);
                Assert.Contains("1.500 AS.Flush Volume = 300", text);
            });
        }

        [Fact]
        public void PlugInData_SetFindUpdateRemove()
        {
            WithInstrument((sdk, instrument) =>
            {
                IPlugInData data = sdk.Factory.CreateInstrumentMethod("Assay", instrument, ScriptType.InstrumentMethod).PlugInData;
                var id = new PlugInDataBlockId("AS-3000", "AS", "Settings");

                // Setting a block under an id that is already present returns the existing block
                // with the new bytes instead of adding a second one.
                IPlugInDataBlock block = data.SetData(id, new byte[] { 1, 2 });
                IPlugInDataBlock again = data.SetData(id, new byte[] { 3 });

                Assert.Same(block, again);
                // A new but equal id finds the block, so ids compare by their three parts and not
                // by reference.
                Assert.Same(block, data.FindData(new PlugInDataBlockId("AS-3000", "AS", "Settings")));
                Assert.Equal(new byte[] { 3 }, block.BinaryData);
                Assert.Contains("DataTypeId=\"Settings\"", block.FormattedData.FormattedXmlData);
                // RemoveData returns true only for a block that was there, so the second removal
                // of the same id returns false.
                Assert.True(data.RemoveData(id));
                Assert.Empty(data);
                Assert.False(data.RemoveData(id));
            });
        }

        [Fact]
        public void Symbols_TreeOfTheInstrumentsTable()
        {
            WithInstrument((sdk, instrument) =>
            {
                // Children is indexed by symbol name, and the AS entry of this table is a device,
                // hence the cast.
                var device = (IDevice)instrument.RootSymbol.Children["AS"];
                var flush = (ICommand)device.FindChild("Flush");
                // FindChild takes a dotted path relative to the device, so TrayTemperature.Nominal
                // reaches a grandchild.
                var nominal = (INumericProperty)device.FindChild("TrayTemperature.Nominal");

                Assert.Equal("AS.TrayTemperature", nominal.Parent.Path);
                Assert.Equal(10.0, nominal.OnlineValue);
                Assert.Equal(60.0, nominal.CmType.Range.Maximum);
                Assert.Equal("OFF", nominal.CmType.DiscreteValues.Single().Name);
                Assert.Equal(new[] { "Volume" }, flush.Parameters.Select(parameter => parameter.Name));
                Assert.True(flush.Parameters["Volume"] is INumericParameter);
                // An unknown name gives null rather than an exception.
                Assert.Null(device.FindChild("NoSuchProperty"));
            });
        }

        // rules the jobs rest on

        [Fact]
        public void Script_TimeStepsStayInTimeOrderAndOneTimeTakesOneStep()
        {
            IScript script = NewScript("AS-3000");
            ITimeStepList timeSteps = script.Stages.GetOrInsertStage("Run").TimeSteps;
            // Both time steps are inserted at index 0, yet the list reads 0, 2, 5, because it
            // keeps time order whatever index is given; the 0-minute step was already there when
            // the stage was created.
            timeSteps.Insert(0, script.ElementFactory.CreateTimeStep(MethodTime.FromMinutes(5)));
            timeSteps.Insert(0, script.ElementFactory.CreateTimeStep(MethodTime.FromMinutes(2)));

            Assert.Equal(new[] { 0.0, 2.0, 5.0 }, timeSteps.Select(step => step.Time.Minutes));
            // A second time step at 2 minutes is refused because one time holds only one time
            // step.
            Assert.Throws<ScriptException>(() => timeSteps.Add(script.ElementFactory.CreateTimeStep(MethodTime.FromMinutes(2))));
            // Moving the last time step to 0 minutes is refused for the same reason, and the count
            // of three shows neither failed edit changed the list.
            Assert.Throws<ScriptException>(() => timeSteps[2].Time = MethodTime.FromMinutes(0));
            Assert.Equal(3, timeSteps.Count);
        }

        [Fact]
        public void Script_ValuesAreCheckedAgainstTheSymbolsType()
        {
            IScript script = NewScript("AS-3000");
            IStep step = script.ElementFactory.CreateStep("AS.Volume", "25");
            // A SetProperty step carries its value in the parameter named "Value".
            IExpression value = step.Parameters["Value"].Expression;

            // TrySet reports a value outside the symbol's range through the returned result
            // instead of throwing, and the step keeps its old value of 25.
            IValidationResult tooLarge = value.TrySet("20000", ExpressionParseOptions.None);
            Assert.False(tooLarge.IsValid);
            Assert.Equal(25.0, step.ValueAsDouble);
            // Text that does not parse is refused by Set with a ScriptException.
            Assert.Throws<ScriptException>(() => value.Set("much", ExpressionParseOptions.None));
            // SkipTypeCheck accepts the same out-of-range value that failed without it.
            Assert.True(value.TrySet("20000", ExpressionParseOptions.SkipTypeCheck).IsValid);
            // A value that is not one of the property's allowed values makes step creation throw a
            // ScriptException.
            Assert.Throws<ScriptException>(() => script.ElementFactory.CreateStep("AS.Mode", "Triple"));
            Assert.Throws<ArgumentException>(() => script.ElementFactory.CreateStep("AS.NoSuchProperty"));
            // TrayTemperature has children such as Nominal, and creating a step on it fails like
            // an unknown path, with ArgumentException.
            Assert.Throws<ArgumentException>(() => script.ElementFactory.CreateStep("AS.TrayTemperature"));
        }

        [Fact]
        public void Script_PrivilegeCheckAndForeignElementsStopAnEdit()
        {
            // The lambda captures this local, so switching it to false later turns the privilege
            // check on for the script's next edit.
            bool allowed = true;
            IScript script = NewScript("AS-3000", () => { if (!allowed) throw new UnauthorizedAccessException(); });
            IScript other = NewScript("AS-3000");
            // Index 0 exists straight after GetOrInsertStage, because a new stage comes with a
            // time step at 0 minutes.
            ITimeStep timeStep = script.Stages.GetOrInsertStage("Run").TimeSteps[0];

            // A step made by another script's element factory cannot be added to this script.
            Assert.Throws<ScriptException>(() => timeStep.Steps.Add(other.ElementFactory.CreateStep("AS.Inject")));
            allowed = false;
            // The privilege check's own exception reaches the caller unwrapped, and the next
            // assertion shows the stage was not added, so the check runs before the change.
            Assert.Throws<UnauthorizedAccessException>(() => script.Stages.GetOrInsertStage("Wash"));
            Assert.False(script.Stages.Contains("Wash"));
            Assert.Empty(timeStep.Steps);
        }

        [Fact]
        public void Script_IfBlockTakesBranchesInOrderAndConditionsReportErrors()
        {
            IScript script = NewScript("AS-3000");
            IStep block = script.ElementFactory.CreateConditionalStep(StepType.IfBlock);
            IStep branch = script.ElementFactory.CreateConditionalStep(StepType.If);
            // The first child of an IfBlock must be an If branch; only that first If is accepted.
            block.Steps.Add(branch);

            // A second If in the same block is refused.
            Assert.Throws<ScriptException>(() => block.Steps.Add(script.ElementFactory.CreateConditionalStep(StepType.If)));
            // A plain step cannot sit directly in an IfBlock; only conditional branches can.
            Assert.Throws<ScriptException>(() => block.Steps.Add(script.ElementFactory.CreateStep("AS.Inject")));
            // A branch whose condition has not been set is invalid.
            Assert.False(branch.ParameterValidationState.IsValid);
            branch.Parameters["Condition"].Expression.Set("AS.SampleReady = 1", ExpressionParseOptions.None);
            Assert.True(branch.ParameterValidationState.IsValid);
            // An Else is accepted after the If, and an ElseIf after the Else is refused, so
            // branches must come in If, ElseIf, Else order.
            block.Steps.Add(script.ElementFactory.CreateConditionalStep(StepType.Else));
            Assert.Throws<ScriptException>(() => block.Steps.Add(script.ElementFactory.CreateConditionalStep(StepType.ElseIf)));
        }

        [Fact]
        public void Script_AnInvalidConditionIsReportedAtTheCondition()
        {
            IScript script = NewScript("AS-3000");
            IStep block = script.ElementFactory.CreateConditionalStep(StepType.IfBlock);
            IStep branch = script.ElementFactory.CreateConditionalStep(StepType.If);
            block.Steps.Add(branch);

            // An If with no condition yields exactly one error, located at the Condition and
            // pointing back at the branch itself.
            IScriptElementError error = Assert.Single(branch.GetErrors());
            Assert.Equal(ScriptElementErrorLocation.Condition, error.Location);
            Assert.Same(branch, error.ScriptElement);
        }

        [Fact]
        public void PlugInData_BlockWithoutDriverIsAPlugInLoadErrorAndLegacyBlocksGoInPairs()
        {
            // The method is built from the table's underlying symbol table without an SDK session,
            // and PlugInData then wraps it.
            var method = MethodFactory.CreateMethod(Symbols("AS-3000").CmSymbolTable, CmMethodType.InstrumentMethod);
            // A block named "AS-3000.Tray" is read as driver AS-3000 and data type Tray, as the id
            // asserted below shows; "NoDriver" has no driver part.
            method.MethodData.SetData(new BinaryDataBlock("AS-3000.Tray", new byte[] { 7 }));
            method.MethodData.SetData(new BinaryDataBlock("NoDriver", new byte[] { 8 }));
            IPlugInData data = new PlugInData(method);

            // An id without a driver is refused with a PlugInLoadException.
            Assert.Throws<PlugInLoadException>(() => data.SetData(new PlugInDataBlockId(null, null, "Tray"), new byte[] { 1 }));
            // Only the AS-3000.Tray block is listed; the NoDriver block stays hidden.
            IPlugInDataBlock legacy = Assert.Single(data);
            Assert.Equal(new PlugInDataBlockId("AS-3000", null, "Tray"), legacy.Id);
            // A block read from the method has no formatted data until it is set through SetData.
            Assert.Null(legacy.FormattedData);
            // SetData on the listed id returns the same block and fills in its formatted data.
            Assert.Same(legacy, data.SetData(legacy.Id, new byte[] { 9 }));
            Assert.Equal(new byte[] { 9 }, legacy.BinaryData);
            Assert.NotNull(legacy.FormattedData);
            Assert.True(data.RemoveData(legacy.Id));
            // Removing the block deletes it from the underlying method data, and the NoDriver
            // block is left there untouched.
            Assert.Equal(new[] { "NoDriver" }, method.MethodData.Select(block => block.ID));
        }

        [Fact]
        public void Symbols_ServiceLevelSymbolsAreHiddenForUsersButKeepTheirIndex()
        {
            ClientSymbols symbols = Symbols("G1321");
            var device = (IDevice)symbols.RootSymbol.Children["FLD"];
            Assert.NotNull(device.FindChild("Diagnostics"));

            // The switch is on the ClientSymbols object, so it changes every device list read from
            // it afterwards.
            symbols.ShowServiceLevelSymbols = false;
            ISymbolList children = device.Children;
            Assert.Null(device.FindChild("Diagnostics"));
            // Asking for the hidden symbol by name throws rather than returning null.
            Assert.Throws<ArgumentOutOfRangeException>(() => children["Diagnostics"]);
            // Count still includes the hidden symbol (7) while enumeration skips it (6), and
            // IndexOf gives Pressure's position in the full list of seven.
            Assert.Equal(7, children.Count);
            Assert.Equal(6, Enumerable.Count(children));
            Assert.Equal(5, children.IndexOf(children["Pressure"]));
        }
    }
}
