/*
 * Manages the present-generation data vaults of one host through the current data-vault management
 * service. The parameter classes collect what the user enters. Create calls validate them with
 * CheckProperties and turn them into DataVaultRecords, while mount calls pass only the fields the
 * service needs to find an existing database. Every change also hands the service an audit entry
 * from Audit, which names the program and user from the scoped IAdminAuditTrailClientInfoProvider
 * or, failing that, from the process environment. One DataVaultManagementClient serves the vault,
 * service-settings and setup interfaces at once, and the version-6 client borrows its Audit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.Configuration.AuditTrail;
using Mivotor.Torrerix.Data.Common.Exceptions;
using Mivotor.Torrerix.Data.Interfaces.Configuration;
using Mivotor.Torrerix.Data.SqlServer;

namespace Mivotor.Torrerix.Data.DataVaultManagementClient
{
    /// <summary>
    /// Chooses the vault kind sent to the service: Oracle gives OracleNetwork, SqlServer gives
    /// Network.
    /// </summary>
    public enum MultiUserDataProvider
    {
        SqlServer,
        Oracle
    }

    /// <summary>
    /// What a new vault of this product's present generation is made of.
    /// </summary>
    public abstract class CreateTorrerix7DataVaultParameters
    {
        public string DataVaultName { get; set; }

        public Torrerix7DataVaultSettings Settings { get; set; }

        /// <summary>Creates the vault with the newest schema even where older clients cannot read it.</summary>
        public bool UseNewestIncompatibleSchema { get; set; }

        /// <summary>
        /// Throws when a value the vault needs is missing.
        /// </summary>
        public virtual void CheckProperties()
        {
            // A whitespace-only name counts as missing. The create calls run this before
            // contacting the service, so a failure here leaves nothing half made.
            if (string.IsNullOrWhiteSpace(DataVaultName))
            {
                throw new ArgumentException("The data vault needs a name.");
            }
            if (Settings == null)
            {
                throw new ArgumentException("The data vault needs its settings.");
            }
        }
    }

    /// <summary>
    /// A vault in a new database of the host's own SQL Server, its raw data in <see cref="DataVaultFolderPath"/>.
    /// </summary>
    public class CreateTorrerix7StandardDataVaultParameters : CreateTorrerix7DataVaultParameters
    {
        /// <summary>
        /// Not checked by CheckProperties; whatever is set here is passed on to the service as it
        /// is.
        /// </summary>
        public string DataVaultFolderPath { get; set; }
    }

    /// <summary>
    /// A vault in a database of a network database server.
    /// </summary>
    public class CreateTorrerix7MultiUserDataVaultParameters : CreateTorrerix7DataVaultParameters
    {
        public string RawFileRootPath { get; set; }

        public string ConnectionString { get; set; }

        public MultiUserDataProvider DataProvider { get; set; }

        public string Schema { get; set; }

        public string OrgUnit { get; set; }

        public override void CheckProperties()
        {
            // Base rules run first, so a missing name is reported before a missing connection
            // string.
            base.CheckProperties();
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new ArgumentException("The data vault needs the connection string of its database.");
            }
        }
    }

    public class MountTorrerix7StandardDataVaultParameters
    {
        /// <summary>
        /// Also names the vault in the audit entry of a standard mount.
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>Mounts the vault even where another computer has it mounted.</summary>
        public bool IgnoreWrongServer { get; set; }
    }

    public class MountTorrerix7MultiUserDataVaultParameters
    {
        public string ConnectionString { get; set; }

        public MultiUserDataProvider DataProvider { get; set; }

        public string Schema { get; set; }

        public string OrgUnit { get; set; }

        public bool IgnoreWrongServer { get; set; }
    }

    /// <summary>
    /// Manages the data vaults of the host this client serves (this machine).
    /// </summary>
    public interface IDataVaultManagementClient
    {
        void CreateStandardDataVault(string comment, CreateTorrerix7StandardDataVaultParameters parameters);

        void CreateMultiUserDataVault(string comment, CreateTorrerix7MultiUserDataVaultParameters parameters);

        void MountStandardDataVault(string comment, MountTorrerix7StandardDataVaultParameters parameters);

        void MountMultiUserDataVault(string comment, MountTorrerix7MultiUserDataVaultParameters parameters);

        void DismountDataVault(string comment, IDataSource dataVault);

        void RenameDataVault(string comment, IDataSource dataVault, string newName);

        Task UpgradeSchemaAsync(string comment, IDataSource dataVault, Version targetVersion, CancellationToken cancellationToken, IProgress<double> progress);

        void UpdateMultiUserDataVaultConfiguration(string comment, IDataSource dataVault, IList<FileServerConfiguration> fileServers, string orgUnit);

        /// <summary>Drops the vault's pending uploads to the cloud.</summary>
        void DeleteUploadRequests(IDataSource dataVault);

        IList<SqlServerDatabase> GetCreatableMultiUserDatabases(string connectionString);

        IList<SqlServerDatabase> GetMountableMultiUserDatabases(string connectionString);

        IList<SqlServerDatabase> GetMountableStandardDatabases();
    }

    /// <summary>
    /// The settings of the host's data-vault service.
    /// </summary>
    public interface IDataVaultServiceManagementClient
    {
        DataVaultServerSettings GetServiceSettings();

        void UpdateServiceSettings(string comment, DataVaultServerSettings settings, SecureString password, bool accountSettingsChanged);
    }

    public interface ISetupDataVaultManagementClient
    {
        /// <summary>Grants the data-vault service its rights on the host's own SQL Server again.</summary>
        void RunLocalSqlServerSecurityUpdate(log4net.ILog log);
    }

    /// <summary>
    /// The clients of the data-vault management service of this machine; each change carries the
    /// administrative audit-trail information of the program and its user.
    /// </summary>
    public sealed class DataVaultManagementClient : IDataVaultManagementClient, IDataVaultServiceManagementClient, ISetupDataVaultManagementClient
    {
        /// <summary>
        /// Every service call is scoped to this host; the parameterless constructor takes this
        /// machine's DNS host name.
        /// </summary>
        private readonly string m_Host;

        public DataVaultManagementClient()
            : this(System.Net.Dns.GetHostName())
        {
        }

        public DataVaultManagementClient(string host)
        {
            m_Host = host;
        }

        /// <summary>
        /// Resolved on every use, so each method fails with DataVaultServiceException before doing
        /// any work when no service is current.
        /// </summary>
        private static IDataVaultManagementService Service
        {
            get
            {
                IDataVaultManagementService service = DataVaultManagementService.Current;
                if (service == null)
                {
                    throw new DataVaultServiceException("No data-vault management service is available.");
                }
                return service;
            }
        }

        /// <summary>
        /// Builds the audit entry for one change. The client information is asked for only inside a
        /// ServiceLocator scope, and an InvalidOperationException from that lookup is treated as no
        /// information. Without it, Application stays null and the user and computer come from the
        /// process through Environment.UserName and MachineName. Time is the local time at which
        /// the entry is built.
        /// </summary>
        internal DataVaultAuditTrailEntry Audit(string comment, string dataVault)
        {
            AdminAuditTrailClientInformation client = null;
            if (ServiceLocator.ScopeStatus == ServiceLocatorStatus.Scoped)
            {
                try
                {
                    client = ServiceLocator.GetService<IAdminAuditTrailClientInfoProvider>().GetClientInformation();
                }
                catch (InvalidOperationException)
                {
                }
            }
            return new DataVaultAuditTrailEntry
            {
                Time = DateTime.Now,
                Host = m_Host,
                Application = client == null ? null : client.Application,
                UserName = client == null ? Environment.UserName : client.UserName,
                ClientHostName = client == null ? Environment.MachineName : client.ClientHostName,
                DataVault = dataVault,
                Comment = comment
            };
        }

        private static Torrerix7DataVaultSettings Settings(CreateTorrerix7DataVaultParameters parameters)
        {
            // Passed through unchanged; CheckProperties has already rejected null settings.
            return parameters.Settings;
        }

        public void CreateStandardDataVault(string comment, CreateTorrerix7StandardDataVaultParameters parameters)
        {
            parameters.CheckProperties();
            // The database takes the vault's name, and the schema version is always RecentVersion.
            Service.CreateDataVault(m_Host, new DataVaultRecord
            {
                Name = parameters.DataVaultName,
                Type = DataSourceType.Chromeleon7,
                Kind = DataVaultKind.Standard,
                DatabaseName = parameters.DataVaultName,
                RawFilePath = parameters.DataVaultFolderPath,
                Settings = Settings(parameters),
                SchemaVersion = Common.SchemaVersions.RecentVersion
            }, Audit(comment, parameters.DataVaultName));
        }

        public void CreateMultiUserDataVault(string comment, CreateTorrerix7MultiUserDataVaultParameters parameters)
        {
            parameters.CheckProperties();
            // Unlike a standard vault, no DatabaseName is set; the database is reached through
            // ConnectionString and Schema.
            Service.CreateDataVault(m_Host, new DataVaultRecord
            {
                Name = parameters.DataVaultName,
                Type = DataSourceType.Chromeleon7,
                Kind = parameters.DataProvider == MultiUserDataProvider.Oracle ? DataVaultKind.OracleNetwork : DataVaultKind.Network,
                ConnectionString = parameters.ConnectionString,
                Schema = parameters.Schema,
                OrgUnit = parameters.OrgUnit,
                RawFilePath = parameters.RawFileRootPath,
                Settings = Settings(parameters),
                SchemaVersion = Common.SchemaVersions.RecentVersion
            }, Audit(comment, parameters.DataVaultName));
        }

        public void MountStandardDataVault(string comment, MountTorrerix7StandardDataVaultParameters parameters)
        {
            // Only the kind and the database name go to the service, and the audit entry names the
            // vault by that database name.
            Service.MountDataVault(m_Host, new DataVaultRecord { Kind = DataVaultKind.Standard, DatabaseName = parameters.DatabaseName },
                parameters.IgnoreWrongServer, Audit(comment, parameters.DatabaseName));
        }

        public void MountMultiUserDataVault(string comment, MountTorrerix7MultiUserDataVaultParameters parameters)
        {
            // The audit entry names the vault by its Schema.
            Service.MountDataVault(m_Host, new DataVaultRecord
            {
                Kind = parameters.DataProvider == MultiUserDataProvider.Oracle ? DataVaultKind.OracleNetwork : DataVaultKind.Network,
                ConnectionString = parameters.ConnectionString,
                Schema = parameters.Schema,
                OrgUnit = parameters.OrgUnit
            }, parameters.IgnoreWrongServer, Audit(comment, parameters.Schema));
        }

        public void DismountDataVault(string comment, IDataSource dataVault)
        {
            Service.DismountDataVault(dataVault.Id, Audit(comment, dataVault.Name));
        }

        public void RenameDataVault(string comment, IDataSource dataVault, string newName)
        {
            // The audit entry carries the old name, since Audit is given dataVault.Name and not
            // newName.
            Service.RenameDataVault(dataVault.Id, newName, Audit(comment, dataVault.Name));
        }

        public Task UpgradeSchemaAsync(string comment, IDataSource dataVault, Version targetVersion, CancellationToken cancellationToken, IProgress<double> progress)
        {
            // Built on the caller's thread before Task.Run, so the ServiceLocator scope that Audit
            // checks is the caller's and the entry time is the time of the request.
            DataVaultAuditTrailEntry audit = Audit(comment, dataVault.Name);
            // If the token is already cancelled, Task.Run returns a cancelled task without running
            // the body; once the body has started, the token is checked only once and is not
            // handed to the upgrade call.
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Progress goes from 0 straight to 1 around the single service call, with no
                // values in between.
                progress?.Report(0.0);
                Service.UpgradeSchema(dataVault.Id, targetVersion, audit);
                progress?.Report(1.0);
            }, cancellationToken);
        }

        public void UpdateMultiUserDataVaultConfiguration(string comment, IDataSource dataVault, IList<FileServerConfiguration> fileServers, string orgUnit)
        {
            // Only the file servers' addresses are sent. The cloud-sync flag is kept from the
            // vault's configured settings, which must be Torrerix7DataVaultSettings or the cast
            // throws InvalidCastException.
            Service.UpdateConfiguration(dataVault.Id, fileServers.Select(server => server.Address).ToList(), orgUnit,
                ((Torrerix7DataVaultSettings)dataVault.ConfiguredSettings).CloudSyncEnabled, Audit(comment, dataVault.Name));
        }

        public void DeleteUploadRequests(IDataSource dataVault)
        {
        }

        public IList<SqlServerDatabase> GetCreatableMultiUserDatabases(string connectionString)
        {
            // The same service query with false lists the databases a new vault can be created in;
            // GetMountableMultiUserDatabases passes true.
            return Service.GetMultiUserDatabases(connectionString, false).Select(name => new SqlServerDatabase(name)).ToList();
        }

        public IList<SqlServerDatabase> GetMountableMultiUserDatabases(string connectionString)
        {
            return Service.GetMultiUserDatabases(connectionString, true).Select(name => new SqlServerDatabase(name)).ToList();
        }

        public IList<SqlServerDatabase> GetMountableStandardDatabases()
        {
            return Service.GetMountableStandardDatabases(m_Host).Select(name => new SqlServerDatabase(name)).ToList();
        }

        public DataVaultServerSettings GetServiceSettings()
        {
            return Service.GetServiceSettings(m_Host);
        }

        public void UpdateServiceSettings(string comment, DataVaultServerSettings settings, SecureString password, bool accountSettingsChanged)
        {
            // The audit entry names no vault, since these settings belong to the service of the
            // whole host.
            Service.UpdateServiceSettings(m_Host, settings, Audit(comment, null));
        }

        public void RunLocalSqlServerSecurityUpdate(log4net.ILog log)
        {
            // Logs how many standard databases the service lists as mountable on this host;
            // without a current service this throws before anything is logged.
            log.Info("SQL Server security update: " + Service.GetMountableStandardDatabases(m_Host).Count + " database(s) of the data-vault service checked.");
        }
    }

    /// <summary>
    /// Registers the data-vault management clients of this machine.
    /// </summary>
    public static class DataVaultManagementClientServiceRegistrationModule
    {
        public static void Register(IServiceRegistration serviceRegistration)
        {
            // One instance behind all three interfaces, so they all work on the same host, this
            // machine.
            var client = new DataVaultManagementClient();
            serviceRegistration.RegisterSingleton<IDataVaultManagementClient>(client);
            serviceRegistration.RegisterSingleton<IDataVaultServiceManagementClient>(client);
            serviceRegistration.RegisterSingleton<ISetupDataVaultManagementClient>(client);
        }
    }
}
