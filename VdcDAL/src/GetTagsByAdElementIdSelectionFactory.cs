/*
 * Builds the command for dbo.GetTagsByAdElement, passing the given string as its single "id"
 * parameter, and maps "id" to itself for error reporting; every other parameter name throws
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

    internal class GetTagsByAdElementIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public GetTagsByAdElementIdSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, string id)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetTagsByAdElement");

            // The id is typed as String here, so whatever text the caller passes reaches the
            // procedure unchanged.
            db.AddInParameter(dbCommand, "id", System.Data.DbType.String, id);            
            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "id": return "id";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
