/*
 * Finds the SQL Server instances announced on the network and tests whether a connection string
 * opens. For SQL Server it uses SqlClient, and for Oracle it uses whichever registered ADO.NET
 * provider has "Oracle" in its invariant name. The Oracle part also decides whether a vault can be
 * created in or mounted from a schema: it asks the current data vault management service for the
 * multi-user databases it knows and matches the schema name against them. The connection tests
 * catch every failure and hand it back instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;
using System.Net;

namespace Mivotor.Torrerix.Data.SqlServer
{
    /// <summary>
    /// An instance of SQL Server, as "server\instance".
    /// </summary>
    public sealed class SqlServerInstance
    {
        public SqlServerInstance(string serverName, string instanceName)
        {
            ServerName = serverName;
            InstanceName = instanceName;
        }

        public string ServerName { get; private set; }

        public string InstanceName { get; private set; }

        public override string ToString()
        {
            // A null or empty instance name means the default instance, so only the server name is
            // returned. For example, "DB01" with no instance stays "DB01", while "DB01" with
            // instance "INST" gives "DB01\INST".
            return string.IsNullOrEmpty(InstanceName) ? ServerName : ServerName + "\\" + InstanceName;
        }
    }

    public sealed class SqlServerDatabase
    {
        public SqlServerDatabase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The SQL Server instances the network announces.
    /// </summary>
    public static class SqlServerEnumerator
    {
        /// <summary>The instance on this machine, or null.</summary>
        public static SqlServerInstance LocalInstance
        {
            // Each read enumerates the network again and compares server names with the host name,
            // ignoring case. When several instances run on this machine, the first one announced
            // wins.
            get { return GetInstances().FirstOrDefault(instance => string.Equals(instance.ServerName, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase)); }
        }

        public static IEnumerable<string> GetQualifiedInstanceNames()
        {
            // ToList fixes the result as a snapshot, so enumerating it twice does not query the
            // network twice.
            return GetInstances().Select(instance => instance.ToString()).ToList();
        }

        private static IEnumerable<SqlServerInstance> GetInstances()
        {
            DataTable sources;
            try
            {
                // A NotImplementedException from the enumerator is treated as a network with no
                // instances, not as an error. Any other exception reaches the caller.
                sources = SqlDataSourceEnumerator.Instance.GetDataSources();
            }
            catch (NotImplementedException)
            {
                return new SqlServerInstance[0];
            }
            // The "as string" casts turn a DBNull column into null. A missing instance name
            // therefore becomes a default instance in ToString.
            return sources.Rows.Cast<DataRow>().Select(row => new SqlServerInstance(row["ServerName"] as string, row["InstanceName"] as string)).ToList();
        }
    }

    public static class SqlServerMaintenance
    {
        /// <summary>
        /// True when a connection to the server of <paramref name="connectionString"/> opens; otherwise the error.
        /// </summary>
        public static bool TestConnection(string connectionString, out Exception result)
        {
            // The result is cleared first, so a successful open always leaves it null.
            result = null;
            try
            {
                // The using block closes the connection right after it opens; only whether Open
                // succeeds matters.
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                result = ex;
                return false;
            }
        }
    }
}

namespace Mivotor.Torrerix.Data.Oracle
{
    public static class OracleMaintenance
    {
        private static DbProviderFactory Factory
        {
            get
            {
                // Takes the first registered provider whose invariant name contains "Oracle" in
                // any case, so the order of the registration table decides between several
                // providers. Nothing is cached: every read of Factory repeats this lookup.
                DataRow row = DbProviderFactories.GetFactoryClasses().Rows.Cast<DataRow>()
                    .FirstOrDefault(r => ((string)r["InvariantName"]).IndexOf("Oracle", StringComparison.OrdinalIgnoreCase) >= 0);
                return row == null ? null : DbProviderFactories.GetFactory(row);
            }
        }

        /// <summary>True when a data provider for Oracle is installed.</summary>
        public static bool DataProviderIsInstalled()
        {
            try
            {
                // Any exception from looking up or loading the provider counts as not installed.
                return Factory != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static DbConnectionStringBuilder ConnectionStringBuilder()
        {
            // The installed check runs first, so a failing lookup is swallowed there; the factory
            // is then read a second time. Without a provider, the caller gets a generic builder.
            DbProviderFactory factory = DataProviderIsInstalled() ? Factory : null;
            return factory == null ? new DbConnectionStringBuilder() : factory.CreateConnectionStringBuilder();
        }

        /// <summary>The error of opening a connection, or null when it opens.</summary>
        public static Exception TestConnection(string connectionString)
        {
            try
            {
                DbProviderFactory factory = Factory;
                if (factory == null)
                {
                    // A missing provider is returned as an exception, like a connection error, and
                    // is not thrown.
                    return new NotSupportedException("No data provider for Oracle is installed.");
                }
                using (DbConnection connection = factory.CreateConnection())
                {
                    connection.ConnectionString = connectionString;
                    connection.Open();
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
    }

    /// <summary>
    /// Whether a vault can be created in or mounted from an Oracle schema.
    /// </summary>
    public static class OracleDataVaultMaintenance
    {
        public enum QueryMountResult
        {
            Success,
            NoDatabase,
            NoDatabaseWithSchema,
            VaultNameAlreadyUsed
        }

        public sealed class QueryMountInfo
        {
            public QueryMountInfo(QueryMountResult result, string existingDataVault)
            {
                Result = result;
                ExistingDataVault = existingDataVault;
            }

            public QueryMountResult Result { get; private set; }

            /// <summary>The vault already in the schema.</summary>
            public string ExistingDataVault { get; private set; }
        }

        public static QueryMountInfo CanCreateDatabase(string connectionString, string schema)
        {
            string existing = FindDataVault(connectionString, schema);
            // Creating is allowed only when no multi-user database already has the schema's name.
            // Otherwise the result carries the existing name.
            return new QueryMountInfo(existing == null ? QueryMountResult.Success : QueryMountResult.VaultNameAlreadyUsed, existing);
        }

        public static QueryMountInfo CanMountDatabase(string connectionString, string schema)
        {
            string existing = FindDataVault(connectionString, schema);
            // Mounting is the reverse of creating: it needs an existing database with the schema's
            // name.
            return new QueryMountInfo(existing == null ? QueryMountResult.NoDatabaseWithSchema : QueryMountResult.Success, existing);
        }

        private static string FindDataVault(string connectionString, string schema)
        {
            IDataVaultManagementService service = DataVaultManagementService.Current;
            if (service == null)
            {
                // With no current management service, no vault is found. Creating then reports
                // Success and mounting reports NoDatabaseWithSchema.
                return null;
            }
            // The match ignores case and returns the database's own spelling, so schema "lab"
            // finds "LAB".
            return service.GetMultiUserDatabases(connectionString, true).FirstOrDefault(name => string.Equals(name, schema, StringComparison.OrdinalIgnoreCase));
        }
    }
}
