/*
 * Builds the update command for a host network interface from an interface_dynamic, and maps the
 * procedure's parameter names back to property names when the repository reports a database error.
 * Most fields become parameters only when they are not null, so a partly filled object sends just
 * the fields it holds. id and boot_protocol are always sent.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System;
using System.Globalization;

using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace VdcDAL
{
    internal class interface_dynamicVdsUpdateFactory : IUpdateFactory<interface_dynamic>, IDbToBusinessEntityNameMapper
    {

      public DbCommand ConstructUpdateCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, interface_dynamic interface_dynamic)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Updatevds_interface");
            // A null field is left off the command entirely rather than sent as a database NULL.
            // For example, an object with only id and name set, and every other checked field
            // null, yields the parameters id, name and boot_protocol.
            if (interface_dynamic.addr != null)
                db.AddInParameter(cmd, "addr", DbType.String, interface_dynamic.addr);
            if (interface_dynamic.bond_name != null)
                db.AddInParameter(cmd, "bond_name", DbType.String, interface_dynamic.bond_name);
            if (interface_dynamic.bond_type != null)
                db.AddInParameter(cmd, "bond_type", DbType.Int32, interface_dynamic.bond_type);
            if (interface_dynamic.gateway != null)
                db.AddInParameter(cmd, "gateway", DbType.String, interface_dynamic.gateway);
            // id is added with no null check, so every command built here carries it.
            db.AddInParameter(cmd, "id", DbType.Guid, interface_dynamic.id);
            if (interface_dynamic.is_bond != null)
                db.AddInParameter(cmd, "is_bond", DbType.Boolean, interface_dynamic.is_bond);
            if (interface_dynamic.mac_addr != null)
                db.AddInParameter(cmd, "mac_addr", DbType.String, interface_dynamic.mac_addr);
            if (interface_dynamic.name != null)
                db.AddInParameter(cmd, "name", DbType.String, interface_dynamic.name);
            if (interface_dynamic.network_name != null)
                db.AddInParameter(cmd, "network_name", DbType.String, interface_dynamic.network_name);
            if (interface_dynamic.speed != null)
                db.AddInParameter(cmd, "speed", DbType.Int32, interface_dynamic.speed);
            if (interface_dynamic.subnet != null)
                db.AddInParameter(cmd, "subnet", DbType.String, interface_dynamic.subnet);
            if (interface_dynamic.type != null)
                db.AddInParameter(cmd, "type", DbType.Int32, interface_dynamic.type);
            if (interface_dynamic.vds_id != null)
                db.AddInParameter(cmd, "vds_id", DbType.Int32, interface_dynamic.vds_id);
            if (interface_dynamic.vlan_id != null)
                db.AddInParameter(cmd, "vlan_id", DbType.Int32, interface_dynamic.vlan_id);

            // BootProtocol is always sent, cast to its integer value, under the name
            // boot_protocol, which the mapper below also lists.
            db.AddInParameter(cmd, "boot_protocol", DbType.Int32, (int)interface_dynamic.BootProtocol);

            return cmd;
        }

      /// <summary>
      /// Covers every parameter name the command can carry, each mapping to the same name; an
      /// unknown name raises an ArgumentException with that name as the parameter name.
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
