/*
 * Builds the insert command that links a VM Guid to an image Guid, with an optional drive-mapping
 * string. The mapper turns each of the three procedure parameter names back into the same entity
 * property name when an error is reported.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class stateless_vm_image_mapInsertFactory : IInsertFactory<stateless_vm_image_map>
	{
		#region IInsertFactory<stateless_vm_image_map> Members

		public DbCommand ConstructInsertCommand(Database db, stateless_vm_image_map stateless_vm_image_map)
		{
			DbCommand dc = db.GetStoredProcCommand("dbo.Insertstateless_vm_image_map");

            // image_guid and vm_guid are always sent.
            db.AddInParameter(dc, "image_guid", DbType.Guid, stateless_vm_image_map.image_guid);            
            db.AddInParameter(dc, "vm_guid", DbType.Guid, stateless_vm_image_map.vm_guid);
            
            // When internal_drive_mapping is null the parameter is left out of the command
            // entirely rather than sent as DBNull. The stored procedure must therefore give it a
            // default, or the call fails for lack of a required parameter.
            if(stateless_vm_image_map.internal_drive_mapping != null)
            {
                db.AddInParameter(dc, "internal_drive_mapping", DbType.String, stateless_vm_image_map.internal_drive_mapping);
            }
           
            return dc;
		}

		/// <summary>
		/// The body is empty, so the entity is not changed after the insert and no generated key is
		/// copied back.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, stateless_vm_image_map stateless_vm_image_map)
		{
		}
		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{

                case "image_guid":
                    return "image_guid";
                case "vm_guid":
                    return "vm_guid";
                case "internal_drive_mapping":
                    return "internal_drive_mapping";
                // Any name other than the three above throws ArgumentException, with dbParameter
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
