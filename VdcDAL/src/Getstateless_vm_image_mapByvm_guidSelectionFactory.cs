/*
 * Builds the command for dbo.Getstateless_vm_image_mapByvm_guid from the vm_guid value and maps
 * "vm_guid" back to itself for error reporting; other names throw ArgumentException.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class Getstateless_vm_image_mapByvm_guidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        public Getstateless_vm_image_mapByvm_guidSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, System.Guid vm_guid)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstateless_vm_image_mapByvm_guid");

            // The value is sent with DbType.Guid, so the procedure's parameter must accept a Guid;
            // being a struct, it is never null here.
            db.AddInParameter(dbCommand, "vm_guid", System.Data.DbType.Guid, vm_guid);
            
            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "vm_guid": return "vm_guid";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
