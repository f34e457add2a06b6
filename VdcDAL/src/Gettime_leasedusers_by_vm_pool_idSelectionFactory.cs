/*
 * Builds the stored-procedure command that lists time-leased users for one VM pool, keyed by an
 * Int32 id. The mapper turns the procedure's parameter name back into an entity property name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class Gettime_leasedusers_by_vm_pool_idSelectionFactory : ISelectionFactory<System.Int32>
	{
		#region ISelectionFactory<System.Int32> Members

		public DbCommand ConstructSelectCommand(Database db, System.Int32 vm_pool_id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Gettime_leasedusers_by_vm_pool_id");

            // Zero or negative ids are passed through unchanged; no range check is done here.
            db.AddInParameter(dc, "vm_pool_id", DbType.Int32, vm_pool_id);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
                case "vm_pool_id":
                    return "vm_pool_id";
                // Any name other than vm_pool_id throws ArgumentException, with dbParameter as its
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
