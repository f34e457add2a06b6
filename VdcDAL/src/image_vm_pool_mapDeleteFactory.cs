/*
 * Builds the dbo.Deleteimage_vm_pool_map stored-procedure call, passing the given Guid as the
 * image_guid parameter. It also maps a parameter name from a database error back to the property
 * of the same name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class image_vm_pool_mapDeleteFactory : IDeleteFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {

        #region IDeleteFactory<Guid> Members

        public DbCommand ConstructDeleteCommand(Database db, System.Guid image_guid)
        {
            // Repository.Remove sets the timeout, runs this command with ExecuteNonQuery and
            // disposes it.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deleteimage_vm_pool_map");
            db.AddInParameter(dbCommand, "image_guid", DbType.Guid, image_guid);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_guid":
                    return "image_guid";
                default:
                    // Only "image_guid" maps; any other name throws ArgumentException carrying
                    // that name.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
