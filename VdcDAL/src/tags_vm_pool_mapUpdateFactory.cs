/*
 * Builds the dbo.Updatetags_vm_pool_map stored-procedure call, sending the object's tag_id and
 * vm_pool_id as Int32 parameters. It also maps a parameter name from a database error back to the
 * property of the same name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class tags_vm_pool_mapUpdateFactory : IUpdateFactory<tags_vm_pool_map>, IDbToBusinessEntityNameMapper
    {

        #region IUpdateFactory<tags_vm_pool_map> Members

        public DbCommand ConstructUpdateCommand(Database db, tags_vm_pool_map tags_vm_pool_map)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updatetags_vm_pool_map");
            // Both values are always sent with no null check, and Repository.Save runs the command
            // with ExecuteNonQuery.
            db.AddInParameter(dbCommand, "tag_id", DbType.Int32, tags_vm_pool_map.tag_id);
            db.AddInParameter(dbCommand, "vm_pool_id", DbType.Int32, tags_vm_pool_map.vm_pool_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                    return "tag_id";
                case "vm_pool_id":
                    return "vm_pool_id";
                default:
                    // Only tag_id and vm_pool_id map, each to itself; any other name throws
                    // ArgumentException with that name as ParamName.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
