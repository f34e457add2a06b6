/*
 * Builds the dbo.Gettime_lease_vm_pool_mapByidAndByvm_pool_id command from a composite identity
 * whose Id is sent as a Guid and Vm_pool_id as an Int32, and maps both parameter names back for
 * error messages.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Gettime_lease_vm_pool_mapByidAndByvm_pool_idSelectionFactory : ISelectionFactory<Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Gettime_lease_vm_pool_mapByidAndByvm_pool_id");  
            // The identity supplies both parameters; their names here must match the procedure and
            // the mapper's cases.
            db.AddInParameter(cmd, "id", DbType.Guid, gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity.Id);
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity.Vm_pool_id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Returns "id" or "vm_pool_id" unchanged and throws ArgumentException, with the name
            // as ParamName, for anything else.
            switch (dbParameter)
            {
                case "id":
                    return "id";
                case "vm_pool_id":
                    return "vm_pool_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
