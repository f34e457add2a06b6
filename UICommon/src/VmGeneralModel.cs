/*
 * Exposes display values for the general view of a VM held in Entity: whether domain and time-zone
 * fields apply, and a CPU summary. They are recomputed when a new entity is set or when its CPU
 * count or OS changes. Each setter raises PropertyChanged only when the value actually differs.
 */
using System;
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class VmGeneralModel : EntityModel
    {
        private bool hasDomain;
        private bool hasTimeZone;
        private string cpuInfo;

        public bool HasDomain
        {
            get { return hasDomain; }
            set { if (hasDomain != value) { hasDomain = value; OnPropertyChanged(new PropertyChangedEventArgs("HasDomain")); } }
        }

        public bool HasTimeZone
        {
            get { return hasTimeZone; }
            set { if (hasTimeZone != value) { hasTimeZone = value; OnPropertyChanged(new PropertyChangedEventArgs("HasTimeZone")); } }
        }

        public String CpuInfo
        {
            get { return cpuInfo; }
            set { if (cpuInfo != value) { cpuInfo = value; OnPropertyChanged(new PropertyChangedEventArgs("CpuInfo")); } }
        }

        public VmGeneralModel(IUnityContainer container)
            : base(container)
        {
            Title = "General";
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            if (Entity != null)
            {
                UpdateProperties();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // Only these two property names refresh the values; a change to the socket or core
            // counts alone does not.
            if (e.PropertyName == "num_of_cpus" || e.PropertyName == "vm_os")
            {
                UpdateProperties();
            }
        }

        void UpdateProperties()
        {
            if (Entity != null)
            {
                // Entity must be a VM, or this cast throws. Domain and time zone both follow
                // VM.IsWindows for the VM's OS.
                VM vm = (VM)Entity;
                HasDomain = VM.IsWindows(vm.vm_os);
                HasTimeZone = VM.IsWindows(vm.vm_os);
                // For example, 4 CPUs over 2 sockets with 2 cores each gives 4 (2 Sockets, 2 Cores
                // per Socket).
                CpuInfo = String.Format("{0} ({1} Sockets, {2} Cores per Socket)",
                    vm.num_of_cpus, vm.num_of_sockets, vm.cpu_per_socket);
            }
        }
    }
}
