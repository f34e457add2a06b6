/*
 * Builds the command that calls GetVmPoolTagsByVmPoolIdAndDefaultTag with one Int32 pool id, and
 * maps its single parameter name, vm_pool_id, back to the identically named property.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetVmPoolTagsByVmPoolIdAndDefaultTagSelectionFactory
        : ISelectionFactory<int>
    {

        public GetVmPoolTagsByVmPoolIdAndDefaultTagSelectionFactory()
            : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, int vm_pool_id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVmPoolTagsByVmPoolIdAndDefaultTag");
            // The name used here should be one the mapper below accepts; a name the mapper lacks
            // would make it throw.
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, vm_pool_id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_pool_id":
                    return "vm_pool_id";
                // Unknown names throw ArgumentException carrying the rejected name.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
