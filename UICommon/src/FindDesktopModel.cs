/*
 * Searches for desktop virtual machines that belong to no pool by appending the user's search text
 * to a fixed query. Any VM whose vm_guid appears in ExcludeItems is dropped, and each remaining VM
 * is wrapped in an unselected EntityModel.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcDAL;
using Unity;
using System.Collections;

namespace UI.Common
{
    public class FindDesktopModel : SearchableListModel
    {
        public IEnumerable ExcludeItems { get; set; }

        public FindDesktopModel(IUnityContainer container) : base(container) { }

        protected override void SyncSearch()
        {
            IEnumerable<VM> exclude = ExcludeItems != null ? ExcludeItems.Cast<VM>() : new List<VM>();
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters("Vms: pool=null type=desktop " + SearchString, SearchType.VM));
            if (ret != null && ret.Succeeded)
            {
                List<EntityModel> list = ((List<IVdcQueryable>)ret.ReturnValue).Cast<VM>().Where(a => !exclude.Any(b => b.vm_guid == a.vm_guid)).Select(a => new EntityModel(Container) { Entity = a }).ToList();
                list.Each(a => Selector.SetIsSelected(a, false));
                Items = list;
            }
            else
            {
                // A failed or null query result sets Items to null.
                Items = null;
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            // The asynchronous path simply runs the same blocking query.
            SyncSearch();
        }
    }
}
