/*
 * Builds the command that deletes one time lease entry from a VM pool map, identified by a Guid id
 * together with an integer pool id, and maps both parameter names back.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class time_lease_vm_pool_mapDeleteFactory : IDeleteFactory<Deletetime_lease_vm_pool_mapIdentity>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory<Deletetime_lease_vm_pool_mapIdentity> Members
        /// <summary>
        /// Both parts of the identity are always sent: Id as a Guid and Vm_pool_id as Int32.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Deletetime_lease_vm_pool_mapIdentity deletetime_lease_vm_pool_mapIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletetime_lease_vm_pool_map");
            db.AddInParameter(command, "id", DbType.Guid, deletetime_lease_vm_pool_mapIdentity.Id);
            db.AddInParameter(command, "vm_pool_id", DbType.Int32, deletetime_lease_vm_pool_mapIdentity.Vm_pool_id);
            return command;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only id and vm_pool_id are recognized. Any other name throws ArgumentException naming
        /// the rejected parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id": return "id";
                case "vm_pool_id": return "vm_pool_id";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
