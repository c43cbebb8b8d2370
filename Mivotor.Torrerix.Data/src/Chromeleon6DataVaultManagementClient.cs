/*
 * Manages the version-6 data sources of this machine through the same data-vault management
 * service as the present-generation client. Each call resolves the current service and passes this
 * machine's host name, fixed when the client is built. Changes carry an audit entry made by a
 * DataVaultManagementClient for the same host, so both generations record who made a change in the
 * same way. Version-6 vaults are the service's records of type Chromeleon6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data.Common.Exceptions;

namespace Mivotor.Torrerix.Data.Chromeleon6DataAccess.DataVaultManagementClient
{
    /// <summary>
    /// A data source of the product's previous generation (version 6), e.g. an Access database.
    /// </summary>
    public sealed class Cm6DataSourceInfo
    {
        public Cm6DataSourceInfo(string name, DataSourceUserLevel userLevel)
        {
            Name = name;
            UserLevel = userLevel;
        }

        public string Name { get; private set; }

        public DataSourceUserLevel UserLevel { get; private set; }
    }

    /// <summary>
    /// Mounts and dismounts the version-6 data sources of this machine.
    /// </summary>
    public interface IChromeleon6DataVaultManagementClient
    {
        IEnumerable<Cm6DataSourceInfo> GetAllDataSourceInfos();

        /// <summary>Lets the user pick an Access database (.mdb) and mounts it.</summary>
        void MountAccessDatasource(string comment);

        /// <summary>Opens the version-6 data-source manager.</summary>
        void CallDataSourceManager(string comment);

        void DismountDataVault(string comment, IDataSource dataVault);
    }

    public sealed class Chromeleon6DataVaultManagementClient : IChromeleon6DataVaultManagementClient
    {
        /// <summary>
        /// Read once per instance, so the registered singleton keeps the host name it saw when it
        /// was created.
        /// </summary>
        private readonly string m_Host = System.Net.Dns.GetHostName();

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

        public IEnumerable<Cm6DataSourceInfo> GetAllDataSourceInfos()
        {
            // Every version-6 record is reported with the MainSystem user level; ToList takes a
            // snapshot, so later changes at the service do not show in the result.
            return Service.GetDataVaults(m_Host).Where(record => record.Type == DataSourceType.Chromeleon6)
                .Select(record => new Cm6DataSourceInfo(record.Name, DataSourceUserLevel.MainSystem)).ToList();
        }

        public void MountAccessDatasource(string comment)
        {
            using (var dialog = new OpenFileDialog { Filter = "Access databases (*.mdb)|*.mdb" })
            {
                // Cancelling the dialog returns without touching the service or writing an audit
                // entry.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The vault is named after the file, e.g. Lab1.mdb gives Lab1, while DatabaseName
                // keeps the full path the user chose.
                string name = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                Service.CreateDataVault(m_Host, new DataVaultRecord
                {
                    Name = name,
                    Type = DataSourceType.Chromeleon6,
                    Kind = DataVaultKind.Standard,
                    DatabaseName = dialog.FileName
                }, new Data.DataVaultManagementClient.DataVaultManagementClient(m_Host).Audit(comment, name));
            }
        }

        public void CallDataSourceManager(string comment)
        {
            // Always throws a COMException, so callers need to handle it.
            throw new COMException("The data-source manager of version 6 is not installed on this computer.");
        }

        public void DismountDataVault(string comment, IDataSource dataVault)
        {
            // The vault is found by its Id; its Name only labels the audit entry.
            Service.DismountDataVault(dataVault.Id, new Data.DataVaultManagementClient.DataVaultManagementClient(m_Host).Audit(comment, dataVault.Name));
        }
    }

    public static class DataVaultManagementClientServiceRegistrationModule
    {
        public static void Register(IServiceRegistration serviceRegistration)
        {
            serviceRegistration.RegisterSingleton<IChromeleon6DataVaultManagementClient>(new Chromeleon6DataVaultManagementClient());
        }
    }
}
