/*
 * Presents the General tab for a VM pool. Whenever the pool entity is set or one of its properties
 * changes, it loads the pool's VMs and shows the first one as representative. It then sets the
 * domain and time zone flags from whether that VM runs Windows. Each property setter raises
 * PropertyChanged only when the value actually differs, so repeated refreshes with the same data
 * do not notify bindings.
 */
using System.ComponentModel;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class PoolGeneralModel : EntityModel
    {
        bool hasDomain;
        public bool HasDomain
        {
            get { return hasDomain; }
            set
            {
                if (hasDomain != value)
                {
                    hasDomain = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasDomain"));
                }
            }
        }

        bool hasTimeZone;
        public bool HasTimeZone
        {
            get { return hasTimeZone; }
            set
            {
                if (hasTimeZone != value)
                {
                    hasTimeZone = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasTimeZone"));
                }
            }
        }

        VM vm;
        public VM VM
        {
            get { return vm; }
            set
            {
                if (vm != value)
                {
                    vm = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("VM"));
                }
            }
        }

        public PoolGeneralModel(IUnityContainer container)
            : base(container)
        {
            Title = "General";
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            // Clearing the entity leaves the previous VM and flags in place; only a non-null
            // entity triggers a reload.
            if (Entity != null)
            {
                UpdateProperties();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            UpdateProperties();
        }

        void UpdateProperties()
        {
            var pool = (vm_pools)Entity;
            var vms = DataProvider.GetVmList(pool.vm_pool_name);
            // An empty pool resets VM to null and both flags to false, so nothing from a previous
            // pool stays on screen.
            if (vms.Count > 0)
            {
                VM = vms[0];
                HasDomain = VM.IsWindows(VM.vm_os);
                HasTimeZone = VM.IsWindows(VM.vm_os);
            }
            else
            {
                VM = null;
                HasDomain = false;
                HasTimeZone = false;
            }
        }

    }
}
