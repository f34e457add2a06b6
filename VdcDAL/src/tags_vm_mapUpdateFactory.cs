/*
 * Builds the update command that sets a VM tag's DefaultDisplayType, sending tag_id, vm_id and the
 * new value together. The mapper turns each of the three procedure parameter names back into the
 * entity property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class tags_vm_mapUpdateFactory : IUpdateFactory<tags_vm_map>
	{
		#region IUpdateFactory<tags_vm_map> Members

		public DbCommand ConstructUpdateCommand(Database db, tags_vm_map tags_vm_map)
		{
			// The procedure name is spelled out here and does not follow the tags_vm_map class
			// name.
			DbCommand dc = db.GetStoredProcCommand("dbo.UpdateVmTagsDefaultDisplayType");

            // All three values are always sent, with no null or range checks.
            db.AddInParameter(dc, "tag_id", DbType.Int32, tags_vm_map.tag_id);
            db.AddInParameter(dc, "vm_id", DbType.Guid, tags_vm_map.vm_id);
            // The display type goes out as a plain Int32, just as the row factory above reads it
            // back.
            db.AddInParameter(dc, "DefaultDisplayType", DbType.Int32, tags_vm_map.DefaultDisplayType);
            
            return dc;
		}

		/// <summary>
		/// The body is empty, so the entity is left unchanged after the update.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, tags_vm_map tags_vm_map)
		{
		}

		#endregion

		#region IDbToBusinessEntityNameMapper Members

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{

                case "tag_id":
                    return "tag_id";
                case "vm_id":
                    return "vm_id";
                case "DefaultDisplayType":
                    return "DefaultDisplayType";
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
