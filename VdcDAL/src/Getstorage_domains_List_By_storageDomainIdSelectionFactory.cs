/*
 * Prepares the stored-procedure command that lists storage domains for a single storage domain
 * Guid. The mapper turns a procedure parameter name back into an entity property name when errors
 * are translated.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class Getstorage_domains_List_By_storageDomainIdSelectionFactory : ISelectionFactory<System.Guid>
	{
		#region ISelectionFactory<System.Guid> Members

		public DbCommand ConstructSelectCommand(Database db, System.Guid storage_domain_id)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Getstorage_domains_List_By_storageDomainId");

            // The Guid is the only parameter and is sent unchanged.
            db.AddInParameter(dc, "storage_domain_id", DbType.Guid, storage_domain_id);
 
			return dc;
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
                case "storage_domain_id":
                    return "storage_domain_id";
                // Any name other than storage_domain_id throws ArgumentException, with dbParameter
                // as its parameter name.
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
