using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Brimerel.GamlIO.Library;
using Brimerel.GamlIO.Library.Model;
using Xunit;

namespace Converters.Tests
{
  /// <summary>
  /// Part 045, the worker program that converts one sample set of the data system into a GAML file. Its start
  /// ends in the licence check (IsValidLicense) for every id here; the conversion behind the check runs through
  /// the converter's own steps (DoLogin, DoCreateGamlFile, DoCreateBackupFile, DoLogout) on the stand-in's store.
  /// </summary>
  [Collection("Project store")]
  public class GamlConversionTests
  {
    private static readonly Assembly Worker = Assembly.Load("gcvtEmpower3App");

    private static int Start(out string printed, params string[] args)
    {
      TextWriter console = Console.Out;
      var output = new StringWriter();
      Console.SetOut(output);
      try
      {
        return (int)Worker.EntryPoint.Invoke(null, new object[] { args });
      }
      finally
      {
        Console.SetOut(console);
        printed = output.ToString().Trim();
      }
    }

    private static object LoggedInConverter()
    {
      object converter = Activator.CreateInstance(Worker.GetType("Brimerel.Converters.GamlConverter"), true);
      ProjectStore.Call(converter, "DoLogin", ProjectStore.Database, ProjectStore.Project, ProjectStore.User, ProjectStore.Password);
      return converter;
    }

    [Fact]
    public void ConvertsASampleSetToAGamlFileThatTheLibraryReadsBack()
    {
      using (var store = new ProjectStore())
      {
        string gamlFile = store.PathOf("Caffeine_Run.gaml");
        string printed;
        Assert.Equal(-1, Start(out printed));
        Assert.Equal("Wrong number of arguments.", printed);
        Assert.Equal(-2, Start(out printed, ProjectStore.UnlicensedId, ProjectStore.Database, ProjectStore.User, ProjectStore.Password,
          ProjectStore.Project, "Caffeine_Run_1201", gamlFile, "False", "False"));
        Assert.Equal("Conversion Failed.\nConverter is not licensed", printed);
        Assert.False(File.Exists(gamlFile));

        object converter = Activator.CreateInstance(Worker.GetType("Brimerel.Converters.GamlConverter"), true);
        var arguments = new object[] { ProjectStore.Database, ProjectStore.Project, "Caffeine_Run", "1201", gamlFile, null };
        Assert.Equal("Creation of GAML file failed. (Login required.)",
          Assert.Throws<COMException>(() => ProjectStore.Call(converter, "DoCreateGamlFile", arguments)).Message);
        ProjectStore.Call(converter, "DoLogin", ProjectStore.Database, ProjectStore.Project, ProjectStore.User, ProjectStore.Password);
        ProjectStore.Call(converter, "DoCreateGamlFile", arguments);
        ProjectStore.Call(converter, "DoLogout");
        Assert.Equal(new[] { 1501 }, (MillenniumToolkit.Ids)arguments[5]);

        Gaml gaml = Gamlio.ReadAll(gamlFile);
        Assert.Equal("Caffeine_Run", gaml.Name);
        Assert.Equal(1, gaml.Experiments.Count);
        Experiment experiment = gaml.Experiments[0];
        Assert.Equal("Caffeine Std 1", experiment.Name);
        Assert.Equal(new[] { "2487ChA 254nm", "2996 PDA @ PDA 254nm", "2996 PDA" }, experiment.Traces.Select(t => t.Name));

        TraceArray chromatogram = experiment.Traces[0].TraceArrays[0];
        Assert.Equal(121, chromatogram.YData.Values.Length);
        Assert.Equal(0.121, chromatogram.YData.Values[45], 5);
        Assert.Equal(GamlUnits.UnitAbsorbance, chromatogram.YData.Units);
        Assert.Equal(4.0, chromatogram.XData[0].Values[120], 5);
        PeakTable peaks = chromatogram.PeakTables.Single();
        Assert.Equal(new[] { "Caffeine", "Theophylline" }, peaks.Peaks.Select(p => p.Name));
        Assert.Equal(2.6, peaks.Peaks[1].XValue, 5);
        Assert.Equal(0.081, peaks.Peaks[1].YValue, 5);
        Assert.Equal("Caffeine_PM", peaks.Parameters.ByGroup("LCProcMethod").ByName("Name")[0].Value);
        Assert.Equal(21, experiment.Traces[2].TraceArrays.Count);
        Assert.Equal("Caffeine_IM", gaml.Parameters.ByName("InstrumentMethodName")[0].Value);
        Assert.NotEqual(0, gaml.Parameters.ByGroup("Instrument Setup_W2690/5_GradientLine_1").Count);
      }
    }

