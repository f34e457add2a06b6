/*
 * Builds the insert command for a storage domain's dynamic size figures and maps the three
 * parameter names back to property names. The row is keyed by the caller's id, so SetNewID has
 * nothing to read back.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class storage_domain_dynamicInsertFactory : IInsertFactory<storage_domain_dynamic>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<storage_domain_dynamic> Members
        /// <summary>
        /// id is always sent. Each disk size is sent as Int32 only when it is non-null, so a null
        /// size sends no parameter instead of DBNull.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, storage_domain_dynamic storage_domain_dynamic)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Insertstorage_domain_dynamic");
            if (storage_domain_dynamic.available_disk_size!=null)
            {
                db.AddInParameter(command, "available_disk_size", DbType.Int32, storage_domain_dynamic.available_disk_size);
            }
            db.AddInParameter(command, "id", DbType.Guid, storage_domain_dynamic.id);
            if (storage_domain_dynamic.used_disk_size!=null)
            {
                db.AddInParameter(command, "used_disk_size", DbType.Int32, storage_domain_dynamic.used_disk_size);
            }
            return command; 
        }

        /// <summary>
        /// Left empty because the key is the caller-supplied id and the command has no output
        /// parameter.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, storage_domain_dynamic storage_domain_dynamic) { }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// available_disk_size, id and used_disk_size map to identical names. Any other name throws
        /// ArgumentException naming the rejected parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "available_disk_size": return "available_disk_size";
                case "id": return "id";
                case "used_disk_size": return "used_disk_size";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
