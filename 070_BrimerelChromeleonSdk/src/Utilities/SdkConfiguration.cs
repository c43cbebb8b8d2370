/*
 * Holds SDK settings read from a JSON file with DataContractJsonSerializer and shares them as one
 * lazily created instance per process. The first access to Instance builds the object under a
 * lock. Later accesses reuse it, so edits to the file take effect only in a new process. The
 * getters correct the raw fields: empty strings fall back to defaults, the instrument timeout is
 * held at a minimum of 30 seconds, and token expiry at a maximum of 24 hours.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using log4net;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  /// <summary>
  /// Settings are read once per process from Sdk.config under
  /// CommonApplicationData\Mivotor\Torrerix. A missing or unreadable file yields the defaults.
  /// </summary>
  [DataContract]
  internal class SdkConfiguration
  {
    public const string DefaultAddinsRegistryPath = "[CommonApplicationData]/Brimerel/Torrerix/Sdk/Addins";
    public const int DefaultInstrumentAccessInitializationTimeoutSeconds = 30;
    public const string DefaultAddinsSubFolder = @".\AddIns";
    public const string ConfigurationPath = @"Mivotor\Torrerix";
    public const string ConfigurationFileName = @"Sdk.config";
    public const int MaxTokenExpirationHours = 24;

    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(SdkConfiguration));
    private static readonly object s_Sync = new object();
    private static SdkConfiguration s_Singleton;

    /// <summary>
    /// Field initializers apply only to instances created with new. A deserialized instance gets
    /// only the members present in the file, leaving the others at 0 or null, and the getters below
    /// then handle those values.
    /// </summary>
    [DataMember(Name = "TokenExpirationHours")]
    private int m_TokenExpirationHours = MaxTokenExpirationHours;

    [DataMember(Name = "AddinsSubFolder")]
    private string m_AddinsSubFolder = DefaultAddinsSubFolder;

    [DataMember(Name = "InstrumentAccessInitializationTimeoutSeconds")]
    private int m_InstrumentAccessInitializationTimeoutSeconds = DefaultInstrumentAccessInitializationTimeoutSeconds;

    [DataMember(Name = "AddinsRegistryPath")]
    private string m_AddinsRegistryPath = DefaultAddinsRegistryPath;

    public string AddinsRegistryPath
    {
      get
      {
        if (string.IsNullOrEmpty(m_AddinsRegistryPath))
        {
          return DefaultAddinsRegistryPath;
        }
        else
        {
          return m_AddinsRegistryPath;
        }
      }
    }

    public string AddinsSubFolder
    {
      get
      {
        if (string.IsNullOrEmpty(m_AddinsSubFolder))
        {
          return DefaultAddinsSubFolder;
        }
        else
        {
          return m_AddinsSubFolder;
        }
      }
    }

    public int InstrumentAccessInitializationTimeoutSeconds
    {
      get
      {
        // The timeout is raised to the minimum but has no upper bound. For example, 10 gives 30,
        // 45 gives 45, and a missing value (0) gives 30.
        if (m_InstrumentAccessInitializationTimeoutSeconds < DefaultInstrumentAccessInitializationTimeoutSeconds)
        {
          return DefaultInstrumentAccessInitializationTimeoutSeconds;
        }
        else
        {
          return m_InstrumentAccessInitializationTimeoutSeconds;
        }
      }
    }

    public int TokenExpirationHours
    {
      get
      {
        // The token expiry is capped from above only. For example, 48 gives 24 and 12 gives 12,
        // while zero or negative values pass through unchanged.
        if (m_TokenExpirationHours > MaxTokenExpirationHours)
        {
          return MaxTokenExpirationHours;
        }
        else
        {
          return m_TokenExpirationHours;
        }
      }
    }

    public static SdkConfiguration Instance
    {
      get
      {
        lock (s_Sync)
        {
          // Because the null check sits inside the lock, concurrent first callers cause only one
          // load.
          return s_Singleton ?? (s_Singleton = CreateOrLoad());
        }
      }
    }

    private static string GetFullConfigurationPath()
    {
      var specialPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      var configPath = Path.Combine(specialPath, ConfigurationPath);
      return Path.Combine(configPath, ConfigurationFileName);
    }

    private static SdkConfiguration CreateOrLoad()
    {
      var fullConfigPath = GetFullConfigurationPath();

      // A missing file yields defaults without logging. A file that fails to open or parse is
      // logged and also yields defaults.
      if (File.Exists(fullConfigPath))
      {
        try
        {
          var jsonConvert = new DataContractJsonSerializer(typeof(SdkConfiguration));
          // The file is opened read-only and shared for reading, so other processes can read it at
          // the same time but not write it.
          using (var stream = new FileStream(fullConfigPath, FileMode.Open, FileAccess.Read, FileShare.Read))
          {
            return jsonConvert.ReadObject(stream) as SdkConfiguration;
          }
        }
        catch (Exception ex)
        {
          s_Logger.Error(ex);
          return new SdkConfiguration();
        }
      }

      return new SdkConfiguration();
    }
  }
}
