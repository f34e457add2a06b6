/*
 * Builds the dbo.Insertvm_interface stored-procedure call for a VM network interface, taking its
 * values from an interface_dynamic. id is always sent, and every other property is sent only when
 * it is not null. The mapper turns parameter names from database errors back into property names,
 * for the repository's exception handling.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class interface_dynamicVmInsertFactory : IInsertFactory<interface_dynamic>, IDbToBusinessEntityNameMapper
    {

        #region IInsertFactory<interface_dynamic> Members

        public DbCommand ConstructInsertCommand(Database db, interface_dynamic interface_dynamic)
        {
            // Repository.Add runs this command with ExecuteNonQuery and then calls SetNewID on the
            // same factory and object.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Insertvm_interface");
            db.AddInParameter(dbCommand, "id", DbType.Guid, interface_dynamic.id);
            // A property that is null is left out of the call entirely rather than sent as DB
            // null, so the procedure receives only the values that are present.
            if (interface_dynamic.mac_addr != null)
                db.AddInParameter(dbCommand, "mac_addr", DbType.String, interface_dynamic.mac_addr);
            if (interface_dynamic.name != null)
                db.AddInParameter(dbCommand, "name", DbType.String, interface_dynamic.name);
            if (interface_dynamic.network_name != null)
                db.AddInParameter(dbCommand, "network_name", DbType.String, interface_dynamic.network_name);
            if (interface_dynamic.speed != null)
                db.AddInParameter(dbCommand, "speed", DbType.Int32, interface_dynamic.speed);
            if (interface_dynamic.vm_guid != null)
                db.AddInParameter(dbCommand, "vm_guid", DbType.Guid, interface_dynamic.vm_guid);
            if (interface_dynamic.vmt_guid != null)
                db.AddInParameter(dbCommand, "vmt_guid", DbType.Guid, interface_dynamic.vmt_guid);
            if (interface_dynamic.type != null)
                db.AddInParameter(dbCommand, "type", DbType.Int32, interface_dynamic.type);
            return dbCommand;
        }

        /// <summary>
        /// Leaves the object unchanged: the id goes in as an input parameter, and nothing is read
        /// back from the command after execution.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, interface_dynamic interface_dynamic)
        {
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        /// <summary>
        /// Maps names reported by validation errors; covers host interface columns too, as well as
        /// vm_guid and vmt_guid.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Each accepted name maps to the identical property name; vds_id, vlan_id, addr and
            // the other names not sent by the insert are still accepted.
            switch (dbParameter)
            {
                case "addr":
                    return "addr";
                case "bond_name":
                    return "bond_name";
                case "bond_type":
                    return "bond_type";
                case "gateway":
                    return "gateway";
                case "id":
                    return "id";
                case "is_bond":
                    return "is_bond";
                case "mac_addr":
                    return "mac_addr";
                case "name":
                    return "name";
                case "network_name":
                    return "network_name";
                case "speed":
                    return "speed";
                case "subnet":
                    return "subnet";
                case "type":
                    return "type";
                case "vds_id":
                    return "vds_id";
                case "vlan_id":
                    return "vlan_id";
                case "vm_guid":
                    return "vm_guid";
                case "vmt_guid":
                    return "vmt_guid";
                default:
                    // Any name outside the list throws ArgumentException carrying that name, in
                    // place of the validation exception the caller would raise.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
