/*
 * Builds the insert command for a VM pool and copies the pool id generated by the database back
 * onto the entity. The command carries vm_pool_id as an output parameter. SetNewID must be called
 * only after the command has executed, because that is when it reads the output value.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class vm_poolsInsertFactory : IInsertFactory<vm_pools>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<vm_pools> Members
        /// <summary>
        /// The description and name are sent only when non-null. The pool type, parameters and
        /// vds_group_id are always sent, and parameters is sent even when it is null.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, vm_pools vm_pools)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.InsertVm_pools");
            if (vm_pools.vm_pool_description != null)
            {
                db.AddInParameter(command, "vm_pool_description", DbType.String, vm_pools.vm_pool_description);
            }
            // The output parameter is sized to an Int32, and SetNewID later reads it back as the
            // new pool id.
            db.AddOutParameter(command, "vm_pool_id", DbType.Int32, sizeof(Int32));
            if (vm_pools.vm_pool_name != null)
            {
                db.AddInParameter(command, "vm_pool_name", DbType.String, vm_pools.vm_pool_name);
            }
            // The pool type enum is cast to its integer value before it is sent.
            db.AddInParameter(command, "vm_pool_type", DbType.Int32, (int)vm_pools.vm_pool_type);
            db.AddInParameter(command, "parameters", DbType.String, vm_pools.parameters);
            db.AddInParameter(command, "vds_group_id", DbType.Int32, vm_pools.vds_group_id);
            return command;
        }

        public void SetNewID(Database db, DbCommand command, vm_pools vm_pools)
        {
            // The (int) cast throws if the output value is DBNull or is not boxed as an Int32.
            int NID = (int)db.GetParameterValue(command, "vm_pool_id"); vm_pools.vm_pool_id = NID;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only vm_pool_description, vm_pool_id and vm_pool_name map. A validation error naming
        /// vm_pool_type, parameters, vds_group_id or any other name throws ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_pool_description": return "vm_pool_description";
                case "vm_pool_id": return "vm_pool_id";
                case "vm_pool_name": return "vm_pool_name";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
