/*
 * Turns the current reader row into an ad_groups entity, copying id, name, status and domain only
 * when each is not DB null.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class Gettime_leasedad_groups_by_vm_pool_idFactory : IDomainObjectFactory<ad_groups>
    {
        public ad_groups Construct(System.Data.IDataReader reader)
        {

            ad_groups ad_groupsEntity = new ad_groups();
			int ordinalid = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinalid))
            {
                // GetGuid needs a Guid-typed column; a string column holding a Guid would throw
                // instead of converting.
                ad_groupsEntity.id = reader.GetGuid(ordinalid);
            }
			int ordinalname = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinalname))
            {
                ad_groupsEntity.name = reader.GetString(ordinalname);
            }
			int ordinalstatus = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinalstatus))
            {
                // status is cast to AdRefStatus with no range check, so any integer, defined or
                // not, is stored.
                ad_groupsEntity.status = (AdRefStatus)reader.GetInt32(ordinalstatus);
            }
			int ordinaldomain = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(ordinaldomain))
            {
                ad_groupsEntity.domain = reader.GetString(ordinaldomain);
            }
            return ad_groupsEntity;
           
        }
    }
    #endregion
}
