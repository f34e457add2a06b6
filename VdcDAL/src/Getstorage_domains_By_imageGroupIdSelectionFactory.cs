/*
 * Builds the stored-procedure command that lists storage domains for one image group Guid. The
 * mapper turns the procedure's parameter name back into an entity property name when an error is
 * reported.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class Getstorage_domains_By_imageGroupIdSelectionFactory : ISelectionFactory<System.Guid>
	{
		#region ISelectionFactory<System.Guid> Members

		public DbCommand ConstructSelectCommand(Database db, System.Guid image_group_id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Getstorage_domains_By_imageGroupId");

            // The Guid is the only input; Guid.Empty is sent like any other value.
            db.AddInParameter(dc, "image_group_id", DbType.Guid, image_group_id);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
                case "image_group_id":
                    return "image_group_id";
                // Any name other than image_group_id throws ArgumentException, with dbParameter as
                // its parameter name.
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
