/*
 * Creates the command for the stored procedure that returns VM-pool tags for a given AD element
 * and pool. Both keys arrive together in one identity object. The mapper turns a procedure
 * parameter name back into the matching entity property name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetVmPoolTagsByVmPoolIdAndAdElementIdSelectionFactory : ISelectionFactory<GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity>
	{
		#region ISelectionFactory<GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity> Members

		public DbCommand ConstructSelectCommand(Database db, GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity getVmPoolTagsByVmPoolIdAndAdElementIdIdentity)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.GetVmPoolTagsByVmPoolIdAndAdElementId");

            // ad_id is sent as a Guid and vm_pool_id as an Int32; both come from the identity
            // object.
            db.AddInParameter(dc, "ad_id", DbType.Guid, getVmPoolTagsByVmPoolIdAndAdElementIdIdentity.Ad_id);
            db.AddInParameter(dc, "vm_pool_id", DbType.Int32, getVmPoolTagsByVmPoolIdAndAdElementIdIdentity.Vm_pool_id);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// Only the two parameter names sent above are known, and each maps to the same name.
			switch (dbParameter)
			{
                case "ad_id":
                    return "ad_id";
                case "vm_pool_id":
                    return "vm_pool_id";
                // An unknown name throws ArgumentException, with the name passed as its parameter
                // name.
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
