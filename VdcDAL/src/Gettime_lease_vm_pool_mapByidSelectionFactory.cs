/*
 * Builds the dbo.Gettime_lease_vm_pool_mapByid command from an identity object holding two keys, a
 * Guid id and an Int32 vm_pool_id, and maps both parameter names to properties of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Gettime_lease_vm_pool_mapByidSelectionFactory : ISelectionFactory<Gettime_lease_vm_pool_mapByidIdentity>, IDbToBusinessEntityNameMapper
    {
           #region ISelectionFactory<Gettime_lease_vm_pool_mapByidIdentity> Members

        /// <summary>
        /// The identity must not be null, since its Id and Vm_pool_id are read directly to fill the
        /// two parameters.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, Gettime_lease_vm_pool_mapByidIdentity gettime_lease_vm_pool_mapByidIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Gettime_lease_vm_pool_mapByid");
            db.AddInParameter(dbCommand, "id", DbType.Guid, gettime_lease_vm_pool_mapByidIdentity.Id);
            db.AddInParameter(dbCommand, "vm_pool_id", DbType.Int32, gettime_lease_vm_pool_mapByidIdentity.Vm_pool_id);
            return dbCommand;
        }
         #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id": return "id";
                case "vm_pool_id": return "vm_pool_id";
                // Only id and vm_pool_id are accepted; any other name throws an ArgumentException
                // with that name attached.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion

    }
}
