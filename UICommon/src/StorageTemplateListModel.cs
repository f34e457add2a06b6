/*
 * Lists the templates stored on one storage domain, which is given as Entity. Changing Entity
 * reruns the search. With no domain, Items becomes null and no query runs. Both search paths run
 * the same blocking query.
 */
using System.Collections.Generic;
using VdcFrontend;
using VdcDAL;
using Unity;
using VdcCommon.VdcQueries;

namespace UI.Common {
    public class StorageTemplateListModel : SearchableListModel {

		#region aggregated properties

		public storage_domains Entity
        {
            get { return base.Entity as storage_domains; }
            set { base.Entity = value; }
        }

		#endregion

        public StorageTemplateListModel(IUnityContainer container) : base(container) {
            this.Title = "Templates";   
        }

        protected override void OnEntityChanged() {
            base.OnEntityChanged();
            this.SearchCommand.Execute();
        }

		protected override void Search() {
			if (this.Entity != null) base.Search();
			else this.Items = null;
		}

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // Entity is non-null here because Search only reaches the base search when it is set.
            var ret = Frontend.RunQuery(VdcQueryType.GetVmTemplatesFromStorageDomain, new StorageDomainQueryParametersBase(this.Entity.id));
            // A null or failed result gives an empty list rather than null.
            if (ret != null && ret.Succeeded)
            {
                this.Items = (List<VmTemplate>)ret.ReturnValue;
            }
            else
            {
                this.Items = new List<VmTemplate>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            this.SyncSearch();
        }

	}
}
