/*
 * Collects the ids of the virtual machines that the backend search reports as up. Because the
 * collection is a set, a repeated id counts once. A null query result or null return value yields
 * an empty collection.
 */
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
namespace LicenseManager
{
    public class MaxConcurrentlyRunningDesktopsRepository : ILicenseRepository
    {
        public EntityCollection LoadRepository()
        {
            var entityCollection = new EntityCollection();
            var parameters = new SearchParameters("Vms: status = up", SearchType.VM);
            VdcQueryReturnValue vdcQueryReturnValue = LicenseManager.Instance.Backend.RunQuery(VdcQueryType.Search, parameters);
            if (vdcQueryReturnValue != null && vdcQueryReturnValue.ReturnValue != null)
            {
                foreach (VM vm in (List<IVdcQueryable>)vdcQueryReturnValue.ReturnValue)
                {
                    entityCollection.Add(vm.vm_guid);
                }
            }
            return entityCollection;
        }
    }
}
