/*
 * Creates the stored-procedure command that deletes one permission, identified by a Guid. The
 * mapper turns the procedure's id parameter back into the entity property name for error
 * translation.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class permissionsDeleteFactory : IDeleteFactory<System.Guid>
	{
		#region IDeleteFactory<permissions> Members

		public DbCommand ConstructDeleteCommand(Database db, System.Guid id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.DeletePermission");

            // The Guid is sent as is; Guid.Empty is not rejected here.
            db.AddInParameter(dc, "id", DbType.Guid, id);

			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "id":
					return "id";

                // Names other than id throw ArgumentException, with the name as its parameter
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
