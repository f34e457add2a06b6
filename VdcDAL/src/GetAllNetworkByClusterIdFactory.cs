/*
 * Maps one row of a network result set into a network object by reading twelve named columns with
 * typed getters. Any column that is NULL is left at the object's default. The reader must already
 * sit on a row; Construct reads only the current row and never advances it. Column names are fixed
 * strings, so a column renamed in the stored procedure breaks this mapping at run time rather than
 * at compile time.
 */
using System.Data;
using System.Text;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllNetworkByClusterIdFactory : IDomainObjectFactory<network>
    {

        #region IDomainObjectFactory<network> Members

        public network Construct(IDataReader reader)
        {
            network customer = new network();
            {
                // GetOrdinal looks each column up by name for every row, and a missing column
                // throws instead of being skipped.
                int index = reader.GetOrdinal("id");
                if (!reader.IsDBNull(index))
                {
                    customer.id = reader.GetGuid(index);
                }

            }
            {
                int index = reader.GetOrdinal("name");
                if (!reader.IsDBNull(index))
                {
                    customer.name = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("description");
                if (!reader.IsDBNull(index))
                {
                    customer.description = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("type");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    customer.type = reader.GetInt32(index);
                }

            }
            {
                int index = reader.GetOrdinal("addr");
                if (!reader.IsDBNull(index))
                {
                    customer.addr = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("subnet");
                if (!reader.IsDBNull(index))
                {
                    customer.subnet = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("gateway");
                if (!reader.IsDBNull(index))
                {
                    customer.gateway = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("vlan_id");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    customer.vlan_id = reader.GetInt32(index);
                }

            }
            {
                int index = reader.GetOrdinal("status");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    // The integer is cast straight to NetworkStatus without a range check. A
                    // stored 7 with no matching enum member is kept as (NetworkStatus)7 and
                    // reaches callers unchanged.
                    customer.Status = (NetworkStatus)reader.GetInt32(index);
                }

            }
            {
                int index = reader.GetOrdinal("stp");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    // GetBoolean needs a boolean column value; a column of another type throws
                    // InvalidCastException here rather than being converted.
                    customer.stp = reader.GetBoolean(index);
                }

            }
            {
                int index = reader.GetOrdinal("storage_pool_id");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    // A network row with a NULL storage_pool_id comes back with the property still
                    // at whatever the constructor set.
                    customer.storage_pool_id = reader.GetGuid(index);
                }

            }
            {
                int index = reader.GetOrdinal("is_display");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    customer.is_display = reader.GetBoolean(index);
                }

            }
            return customer;
        }

        #endregion
    }
}
