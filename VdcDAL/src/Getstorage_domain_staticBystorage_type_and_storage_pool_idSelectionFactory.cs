/*
 * Turns a storage pool id and storage type into a call to the
 * dbo.Getstorage_domain_staticBystorage_type_and_storage_pool_id stored procedure, and maps the
 * procedure's parameter names back to entity property names. The repository hands the identity to
 * ConstructSelectCommand, and on a validation error from the database uses the mapper to name the
 * failing property.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class Getstorage_domain_staticBystorage_type_and_storage_pool_idSelectionFactory : ISelectionFactory<Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity>
    , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity)
        {
	    	DbCommand command = db.GetStoredProcCommand("dbo.Getstorage_domain_staticBystorage_type_and_storage_pool_id");
	
	    	db.AddInParameter(command, "storage_pool_id", System.Data.DbType.Guid, getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity.Storage_pool_id);
			// Storage_type is sent to the database as a 32-bit integer.
			db.AddInParameter(command, "storage_type", System.Data.DbType.Int32, getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity.Storage_type);

	    	return command;
        }

        #endregion
        
        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
				// Both parameter names map to identically named properties; any other name throws
				// ArgumentException carrying the rejected name.
				case "storage_pool_id":
					return "storage_pool_id";
				case "storage_type":
					return "storage_type";
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
