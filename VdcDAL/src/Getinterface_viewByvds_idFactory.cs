/*
 * Turns the current row of a data reader into an Interface, reading 24 named columns one at a
 * time. Each column's ordinal is looked up by name and checked for DBNull before a typed getter
 * reads it, so a null column leaves its field at the default a new Interface has. Apart from id
 * and the two enum columns, iface_status and boot_protocol, every non-string column is wrapped in
 * Nullable, and string columns are copied unchanged.
 */
using System;
using System.Data;

namespace VdcDAL
{
    internal class Getinterface_viewByvds_idFactory : IDomainObjectFactory<Interface>
    {
        /// <summary>
        /// Reads only the reader's current row; the caller must already have moved the reader onto
        /// a row with Read, and the reader is left where it is.
        /// </summary>
        public Interface Construct(IDataReader reader)
        {
            Interface Interface = new Interface();
            // rx_rate, tx_rate, rx_drop and tx_drop are read with GetDecimal, so each column must
            // hold a value the reader can return as decimal; the reader, not this code, decides
            // what happens on a type mismatch.
            int ord = reader.GetOrdinal("rx_rate");
            if (!reader.IsDBNull(ord) && !reader.IsDBNull(ord))
            {
                Interface.rx_rate = new System.Nullable<decimal>(reader.GetDecimal(ord));
            }
            int ord2 = reader.GetOrdinal("tx_rate");
            if (!reader.IsDBNull(ord2) && !reader.IsDBNull(ord2))
            {
                Interface.tx_rate = new System.Nullable<decimal>(reader.GetDecimal(ord2));
            }
            int ord3 = reader.GetOrdinal("rx_drop");
            if (!reader.IsDBNull(ord3) && !reader.IsDBNull(ord3))
            {
                Interface.rx_drop = new System.Nullable<decimal>(reader.GetDecimal(ord3));
            }
            int ord4 = reader.GetOrdinal("tx_drop");
            if (!reader.IsDBNull(ord4) && !reader.IsDBNull(ord4))
            {
                Interface.tx_drop = new System.Nullable<decimal>(reader.GetDecimal(ord4));
            }
            int ord5 = reader.GetOrdinal("iface_status");
            if (!reader.IsDBNull(ord5))
            {
                // The cast does not check the integer against InterfaceStatus: a value with no
                // matching member, say 9, is still stored as (InterfaceStatus)9.
                Interface.IfaceStatus = ((InterfaceStatus)(reader.GetInt32(ord5)));
            }
            int ord6 = reader.GetOrdinal("type");
            if (!reader.IsDBNull(ord6) && !reader.IsDBNull(ord6))
            {
                Interface.type = new System.Nullable<int>(reader.GetInt32(ord6));
            }
            int ord7 = reader.GetOrdinal("gateway");
            if (!reader.IsDBNull(ord7))
            {
                Interface.gateway = reader.GetString(ord7);
            }
            int ord8 = reader.GetOrdinal("subnet");
            if (!reader.IsDBNull(ord8))
            {
                Interface.subnet = reader.GetString(ord8);
            }
            int ord9 = reader.GetOrdinal("addr");
            if (!reader.IsDBNull(ord9))
            {
                // gateway, subnet and addr are copied as raw strings; nothing here parses or
                // validates them as addresses.
                Interface.addr = reader.GetString(ord9);
            }
            int ord10 = reader.GetOrdinal("speed");
            if (!reader.IsDBNull(ord10) && !reader.IsDBNull(ord10))
            {
                Interface.speed = new System.Nullable<int>(reader.GetInt32(ord10));
            }
            int ord11 = reader.GetOrdinal("vlan_id");
            if (!reader.IsDBNull(ord11) && !reader.IsDBNull(ord11))
            {
                Interface.vlan_id = new System.Nullable<int>(reader.GetInt32(ord11));
            }
            int ord12 = reader.GetOrdinal("bond_type");
            if (!reader.IsDBNull(ord12) && !reader.IsDBNull(ord12))
            {
                Interface.bond_type = new System.Nullable<int>(reader.GetInt32(ord12));
            }
            int ord13 = reader.GetOrdinal("bond_name");
            if (!reader.IsDBNull(ord13))
            {
                Interface.bond_name = reader.GetString(ord13);
            }
            int ord14 = reader.GetOrdinal("is_bond");
            if (!reader.IsDBNull(ord14) && !reader.IsDBNull(ord14))
            {
                Interface.is_bond = new System.Nullable<bool>(reader.GetBoolean(ord14));
            }
            int ord15 = reader.GetOrdinal("mac_addr");
            if (!reader.IsDBNull(ord15))
            {
                Interface.mac_addr = reader.GetString(ord15);
            }
            int ord16 = reader.GetOrdinal("network_name");
            if (!reader.IsDBNull(ord16))
            {
                Interface.network_name = reader.GetString(ord16);
            }
            int ord17 = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ord17))
            {
                Interface.name = reader.GetString(ord17);
            }
            int ord18 = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(ord18) && !reader.IsDBNull(ord18))
            {
                // vds_id is read as Int32 and wrapped in Nullable, while id below is a Guid read
                // without wrapping.
                Interface.vds_id = new System.Nullable<int>(reader.GetInt32(ord18));
            }
            int ord19 = reader.GetOrdinal("vds_name");
            if (!reader.IsDBNull(ord19))
            {
                Interface.vds_name = reader.GetString(ord19);
            }
            int ord20 = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ord20) && !reader.IsDBNull(ord20))
            {
                // vm_guid and vmt_guid are separate nullable Guids, each set only from its own
                // column.
                Interface.vm_guid = new System.Nullable<System.Guid>(reader.GetGuid(ord20));
            }
            int ord21 = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(ord21) && !reader.IsDBNull(ord21))
            {
                Interface.vmt_guid = new System.Nullable<System.Guid>(reader.GetGuid(ord21));
            }
            int ord22 = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(ord22))
            {
                Interface.vm_name = reader.GetString(ord22);
            }
            int ord23 = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ord23))
            {
                // On DBNull, id keeps the value a new Interface starts with.
                Interface.id = reader.GetGuid(ord23);
            }
            int ord24 = reader.GetOrdinal("boot_protocol");
            if (!reader.IsDBNull(ord24))
            {
                // Same unchecked enum cast as iface_status: any integer is accepted as a
                // NetworkBootProtocol.
                Interface.BootProtocol = ((NetworkBootProtocol)(reader.GetInt32(ord24)));
            }
            // The object is returned even if every column was DBNull; no row is rejected.
            return Interface;
        }
    }
}
