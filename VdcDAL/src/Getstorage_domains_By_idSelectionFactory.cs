/*
 * Builds the command for dbo.Getstorage_domains_By_id, sending the id as a Guid parameter named
 * "id", and maps "id" back to itself when a database error names it; any other name throws
 * ArgumentException.
 */
using System;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{

    #region Selection Factory

    internal class Getstorage_domains_By_idSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        public Getstorage_domains_By_idSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, System.Guid id)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_domains_By_id");

            db.AddInParameter(dbCommand, "id", System.Data.DbType.Guid, id);
            
            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "id": return "id";

                // The exception message comes from GenericResources.InvalidParameterName formatted
                // with the current culture, and the rejected name travels as the exception's
                // parameter name.
                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
