/*
 * Builds the update command for a storage domain's dynamic size figures, keyed by its Guid id. The
 * size parameters are added only when they have values. The mapper turns each parameter name back
 * into the entity property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class storage_domain_dynamicUpdateFactory : IUpdateFactory<storage_domain_dynamic>
	{
		#region IUpdateFactory<storage_domain_dynamic> Members

		public DbCommand ConstructUpdateCommand(Database db, storage_domain_dynamic storage_domain_dynamic)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Updatestorage_domain_dynamic");

            // A null size adds no parameter at all, so the procedure receives only the values that
            // are known. For example, available_disk_size 120 with used_disk_size null sends
            // available_disk_size=120 and id only.
            if(storage_domain_dynamic.available_disk_size != null)
            {
                db.AddInParameter(dc, "available_disk_size", DbType.Int32, storage_domain_dynamic.available_disk_size);
            }
            // id is always sent because it identifies the row; Guid.Empty is not rejected.
            db.AddInParameter(dc, "id", DbType.Guid, storage_domain_dynamic.id);
            
            // The same rule applies here: a null leaves used_disk_size out of the call, so the
            // procedure must give it a default.
            if(storage_domain_dynamic.used_disk_size != null)
            {
                db.AddInParameter(dc, "used_disk_size", DbType.Int32, storage_domain_dynamic.used_disk_size);
            } 
            
            return dc;
		}

		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{

                case "available_disk_size":
                    return "available_disk_size";
                case "id":
                    return "id";
                case "used_disk_size":
                    return "used_disk_size";
                // Any other parameter name throws ArgumentException, with the name as its
                // parameter name.
                default:
					throw new ArgumentException(
						String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
						dbParameter
					);
			}
		}

		#endregion
	}
}
