/*
 * Fibre Channel variant of the SAN storage model: it reports the FCP storage type and, after each
 * base item refresh, marks the connect command of every select or build volume group item as
 * unavailable.
 */
using Unity;
using SearchBackend;
using VdcDAL;
using System.Linq;

namespace UI.Common
{
    public class FcpStorageModel : SanStorageModel
    {

        public FcpStorageModel(IUnityContainer container)
            : base(container)
        {
            Title = "FCP";
        }

        public override StorageType StorageType
        {
            get { return StorageType.FCP; }
        }

        protected override void ItemsChanged()
        {
            base.ItemsChanged();

            Items.OfType<SelectVolumeGroupModel>().Each(a => a.ConnectCommand.IsAvailable = false);
            Items.OfType<BuildVolumeGroupModel>().Each(a => a.ConnectCommand.IsAvailable = false);
        }

    }
}
