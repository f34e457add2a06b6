/*
 * Builds the Deletevm_interface command, which takes one Guid id passed in directly rather than
 * inside an entity. The mapper returns the single parameter name "id" unchanged and throws
 * ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class vm_interfaceDeleteFactory : IDeleteFactory<Guid>
    {
        public vm_interfaceDeleteFactory()
        {
        }
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletevm_interface");
            db.AddInParameter(command, "id", DbType.Guid, id);
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return "id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
