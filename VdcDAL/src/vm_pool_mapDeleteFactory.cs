using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class vm_pool_mapDeleteFactory : IDeleteFactory<Guid>
    {
        /// <summary>
        /// Constructs the delete command.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="vm_guid">The vm_guid.</param>
        /// <returns></returns>
        public DbCommand ConstructDeleteCommand(Database db, Guid vm_guid)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.DeleteVm_pool_map");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(selectCommand, "vm_guid", DbType.Guid, vm_guid);
            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_guid":
                    return "vm_guid";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
