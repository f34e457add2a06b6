/*
 * Builds the stored procedure command that selects image_vm_map rows for one vm_id, passing the
 * Guid as the only input parameter. The mapper turns that parameter name back into the entity
 * property of the same name for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class Getimage_vm_mapByvm_idSelectionFactory : ISelectionFactory<Guid>
    {
        public DbCommand ConstructSelectCommand(Database db, Guid vm_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Getimage_vm_mapByvm_id");
            db.AddInParameter(command, "vm_id", DbType.Guid, vm_id);
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_id":
                    return "vm_id";
                default:
                    // Any other name throws ArgumentException naming the unmatched parameter.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
