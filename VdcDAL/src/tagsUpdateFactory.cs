/*
 * Builds the update command for a tag row and maps some of its parameter names back to properties
 * when the procedure reports an error.
 */
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    #region Factories
    // Update
    internal class tagsUpdateFactory : IUpdateFactory<tags>, IDbToBusinessEntityNameMapper
    {
        #region IUpdateFactory<tags> Members
        /// <summary>
        /// tag_id and type are always sent, type as its Int32 value. description and tag_name are
        /// sent only when non-null, and parent_id and IsReadonly only when they hold a value, so a
        /// missing value leaves the parameter off. The IsReadonly property goes out under the
        /// parameter name readonly.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, tags tags)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Updatetags");
            if (tags.description != null)
                db.AddInParameter(cmd, "description", DbType.String, tags.description);
            db.AddInParameter(cmd, "tag_id", DbType.Int32, tags.tag_id);
            if (tags.tag_name != null)
                db.AddInParameter(cmd, "tag_name", DbType.String, tags.tag_name);
            if (tags.parent_id.HasValue)
                db.AddInParameter(cmd, "parent_id", DbType.Int32, tags.parent_id);
            if (tags.IsReadonly.HasValue)
                db.AddInParameter(cmd, "readonly", DbType.Boolean, tags.IsReadonly);
            db.AddInParameter(cmd, "type", DbType.Int32, (int)tags.type);
            return cmd;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only description, tag_id and tag_name are recognised. The other names this factory
        /// sends, parent_id, readonly and type, reach the default branch and throw
        /// ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "description":
                    return "description";
                case "tag_id":
                    return "tag_id";
                case "tag_name":
                    return "tag_name";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion    
    }
    #endregion
}
