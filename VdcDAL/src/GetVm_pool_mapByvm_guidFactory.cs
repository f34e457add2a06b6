/*
 * Turns the reader's current row into a vm_pool_map, reading vm_guid as a Guid and vm_pool_id as
 * an Int32. Each column is found by name and copied only when it is not DB null.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class GetVm_pool_mapByvm_guidFactory : IDomainObjectFactory<vm_pool_map>
    {


        #region IDomainObjectFactory<vm_pool_map> Members

        public vm_pool_map Construct(IDataReader reader)
        {
            vm_pool_map retVal = new vm_pool_map();
            int vm_guidColumn = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(vm_guidColumn))
            {
                retVal.vm_guid = reader.GetGuid(vm_guidColumn);
            }
            int vm_pool_idColumn = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(vm_pool_idColumn) && !reader.IsDBNull(vm_pool_idColumn))
            {
                retVal.vm_pool_id =  reader.GetInt32(vm_pool_idColumn);
            }

            return retVal;
        }

        #endregion
    }
}
