using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllVm_poolsByUser_idSelectionFactory : ISelectionFactory<Guid>
    {
        /// <summary>
        /// Constructs the select command.
        /// </summary>
        /// <param name="db">The db itself.</param>
        /// <param name="user_id">The user_id.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, Guid user_id)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllVm_poolsByUser_id");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(selectCommand, "user_id", DbType.Guid, user_id);
            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "user_id":
                    return "user_id";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
