/*
 * Two disk lists for a template. The first loads the disks of the template held in Entity from the
 * backend, either through a one-off RunQuery or through a registered query. The second, used for
 * import, takes the disks directly from a template and disk-list pair in Entity and does not
 * search.
 */
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class TemplateDiskListModel : SearchableListModel
    {

        private VmTemplate EntityStronglyTyped
        {
            get { return Entity as VmTemplate; }
        }

        public TemplateDiskListModel(Unity.IUnityContainer container)
            : base(container)
        {
            Title = "Virtual Disks";
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

        /// <summary>
        /// Without a template nothing is queried; the sync and async overrides read the template id
        /// and rely on this guard.
        /// </summary>
        protected override void Search()
        {
            if (Entity != null)
            {
                base.Search();
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            var returnValue = Frontend.RunQuery(VdcQueryType.GetVmTemplatesDisks,
                new GetVmTemplatesDisksParameters(EntityStronglyTyped.vmt_guid));

            // A failed or null result gives an empty list instead of keeping the previous items.
            if (returnValue != null && returnValue.Succeeded)
            {
                Items = (System.Collections.Generic.List<DiskImage>)returnValue.ReturnValue;
            }
            else
            {
                Items = new System.Collections.Generic.List<DiskImage>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            System.Collections.ObjectModel.ObservableCollection<IVdcQueryable> items;
            // The collection returned through the out parameter becomes Items directly, and the
            // query id is kept in AsyncSearchId.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetVmTemplatesDisks,
                new GetVmTemplatesDisksParameters(EntityStronglyTyped.vmt_guid), out items);

            Items = items;
        }
    }

    public class TemplateImportDiskListModel : TemplateDiskListModel
    {

        /// <summary>
        /// Hides the base property with a nullable pair of template and disks; the "as" cast yields
        /// null when Entity holds anything else.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<VmTemplate, System.Collections.Generic.List<DiskImage>>? EntityStronglyTyped
        {
            get { return Entity as System.Collections.Generic.KeyValuePair<VmTemplate, System.Collections.Generic.List<DiskImage>>?; }
        }

        public TemplateImportDiskListModel(Unity.IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            // Items come straight from the pair's disk list, with no backend query.
            Items = Entity != null ? EntityStronglyTyped.Value.Value : null;
        }

        /// <summary>
        /// Left empty so the search that the base OnEntityChanged triggers does not run a backend
        /// disk query.
        /// </summary>
        protected override void Search()
        {
        }
    }
}
