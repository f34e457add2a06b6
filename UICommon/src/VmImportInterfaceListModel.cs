/*
 * Shows the interfaces that already come with the VM entity being imported, so the list is filled
 * from Entity.Interfaces and the search step does nothing.
 */
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class VmImportInterfaceListModel : VmInterfaceListModel
    {
        public VmImportInterfaceListModel(Unity.IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            Items = Entity != null ? Entity.Interfaces : null;
        }

        protected override void Search()
        {
            // No-op, items should be provided in Entity
        }
    }
}
