/*
 * Lists the virtual machines held on a storage domain and reruns the search whenever the domain
 * entity changes.
 */
using System.Collections.Generic;
using VdcDAL;
using Unity;
using VdcFrontend;
using VdcCommon.VdcQueries;

namespace UI.Common {
    public class StorageVmListModel : SearchableListModel {
        public storage_domains Entity {
            get { return base.Entity as storage_domains; }
            set { base.Entity = value; }
        }

        public StorageVmListModel(IUnityContainer container) : base(container) {
            Title = "Virtual Machines";
        }

        protected override void OnEntityChanged() {
            base.OnEntityChanged();
            SearchCommand.Execute();
        }

        protected override void Search() {
            if (Entity != null) {
                base.Search();
            }
            else {
                // Without a domain the list is set to null.
                Items = null;
            }
        }

        protected override void SyncSearch() {
            base.SyncSearch();
            // Queries the largest VMs on the domain; a null or failed result leaves an empty list
            // rather than null.
            VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.GetTopSizeVmsFromStorageDomain, new StorageDomainQueryParametersBase(Entity.id));
            if (result != null && result.Succeeded) {
                Items = (List<VM>)result.ReturnValue;
            }
            else {
                Items = new List<VM>();
            }
        }

        protected override void AsyncSearch() {
            base.AsyncSearch();
            // The asynchronous path runs the same synchronous query.
            SyncSearch();
        }
    }
}
