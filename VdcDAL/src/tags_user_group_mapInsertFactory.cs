/*
 * Builds the dbo.Inserttags_user_group_map command from a tags_user_group_map. It sends group_id
 * as a Guid and tag_id as an Int32, and it maps those parameter names back to property names for
 * error reporting. There is nothing for SetNewID to read back.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class tags_user_group_mapInsertFactory : IInsertFactory<tags_user_group_map>
    {
        #region IInsertFactory<tags_user_group_map> Members

        public DbCommand ConstructInsertCommand(Database db, tags_user_group_map tags_user_group_map)
        {           
            DbCommand cmd = db.GetStoredProcCommand("dbo.Inserttags_user_group_map");
          

            // Both parameters are added with no condition. There is no null handling, so the
            // caller must set group_id and tag_id before inserting.
            db.AddInParameter(cmd, "group_id", DbType.Guid, tags_user_group_map.group_id);
          

            db.AddInParameter(cmd, "tag_id", DbType.Int32, tags_user_group_map.tag_id);
          

            return cmd;
        }

        /// <summary>
        /// Both values come from the tags_user_group_map argument, and no output parameter was
        /// added, so there is no generated value to copy back.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, tags_user_group_map tags_user_group_map)
        {
            // no Ids -  nothing to do
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "group_id":
                    return "group_id";
                case "tag_id":
                    return "tag_id";
                // Only group_id and tag_id map, each to itself. Any other name, null included,
                // throws ArgumentException naming dbParameter.
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }


        #endregion
    }
}
