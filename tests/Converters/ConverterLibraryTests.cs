using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Brimerel.Converters;
using Xunit;

namespace Converters.Tests
{
  /// <summary>
  /// Part 104, the converter library: silent and wizard conversion, the work-list API, the managed facade, the
  /// start of the worker program (045) and the label helpers. Its licence check (IsValidLicense, on Login)
  /// refuses every id here; what lies behind it is reached by giving the converter what Login stores after the
  /// check (database, user, password).
  /// </summary>
  [Collection("Project store")]
  public class ConverterLibraryTests
  {
    private static void BehindTheLicenceCheck(object gamlConverter)
    {
      ProjectStore.SetField(gamlConverter, "_databaseName", ProjectStore.Database);
      ProjectStore.SetField(gamlConverter, "_userName", ProjectStore.User);
      ProjectStore.SetField(gamlConverter, "_password", ProjectStore.Password);
    }

    private static string WriteParmsFile(ProjectStore store)
    {
      string path = store.PathOf("parms.xml");
      File.WriteAllText(path, "<Parameters><Database>" + ProjectStore.Database + "</Database><Project>" + ProjectStore.Project +
        "</Project><UserName>" + ProjectStore.User + "</UserName><Password>" + ProjectStore.Password +
        "</Password><CreateDbExport>False</CreateDbExport></Parameters>");
      return path;
    }

    [Fact]
    public void SilentConvertReadsTheParmsFileAndConvertsEachSampleSetOfTheProject()
    {
      using (var store = new ProjectStore())
      {
        var converter = new GcvtEmpower3 { IDList = ProjectStore.UnlicensedId };
        string parms = WriteParmsFile(store);
        Assert.Equal("Converter is not licensed", Assert.Throws<COMException>(() => converter.SilentConvert(parms, store.PathOf("out.gaml"))).Message);

        converter.ReadParmsFile(parms);
        BehindTheLicenceCheck(ProjectStore.GetField(converter, "_gamlConverter"));
        converter.ReadWorkList();
        Assert.Equal(1, converter.GetWorkListCount());
        // each sample set goes to the worker program, which checks the licence itself
        var refusal = Assert.Throws<COMException>(() => ProjectStore.Call(converter, "DoConvertAllItemsInList", store.PathOf("out.gaml")));
        Assert.Contains("Converter is not licensed", refusal.Message);
      }
    }

    [Fact]
    public void ConvertWizardLogsInWithWhatTheLoginDialogHolds()
    {
      var converter = new GcvtEmpower3 { IDList = ProjectStore.UnlicensedId };
      using (var timer = new Timer { Interval = 200 })
      {
        bool fill = false;
        timer.Tick += (sender, e) =>
        {
          Form login = Application.OpenForms.Cast<Form>().LastOrDefault();
          if (login == null)
          {
            return;
          }
          if (fill)
          {
            ((TextBox)ProjectStore.GetField(login, "dataBaseTextBox")).Text = ProjectStore.Database;
            ((TextBox)ProjectStore.GetField(login, "userNameTextBox")).Text = ProjectStore.User;
          }
          login.DialogResult = fill ? DialogResult.OK : DialogResult.Cancel;
        };
        timer.Start();

        converter.ConvertWizard("out.gaml");
        Assert.True(converter.UserCanceled);

        fill = true;
        Assert.Equal("Converter is not licensed", Assert.Throws<COMException>(() => converter.ConvertWizard("out.gaml")).Message);
        Assert.False(converter.UserCanceled);
      }
    }

    [Fact]
    public void WorkListGivesNamesDatesAndDeletesSampleSets()
    {
      using (var store = new ProjectStore())
      {
        var converter = new GcvtEmpower3();
        Assert.Null(converter.InitCallback());
        converter.ReadParmsFile(WriteParmsFile(store));
        BehindTheLicenceCheck(ProjectStore.GetField(converter, "_gamlConverter"));
        converter.ReadWorkList();

        Assert.Equal(1, converter.GetWorkListCount());
        Assert.Equal("WRK=" + Environment.MachineName.Replace(" ", "_") + ";DB=ChromData;PRJ=Caffeine_Assay;SMP=Caffeine_Run_1201.gaml", converter.BuildGAMLName(0));
        Assert.Equal(new DateTime(2021, 3, 4, 9, 16, 10), converter.GetCreateDate(0));
        Assert.Equal(new DateTime(2021, 3, 4, 9, 40, 0), converter.GetLastModifiedDate(0));
        Assert.Equal("Worklist index is out of range.", Assert.Throws<COMException>(() => converter.BuildGAMLName(1)).Message);

        converter.DeleteObject(0);
        converter.ReadWorkList();
        Assert.Equal(0, converter.GetWorkListCount());
        converter.Disconnect();
      }
    }

