/*
 * Collects the host objects that the backend search reports as up. The host objects themselves are
 * stored, not their ids, so that EntityCollection.Count for ProductType.Server can read each
 * host's cpu_sockets and sum them. A null query result or null return value yields an empty
 * collection.
 */
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
namespace LicenseManager
{
    /// <summary>
    /// QualityOfService Max Host Sockets repository
    /// </summary>
    public class MaxHostSocketsRepository : ILicenseRepository
    {
        /// <summary>
        /// Loads the repository.
        /// </summary>
        /// <returns></returns>
        public EntityCollection LoadRepository()
        {
            var entityCollection = new EntityCollection();
            var parameters = new SearchParameters("Hosts : status = up", SearchType.VDS); // Hosts in 'up' status only.
            VdcQueryReturnValue vdcQueryReturnValue = LicenseManager.Instance.Backend.RunQuery(VdcQueryType.Search, parameters);
            if (vdcQueryReturnValue != null && vdcQueryReturnValue.ReturnValue != null)
            {
                foreach (IVdcQueryable obj in (List<IVdcQueryable>)vdcQueryReturnValue.ReturnValue)
                {
                    // Each search result is cast to VDS, because the search type requests hosts.
                    var host = (VDS)obj;                    
                    entityCollection.Add(host);
                }
            }
            return entityCollection;
        }
    }
}
