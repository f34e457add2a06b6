/*
 * Builds the insert command that links a tag to a VM with a display type, and maps the three
 * parameter names back to property names. The command has no output parameter, so nothing is
 * copied back after the insert.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class tags_vm_mapInsertFactory : IInsertFactory<tags_vm_map>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<tags_vm_map> Members
        /// <summary>
        /// All three values are always sent, with no null checks: tag_id and DefaultDisplayType as
        /// Int32 and vm_id as a Guid.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, tags_vm_map tags_vm_map)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Inserttags_vm_map");
            db.AddInParameter(command, "tag_id", DbType.Int32, tags_vm_map.tag_id);
            db.AddInParameter(command, "vm_id", DbType.Guid, tags_vm_map.vm_id);
			db.AddInParameter(command, "DefaultDisplayType", DbType.Int32, tags_vm_map.DefaultDisplayType);
            return command;
        }

        /// <summary>
        /// Left empty because the command has no output parameter and so no generated value to copy
        /// onto the entity.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, tags_vm_map tags_vm_map) { }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// tag_id, vm_id and DefaultDisplayType map to identical names. Any other name throws
        /// ArgumentException naming the rejected parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id": return "tag_id";
                case "vm_id": return "vm_id";
                case "DefaultDisplayType": return "DefaultDisplayType";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
