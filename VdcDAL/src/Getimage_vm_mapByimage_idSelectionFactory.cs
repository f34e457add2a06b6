/*
 * Builds the dbo.Getimage_vm_mapByimage_id stored-procedure call with the given Guid as the
 * image_id parameter. It also maps a parameter name from a database error back to a
 * business-entity property name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getimage_vm_mapByimage_idSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {

        #region ISelectionFactory<System.Guid> Members

        public DbCommand ConstructSelectCommand(Database db, System.Guid image_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getimage_vm_mapByimage_id");
            db.AddInParameter(dbCommand, "image_id", DbType.Guid, image_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_id":
                    return "image_id";
                default:
                    // Only "image_id" is recognised; any other name throws ArgumentException
                    // carrying that name, so a caller's error translation ends in this exception
                    // instead.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
