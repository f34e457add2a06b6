/*
 * Creates the dbo.UpdateVm_pools command from a vm_pools entity, copying its id, type, parameters
 * and vds_group_id into input parameters, and its name and description only when they are present.
 * It also maps three of the procedure's parameter names back to entity properties for validation
 * errors.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to update a vm_pools entity
    /// </summary>
    internal class vm_poolsUpdateFactory : IUpdateFactory<vm_pools>, IDbToBusinessEntityNameMapper
    {
        #region IUpdateFactory<vm_pools> Members

        public DbCommand ConstructUpdateCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, vm_pools vm_pools)
        {
            DbCommand new_updateCommand = null;
            new_updateCommand = db.GetStoredProcCommand("dbo.UpdateVm_pools");
            // A null description is not sent as a NULL value: the parameter is left off the
            // command entirely, so the procedure sees it as not supplied. vm_pool_name below
            // follows the same rule.
            if (vm_pools.vm_pool_description != null)
            {
                db.AddInParameter(new_updateCommand, "vm_pool_description", System.Data.DbType.String, vm_pools.vm_pool_description);
            }
            db.AddInParameter(new_updateCommand, "vm_pool_id", System.Data.DbType.Int32, vm_pools.vm_pool_id);
            if (vm_pools.vm_pool_name != null)
            {
                db.AddInParameter(new_updateCommand, "vm_pool_name", System.Data.DbType.String, vm_pools.vm_pool_name);
            }
            // vm_pool_type is an enum, converted here to its underlying integer for the Int32
            // parameter.
            db.AddInParameter(new_updateCommand, "vm_pool_type", System.Data.DbType.Int32, (int)vm_pools.vm_pool_type);
            db.AddInParameter(new_updateCommand, "parameters", System.Data.DbType.String, vm_pools.parameters);
            db.AddInParameter(new_updateCommand, "vds_group_id", System.Data.DbType.Int32, vm_pools.vds_group_id);
            return new_updateCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty = "";
            // Only vm_pool_description, vm_pool_id and vm_pool_name map, each to the property of
            // the same name; a name such as "vm_pool_type" reaches the default case and throws
            // ArgumentException.
            switch (dbParameter)
            {
                case "vm_pool_description":
                    businessEntityProperty = "vm_pool_description";
                    break;
                case "vm_pool_id":
                    businessEntityProperty = "vm_pool_id";
                    break;
                case "vm_pool_name":
                    businessEntityProperty = "vm_pool_name";
                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }

        #endregion
	}
}