    [Fact]
    public void FacadeListsDatabasesProjectsAndSampleSets()
    {
      using (new ProjectStore())
      {
        var facade = new Empower3Convert { IdList = ProjectStore.UnlicensedId };
        Assert.Equal("Converter is not licensed", Assert.Throws<COMException>(() => facade.Login(ProjectStore.Database, ProjectStore.User, ProjectStore.Password)).Message);

        Assert.Equal(new[] { ProjectStore.Database }, facade.GetDatabaseNames());
        BehindTheLicenceCheck(ProjectStore.GetField(facade, "_gamlConverter"));
        Assert.Equal(new[] { ProjectStore.Project }, facade.GetProjectNames());
        Assert.Equal(new[] { "Caffeine_Run_1201" }, facade.GetSampleSetNames(ProjectStore.Project));
        Assert.Contains("Invalid project name", Assert.Throws<COMException>(() => facade.GetSampleSetNames("Other")).Message);
      }
    }

    [Fact]
    public void DeleteSampleSetDeletesInTheProjectItIsGiven()
    {
      using (new ProjectStore())
      {
        var facade = new Empower3Convert();
        object converter = ProjectStore.GetField(facade, "_gamlConverter");
        BehindTheLicenceCheck(converter);
        Assert.Throws<COMException>(() => facade.GetSampleSetNames("Other"));

        ProjectStore.Call(converter, "DeleteSampleSet", ProjectStore.Database, ProjectStore.Project, "Caffeine_Run_1201");
        Assert.Empty(facade.GetSampleSetNames(ProjectStore.Project));
      }
    }

    [Fact]
    public void ModifiedDateTakesTheResultsOfEachInjection()
    {
      using (var store = new ProjectStore())
      {
        // a second injection whose first channel has the newest result
        string file = store.PathOf("MillenniumToolkit.Store.xml");
        XDocument document = XDocument.Load(file);
        XElement injection = document.Descendants("Injection").Single();
        injection.AddAfterSelf(XElement.Parse(injection.ToString().Replace("1301", "1302").Replace("1401", "1403")
          .Replace("1402", "1404").Replace("1501", "1502").Replace("09:40:00", "10:05:00")));
        document.Save(file);

        var facade = new Empower3Convert();
        object converter = ProjectStore.GetField(facade, "_gamlConverter");
        BehindTheLicenceCheck(converter);
        facade.GetSampleSetNames(ProjectStore.Project);
        Assert.Equal(new DateTime(2021, 3, 4, 10, 5, 0), ProjectStore.Call(converter, "GetModifiedDate", "Caffeine_Run_1201"));
      }
    }

    [Fact]
    public void CreateGamlStartsTheWorkerAndReportsWhatItPrints()
    {
      using (var store = new ProjectStore())
      {
        var facade = new Empower3Convert();
        string gaml = store.PathOf("Caffeine_Run.gaml");
        var failure = Assert.Throws<COMException>(() => facade.CreateGaml(ProjectStore.Database, ProjectStore.Project, "Caffeine_Run_1201", gaml));
        Assert.Equal("Conversion Failed.\nConverter is not licensed", failure.Message.TrimEnd());
        Assert.False(File.Exists(gaml));
      }
    }

    [Fact]
    public void CreateGamlPassesAPasswordEndingInABackslashAsOneArgument()
    {
      using (var store = new ProjectStore())
      {
        var facade = new Empower3Convert();
        // as Login stores it; the worker program's own licence refusal shows that it got all nine arguments
        ProjectStore.SetField(ProjectStore.GetField(facade, "_gamlConverter"), "_password", "manager\\");
        string gaml = store.PathOf("Caffeine_Run.gaml");
        var failure = Assert.Throws<COMException>(() => facade.CreateGaml(ProjectStore.Database, ProjectStore.Project, "Caffeine_Run_1201", gaml));
        Assert.Equal("Conversion Failed.\nConverter is not licensed", failure.Message.TrimEnd());
      }
    }

    [Fact]
    public void UtilsLabelsParametersAndCodes()
    {
      Assert.True(Utils.IsKnownParameter("SampleSetName"));
      Assert.False(Utils.IsKnownParameter("Lot"));
      Assert.Equal("Sample Set Name", Utils.GetParameterLabel("SampleSetName"));
      Assert.Equal("Lot", Utils.GetParameterLabel("Lot"));
      Assert.True(Utils.IsSampleSetParameter("AcqMethodSet"));
      Assert.True(Utils.IsChannelParameter("ChannelType"));
      Assert.Equal("Standard", Utils.GetSampleTypeName(2));
      Assert.Equal("3", Utils.GetSampleTypeName(3));
      Assert.Equal("3DPDA", Utils.GetChannelType(3));
      Assert.Equal("GC", Utils.GetProcessingMethodType(2));
    }
  }
}
