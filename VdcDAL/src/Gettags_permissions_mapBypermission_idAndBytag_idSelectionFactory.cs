/*
 * Builds the command for Gettags_permissions_mapBypermission_idAndBytag_id, taking a Guid
 * permission id and an Int32 tag id from one identity object so the two-key lookup travels as a
 * single argument, and maps both parameter names back to identically named properties.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class 
      Gettags_permissions_mapBypermission_idAndBytag_idSelectionFactory : 
      ISelectionFactory<Gettags_permissions_mapBypermission_idAndBytag_idIdentity>
    {

        public Gettags_permissions_mapBypermission_idAndBytag_idSelectionFactory() : 
          base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, 
        Gettags_permissions_mapBypermission_idAndBytag_idIdentity 
        gettags_permissions_mapBypermission_idAndBytag_idIdentity)
        {
            DbCommand cmd = 
              db.GetStoredProcCommand("dbo.Gettags_permissions_mapBypermission_idAndBytag_id");
            // Both parameters are added on every call, so neither key can be left out of the
            // lookup.
            db.AddInParameter(cmd, "permission_id", DbType.Guid, 
              gettags_permissions_mapBypermission_idAndBytag_idIdentity.Permission_id);
            db.AddInParameter(cmd, "tag_id", DbType.Int32, 
              gettags_permissions_mapBypermission_idAndBytag_idIdentity.Tag_id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "permission_id":
                    return "permission_id";
                case "tag_id":
                    return "tag_id";
                // Any other name throws ArgumentException with the rejected name as ParamName.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                    GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
