/*
 * Produces the dbo.Getstorage_poolByid command with the given Guid bound to its id parameter, and
 * maps that parameter name for error reporting.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getstorage_poolByidSelectionFactory : ISelectionFactory<Guid>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Guid id)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getstorage_poolByid");  
            // AddInParameter sends the Guid as a typed parameter rather than as text inside the
            // command.
            db.AddInParameter(cmd, "id", DbType.Guid, id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Returns "id" for "id" and throws ArgumentException for any other name.
            switch (dbParameter)
            {
                case "id":
                    return "id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
