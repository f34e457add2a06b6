/*
 * Builds the command for the dbo.GetAllFromLUN_storage_server_connection_map stored procedure for
 * the generic selection broker. The NullableIdentity the broker passes in is ignored, because the
 * procedure takes no parameters, so the name mapper has nothing it can map.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class GetAllFromLUN_storage_server_connection_mapSelectionFactory : ISelectionFactory<NullableIdentity>,
                            IDbToBusinessEntityNameMapper
    {
        public GetAllFromLUN_storage_server_connection_mapSelectionFactory() { }
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromLUN_storage_server_connection_map");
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
