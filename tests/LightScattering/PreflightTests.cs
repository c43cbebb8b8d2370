using System.Linq;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;
using LorraTix.ELSD.Master.DriverCore;
using LorraTix.ELSD.Master.DriverCore.Preflight;
using Brimerel.galnovel.CommonDDK.V1;
using Mivotor.Torrerix.Symbols;
using Moq;
using Xunit;

namespace LightScattering.Tests
{
    // The driver's laser preflight (082 over 078's assignments): a program may not start the signal's acquisition
    // with the laser off.
    public class PreflightTests
    {
        private static readonly IDevice Device = Symbol<IDevice>("ELSD", SymbolType.Device, null);
        private static readonly IChannel Signal = Symbol<IChannel>("ELSD_Signal", SymbolType.Channel, Device);

        private static T Symbol<T>(string name, SymbolType type, ISymbol owner) where T : class, ISymbol
        {
            var symbol = new Mock<T>();
            symbol.Setup(s => s.Name).Returns(name);
            symbol.Setup(s => s.Type).Returns(type);
            symbol.Setup(s => s.Owner).Returns(owner);
            return symbol.Object;
        }

        private static Assignment Laser(int value)
        {
            var step = new Mock<IPropertyAssignmentStep>();
            step.Setup(s => s.Property).Returns(Symbol<IIntProperty>("Laser", SymbolType.Property, Device));
            step.Setup(s => s.Value).Returns(Mock.Of<IIntPropertyValue>(v => v.Value == value));
            step.Setup(s => s.Retention).Returns(new RetentionTime(0));
            return Assignment.ConvertProgramStepToAssignment(step.Object);
        }

        private static Assignment GasValve(int value)
        {
            var step = new Mock<IPropertyAssignmentStep>();
            step.Setup(s => s.Property).Returns(Symbol<IIntProperty>("GasValve", SymbolType.Property, Device));
            step.Setup(s => s.Value).Returns(Mock.Of<IIntPropertyValue>(v => v.Value == value));
            step.Setup(s => s.Retention).Returns(new RetentionTime(0));
            return Assignment.ConvertProgramStepToAssignment(step.Object);
        }

        private static Assignment AcquisitionOn()
        {
            var step = new Mock<ICommandStep>();
            step.Setup(s => s.Command).Returns(Symbol<ICommand>(StandardCommandID.AcqOn.ToString(), SymbolType.Command, Signal));
            step.Setup(s => s.Retention).Returns(new RetentionTime(0));
            return Assignment.ConvertProgramStepToAssignment(step.Object);
        }

        private static Assignment Command(string name)
        {
            var step = new Mock<ICommandStep>();
            step.Setup(s => s.Command).Returns(Symbol<ICommand>(name, SymbolType.Command, Device));
            step.Setup(s => s.Retention).Returns(new RetentionTime(0));
            return Assignment.ConvertProgramStepToAssignment(step.Object);
        }

        private static StatusResults Status(DriverEnabled laser)
        {
            return new StatusResults(40, 50, 45, 60, laser, DriverEnabled.On, AcquisitionState.Idle, 1, 0, "", 120);
        }

        [Fact]
        public void TheLaserMustBeOnWhenTheSignalsAcquisitionStarts()
        {
            var checks = new LaserChecks("ELSD");

            PreflightMessage turnedOff = checks.LaserOnBeforeAcquisition(new[] { Laser(0), AcquisitionOn() }, "Laser", false, "ELSD_Signal").Single();
            Assert.Equal("ELSD.ELSD_Signal: Laser cannot be turned off before acquisition.", turnedOff.AuditMessage);
            Assert.Equal(AuditLevel.Error, turnedOff.AuditLevel);

            // before the run, a laser that is off aborts it
            PreflightMessage off = checks.LaserOnBeforeAcquisition(new[] { AcquisitionOn() }, "Laser", true, "ELSD_Signal", Status(DriverEnabled.Off)).Single();
            Assert.Equal(AuditLevel.Abort, off.AuditLevel);

            Assert.Empty(checks.LaserOnBeforeAcquisition(new[] { Laser(1), AcquisitionOn() }, "Laser", true, "ELSD_Signal", Status(DriverEnabled.Off)));
        }

        // The gas valve turned off while a manual acquisition runs: an error in the program's check, only a warning
        // before its execution, where the device's driver list is relied on.
        [Fact]
        public void TheGasValveTurnedOffDuringAcquisitionIsOnlyAWarningBeforeExecution()
        {
            var checks = new GasValveChecks("ELSD");
            var acquiring = new StatusResults(40, 50, 45, 60, DriverEnabled.On, DriverEnabled.On, AcquisitionState.Running, 1, 0, "", 120);

            PreflightMessage preExec = checks.GasValveCannotBeTurnedOffDuringManualAcqusition(new[] { GasValve(0) }, "GasValve", true, acquiring).Single();
            Assert.Equal(AuditLevel.Warning, preExec.AuditLevel);

            PreflightMessage check = checks.GasValveCannotBeTurnedOffDuringManualAcqusition(new[] { GasValve(0) }, "GasValve", false, acquiring).Single();
            Assert.Equal(AuditLevel.Error, check.AuditLevel);
        }

        // A command is an error only while the device acquires: not before the acquisition starts, nor on an idle device.
        [Fact]
        public void ACommandIsReportedOnlyDuringAcquisition()
        {
            var checks = new DataAcquisitionChecks("ELSD");

            Assert.Empty(checks.NoAssignmentsDuringAcquisition(new[] { Command("Calibration"), AcquisitionOn() }));
            Assert.Empty(checks.NoAssignmentsDuringAcquisition(new[] { Command("Calibration") }, Status(DriverEnabled.On)));
            Assert.Single(checks.NoAssignmentsDuringAcquisition(new[] { AcquisitionOn(), Command("Calibration") }));
        }

        // The end of preflight of a manual run checks on the status kept on its run context, and fails with no error.
        [Fact]
        public void TheManualCheckAtTheEndOfPreflightUsesTheKeptStatus()
        {
            var device = new Mock<IDevice>();
            device.Setup(d => d.Name).Returns("ELSD");
            var symbols = new Mock<LorraTix.ELSD.Master.DriverCore.OperationsInterfaces.ISymbolTable> { DefaultValue = DefaultValue.Mock };
            symbols.Setup(s => s.SignalChannel).Returns(Signal);
            var manager = new PreflightManager { Device = device.Object, DDK = Mock.Of<Mivotor.Torrerix.DDK.IDDK>(), SymbolTable = symbols.Object, StatusResults = Status(DriverEnabled.On) };
            var context = new Mock<IRunContext>();
            context.SetupProperty(c => c.CustomData);
            context.Setup(c => c.IsManual).Returns(true);
            context.Setup(c => c.ProgramSteps).Returns(Mock.Of<IProgramSteps>(p => p.GetEnumerator() == Enumerable.Empty<IProgramStep>().GetEnumerator()));

            manager.OnPreflightBegin(new PreflightEventArgs(context.Object));
            manager.OnPreflightEnd(new PreflightEventArgs(context.Object));

            device.Verify(d => d.AuditMessage(AuditLevel.Error, It.IsAny<string>()), Times.Never());
        }
    }
}
