using System;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromVdsGroupSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        /// <summary>
        /// Constructs the select command.
        /// </summary>
        /// <param name="db">The db itself.</param>
        /// <param name="nullableIdentity">A nullable identity representing the selection criteria.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllFromVdsGroups");

            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                GenericResources.InvalidParameterName), dbParameter);
        }

    }
}
