/*
 * Builds the dbo.GetAllFromnetwork_clusterByNetworkId command with the network Guid as its single
 * input parameter, and maps that parameter name back for error reporting.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetAllFromnetwork_clusterByNetworkIdSelectionFactory : ISelectionFactory<Guid>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Guid networkId)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.GetAllFromnetwork_clusterByNetworkId");  
            // The name "network_id" must match the procedure's parameter, and the mapper below
            // relies on the same string.
            db.AddInParameter(cmd, "network_id", DbType.Guid, networkId);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Returns "network_id" unchanged for that name and throws ArgumentException for
            // anything else.
            switch (dbParameter)
            {
                case "network_id":
                    return "network_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
