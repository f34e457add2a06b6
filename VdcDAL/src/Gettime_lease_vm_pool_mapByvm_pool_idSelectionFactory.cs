/*
 * Builds the command for dbo.Gettime_lease_vm_pool_mapByvm_pool_id from an identity holding two
 * keys, and maps the names "id" and "vm_pool_id" back to themselves when a database error mentions
 * them; any other name throws ArgumentException.
 */
using System;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class Gettime_lease_vm_pool_mapByvm_pool_idSelectionFactory : ISelectionFactory<Gettime_lease_vm_pool_mapByvm_pool_idIdentity>, IDbToBusinessEntityNameMapper
    {
        public Gettime_lease_vm_pool_mapByvm_pool_idSelectionFactory()
        {
        }

        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, Gettime_lease_vm_pool_mapByvm_pool_idIdentity gettime_lease_vm_pool_mapByvm_pool_idIdentity)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Gettime_lease_vm_pool_mapByvm_pool_id");

            // Both values are always added: Id goes as a Guid and Vm_pool_id as an Int32, so the
            // identity must supply values convertible to those types.
            db.AddInParameter(dbCommand, "id", System.Data.DbType.Guid, gettime_lease_vm_pool_mapByvm_pool_idIdentity.Id);

            db.AddInParameter(dbCommand, "vm_pool_id", System.Data.DbType.Int32, gettime_lease_vm_pool_mapByvm_pool_idIdentity.Vm_pool_id);

            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "id": return "id";

                case "vm_pool_id": return "vm_pool_id";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