    [Fact]
    public void TimedWavelengthsOfADerivedChannelGiveTheirOwnValues()
    {
      using (var store = new ProjectStore())
      {
        string storeFile = store.PathOf("MillenniumToolkit.Store.xml");
        XDocument project = XDocument.Load(storeFile);
        project.Descendants("DerivedChannel").First().Add(new XElement("PDATimedWavelength",
          new XElement("Field", new XAttribute("Name", "Wavelength"), new XAttribute("Type", "int"), "280")));
        project.Save(storeFile);

        string gamlFile = store.PathOf("Caffeine_Run.gaml");
        object converter = LoggedInConverter();
        ProjectStore.Call(converter, "DoCreateGamlFile", ProjectStore.Database, ProjectStore.Project, "Caffeine_Run", "1201", gamlFile, null);
        ProjectStore.Call(converter, "DoLogout");

        Assert.Equal("280", Gamlio.ReadAll(gamlFile).Parameters.ByGroup("PDATimedWavelengths1").ByName("Wavelength")[0].Value);
      }
    }

    [Fact]
    public void TheSpectraOfAnMsChannelHaveAMassAxis()
    {
      using (var store = new ProjectStore())
      {
        string storeFile = store.PathOf("MillenniumToolkit.Store.xml");
        XDocument project = XDocument.Load(storeFile);
        XElement channel = project.Descendants("Channel").Single(c => c.Elements("Field").Any(f => (string)f == "2996 PDA"));
        channel.Elements("Field").Single(f => (string)f.Attribute("Name") == "ChannelType").Value = "4";
        channel.Element("Spectra").SetAttributeValue("Wavelengths", "100 150 200 250 300 350");
        project.Save(storeFile);

        string gamlFile = store.PathOf("Caffeine_Run.gaml");
        object converter = LoggedInConverter();
        ProjectStore.Call(converter, "DoCreateGamlFile", ProjectStore.Database, ProjectStore.Project, "Caffeine_Run", "1201", gamlFile, null);
        ProjectStore.Call(converter, "DoLogout");

        Trace spectra = Gamlio.ReadAll(gamlFile).Experiments[0].Traces.Single(t => t.Technique == GamlTechType.MS);
        Assert.Equal(GamlUnits.UnitMasschargeratio, spectra.TraceArrays[0].XData[0].Units);
        Assert.Equal("m/z", spectra.TraceArrays[0].XData[0].Label);
      }
    }

    [Fact]
    public void ExportsTheConvertedResultsOrElseTheSampleSetToABackupFile()
    {
      using (var store = new ProjectStore())
      {
        object converter = LoggedInConverter();
        var resultIds = new MillenniumToolkit.Ids();
        resultIds.Add(1501);
        Assert.True((bool)ProjectStore.Call(converter, "DoCreateBackupFile", store.PathOf("results.gaml"), "1201", resultIds));
        Assert.True((bool)ProjectStore.Call(converter, "DoCreateBackupFile", store.PathOf("sampleset.gaml"), "1201", new MillenniumToolkit.Ids()));
        Assert.False((bool)ProjectStore.Call(converter, "DoCreateBackupFile", store.PathOf("none.gaml"), "Run", new MillenniumToolkit.Ids()));
        ProjectStore.Call(converter, "DoLogout");

        Assert.Equal(new[] { "Result" }, XDocument.Load(store.PathOf("results.bak")).Root.Elements().Select(e => e.Name.LocalName));
        Assert.Equal(new[] { "SampleSet" }, XDocument.Load(store.PathOf("sampleset.bak")).Root.Elements().Select(e => e.Name.LocalName));
        Assert.False(File.Exists(store.PathOf("none.bak")));
      }
    }

    [Fact]
    public void FieldsBecomeLabelledParametersWithDescriptionsAndPeakAliases()
    {
      Type gamlParameters = Worker.GetType("Brimerel.Converters.GamlParameters");
      var parameters = new Parameters();
      ProjectStore.Call(gamlParameters, "AddFromFields", parameters, new[] { "ResultType", "Lot", "Amount" }, new object[] { 1, "L-7", -32768 }, "Result");
      ProjectStore.Call(gamlParameters, "AddFromFields", parameters, new[] { "Area", "Lot" }, new object[] { 2.5, "L-7" }, "Peak Parameters");

      Assert.Equal(new[]
      {
        "ResultType Description=LC (Result, ResultType Description)",
        "ResultType=1 (Result, Result Type)",
        "Amount= (Result, Amount)",
        "Area=2.5 (Peak Parameters, Area) alias PeakArea",
        "Lot=L-7 (Peak Parameters, Lot)",
      }, parameters.Select(p => p.Name + "=" + p.Value + " (" + p.Group + ", " + p.Label + ")" + (string.IsNullOrEmpty(p.Alias) ? "" : " alias " + p.Alias)));
    }
  }
}
