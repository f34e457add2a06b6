/*
 * Creates the command that deletes storage server connections by an id that is a string rather
 * than a Guid. The mapper turns the procedure's id parameter back into the entity property name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class storage_server_connectionsDeleteFactory : IDeleteFactory<System.String>
	{
		#region IDeleteFactory<storage_server_connections> Members

		public DbCommand ConstructDeleteCommand(Database db, System.String id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Deletestorage_server_connections");

            // The id is sent as DbType.String exactly as given; no trimming or format check is
            // done here.
            db.AddInParameter(dc, "id", DbType.String, id);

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
