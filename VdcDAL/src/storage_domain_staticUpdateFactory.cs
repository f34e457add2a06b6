/*
 * Builds the update command for a storage domain's static settings, keyed by its Guid id, and maps
 * parameter names back to property names for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class storage_domain_staticUpdateFactory : IUpdateFactory<storage_domain_static>, IDbToBusinessEntityNameMapper
    {
        #region IUpdateFactory<storage_domain_static> Members
        /// <summary>
        /// id, storage_type and storage_domain_type are always sent. The storage and storage_name
        /// strings are sent only when non-null, so a null string sends no parameter for that field.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, storage_domain_static storage_domain_static)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Updatestorage_domain_static");
            db.AddInParameter(command, "id", DbType.Guid, storage_domain_static.id);
            if (storage_domain_static.storage != null)
            {
                db.AddInParameter(command, "storage", DbType.String, storage_domain_static.storage);
            }
            if (storage_domain_static.storage_name != null)
            {
                db.AddInParameter(command, "storage_name", DbType.String, storage_domain_static.storage_name);
            }
            // Both type values are declared as Int32, and the entity's values are passed as they
            // are.
            db.AddInParameter(command, "storage_type", DbType.Int32, storage_domain_static.storage_type);
			db.AddInParameter(command, "storage_domain_type", DbType.Int32, storage_domain_static.storage_domain_type);
            return command;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Recognizes id, storage, storage_type and storage_domain_type. Any other name,
        /// storage_name included, throws ArgumentException naming it.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id": return "id";
                case "storage": return "storage";
                case "storage_type": return "storage_type";
				case "storage_domain_type": return "storage_domain_type";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
