/*
 * Supplies the command for reading every VmStatistics row: a call to the
 * dbo.GetAllFromVmStatistics stored procedure with no parameters, and the NullableIdentity
 * argument is ignored. Because the command binds no parameters, the name mapper recognises no name
 * and throws ArgumentException for any input.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class GetAllFromVmStatisticsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
    #region ISelectionFactory Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            System.Data.Common.DbCommand dbc = db.GetStoredProcCommand("dbo.GetAllFromVmStatistics");
    
            return dbc;
        }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            throw new ArgumentException(String.Format(
                        CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
        }

    #endregion
    }
}
