/*
 * Supplies the command for reading every network row: a call to the dbo.GetAllFromnetwork stored
 * procedure with no parameters, and the NullableIdentity argument is ignored. Because the command
 * binds no parameters, the name mapper recognises no name and throws ArgumentException for any
 * input.
 */
using System;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromnetworkSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
    #region ISelectionFactory Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            System.Data.Common.DbCommand dbc = db.GetStoredProcCommand("dbo.GetAllFromnetwork");
    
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
