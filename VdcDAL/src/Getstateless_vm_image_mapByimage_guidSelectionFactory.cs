/*
 * Builds the command for dbo.Getstateless_vm_image_mapByimage_guid with image_guid as a Guid-typed
 * parameter, and maps the name "image_guid" to itself for SQL error handling; any other name
 * throws ArgumentException.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class Getstateless_vm_image_mapByimage_guidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        public Getstateless_vm_image_mapByimage_guidSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, System.Guid image_guid)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstateless_vm_image_mapByimage_guid");

            // Guid is a value type, so this parameter always carries a value and is never a
            // database null from this path.
            db.AddInParameter(dbCommand, "image_guid", System.Data.DbType.Guid, image_guid);
            
            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "image_guid": return "image_guid";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
