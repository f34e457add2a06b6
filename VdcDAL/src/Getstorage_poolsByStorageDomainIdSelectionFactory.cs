using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Factory class for selecting storage pools by the id of a storage domain.
    /// </summary>
    internal class Getstorage_poolsByStorageDomainIdSelectionFactory
        : ISelectionFactory<System.Guid>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied storage domain id.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="storage_domain_id">The storage domain id for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, System.Guid storage_domain_id)
        {
            // The procedure name must match the database exactly, including the schema prefix.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_poolsByStorageDomainId");
            // A Guid.Empty id is sent as is rather than treated as missing.
            db.AddInParameter(dbCommand, "storage_domain_id", DbType.Guid, storage_domain_id);
            return dbCommand;
        }
        #endregion

        /// <summary>
        /// Translates domain object (DTO) parameter names to business entity
        /// property names
        /// </summary>
        /// <param name="dbParameter">DTO parameter name</param>
        /// <returns>business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_domain_id":
                    return "storage_domain_id";
            }
            // Only storage_domain_id is known; a parameter added to the command needs a matching
            // case here, or mapping of its errors throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
