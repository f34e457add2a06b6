/*
 * Creates the stored-procedure command that deletes one storage pool, identified by a Guid. The
 * mapper turns the id parameter back into the entity property name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class storage_poolDeleteFactory : IDeleteFactory<System.Guid>
	{
		#region IDeleteFactory<storage_pool> Members

		public DbCommand ConstructDeleteCommand(Database db, System.Guid id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Deletestorage_pool");

            // The Guid is sent unchanged; Guid.Empty is passed like any other value.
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

                // Any name other than id throws ArgumentException, with dbParameter as its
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
