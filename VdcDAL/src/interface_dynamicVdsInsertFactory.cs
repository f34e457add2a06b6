/*
 * Builds the Insertvds_interface command from an interface_dynamic, adding each optional field
 * only when it holds a value: reference properties when they are not null, and nullable numbers
 * and flags when HasValue is true. id and boot_protocol are always added. The mapper recognizes
 * all fifteen parameter names and returns each one unchanged, so database validation errors can be
 * reported by property.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class interface_dynamicVdsInsertFactory : IInsertFactory<interface_dynamic>
    {
        public interface_dynamicVdsInsertFactory()
        {
        }
        public DbCommand ConstructInsertCommand(Database db, interface_dynamic interface_dynamic)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Insertvds_interface");
            // Skipped fields are missing from the parameter list rather than passed as DB null, so
            // the row gets whatever the procedure does when an argument is absent.
            if (interface_dynamic.addr!= null)
            {
                db.AddInParameter(command, "addr", DbType.String, interface_dynamic.addr);
            }
            if (interface_dynamic.bond_name!= null)
            {
                db.AddInParameter(command, "bond_name", DbType.String, interface_dynamic.bond_name);
            }
            if (interface_dynamic.bond_type.HasValue)
            {
                db.AddInParameter(command, "bond_type", DbType.Int32, interface_dynamic.bond_type);
            }
            if (interface_dynamic.gateway!= null)
            {
                db.AddInParameter(command, "gateway", DbType.String, interface_dynamic.gateway);
            }
            // id is added unconditionally because the caller supplies it; SetNewID reads nothing
            // back after the insert.
            db.AddInParameter(command, "id", DbType.Guid, interface_dynamic.id);
            if (interface_dynamic.is_bond.HasValue)
            {
                db.AddInParameter(command, "is_bond", DbType.Boolean, interface_dynamic.is_bond);
            }
            if (interface_dynamic.mac_addr!= null)
            {
                db.AddInParameter(command, "mac_addr", DbType.String, interface_dynamic.mac_addr);
            }
            if (interface_dynamic.name!= null)
            {
                db.AddInParameter(command, "name", DbType.String, interface_dynamic.name);
            }
            if (interface_dynamic.network_name!= null)
            {
                db.AddInParameter(command, "network_name", DbType.String, interface_dynamic.network_name);
            }
            // speed, type, vds_id and vlan_id go as Int32 when present, and a present zero is
            // still sent, since only a missing value is skipped.
            if (interface_dynamic.speed.HasValue)
            {
                db.AddInParameter(command, "speed", DbType.Int32, interface_dynamic.speed);
            }
            if (interface_dynamic.subnet!= null)
            {
                db.AddInParameter(command, "subnet", DbType.String, interface_dynamic.subnet);
            }
            if (interface_dynamic.type.HasValue)
            {
                db.AddInParameter(command, "type", DbType.Int32, interface_dynamic.type);
            }
            if (interface_dynamic.vds_id.HasValue)
            {
                db.AddInParameter(command, "vds_id", DbType.Int32, interface_dynamic.vds_id);
            }
            if (interface_dynamic.vlan_id.HasValue)
            {
                db.AddInParameter(command, "vlan_id", DbType.Int32, interface_dynamic.vlan_id);
            }
            // BootProtocol is always sent, converted to int by cast; the cast keeps the number
            // even when it is not a named member.
            db.AddInParameter(command, "boot_protocol", DbType.Int32, (int)interface_dynamic.BootProtocol);
            return command;
        }
        /// <summary>
        /// Left empty because the interface's id comes from the caller, so no generated key has to
        /// be copied back onto the entity.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, interface_dynamic interface_dynamic)
        {
        }
        /// <summary>
        /// Each name maps to itself, and any name outside these fifteen throws ArgumentException
        /// naming the parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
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
                case "boot_protocol":
                    return "boot_protocol";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
