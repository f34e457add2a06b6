/*
 * Builds the delete command for a tags_permissions_map entry from its permission GUID and integer
 * tag id. On validation errors it maps those two parameter names back to entity properties.
 */
namespace VdcDAL
{
    using System;
    using System.Globalization;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    internal class tags_permissions_mapDeleteFactory : IDeleteFactory<Deletetags_permissions_mapIdentity>, IDbToBusinessEntityNameMapper
    {
#region Factory implementation
        #region IDbToBusinessEntityNameMapper Members

        public System.Data.Common.DbCommand ConstructDeleteCommand(Database db, Deletetags_permissions_mapIdentity deletetags_permissions_mapIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletetags_permissions_map");
            db.AddInParameter(command, "permission_id", DbType.Guid, deletetags_permissions_mapIdentity.Permission_id);
            // tag_id is sent as a 32-bit integer, unlike permission_id, which goes as a Guid.
            db.AddInParameter(command, "tag_id", DbType.Int32, deletetags_permissions_mapIdentity.Tag_id);
            return command;
        }

        /// <summary>
        /// Names other than permission_id and tag_id, null included, leave the switch and end in
        /// ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "permission_id": return "permission_id";
                case "tag_id": return "tag_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);;
        }

        #endregion
#endregion
    }
}
