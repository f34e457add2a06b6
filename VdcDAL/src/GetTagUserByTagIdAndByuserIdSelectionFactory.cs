/*
 * Builds the stored-procedure command that selects a tag-to-user row by a tag id and a user id,
 * both read from a GetTagUserByTagIdAndByuserIdIdentity. It also maps the procedure's parameter
 * names back to entity property names when the repository reports a database error.
 */
using System.Data;

using System;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region GetTagUserByTagIdAndByuserIdSelectionFactory
    internal class GetTagUserByTagIdAndByuserIdSelectionFactory 
        : ISelectionFactory<GetTagUserByTagIdAndByuserIdIdentity>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, GetTagUserByTagIdAndByuserIdIdentity getTagUserByTagIdAndByuserIdIdentity)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.GetTagUserByTagIdAndByuserId");
            // tag_id goes as Int32 and user_id as Guid, under the same names
            // MapDbParameterToBusinessEntityProperty accepts, so the two must be renamed together.
            db.AddInParameter(cmd, "tag_id", DbType.Int32, getTagUserByTagIdAndByuserIdIdentity.Tag_id);
            db.AddInParameter(cmd, "user_id", DbType.Guid, getTagUserByTagIdAndByuserIdIdentity.User_id);

            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                   return "tag_id";
                case "user_id":
                    return "user_id";
            default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
