using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Brimerel.GamlIO.Library;
using Brimerel.GamlIO.Library.Model;
using Xunit;

namespace Gaml.Tests
{
  /// <summary>
  /// Part 081: the GAML object model written, read back, hashed, put on the clipboard, encrypted,
  /// exchanged as SPC and drawn as images.
  /// </summary>
  public class GamlIOTests : IDisposable
  {
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "gaml-tests-" + Guid.NewGuid().ToString("N"));

    public GamlIOTests()
    {
      Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    /// <summary>One experiment, one chromatogram trace (evenly spaced minutes) with a peak table of one peak.</summary>
    private static Brimerel.GamlIO.Library.Gaml SmallGaml()
    {
      var gaml = new Brimerel.GamlIO.Library.Gaml();
      Experiment experiment = gaml.AddNewExperiment();
      experiment.Name = "Run 1";
      experiment.AddParameter("Operator", "tester", "Sample", "Operator", string.Empty);
      Trace trace = experiment.Traces.AddNew();
      trace.Name = "UV 254";
      trace.Technique = GamlTechType.TechChrom;
      TraceArray traceArray = trace.TraceArrays.AddNew();
      AxisData x = traceArray.XData.AddNew();
      x.Units = GamlUnits.UnitMinutes;
      x.ValueOrder = GamlValueOrder.ValueEven;
      x.Values = new double[] { 0, 0.5, 1, 1.5, 2, 2.5 };
      traceArray.YData.Units = GamlUnits.UnitAbsorbance;
      traceArray.YData.Values = new double[] { 0, 2, 10, 4, 1, 0 };
      PeakTable peakTable = traceArray.PeakTables.AddNew();
      peakTable.Name = "Result 7";
      peakTable.Parameters.AddNew("Method", "Default", "Result", "Method", string.Empty);
      Peak peak = peakTable.Peaks.AddNew();
      peak.Name = "Caffeine";
      peak.Number = 1;
      peak.XValue = 1;
      peak.YValue = 10;
      return gaml;
    }

    private string Saved(string name)
    {
      string path = Path.Combine(_dir, name);
      Assert.True(Gamlio.SaveToFile(SmallGaml(), path));
      return path;
    }

    [Fact]
    public void SavedGamlReadsBackWithItsTracesPeaksAndParameters()
    {
      string path = Saved("run.gaml");

      var gaml = Gamlio.ReadAll(path);
      Experiment experiment = gaml.Experiments[0];
      Assert.Equal("Run 1", experiment.Name);
      Assert.Equal("tester", experiment.GetParametersByName("Operator")[0].Value);
      Trace trace = experiment.Traces[0];
      Assert.Equal("UV 254", trace.Name);
      Assert.Equal(GamlTechType.TechChrom, trace.Technique);
      TraceArray traceArray = trace.TraceArrays[0];
      Assert.Equal(new double[] { 0, 0.5, 1, 1.5, 2, 2.5 }, traceArray.XData[0].Values);
      Assert.Equal(GamlUnits.UnitMinutes, traceArray.XData[0].Units);
      Assert.Equal(new double[] { 0, 2, 10, 4, 1, 0 }, traceArray.YData.Values);
      PeakTable peakTable = traceArray.PeakTables.Single();
      Assert.Equal("Result 7", peakTable.Name);
      Assert.Equal("Default", peakTable.GetParametersByNameOrAlias("Method")[0].Value);
      Peak peak = peakTable.Peaks[0];
      Assert.Equal(new object[] { "Caffeine", 1L, 1.0, 10.0 }, new object[] { peak.Name, peak.Number, peak.XValue, peak.YValue });

      // the partial readers: one trace, without its values
      Trace header = Gamlio.GetTrace(path, 0, 0, readValues: false);
      Assert.Equal("UV 254", header.Name);
      Assert.Equal(0, header.TraceArrays[0].YData.NumValues);
    }

    [Fact]
    public void AnExperimentAndATraceAreFoundByIndexWithoutWhitespaceBetweenElements()
    {
      string xml = "<GAML version=\"1.20\"><experiment name=\"A\"><trace name=\"a1\"></trace></experiment>"
        + "<experiment name=\"B\"><trace name=\"b1\"></trace><trace name=\"b2\"></trace></experiment></GAML>";
      using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
      {
        Assert.Equal("B", GamlRead.ReadExperiment(stream, 1, false, false, false).Name);
      }
      using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
      {
        Assert.Equal("b2", GamlRead.ReadTrace(stream, 1, 1, false, false).Name);
      }
    }

    [Fact]
    public void IntegrityHoldsForASavedFileAndFailsOnceItIsChanged()
    {
      string path = Saved("run.gaml");
      Assert.True(Gamlio.TestGamlIntegrity(path));

      File.WriteAllText(path, File.ReadAllText(path).Replace("Run 1", "Run 2"));
      Assert.False(Gamlio.TestGamlIntegrity(path));

      // a file under 1 KB (no experiments) is saved and checked as well
      string empty = Path.Combine(_dir, "empty.gaml");
      Assert.True(Gamlio.SaveToFile(new Brimerel.GamlIO.Library.Gaml(), empty));
      Assert.True(new FileInfo(empty).Length < 1024);
      Assert.True(Gamlio.TestGamlIntegrity(empty));
    }

    [Fact]
    public void AnUpdatedIntegrityValueOfAChangedFileIsAccepted()
    {
      string path = Saved("run.gaml");
      File.WriteAllText(path, File.ReadAllText(path).Replace("Run 1", "Run 2"));
      Utils.UpdateIntegrityValue(path);
      Assert.True(Gamlio.TestGamlIntegrity(path));

      File.AppendAllText(path, "\n");
      Utils.UpdateIntegrityValue(path);
      Assert.True(Gamlio.TestGamlIntegrity(path));
    }

    [Fact]
    public void TracesWithAnAlternateXAxisOrWithoutXDataAreWrittenBalanced()
    {
      var gaml = SmallGaml();
      Experiment experiment = gaml.Experiments[0];
      experiment.Traces[0].TraceArrays[0].XData.AddNew().Values = new double[] { 0, 30, 60, 90, 120, 150 };
      Trace noX = experiment.Traces.AddNew();
      noX.Name = "no x";
      noX.TraceArrays.AddNew().YData.Values = new double[] { 1, 2 };
      Trace xyxyNoX = experiment.Traces.AddNew();
      xyxyNoX.Name = "ms no x";
      xyxyNoX.Technique = GamlTechType.TechMs;
      xyxyNoX.TraceArrays.AddNew().YData.Values = new double[] { 3 };
      string path = Path.Combine(_dir, "alt.gaml");
      Assert.True(Gamlio.SaveToFile(gaml, path));

      Experiment back = Gamlio.ReadAll(path).Experiments[0];
      Assert.Equal(new[] { "UV 254", "no x", "ms no x" }, back.Traces.Select(t => t.Name));
      TraceArray traceArray = back.Traces[0].TraceArrays[0];
      Assert.Equal(new double[] { 0, 30, 60, 90, 120, 150 }, traceArray.XData[1].Values);
      Assert.Equal(new double[] { 0, 2, 10, 4, 1, 0 }, traceArray.YData.Values);
    }

    [Fact]
    public void AnExperimentGivenOnlyItsTracesIsSavedWithoutACollectDate()
    {
      var gaml = new Brimerel.GamlIO.Library.Gaml();
      gaml.AddNewExperiment().Traces = SmallGaml().Experiments[0].Traces;
      string path = Path.Combine(_dir, "nodate.gaml");
      Assert.True(Gamlio.SaveToFile(gaml, path));

      Assert.False(Gamlio.ReadAll(path).Experiments[0].CollectDateSet);
    }

    [Fact]
    public void GamlGoesThroughTheClipboard()
    {
      Assert.True(Gamlio.SaveToClipboard(SmallGaml()));

      var gaml = Gamlio.OpenFromClipboard();
      Assert.Equal("UV 254", gaml.Experiments[0].Traces[0].Name);
      Assert.Equal("Caffeine", gaml.Experiments[0].Traces[0].TraceArrays[0].PeakTables.Single().Peaks[0].Name);
    }

    [Fact]
    public void EncryptedGamlDecryptsToTheOriginal()
    {
      string path = Saved("run.gaml");
      string original = File.ReadAllText(path);
      string encrypted = Path.Combine(_dir, "run.egaml");
      string decrypted = Path.Combine(_dir, "back.gaml");

      Gamlio.EncryptGamlFile(path, encrypted, true);
      Assert.False(File.Exists(path));
      Assert.DoesNotContain("<GAML", File.ReadAllText(encrypted));

      Gamlio.DecryptGamlFile(encrypted, decrypted, false);
      Assert.Equal(original, File.ReadAllText(decrypted));
      Assert.True(Gamlio.TestGamlIntegrity(decrypted));
    }

    [Fact]
    public void TraceSavedAsSpcLoadsBack()
    {
      Trace trace = SmallGaml().Experiments[0].Traces[0];
      string spc = Path.Combine(_dir, "trace.spc");
      string arraySpc = Path.Combine(_dir, "array.spc");
      Assert.True(trace.SaveToSpcIoFile(spc));
      // the trace array's own save, with its x values written out (ordered, not evenly spaced)
      trace.TraceArrays[0].XData[0].ValueOrder = GamlValueOrder.ValueOrdered;
      Assert.True(trace.TraceArrays[0].SaveToSpcIoFile(arraySpc, trace));

      foreach (string file in new[] { spc, arraySpc })
      {
        Trace back = Trace.CreateFromSpcIoFile(file);
        TraceArray traceArray = back.TraceArrays[0];
        Assert.Equal(new double[] { 0, 0.5, 1, 1.5, 2, 2.5 }, traceArray.XData[0].Values);
        Assert.Equal(GamlUnits.UnitMinutes, traceArray.XData[0].Units);
        Assert.Equal(new double[] { 0, 2, 10, 4, 1, 0 }, traceArray.YData.Values);
        Assert.Equal(GamlUnits.UnitAbsorbance, traceArray.YData.Units);
        Assert.Equal(GamlTechType.TechChrom, back.Technique);
      }
      Assert.Equal("UV 254", Trace.CreateFromSpcIoFile(spc).Name);
    }

    [Fact]
    public void TraceIsDrawnAsGifAndBmp()
    {
      Trace trace = SmallGaml().Experiments[0].Traces[0];
      string gif = Path.Combine(_dir, "trace.gif");
      string bmp = Path.Combine(_dir, "trace.bmp");

      trace.SaveGifToFile(gif, 200, 100, 0x0000FF, GamlImageDisplayX.DxBottom, GamlImageDisplayX.DxBottom, GamlImageDisplayY.DyLeft, GamlImageDisplayY.DyLeft, true);
      trace.SaveBmpToFile(bmp, 120, 80, 0x00FF00);

      using (var image = new Bitmap(gif))
      {
        Assert.Equal(ImageFormat.Gif, image.RawFormat);
        Assert.Equal(new Size(200, 100), image.Size);
      }
      using (var image = new Bitmap(bmp))
      {
        Assert.Equal(ImageFormat.Bmp, image.RawFormat);
        Assert.Equal(new Size(120, 80), image.Size);
        // the curve is drawn in the colour asked for
        Assert.Contains(Enumerable.Range(0, 120).SelectMany(px => Enumerable.Range(0, 80).Select(py => image.GetPixel(px, py))), c => c.ToArgb() == Color.Lime.ToArgb());
      }
    }
  }
}
