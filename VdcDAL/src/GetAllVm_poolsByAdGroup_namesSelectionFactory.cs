using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllVm_poolsByAdGroup_namesSelectionFactory : ISelectionFactory<string>
    {
        /// <summary>
        /// Constructs the select command.
        /// </summary>
        /// <param name="db">The db itself.</param>
        /// <param name="names">The ad_group_names.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, string names)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetVm_poolsByAdGroup_names");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(selectCommand, "ad_group_names", DbType.String, names);
            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "ad_group_names":
                    return "ad_group_names";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
