/*
 * Builds the command that selects storage domains belonging to one storage pool, keyed by a Guid.
 * The name mapper translates the procedure's parameter name for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class Getstorage_domains_By_storagePoolIdSelectionFactory : ISelectionFactory<System.Guid>
	{
		#region ISelectionFactory<System.Guid> Members

		public DbCommand ConstructSelectCommand(Database db, System.Guid storage_pool_id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Getstorage_domains_By_storagePoolId");

            // Guid.Empty is sent like any other Guid.
            db.AddInParameter(dc, "storage_pool_id", DbType.Guid, storage_pool_id);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
                case "storage_pool_id":
                    return "storage_pool_id";
                // A name other than storage_pool_id throws ArgumentException, with the offending
                // name as its parameter name.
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
