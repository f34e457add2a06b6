/*
 * Builds a command for the parameterless dbo.GetAllFromuser_sessions stored procedure. The
 * NullableIdentity argument is never read, and the name mapper has no parameters to map.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class GetAllFromuser_sessionsSelectionFactory : ISelectionFactory<NullableIdentity>,
                            IDbToBusinessEntityNameMapper
    {
        public GetAllFromuser_sessionsSelectionFactory() { }
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromuser_sessions");
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every name is rejected, and dbParameter becomes the exception's parameter name.
            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
            );
        }
    }

}
