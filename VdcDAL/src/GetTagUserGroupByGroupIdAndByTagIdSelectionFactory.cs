/*
 * Builds the command for dbo.GetTagUserGroupByGroupIdAndByTagId from a two-part identity object,
 * sending its Group_id as a Guid and its Tag_id as an Int32. It also maps the parameter names
 * group_id and tag_id back to the entity properties of the same names.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetTagUserGroupByGroupIdAndByTagIdSelectionFactory : ISelectionFactory<GetTagUserGroupByGroupIdAndByTagIdIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, GetTagUserGroupByGroupIdAndByTagIdIdentity getTagUserGroupByGroupIdAndByTagIdIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetTagUserGroupByGroupIdAndByTagId");
            // Neither identity field is nullable, so both parameters are always added with
            // whatever values the identity holds.
            db.AddInParameter(dbCommand, "group_id", DbType.Guid, getTagUserGroupByGroupIdAndByTagIdIdentity.Group_id);
            db.AddInParameter(dbCommand, "tag_id", DbType.Int32, getTagUserGroupByGroupIdAndByTagIdIdentity.Tag_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "group_id":
                    return ("group_id");
    
                case "tag_id":
                    return ("tag_id");
    
            }
            // Only group_id and tag_id are known here; any other name raises ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
