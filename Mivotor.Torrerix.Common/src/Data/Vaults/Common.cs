using System;

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// The schema versions of the data vaults that the data-vault management knows.
    /// </summary>
    public static class SchemaVersions
    {
        public static readonly Version VersionWithProtobufSerializationRetired = new Version(7, 2, 9);
        public static readonly Version VersionWithLatestPre732CompatibleSchema = new Version(7, 3, 1);
        public static readonly Version VersionBaseForCloudSync = new Version(7, 3, 0);
        public static readonly Version VersionWithIncompatibleSchema = new Version(7, 3, 2);
        public static readonly Version VersionWithIncompatibleSchemaRetired = new Version(7, 3, 3);
        public static readonly Version RecentVersion = new Version(7, 3, 3);
    }

    /// <summary>
    /// The vault to be mounted is mounted on another computer (<see cref="ServerName"/>).
    /// </summary>
    public class MountInfoException : Exception
    {
        public MountInfoException(string serverName)
            : base("The data vault is mounted on the computer " + serverName + ".")
        {
            ServerName = serverName;
        }

        public string ServerName { get; private set; }
    }

    public static class ErrorMessages
    {
        public const string DataVaultAlreadyMounted = "The data vault is mounted on the computer {0}. Mount it here anyway?";
    }
}

namespace Mivotor.Torrerix.Data.Common.Exceptions
{
    /// <summary>
    /// The data-vault service of a host cannot be reached.
    /// </summary>
    public class DataVaultServiceException : Exception
    {
        public DataVaultServiceException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A data vault's data cannot be read or written.
    /// </summary>
    public class DataException : Exception
    {
        public DataException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
