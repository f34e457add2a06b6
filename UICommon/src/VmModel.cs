/*
 * Backs a virtual machine create/edit dialog: each setting is a field model, and ValueChanged
 * handlers keep dependent fields in step with what the user picks. The constructor loads the data
 * center list. A data center choice refills clusters, templates and CD images. A cluster choice
 * refills hosts, the memory limits and the socket range. Sockets constrain total cores, and a
 * template copies its settings into most fields. The memory limits in the private fields are set
 * by these handlers and read by Validate, which also sets the per-tab validity flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class VmModel : Model
    {
        private bool isWindowsOS;
        private bool isBlankTemplate;
        private string cpuNotification;
        public bool isCPUsAmountValid;
        private bool isGeneralTabValid;
        private bool isFirstRunTabValid;
        private bool isDisplayTabValid;
        private bool isAllocationTabValid;
        private bool isBootSequenceTabValid;
        private IList<DiskModel> disks;
        private bool isDisksAvailable;
        /// <summary>
        /// Upper name lengths that Validate puts into its name regex for Windows and non-Windows
        /// guests.
        /// </summary>
        public const int WINDOWS_VM_NAME_MAX_LIMIT = 15;
        public const int NON_WINDOWS_VM_NAME_MAX_LIMIT = 64;

        public virtual bool IsNew { get; set; }

        public VmType VmType { get; set; }

        /// <summary>
        /// Like the other flag properties below, the setter raises PropertyChanged only when the
        /// value actually differs, so reassigning the same value notifies nothing.
        /// </summary>
        public bool IsWindowsOS
        {
            get { return isWindowsOS; }
            set
            {
                if (isWindowsOS != value)
                {
                    isWindowsOS = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsWindowsOS"));
                }
            }
        }

        public bool IsBlankTemplate
        {
            get { return isBlankTemplate; }
            set
            {
                if (isBlankTemplate != value)
                {
                    isBlankTemplate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsBlankTemplate"));
                }
            }
        }

        public string CPUNotification
        {
            get { return cpuNotification; }
            set
            {
                if (cpuNotification != value)
                {
                    cpuNotification = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CPUNotification"));
                }
            }
        }

        public bool IsCPUsAmountValid
        {
            get { return isCPUsAmountValid; }
            set
            {
                if (isCPUsAmountValid != value)
                {
                    isCPUsAmountValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsCPUsAmountValid"));

                }
            }
        }

        public bool IsGeneralTabValid
        {
            get { return isGeneralTabValid; }
            set
            {
                if (isGeneralTabValid != value)
                {
                    isGeneralTabValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsGeneralTabValid"));
                }
            }
        }

        public bool IsFirstRunTabValid
        {
            get { return isFirstRunTabValid; }
            set
            {
                if (isFirstRunTabValid != value)
                {
                    isFirstRunTabValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsFirstRunTabValid"));
                }
            }
        }

        public bool IsDisplayTabValid
        {
            get { return isDisplayTabValid; }
            set
            {
                if (isDisplayTabValid != value)
                {
                    isDisplayTabValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsDisplayTabValid"));
                }
            }
        }

        public bool IsAllocationTabValid
        {
            get { return isAllocationTabValid; }
            set
            {
                if (isAllocationTabValid != value)
                {
                    isAllocationTabValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAllocationTabValid"));
                }
            }
        }

        public bool IsBootSequenceTabValid
        {
            get { return isBootSequenceTabValid; }
            set
            {
                if (isBootSequenceTabValid != value)
                {
                    isBootSequenceTabValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsBootSequenceTabValid"));
                }
            }
        }

        public ChooseFieldModel DataCenter { get; private set; }
        public ChooseFieldModel StorageDomain { get; private set; }
        public ChooseFieldModel Template { get; private set; }
        public FieldModel Name { get; private set; }
        public ChooseFieldModel OSType { get; private set; }
        public ChooseFieldModel NumOfMonitors { get; private set; }
        public FieldModel Description { get; private set; }
        public FieldModel Domain { get; private set; }
        public FieldModel MemSize { get; private set; }
        public ChooseFieldModel Cluster { get; private set; }
        public ChooseFieldModel UsbPolicy { get; private set; }
        public ChooseFieldModel TimeZone { get; private set; }
        public RangeFieldModel NumOfSockets { get; private set; }
        public RangeFieldModel TotalCPUCores { get; private set; }
        public ChooseFieldModel DefaultHost { get; private set; }
        public FieldModel IsStateless { get; private set; }
        public ChooseFieldModel DisplayProtocol { get; private set; }
        public ChooseFieldModel Provisioning { get; private set; }
        public ChooseFieldModel Priority { get; private set; }
        public FieldModel IsHighlyAvailable { get; private set; }
        public ChooseFieldModel FirstBootDevice { get; private set; }
        public ChooseFieldModel SecondBootDevice { get; private set; }
        public ChooseFieldModel CdImage { get; private set; }
        /// <summary>
        /// Compared by reference, so assigning a new list with the same disks still raises
        /// PropertyChanged, while mutating the current list raises nothing.
        /// </summary>
        public IList<DiskModel> Disks
        {
            get { return disks; }
            set
            {
                if (!ReferenceEquals(disks, value))
                {
                    disks = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Disks"));
                }
            }
        }

        public bool IsDisksAvailable
        {
            get { return isDisksAvailable; }
            set
            {
                if (isDisksAvailable != value)
                {
                    isDisksAvailable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsDisksAvailable"));
                }
            }
        }

        readonly IUnityContainer container;

        /// <summary>
        /// Lower memory bound in MB; the constructor replaces this default with the provider's
        /// minimal VM size.
        /// </summary>
        int _minMemSize = 1;
        int _maxMemSize32 = 262144; // 256 GB
        /// <summary>
        /// Upper bound in MB for 64-bit guests; this and the 32-bit bound keep their defaults until
        /// a non-null cluster is selected.
        /// </summary>
        int _maxMemSize64 = 262144;

        public VmModel(IUnityContainer container)
        {
            // Kept so that EntityModel and DiskModel instances created by the handlers share the
            // same container.
            this.container = container;

            DataProvider.GetVolumeTypeList();

            DataCenter = new ChooseFieldModel();
            DataCenter.ValueChanged += DataCenter_ValueChanged;

            StorageDomain = new ChooseFieldModel();

            Template = new ChooseFieldModel();
            Template.ValueChanged += Template_ValueChanged;

            Name = new FieldModel();
            NumOfMonitors = new ChooseFieldModel();
            Description = new FieldModel();
            Domain = new FieldModel();
            MemSize = new FieldModel { Value = 256 };
            Cluster = new ChooseFieldModel();
            Cluster.ValueChanged += Cluster_ValueChanged;

            UsbPolicy = new ChooseFieldModel { Options = DataProvider.GetUsbPolicyList(), };
            TimeZone = new ChooseFieldModel { Options = DataProvider.GetTimeZoneList(), };

            NumOfSockets = new RangeFieldModel();
            NumOfSockets.ValueChanged += NumOfSockets_ValueChanged;
            TotalCPUCores = new RangeFieldModel();

            DefaultHost = new ChooseFieldModel();
            DefaultHost.ValueChanged += DefaultHost_ValueChanged;

            IsStateless = new FieldModel { Value = false };
            CdImage = new ChooseFieldModel { IsChangeAllowed = false };
            IsHighlyAvailable = new FieldModel { Value = false };
            // The handler is attached before the default OS is assigned, so assigning Windows XP
            // can drive the OS-dependent Domain, TimeZone and monitor settings.
            OSType = new ChooseFieldModel { Options = DataProvider.GetOSList() };
            OSType.ValueChanged += OSType_ValueChanged;
            OSType.Value = VmOsType.WindowsXP;

            DisplayProtocol = new ChooseFieldModel();
            List<EntityModel> displayProtocols = new List<EntityModel>();
            EntityModel displayProtocolDefault = new EntityModel(container) { Title = "Spice", Entity = DisplayType.qxl };
            EntityModel displayProtocolVnc = new EntityModel(container) { Title = "VNC", Entity = DisplayType.vnc };
            displayProtocols.Add(displayProtocolDefault);
            displayProtocols.Add(displayProtocolVnc);
            DisplayProtocol.Options = displayProtocols;
            DisplayProtocol.ValueChanged += DisplayProtocol_ValueChanged;

            if (VmType == VmType.Desktop)
            {
                DisplayProtocol.Value = displayProtocolDefault;
            }

            // Kept in a local so the same instance can be both an option and the selected first
            // boot device.
            EntityModel hardDisk = new EntityModel(container) { Title = "Hard Disk", Entity = BootSequence.C };

            FirstBootDevice = new ChooseFieldModel();
            FirstBootDevice.ValueChanged += FirstBootDevice_ValueChanged;
            SecondBootDevice = new ChooseFieldModel();

            FirstBootDevice.Options = new[] { hardDisk,
                                              new EntityModel(container) { Title = "CD-ROM", Entity = BootSequence.D }, 
                                              new EntityModel(container) { Title = "Network (PXE)", Entity = BootSequence.N } };

            // Selecting Hard Disk here is what first builds the second boot list, which then
            // excludes Hard Disk and starts at "[None]".
            FirstBootDevice.Value = hardDisk;

            // Value is the raw bool false rather than an option object; IsProvisioningClone
            // accepts either form.
            Provisioning = new ChooseFieldModel
            {
                Options = new[] { new EntityModel(container) { Title = "Thin", Entity = false }, 
                                  new EntityModel(container) { Title = "Clone", Entity = true } },
                Value = false
            };

            IsGeneralTabValid = IsFirstRunTabValid = IsDisplayTabValid = IsAllocationTabValid = IsBootSequenceTabValid = true;

            // Attached only after the initial value is set, so that default does not trigger disk
            // and storage domain updates.
            Provisioning.ValueChanged += Provisioning_ValueChanged;

            int maxVmPriority = DataProvider.GetMaxVmPriority();

            // Priority levels are Low = 1, Medium = half the maximum and High = the maximum; with
            // a maximum of 99 integer division gives 1, 49 and 99.
            EntityModel priorityLowValue = new EntityModel(container) { Title = "Low", Entity = 1 };

            Priority = new ChooseFieldModel
            {
                Options = new[] { priorityLowValue, 
                                 new EntityModel(container) { Title = "Medium", Entity = maxVmPriority / 2 }, 
                                 new EntityModel(container) { Title = "High", Entity = maxVmPriority } },
                Value = priorityLowValue
            };

            // Only data centers whose status is Up can be chosen.
            DataCenter.Options = DataProvider.GetStoragePoolList().Where(a => a.status == StoragePoolStatus.Up);

            _minMemSize = DataProvider.GetMinimalVmMemSize();

            // Runs last, after DisplayProtocol and UsbPolicy have their options, since it selects
            // values from both.
            SetGUIByVMType();
        }

        void DefaultHost_ValueChanged(object sender, EventArgs e)
        {
            UpdateCDImages();
        }

        void NumOfSockets_ValueChanged(object sender, EventArgs e)
        {
            UpdateTotalCpus();
        }

        /// <summary>
        /// Recomputes the range of TotalCPUCores from the selected cluster's limits and the socket
        /// count, then snaps the current value into that range. Nothing changes when no cluster is
        /// selected.
        /// </summary>
        private void UpdateTotalCpus()
        {
            VDSGroup vds = Cluster.Value as VDSGroup;
            if (vds != null)
            {
                int maxVmCpus = DataProvider.GetMaxNumOfVmCpus(vds.compatibility_version.ToString());
                int numOfCPUsPerSocket = vds != null ? DataProvider.GetNumOfCPUsPerSocket(vds.compatibility_version.ToString()) : 1;
                int numOfSocketsPerVm = vds != null ? DataProvider.GetNumOfVmSockets(vds.compatibility_version.ToString()) : 0;

                // With zero sockets the core count is pinned to 1; the early return also keeps the
                // modulo by socket count below from dividing by zero.
                if (NumOfSockets.ValueAsInt32() == 0)
                {
                    TotalCPUCores.Min = 1d;
                    TotalCPUCores.Max = 1d;
                    TotalCPUCores.Interval = 1d;
                    TotalCPUCores.Value = 1d;

                    return;
                }

                // The ceiling is the smaller of the cluster's vCPU limit and sockets times cores
                // per socket; for example 3 sockets with 4 cores each and a limit of 16 gives 12.
                int maxVmVcpus = maxVmCpus < (NumOfSockets.ValueAsInt32() * numOfCPUsPerSocket) ? maxVmCpus : (NumOfSockets.ValueAsInt32() * numOfCPUsPerSocket);

                TotalCPUCores.Min = NumOfSockets.ValueAsDouble();
                // Max is rounded down to a multiple of the socket count: a limit of 16 with 5
                // sockets gives 15. Min and Interval equal the socket count, so only whole
                // multiples can be chosen.
                TotalCPUCores.Max = (double)(maxVmVcpus - maxVmVcpus % NumOfSockets.ValueAsInt32());
                TotalCPUCores.Interval = NumOfSockets.ValueAsDouble();
                // A value strictly inside the range that is not a multiple is rounded down: with 3
                // sockets and a range of 3 to 12, a value of 7 becomes 6.
                if (TotalCPUCores.ValueAsInt32() % NumOfSockets.ValueAsInt32() != 0 &&
                    TotalCPUCores.ValueAsInt32() < Convert.ToDouble(TotalCPUCores.Max) &&
                    TotalCPUCores.ValueAsInt32() > Convert.ToDouble(TotalCPUCores.Min))
                {
                    TotalCPUCores.Value = (double)(TotalCPUCores.ValueAsInt32() - TotalCPUCores.ValueAsInt32() % NumOfSockets.ValueAsInt32());
                    return;
                }

                // Values below Min are raised to it (2 becomes 3 with 3 sockets); values above Max
                // are lowered to it (20 becomes 12).
                if (TotalCPUCores.ValueAsInt32() < Convert.ToDouble(TotalCPUCores.Min))
                {
                    TotalCPUCores.Value = Convert.ToDouble(TotalCPUCores.Min);
                    return;
                }

                if (TotalCPUCores.ValueAsInt32() > Convert.ToDouble(TotalCPUCores.Max))
                {
                    TotalCPUCores.Value = Convert.ToDouble(TotalCPUCores.Max);
                }
            }
        }

        /// <summary>
        /// Switching between Thin and Clone changes both whether disks can be edited and which
        /// storage domains are offered.
        /// </summary>
        void Provisioning_ValueChanged(object sender, EventArgs e)
        {
            UpdateIsDisksAvailable();
            UpdateStorageDomains();
        }

        void DataCenter_ValueChanged(object sender, EventArgs e)
        {
            storage_pool dataCenter = DataCenter.Value as storage_pool;

            // With no data center selected, clusters come from the unfiltered list, and templates
            // are not refreshed.
            var clusters = dataCenter != null ? DataProvider.GetClusterList(dataCenter.id) : DataProvider.GetClusterList();

            Cluster.Options = clusters;
            Cluster.Value = clusters.FirstOrDefault();

            if (dataCenter != null)
            {
                FillTemplateList(dataCenter.id);
            }

            UpdateCDImages();
        }

        /// <summary>
        /// Copies the chosen template's settings into the fields. The storage domains are refreshed
        /// before the null check, so clearing the template also clears and disables StorageDomain.
        /// </summary>
        void Template_ValueChanged(object sender, EventArgs e)
        {
            VmTemplate template = Template.Value as VmTemplate;

            UpdateStorageDomains();

            if (template == null)
            {
                return;
            }

            IsBlankTemplate = template.vmt_guid == Guid.Empty;

            OSType.Value = template.os;
            NumOfSockets.Value = (double)template.num_of_sockets;
            TotalCPUCores.Value = (double)template.num_of_cpus;
            NumOfMonitors.Value = template.num_of_monitors;
            Domain.Value = template.domain;
            MemSize.Value = template.mem_size_mb;
            UsbPolicy.Value = template.usb_policy;
            // Goes through the BootSequence setter, which splits the template's sequence into
            // first and second boot devices.
            BootSequence = template.default_boot_sequence;
            IsHighlyAvailable.Value = template.auto_startup;

            // The CD image can be changed only when the template carries an ISO path, and that
            // path then becomes the selected image.
            CdImage.IsChangeAllowed = !string.IsNullOrEmpty(template.iso_path);
            if (CdImage.IsChangeAllowed)
            {
                CdImage.Value = template.iso_path;
            }

            TimeZone.Value = string.IsNullOrEmpty(template.time_zone) ? DataProvider.GetDefaultTimeZone() : template.time_zone;

            // Prefers the template's own cluster among the current options and otherwise falls
            // back to the first option, or null when there are none.
            VDSGroup cluster = Cluster.Options.Cast<VDSGroup>().FirstOrDefault(a => a.ID == template.vds_group_id);
            if (cluster == null)
            {
                cluster = Cluster.Options.Cast<VDSGroup>().FirstOrDefault();
            }
            Cluster.Value = cluster;

            // Server VMs always take the template's display type. Desktop VMs take it only when it
            // is qxl, so a Desktop VM built from a VNC template keeps its current protocol.
            if (VmType == VmType.Server || template.default_display_type == DisplayType.qxl)
            {
                DisplayProtocol.Value = DisplayProtocol.Options.Cast<EntityModel>().FirstOrDefault(a => (DisplayType)a.Entity == template.default_display_type);
            }

            if (template.vmt_guid != Guid.Empty)
            {
                IsBlankTemplate = false;
                UpdateIsDisksAvailable();
                Provisioning.IsChangeAllowed = true;

                // Only a new VM gets disk rows built from the template, ordered by drive mapping
                // and carrying each disk's size and volume type.
                if (IsNew)
                {
                    var diskList = DataProvider.GetTemplateDiskList(template.vmt_guid).OrderBy(a => a.internal_drive_mapping);

                    Disks = diskList.Select(a => new DiskModel(container)
                    {
                        IsNew = true,
                        Name = a.internal_drive_mapping,
                        Size = { Entity = a.SizeInGigabytes },
                        VolumeType =
                        {
                            SelectedItem = a.volume_type
                        }
                    }).ToList();
                }
            }
            else
            {
                IsBlankTemplate = true;
                IsDisksAvailable = false;
                Provisioning.IsChangeAllowed = false;
                Disks = null;
            }

            // The template priority is rounded by the provider and then matched against the
            // Low/Medium/High entity values; with no match the selection becomes null.
            int priority = DataProvider.RoundPriority(template.priority);
            Priority.Value = Priority.Options.Cast<EntityModel>().FirstOrDefault(a => (int)a.Entity == priority);
        }

        void Cluster_ValueChanged(object sender, EventArgs e)
        {
            VDSGroup cluster = Cluster.Value as VDSGroup;
            // With no cluster the host list is empty, so DefaultHost becomes null.
            var hosts = cluster != null ? DataProvider.GetHostListByCluster(cluster.name) : new List<VDS>();

            DefaultHost.Options = hosts;
            DefaultHost.Value = hosts.FirstOrDefault();

            if (cluster != null)
            {
                _maxMemSize32 = DataProvider.GetMaximalVmMemSize32OS(cluster.compatibility_version);
                _maxMemSize64 = DataProvider.GetMaximalVmMemSize64OS(cluster.compatibility_version);
            }

            int numOfSockets = cluster != null ? DataProvider.GetNumOfVmSockets(cluster.compatibility_version.ToString()) : 1;
            // The chained assignment runs right to left, setting Interval, then Min, then Value to
            // 1, so each cluster change resets the socket count to 1 within 1 to the cluster's
            // socket limit.
            NumOfSockets.Value = NumOfSockets.Min = NumOfSockets.Interval = 1d;
            NumOfSockets.Max = (double)numOfSockets;
        }

        void OSType_ValueChanged(object sender, EventArgs e)
        {
            IsWindowsOS = VM.IsWindows((VmOsType)OSType.Value);
            // Domain and TimeZone are shown and editable only for Windows guests.
            Domain.IsChangeAllowed = Domain.IsAvailable = TimeZone.IsChangeAllowed = TimeZone.IsAvailable = IsWindowsOS;
            DefineNumOfMonitorsAvailabilityAccoringToSelectedOs((VmOsType)OSType.Value);
        }

        void DisplayProtocol_ValueChanged(object sender, EventArgs e)
        {
            DisplayType selectedDisplayType = (DisplayType)((EntityModel)DisplayProtocol.Value).Entity;
            // VNC forces USB off and a single monitor, and both fields stay editable only while
            // Spice (qxl) is chosen.
            if (selectedDisplayType == DisplayType.vnc)
            {
                UsbPolicy.Value = VdcDAL.UsbPolicy.Disabled;
                NumOfMonitors.Value = 1;
            }

            UsbPolicy.IsChangeAllowed = selectedDisplayType == DisplayType.qxl;
            NumOfMonitors.IsChangeAllowed = selectedDisplayType == DisplayType.qxl;
        }

        /// <summary>
        /// Rebuilds the second boot list as every first-boot option except the chosen one, headed
        /// by a fresh "[None]" item with a null entity, which is then selected. Choosing CD-ROM
        /// gives [None], Hard Disk, Network (PXE).
        /// </summary>
        void FirstBootDevice_ValueChanged(object sender, EventArgs e)
        {
            var firstDevice = (BootSequence)((EntityModel)FirstBootDevice.Value).Entity;
            var list = FirstBootDevice.Options.Cast<EntityModel>().Where(a => (BootSequence)a.Entity != firstDevice).ToList();
            EntityModel noneItem = new EntityModel(container) { Title = "[None]" };
            list.Insert(0, noneItem);
            SecondBootDevice.Options = list;
            SecondBootDevice.Value = noneItem;
        }

        /// <summary>
        /// Joins the two devices' enum names and parses the result: Hard Disk then CD-ROM gives
        /// "CD". "[None]" has a null entity, which string.Format renders as empty, so Hard Disk
        /// alone gives "C".
        /// </summary>
        public BootSequence BootSequence
        {
            get
            {
                var firstDevice = ((EntityModel)FirstBootDevice.Value).Entity;
                var secondDevice = ((EntityModel)SecondBootDevice.Value).Entity;

                return (BootSequence)Enum.Parse(typeof(BootSequence), string.Format("{0}{1}", firstDevice, secondDevice));
            }
            set
            {
                // Each character of the enum name is parsed back to a single-device value; only
                // the first and last characters are used.
                var items = value.ToString().Select(a => (BootSequence)Enum.Parse(typeof(BootSequence), a.ToString()));

                FirstBootDevice.Value = FirstBootDevice.Options.Cast<EntityModel>().FirstOrDefault(a => (BootSequence)a.Entity == items.First());

                // Reads the second list after the first device is assigned, so it relies on the
                // options rebuilt by FirstBootDevice_ValueChanged. First throws
                // InvalidOperationException when nothing matches.
                var options = SecondBootDevice.Options.Cast<EntityModel>().ToList();

                SecondBootDevice.Value = items.Count() > 1
                    ? options.Where(a => a.Entity != null).First(a => (BootSequence)a.Entity == items.Last())
                    : options.First(a => a.Entity == null);
            }
        }

        /// <summary>
        /// Disks can be edited only while creating a VM with Clone provisioning.
        /// </summary>
        void UpdateIsDisksAvailable()
        {
            IsDisksAvailable = IsNew && IsProvisioningClone();
        }

        internal bool IsProvisioningClone()
        {
            // Handles both forms Provisioning.Value takes: an option whose Entity is the bool, or
            // the bare bool set in the constructor.
            EntityModel entity = Provisioning.Value as EntityModel;
            return entity != null ? (bool)entity.Entity : (bool)Provisioning.Value;
        }
        

        /// <summary>
        /// Applies only to Desktop VMs and reads OSType.Value directly: Linux guests get one
        /// hidden, locked monitor, and other guests have the field restored if it was hidden.
        /// Server VMs are left unchanged.
        /// </summary>
        private void DefineNumOfMonitorsAvailabilityAccoringToSelectedOs(VmOsType VmOsType)
        {
            if (VmType == VmType.Desktop)
            {
                if (VM.IsLinux((VmOsType)OSType.Value))
                {
                    NumOfMonitors.Value = 1;
                    NumOfMonitors.IsAvailable = NumOfMonitors.IsChangeAllowed = false;                    
                }
                else
                {
                    if (!NumOfMonitors.IsAvailable)
                    {
                        NumOfMonitors.IsAvailable = NumOfMonitors.IsChangeAllowed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the current template when it is still offered for the new data center; otherwise
        /// selects the blank template (empty Guid), or null if the list has none.
        /// </summary>
        protected virtual void FillTemplateList(Guid DataCenterId)
        {
            var templates = DataProvider.GetTemplateList(DataCenterId);

            var oldTemplateValue = Template.ValueAs<VmTemplate>();

            Template.Options = templates;

            if (oldTemplateValue == null || templates.All(a => a.vmt_guid != oldTemplateValue.vmt_guid))
            {
                Template.Value = templates.FirstOrDefault(a => a.vmt_guid == Guid.Empty);
            }
        }

        /// <summary>
        /// Desktop VMs get the provider's monitor counts and USB enabled; Server VMs get a single
        /// option of 1 monitor. The display protocol picked is the one whose DisplayType has
        /// numeric value 1 for Desktop and 0 otherwise.
        /// </summary>
        private void SetGUIByVMType()
        {
            IEnumerable<int> numOfMonitors;

            if (VmType == VmType.Desktop)
            {
                numOfMonitors = DataProvider.GetNumOfMonitorList();

                UsbPolicy.Value = VdcDAL.UsbPolicy.Enabled;
            }
            else
            {
                numOfMonitors = Enumerable.Range(1, 1);
            }

            NumOfMonitors.Options = numOfMonitors;
            NumOfMonitors.Value = numOfMonitors.FirstOrDefault();

            DisplayProtocol.Value = DisplayProtocol.Options.Cast<EntityModel>().First(a => (int)((DisplayType)a.Entity) == (VmType == VmType.Desktop ? 1 : 0));
        }

        /// <summary>
        /// Loads the ISO list for the selected data center, scoped to the default host when there
        /// is one; a host id of -1 is passed as null.
        /// </summary>
        private void UpdateCDImages()
        {
            storage_pool dataCenter = DataCenter.Value as storage_pool;

            if (dataCenter != null)
            {
                int? vdsId = null;

                if (DefaultHost.Value != null)
                {
                    vdsId = DefaultHost.ValueAs<VDS>().vds_id;
                    vdsId = vdsId == -1 ? null : vdsId;
                }

                List<string> cDImageList = DataProvider.GetIrsImageList(dataCenter.id, vdsId, true);

                CdImage.Options = cDImageList;

                // An existing selection is kept, and a default is chosen only when changing is
                // allowed and nothing is selected yet.
                if (CdImage.IsChangeAllowed && CdImage.Value == null)
                {
                    CdImage.Value = cDImageList.FirstOrDefault();
                }
            }
        }

        private void UpdateStorageDomains()
        {
            VmTemplate selectedTemplate = Template.Value as VmTemplate;

            // Disable the field for blank templates
            if (selectedTemplate != null && selectedTemplate.vmt_guid != Guid.Empty)
            {
                Guid dataCenterId = ((storage_pool)DataCenter.Value).id;

                // Thin provisioning offers the domains that hold the template, while Clone offers
                // the data center's Data and Master domains.
                var storageDomains = !IsProvisioningClone() ? DataProvider.GetStorageDomainListByTemplate(selectedTemplate.vmt_guid) : 
                    DataProvider.GetStorageDomainList(dataCenterId).Where(a =>
                        
                            a.storage_domain_type == StorageDomainType.Data ||
                            a.storage_domain_type == StorageDomainType.Master
                        
                        );

                // Return only active domains
                storageDomains = storageDomains.Where(a => a.status.HasValue && a.status.Value == StorageDomainStatus.Active);

                // The first active domain is preselected, or null when none is active.
                StorageDomain.Options = storageDomains;
                StorageDomain.Value = storageDomains.FirstOrDefault();
                StorageDomain.IsChangeAllowed = true;
            }
            else
            {
                StorageDomain.Options = new List<storage_domains>();
                StorageDomain.Value = null;
                StorageDomain.IsChangeAllowed = false;
            }
        }

        /// <summary>
        /// Validates every field, sets the five tab flags and returns the combined result. Each
        /// field's flag is set to true before its checks run, so a failure from an earlier run does
        /// not persist.
        /// </summary>
        internal virtual bool Validate()
        {
            VmOsType selectedVmOsType = (VmOsType)OSType.Value;
            // Windows names allow 1 to 15 characters from the listed class. Other guests use word
            // characters and hyphens up to 64, so a 20-character name passes only for non-Windows
            // guests.
            string vmNameValidationExpression = string.Format("^[0-9a-zA-Z-_]{{1,{0}}}$", WINDOWS_VM_NAME_MAX_LIMIT);
            string vmNameValidationMessage = string.Format("Name must contain only alphanumeric characters. Maximum length: {0}.", WINDOWS_VM_NAME_MAX_LIMIT);
            if (!VM.IsWindows(selectedVmOsType))
            {
                vmNameValidationExpression = string.Format("^[-\\w]{{1,{0}}}$", NON_WINDOWS_VM_NAME_MAX_LIMIT);
                vmNameValidationMessage = string.Format("Name cannot contain blanks or special characters. Maximum length: {0}.", NON_WINDOWS_VM_NAME_MAX_LIMIT);    
            }
            
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            Name.Accept(new RegexValidator { Expression = vmNameValidationExpression, Message = vmNameValidationMessage });

            DataCenter.IsValueValid = true;
            // A data center is required only for new VMs.
            if (IsNew)
            {
                DataCenter.Accept(new NotEmptyValidator());
            }

            Cluster.IsValueValid = true;
            Cluster.Accept(new NotEmptyValidator());

            DefaultHost.IsValueValid = true;
            DefaultHost.Accept(new NotEmptyValidator());

            MemSize.IsValueValid = true;
            // Accepts a whole number with an optional m, mb, g or gb suffix and surrounding
            // spaces, such as "512" or "2 gb".
            MemSize.Accept(new RegexValidator { Expression = @"^\d+\s*(m|mb|g|gb){0,1}\s*$", Message = string.Empty });

            VmTemplate template = Template.ValueAs<VmTemplate>();
            storage_domains storageDomain = StorageDomain.ValueAs<storage_domains>();

            Template.IsValueValid = true;
            Template.Accept(new NotEmptyValidator());

            StorageDomain.IsValueValid = true;
            // A storage domain is required only when a non-blank template is selected.
            if (template != null && template.vmt_guid != Guid.Empty && storageDomain == null)
            {
                StorageDomain.IsValueValid = false;
                StorageDomain.ValueInvalidityReasons.Add("Storage Domain must be specified.");
            }

            var vmOsType = (VmOsType)OSType.Value;
            var vmMemSize = MemSize.ValueAsInt32();
            // Two specific Windows x64 types count as 64-bit in addition to VM.Is64Bit. For
            // example, a 64-bit guest with a limit of 262144 and an entry of 300000 gets "Maximum
            // memory size is 262144 MB."
            bool is64Bit = vmOsType == VmOsType.Windows7x64 || vmOsType == VmOsType.Windows2008R2x64 || VM.Is64Bit(vmOsType);
            var maxMemSize = is64Bit ? _maxMemSize64 : _maxMemSize32;                   // Values received from DB are in MB
            if (vmMemSize > maxMemSize)
            {
                MemSize.IsValueValid = false;
                MemSize.ValueInvalidityReasons.Add(String.Format("Maximum memory size is {0} MB.", maxMemSize));

            }
            // Both bounds are checked independently, and each failure adds its own message.
            if (vmMemSize < _minMemSize)
            {
                MemSize.IsValueValid = false;
                MemSize.ValueInvalidityReasons.Add(String.Format("Minimum memory size is {0} MB.", _minMemSize));

            }

            CdImage.IsValueValid = true;
            // The CD image is required only while it can be changed, that is, when the template
            // supplied an ISO path.
            if(CdImage.IsChangeAllowed)
            {
                CdImage.Accept(new NotEmptyValidator());
            }

            // The tab flags are reset and then recomputed from their fields; a tab is valid only
            // when all of its fields are.
            IsGeneralTabValid = IsFirstRunTabValid = IsDisplayTabValid = IsAllocationTabValid = IsBootSequenceTabValid = true;

            IsGeneralTabValid = Name.IsValueValid && Description.IsValueValid && DataCenter.IsValueValid && 
                                Template.IsValueValid && Cluster.IsValueValid && DefaultHost.IsValueValid && MemSize.IsValueValid;

            IsFirstRunTabValid = Domain.IsValueValid && TimeZone.IsValueValid;

            IsDisplayTabValid = UsbPolicy.IsValueValid && NumOfMonitors.IsValueValid;

            IsAllocationTabValid = StorageDomain.IsValueValid;

            IsBootSequenceTabValid = CdImage.IsValueValid;

            // The overall result also includes OSType, which belongs to no tab here. Fields not
            // checked in this method contribute whatever IsValueValid they already hold.
            return Name.IsValueValid && Description.IsValueValid && DataCenter.IsValueValid && StorageDomain.IsValueValid &&
                   Template.IsValueValid && Cluster.IsValueValid && DefaultHost.IsValueValid && MemSize.IsValueValid &&
                   NumOfMonitors.IsValueValid && Domain.IsValueValid && UsbPolicy.IsValueValid && TimeZone.IsValueValid && OSType.IsValueValid &&
                    CdImage.IsValueValid;
        }
    }
}
