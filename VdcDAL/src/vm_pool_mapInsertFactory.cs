/*
 * Builds the dbo.InsertVm_pool_map command from a vm_pool_map. vm_guid is always sent as a Guid,
 * and the nullable vm_pool_id is sent only when it has a value. The mapper translates these two
 * parameter names back for error reporting. SetNewID has nothing to copy back.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class vm_pool_mapInsertFactory : IInsertFactory<vm_pool_map>
    {
        #region IInsertFactory<vm_pool_map> Members

        public DbCommand ConstructInsertCommand(Database db, vm_pool_map vm_pool_map)
        {           
            DbCommand cmd = db.GetStoredProcCommand("dbo.InsertVm_pool_map");
          

            db.AddInParameter(cmd, "vm_guid", DbType.Guid, vm_pool_map.vm_guid);
          
            // When vm_pool_id has no value, the parameter is left off entirely, so the procedure
            // receives no vm_pool_id argument. When it has a value, the nullable itself is passed
            // as an Int32.
            if(vm_pool_map.vm_pool_id.HasValue)
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, vm_pool_map.vm_pool_id);
          

            return cmd;
        }

        /// <summary>
        /// Both values come from the caller, and no output parameter was added, so nothing is read
        /// back after the insert.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, vm_pool_map vm_pool_map)
        {
            // no Ids -  nothing to do
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_guid":
                    return "vm_guid";
                case "vm_pool_id":
                    return "vm_pool_id";
                // Only vm_guid and vm_pool_id map, each to itself. Any other name, null included,
                // throws ArgumentException with dbParameter as the parameter name.
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }


        #endregion
    }
}
