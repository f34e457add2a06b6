/*
 * Builds the command that runs dbo.Getsystem_statistics with an identity's Entity and Status
 * strings, and maps those two parameter names back to property names for SQL error handling.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL;
using VdcDAL.DbBroker.Generic;

#region Selection Factory

internal class GetSystemStatisticsSelectionFactory : ISelectionFactory<GetSystemStatisticsIdentity>, IDbToBusinessEntityNameMapper
{
    public GetSystemStatisticsSelectionFactory()
    {
    }

    public DbCommand ConstructSelectCommand(Database db, GetSystemStatisticsIdentity identity)
    {

        DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getsystem_statistics");

        db.AddInParameter(dbCommand, "entity", System.Data.DbType.String, identity.Entity);

        db.AddInParameter(dbCommand, "status", System.Data.DbType.String, identity.Status);

        return dbCommand;

    }

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {

        switch (dbParameter)
        {

            case "entity": return "entity";

            case "status": return "status";

            // Only "entity" and "status" are known; any other name, such as one parsed from a
            // database error message, throws ArgumentException with the resource message and that
            // name as the exception's parameter name.
            default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
        }
    }
}

#endregion
