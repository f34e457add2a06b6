/*
 * Builds the insert command that records a relation between a role container and a role, both
 * given as Guids. The mapper lets errors reported against a procedure parameter be traced back to
 * the entity property with the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class roles_relationsInsertFactory : IInsertFactory<roles_relations>
	{
		#region IInsertFactory<roles_relations> Members

		public DbCommand ConstructInsertCommand(Database db, roles_relations roles_relations)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Insertroles_relations");

            // Both Guids are always sent, with no null or empty check.
            db.AddInParameter(dc, "role_container_id", DbType.Guid, roles_relations.role_container_id);            
            db.AddInParameter(dc, "role_id", DbType.Guid, roles_relations.role_id);
            
            return dc;
		}

		/// <summary>
		/// Nothing is read back after the insert, so the roles_relations object keeps exactly the
		/// values it was given.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, roles_relations roles_relations)
		{
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{

                case "role_container_id":
                    return "role_container_id";
                case "role_id":
                    return "role_id";
                // Any name other than the two keys throws ArgumentException, with dbParameter as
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
