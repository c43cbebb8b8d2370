using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Converters.Tests
{
  /// <summary>
  /// A copy of the toolkit stand-in's project store (bin/MillenniumToolkit.Store.xml) in a folder of its own,
  /// named to the stand-in (and to the worker process) through MILLENNIUM_TOOLKIT_STORE while a test runs.
  /// </summary>
  public sealed class ProjectStore : IDisposable
  {
    public const string Database = "ChromData";
    public const string Project = "Caffeine_Assay";
    public const string User = "system";
    public const string Password = "manager";

    /// <summary>An id that the converters' licence check does not list.</summary>
    public const string UnlicensedId = "0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0";

    public readonly string Folder;

    public ProjectStore()
    {
      Folder = Path.Combine(Path.GetTempPath(), "converters-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Folder);
      string store = Path.Combine(Folder, "MillenniumToolkit.Store.xml");
      File.Copy(Path.Combine(Path.GetDirectoryName(typeof(MillenniumToolkit.Project).Assembly.Location), "MillenniumToolkit.Store.xml"), store);
      Environment.SetEnvironmentVariable("MILLENNIUM_TOOLKIT_STORE", store);
    }

    public string PathOf(string name)
    {
      return Path.Combine(Folder, name);
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("MILLENNIUM_TOOLKIT_STORE", null);
      Directory.Delete(Folder, true);
    }

    public static object GetField(object target, string name)
    {
      return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public static void SetField(object target, string name, object value)
    {
      target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Calls a non-public method; an exception it throws comes out as itself.</summary>
    public static object Call(object target, string name, params object[] arguments)
    {
      Type type = target as Type ?? target.GetType();
      MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
      try
      {
        return method.Invoke(target is Type ? null : target, arguments);
      }
      catch (TargetInvocationException e)
      {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }
  }

  [CollectionDefinition("Project store", DisableParallelization = true)]
  public class ProjectStoreCollection
  {
  }
}
