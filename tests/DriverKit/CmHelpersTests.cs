using System;
using System.Collections.Generic;
using System.Threading;
using CmHelpers;
using CmHelpers.CommunicationUtils;
using CmHelpers.ConstraintController;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Moq;
using Xunit;
using PhysUnitEnum = CmHelpers.UnitConversion.PhysUnitEnum;

namespace DriverKit.Tests
{
    // Part 021 (CmHelpers): the helpers that drivers use for units, request queues and spectra.
    public class CmHelpersTests
    {
        private enum Mode { Off = 0, Low = 2, High = 5 }

        [Fact]
        public void PropertyHelpers_CreateTypedPropertiesOnTheDevice()
        {
            var ddk = new Mock<IDDK>();
            var intType = new Mock<ITypeInt>().SetupAllProperties();
            var doubleType = new Mock<ITypeDouble>().SetupAllProperties();
            ddk.Setup(d => d.CreateInt(2, 5)).Returns(intType.Object);
            ddk.Setup(d => d.CreateDouble(0.0, 10.0, 3)).Returns(doubleType.Object);
            var device = new Mock<IDevice>();
            var mode = new Mock<IIntProperty>().SetupAllProperties();
            var nominal = new Mock<IDoubleProperty>().SetupAllProperties();
            nominal.SetupGet(p => p.ValueType).Returns(doubleType.Object);
            device.Setup(d => d.CreateProperty("Mode", "the mode", intType.Object)).Returns(mode.Object);
            device.Setup(d => d.CreateStandardProperty(StandardPropertyID.Nominal, doubleType.Object)).Returns(nominal.Object);

            // only the enum members listed are named, and the range spans them
            Assert.Same(mode.Object, PropertyHelpers.CreateIntProperty(ddk.Object, device.Object, "Mode", "the mode", AuditLevel.Normal, typeof(Mode), true, new[] { 2, 5 }));
            intType.Verify(t => t.AddNamedValue("Low", 2));
            intType.Verify(t => t.AddNamedValue("High", 5));
            intType.Verify(t => t.AddNamedValue("Off", It.IsAny<int>()), Times.Never());
            Assert.True(intType.Object.NamedValuesOnly);
            Assert.Equal(AuditLevel.Normal, mode.Object.AuditLevel);
            Assert.True(mode.Object.Writeable);

            // a name of a standard property (in any case) creates that standard property
            Assert.Same(nominal.Object, PropertyHelpers.CreateDoubleProperty(ddk.Object, device.Object, "nominal", "unused", AuditLevel.Expert, 0.0, 10.0, 3, "ml/min", false));
            Assert.Equal("ml/min", doubleType.Object.Unit);
            Assert.False(nominal.Object.Writeable);

            doubleType.Object.Digits = 2;
            Assert.Equal(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerMin, PropertyHelpers.GetUnit(nominal.Object));
            Assert.Equal(0, PropertyHelpers.CompareDoubles(nominal.Object, 1.004, 0.996));
            Assert.Equal(-1, PropertyHelpers.CompareDoubles(nominal.Object, 1.004, 1.016));
            Assert.Equal(2.35, PropertyHelpers.RoundValueAccordingToDigits(nominal.Object, 2.345));
        }
        [Fact]
        public void UnitConversion_ConvertsWithinOneDimensionAndNamesUnitsFromTheResources()
        {
            Assert.Equal(212.0, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_Celsius, PhysUnitEnum.PhysUnit_Fahrenheit, 100.0), 9);
            Assert.Equal(1000.0, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_MilliLiterPerMin, PhysUnitEnum.PhysUnit_MicroLiterPerMin, 1.0), 9);
            Assert.Equal(14.5038, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_Bar, PhysUnitEnum.PhysUnit_Psi, 1.0), 4);
            // a temperature difference takes no offset: 9 °F apart is 5 K apart
            Assert.Equal(5.0, UnitConversionEx.PhysUnitConvertDiff(PhysUnitEnum.PhysUnit_Fahrenheit, PhysUnitEnum.PhysUnit_Kelvin, 9.0), 9);

            Assert.Equal(PhysUnitEnum.PhysUnit_Psi, UnitConversionEx.PhysUnitFindLatin("psi"));
            Assert.Equal(PhysUnitEnum.PhysUnit_Celsius, UnitConversionEx.PhysUnitFindName(UnitConversionEx.PhysUnitName(PhysUnitEnum.PhysUnit_Celsius)));
            Assert.False(string.IsNullOrEmpty(UnitConversionEx.PhysUnitName(PhysUnitEnum.PhysUnit_Bar)));
        }

        [Fact]
        public void UnitConversion_ConvertsFlowRampsToTheirBaseUnit()
        {
            // 3600 ml/min² is 1 ml/s², i.e. 1e-6 m³/s²
            Assert.Equal(1e-6, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_MilliLiterPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 3600.0), 12);
            Assert.Equal(1e-9, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_MicroLiterAltPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 3600.0), 15);
        }

        [Fact]
        public void UnitConversion_ConvertsRevolutionsPerSecondToPerMinute()
        {
            Assert.True(UnitConversionEx.PhysUnitIsConvertible(PhysUnitEnum.PhysUnit_RevolutionsPerSec, PhysUnitEnum.PhysUnit_RevolutionsPerMin));
            Assert.Equal(60.0, UnitConversionEx.PhysUnitConvert(PhysUnitEnum.PhysUnit_RevolutionsPerSec, PhysUnitEnum.PhysUnit_RevolutionsPerMin, 1.0), 3);
        }

        [Fact]
        public void UnitConversion_RefusesUnitsOfDifferentDimensions()
        {
            Assert.True(UnitConversionEx.PhysUnitIsConvertible(PhysUnitEnum.PhysUnit_Psi, PhysUnitEnum.PhysUnit_MegaPascal));
            Assert.False(UnitConversionEx.PhysUnitIsConvertible(PhysUnitEnum.PhysUnit_Bar, PhysUnitEnum.PhysUnit_MilliLiter));
            Assert.Equal(PhysUnitEnum.PhysUnit_Unknown, UnitConversionEx.PhysUnitFindLatin("no such unit"));
        }

        [Fact]
        public void UnitConversion_TableRowsStandAtTheIndexOfTheirUnit()
        {
            var table = new UnitConversion().g_theUnitDesc;
            Assert.Equal((int)PhysUnitEnum.PhysUnit_Last, table.Length);
            for (int i = 0; i < table.Length; i++)
            {
                Assert.Equal((PhysUnitEnum)i, table[i].m_id);
            }
        }

        private class ProgramSteps : List<IProgramStep>, IProgramSteps
        {
        }

        private static Mock<IDoubleProperty> DoubleProperty(IDevice device, string name, string unit)
        {
            var type = new Mock<ITypeDouble>();
            type.SetupGet(t => t.Unit).Returns(unit);
            type.SetupGet(t => t.Digits).Returns(1);
            var property = new Mock<IDoubleProperty>();
            property.SetupGet(p => p.Name).Returns(name);
            property.SetupGet(p => p.Device).Returns(device);
            property.SetupGet(p => p.Owner).Returns(device);
            property.SetupGet(p => p.ValueType).Returns(type.Object);
            property.SetupGet(p => p.DataType).Returns(type.Object);
            return property;
        }

        private static IProgramStep Assignment(IDoubleProperty property, double value)
        {
            var propertyValue = new Mock<IDoublePropertyValue>();
            propertyValue.SetupGet(v => v.Property).Returns(property);
            propertyValue.SetupGet(v => v.Value).Returns(value);
            var step = new Mock<IPropertyAssignmentStep>();
            step.SetupGet(s => s.Property).Returns(property);
            step.SetupGet(s => s.Value).Returns(propertyValue.Object);
            step.SetupGet(s => s.Retention).Returns(new RetentionTime(0));
            return step.Object;
        }

        // the preflight of a program in the instrument method editor (a semantic check)
        private static IRunContext Program(params IProgramStep[] steps)
        {
            var runContext = new Mock<IRunContext>();
            runContext.SetupGet(r => r.IsSemanticCheck).Returns(true);
            var programSteps = new ProgramSteps();
            programSteps.AddRange(steps);
            runContext.SetupGet(r => r.ProgramSteps).Returns(programSteps);
            runContext.SetupProperty(r => r.CustomData);
            return runContext.Object;
        }

        [Fact]
        public void MinMaxNominalController_ReportsANominalValueAboveTheUpperLimit()
        {
            var device = new Mock<IDevice>();
            var lower = DoubleProperty(device.Object, "LowerLimit", "nm");
            var upper = DoubleProperty(device.Object, "UpperLimit", "nm");
            var nominal = DoubleProperty(device.Object, "Nominal", "nm");
            new MinMaxNominalController(lower.Object, upper.Object, nominal.Object).Activate();

            device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(Program(
                Assignment(lower.Object, 200), Assignment(upper.Object, 300), Assignment(nominal.Object, 250))) });
            device.Verify(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>()), Times.Never());

            device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(Program(
                Assignment(lower.Object, 200), Assignment(upper.Object, 300), Assignment(nominal.Object, 350))) });
            device.Verify(d => d.AuditMessage(AuditLevel.Warning, It.Is<string>(m => m.Contains("Nominal") && m.Contains("UpperLimit"))), Times.Once());
            device.Verify(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>()), Times.Once());
        }

        [Fact]
        public void ControllerSetPointController_ReportsARampOfTheSetPointWithoutTheController()
        {
            var device = new Mock<IDevice>();
            var control = new Mock<IIntProperty>();
            control.SetupGet(p => p.Device).Returns(device.Object);
            var temperature = DoubleProperty(device.Object, "Temperature", "°C");
            new ControllerSetPointConstraintController(control.Object, temperature.Object) { FailOnSemanticCheck = true }.Activate();
            var start = new Mock<IDoublePropertyValue>();
            start.SetupGet(v => v.Property).Returns(temperature.Object);
            var ramp = new Mock<IRampStep>();
            ramp.SetupGet(r => r.StartValue).Returns(start.Object);
            ramp.SetupGet(r => r.Retention).Returns(new RetentionTime(0));

            device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(Program(ramp.Object, new Mock<ISyncStep>().Object)) });
            device.Verify(d => d.AuditMessage(AuditLevel.Message, It.Is<string>(m => m.Contains("Temperature"))), Times.Once());
        }

        [Fact]
        public void ValueConstantAfterBroadCastController_TakesTheSameValueAfterTheInjectAndItsTimeSteps()
        {
            var device = new Mock<IDevice>();
            var temperature = DoubleProperty(device.Object, "Temperature", "°C");
            new ValueConstantAfterBroadCastController(Broadcast.Inject, temperature.Object).Activate();
            var inject = new Mock<IBroadcastStep>();
            inject.SetupGet(b => b.Broadcast).Returns(Broadcast.Inject);
            inject.SetupGet(b => b.Retention).Returns(new RetentionTime(0));

            device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(Program(
                Assignment(temperature.Object, 30), inject.Object, new Mock<ISyncStep>().Object, Assignment(temperature.Object, 30))) });
            device.Verify(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>()), Times.Never());
        }

        [Fact]
        public void FlowRampHandler_ReportsFlowRampsSteeperThanTheMaximumRamp()
        {
            var device = new Mock<IDevice>();
            var flow = DoubleProperty(device.Object, "Flow", "ml/min");
            var maxRamp = DoubleProperty(device.Object, "MaximumFlowRampUp", "ml/min²");
            maxRamp.SetupGet(p => p.Value).Returns(1.0);
            var flowHandler = new Mock<IFlowHandler>();
            flowHandler.SetupGet(f => f.FlowNominalProperty).Returns(flow.Object);
            flowHandler.SetupGet(f => f.FlowValueProperty).Returns(flow.Object);
            var rampHandler = FlowRampHandler.CreateFlowRampHandler(flowHandler.Object, 1, 0);
            rampHandler.MaxRampUpProperty = maxRamp.Object;
            var runContext = new Mock<IRunContext>();
            runContext.SetupGet(r => r.IsReadyCheck).Returns(true);
            runContext.SetupGet(r => r.CustomData).Returns(new FlowHandlerRunContext(1));
            Action<double, double, double> ramp = (from, to, minutes) => flow.Raise(p => p.OnPreflightSetRamp += null,
                new object[] { new SetDoubleRampEventArgs(flow.Object, from, to, runContext.Object, new RetentionTime(0.5), new RetentionTime(minutes)) });

            // 0.5 -> 2.5 ml/min over 4 min is 0.5 ml/min², within the maximum of 1
            ramp(0.5, 2.5, 4.0);
            device.Verify(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>()), Times.Never());
            // over 1 min it is 2 ml/min²; without time it is a step
            ramp(0.5, 2.5, 1.0);
            ramp(0.5, 2.5, 0.0);
            device.Verify(d => d.AuditMessage(AuditLevel.AuditError, It.Is<string>(m => m.Contains("2.000") && m.Contains("ml/min²"))), Times.Once());
            device.Verify(d => d.AuditMessage(AuditLevel.AuditError, It.IsAny<string>()), Times.Exactly(2));
            rampHandler.Disconnect();
        }

        [Fact]
        public void TimedRequestDispatcher_RunsRequestsByPriorityAndTimedRequestsByTime()
        {
            var order = new List<string>();
            var done = new CountdownEvent(5);
            DispatchRequest run = request =>
            {
                lock (order)
                {
                    order.Add((string)request.Parameters[0]);
                }
                done.Signal();
            };
            var dispatcher = new TimedRequestDispatcher();
            try
            {
                dispatcher.AddPackageToStorage(new PrioritizeRequest(run, null, new object[] { "low" }, RequestPriority.Low));
                dispatcher.AddPackageToStorage(new PrioritizeRequest(run, null, new object[] { "critical" }, RequestPriority.Critical));
                dispatcher.AddPackageToStorage(new Request(run, null, "normal"));
                DateTime now = DateTime.Now;
                foreach (var timed in new[]
                {
                    new TimedRequest(run, null, new object[] { "later" }, now.AddMilliseconds(400)),
                    new TimedRequest(run, null, new object[] { "sooner" }, now.AddMilliseconds(200)),
                })
                {
                    // a slow machine may run them late: still run them, the order is what counts here
                    timed.Delayed += (sender, args) => args.Execute = true;
                    dispatcher.AddPackageToStorage(timed);
                }
                Assert.Equal(5, dispatcher.Count);

                dispatcher.Start();
                Assert.True(done.Wait(10000));
                Assert.Equal(new[] { "critical", "normal", "low", "sooner", "later" }, order);
            }
            finally
            {
                dispatcher.Stop();
            }
        }

        [Fact]
        public void TimedRequest_IsDueAfterTheOffsetItIsGiven()
        {
            // day 1, 00:00:00.100 is an offset of 100 ms from now
            var request = new TimedRequest(r => { }, null, null, new DateTime(1, 1, 1, 0, 0, 0, 100), TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, true);
            Thread.Sleep(300);
            Assert.True(request.IsTimeOrCanceled());
        }

        [Fact]
        public void RequestFifo_StaysSignaledWhileRequestsRemain()
        {
            var fifo = new RequestFifo();
            fifo.InitializeStorage(false);
            fifo.Add(new Request(request => { }, null, "first"));
            fifo.Add(new Request(request => { }, null, "second"));

            // a consumer that takes one request and waits again finds the second one
            Assert.NotNull(fifo.GetNext());
            Assert.True(fifo.ItemAvailableEvent.WaitOne(0));
            Assert.NotNull(fifo.GetNext());
            Assert.False(fifo.ItemAvailableEvent.WaitOne(0));
        }

        [Fact]
        public void SmoothingSpline_KeepsALineAndDampsNoise()
        {
            const int knots = 21;
            var lambdas = new uint[knots + 1];
            var weights = new double[knots];
            var line = new double[knots];
            var noisy = new double[knots];
            for (int i = 0; i < knots; i++)
            {
                lambdas[i] = (uint)(200 + 2 * i);
                weights[i] = 0.01;
                line[i] = 5.0 + 0.5 * i;
                noisy[i] = 10.0 + (i % 2 == 0 ? 1.0 : -1.0);
            }
            var spline = new SmoothingSpline(knots);
            spline.setLambdaLUT(lambdas);
            spline.setWeightsLUT(weights);

            // resampled every 1 nm: a straight line stays the same line, between the knots too
            var smoothLine = new double[2 * (knots - 1) + 1];
            spline.cubSplineSmooth(line, 200, 1, 2 * (knots - 1), smoothLine);
            for (int i = 0; i < smoothLine.Length; i++)
            {
                Assert.Equal(5.0 + 0.25 * i, smoothLine[i], 6);
            }

            // an alternating +-1 around 10 comes out much closer to 10 in the middle of the range
            var smoothNoise = new double[knots];
            spline.cubSplineSmooth(noisy, 200, 2, knots - 1, smoothNoise);
            for (int i = 5; i < knots - 5; i++)
            {
                Assert.InRange(smoothNoise[i], 9.5, 10.5);
            }
        }
    }
}
