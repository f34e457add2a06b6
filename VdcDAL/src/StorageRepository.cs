/*
 * Selection factories that build stored procedure commands for reading VDS statistics. They also
 * map stored procedure parameter names back to entity property names when an error is reported.
 * One reads every row and binds nothing; the other filters by vds_id.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factories

    /// <summary>
    /// Stored Procedure selection factory for GetAllFromVdsStatistics
    /// </summary>
    class GetAllFromVdsStatisticsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// The NullableIdentity argument is not read; the procedure takes no parameters.
        /// </summary>
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromVdsStatistics");
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // With no parameters to map, any name is rejected with an ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsStatisticsByVdsId
    /// </summary>
    class GetVdsStatisticsByVdsIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, int vds_id)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsStatisticsByVdsId");
            db.AddInParameter(dbCommand, "vds_id", System.Data.DbType.Int32, vds_id);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Parameter and property names are identical, so "vds_id" maps to itself; any other
            // name, compared case-sensitively, throws.
            switch (dbParameter)
            {
                case "vds_id":
                    return "vds_id";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
    #endregion
}
