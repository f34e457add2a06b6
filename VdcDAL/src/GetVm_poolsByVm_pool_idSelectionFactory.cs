using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetVm_poolsByVm_pool_idSelectionFactory : ISelectionFactory<int>
    {
        /// <summary>
        /// Constructs the select command.
        /// </summary>
        /// <param name="db">The db itself.</param>
        /// <param name="vm_pool_id">The vm_pool_id.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, int  vm_pool_id)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetVm_poolsByVm_pool_id");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(selectCommand, "vm_pool_id", DbType.Int32, vm_pool_id);
            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_pool_id":
                    return "vm_pool_id";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
