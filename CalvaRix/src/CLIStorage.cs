/*
 * Abstract base for the storage wrappers; its one helper lets subclasses fetch a storage server
 * connection by id from the data provider.
 */
using System;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    [Serializable]
    public abstract class CLIStorage : CLIObject
    {
        protected VdcDAL.storage_server_connections GetStorageConnectionsByStorageDomainId(string id)
        {
            return UI.Common.DataProvider.GetStorageConnectionById(id);
        }

    }
}
