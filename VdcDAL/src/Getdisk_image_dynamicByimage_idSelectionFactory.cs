/*
 * Builds the stored-procedure command that fetches disk_image_dynamic rows for one image_id,
 * binding that Guid as its single input parameter. The mapper translates that parameter name back
 * to the entity property of the same name.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class Getdisk_image_dynamicByimage_idSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, Guid image_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getdisk_image_dynamicByimage_id");
            // This parameter name must match both the procedure's parameter and the case handled
            // in the mapper below.
            db.AddInParameter(dbCommand, "image_id", DbType.Guid, image_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_id": return "image_id";
                // Only image_id is known; any other name, null included, throws with that name
                // recorded as the exception's parameter name.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
