/*
 * Wraps a VmTemplate record for the command-line layer, and nearly every property reads or writes
 * straight through to the wrapped vmTemplate, so the wrapper keeps no separate copy of those
 * values. The constructors either adopt an existing template, optionally with its disk images
 * keyed by internal drive mapping, or build a new one from individual settings through the static
 * create factory. The query methods call Frontend.RunQuery each time they are used: they count the
 * VMs made from the template, list its disk images (taken from DiskMap when present, otherwise
 * from the backend) and list its network interfaces. A failed or empty query gives 0, null or an
 * empty list rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    [Serializable]
    public class CLITemplate : CLIObject
    {
        /// <summary>
        /// Backing record for all properties; every getter dereferences it, so each constructor
        /// sets it first.
        /// </summary>
        internal VmTemplate vmTemplate;

        // Template with disk images collection
        internal Dictionary<string, DiskImage> DiskMap {get;set;}

        #region Constructor

        /// <summary>
        /// Builds a brand-new template from individual settings by forwarding every argument
        /// unchanged to the private constructor; the creation date is stamped there, not supplied
        /// by the caller.
        /// </summary>
        internal static CLITemplate create(Guid templateId, string name, string description, int mem_size_mb, int num_of_sockets, int cpu_per_socket, string os, int clusterId,
            string domain, int num_of_monitors, VmTemplateStatus status, int nice_level, bool fail_back, BootSequence default_boot_sequence, VmType vm_type, HypervisorType hypervisor_type,
            OperationMode operation_mode, UsbPolicy usbPolicy, string timeZone, bool autoStartup, bool isStateless)
        {
            return new CLITemplate(templateId, name, description, mem_size_mb, num_of_sockets, cpu_per_socket, os, clusterId, domain, num_of_monitors,
                status, nice_level, fail_back, default_boot_sequence, vm_type, hypervisor_type, operation_mode, usbPolicy, timeZone, autoStartup, isStateless);
        }

        internal CLITemplate(VmTemplate template)
        {
            vmTemplate = template;
        }

        /// <summary>
        /// The dictionary is stored as given, not copied; a null map makes GetDiskImages fall back
        /// to querying the backend.
        /// </summary>
        internal CLITemplate(VmTemplate template, Dictionary<string, DiskImage> DiskMap)
        {
            this.vmTemplate = template;
            this.DiskMap = DiskMap; // use Dictionary based disk images collection
        }

        /// <summary>
        /// Keys the images by internal_drive_mapping; a null list throws on Count, and an empty
        /// list gives an empty but non-null map, so GetDiskImages then returns nothing without
        /// querying.
        /// </summary>
        internal CLITemplate(VmTemplate template, List<DiskImage> DiskMapList)
        {
            this.vmTemplate = template;

            Dictionary<string, DiskImage> _diskMap = new Dictionary<string, DiskImage>();
            for (int i = 0; i < DiskMapList.Count; i++)
            {
                // Dictionary.Add throws ArgumentException if two images share the same drive
                // mapping or a mapping is null.
                _diskMap.Add(DiskMapList[i].internal_drive_mapping, DiskMapList[i]);
            }
            this.DiskMap = _diskMap; // convert List to Dictionary based disk images collection
        }

        private CLITemplate(Guid templateId, string name, string description, int mem_size_mb, int num_of_sockets, int cpu_per_socket, string os, int clusterId,
            string domain, int num_of_monitors, VmTemplateStatus status, int nice_level, bool fail_back, BootSequence default_boot_sequence, VmType vm_type, HypervisorType hypervisor_type,
            OperationMode operation_mode, UsbPolicy usbPolicy, string timeZone, bool autoStartup, bool isStateless)
        {
            // Only these five values go in the initializer; the rest are assigned one by one
            // below.
            vmTemplate = new VmTemplate()
            {
                name = name,
                description = description,
                mem_size_mb = mem_size_mb,
                num_of_sockets = num_of_sockets,
                cpu_per_socket = cpu_per_socket
            };
            // Goes through the OperatingSystem property, so the string is checked against
            // VmOsType; if Validator rejects it, os keeps its default value.
            OperatingSystem = os;
            vmTemplate.vds_group_id = clusterId;
            vmTemplate.domain = domain;
            vmTemplate.num_of_monitors = num_of_monitors;
            // Local time at the moment this wrapper is built.
            vmTemplate.creation_date = DateTime.Now;
            vmTemplate.vmt_guid = templateId;
            vmTemplate.status = status;
            vmTemplate.nice_level = nice_level;
            vmTemplate.fail_back = fail_back;
            vmTemplate.default_boot_sequence = default_boot_sequence;
            vmTemplate.vm_type = vm_type;
            vmTemplate.hypervisor_type = hypervisor_type;
            vmTemplate.operation_mode = operation_mode;
            vmTemplate.usb_policy = usbPolicy;
            vmTemplate.time_zone = timeZone;
            vmTemplate.auto_startup = autoStartup;
            vmTemplate.is_stateless = isStateless;
        }
        #endregion
        #region Queriers

        /// <summary>
        /// Runs a backend query on every call; ChildCount calls this, so each read of ChildCount is
        /// a round trip. A failed query returns 0, the same as a template with no VMs.
        /// </summary>
        public int GetVmsByTemplateCount()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmsByVmTemplateGuid, new GetVmsByVmTemplateGuidParameters(new Guid(TemplateId)));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return ((List<VM>)retVal.ReturnValue).Count;
            }
            return 0;
        }

        public List<CLIImage> GetDiskImages()
        {
            List<CLIImage> retval = new List<CLIImage>();
            // A non-null DiskMap wins, even when empty; the backend is queried only when no map
            // was supplied.
            if (DiskMap != null)
            {
                foreach (KeyValuePair<string, DiskImage> kvp in DiskMap)
                {
                   retval.Add(new CLIImage(kvp.Value));
                }
            }
            else
            {
                // TemplateId is the guid as a string, so it is parsed back into a Guid here.
                List<DiskImage> diskImages = GetTemplateDiskImages(new Guid(TemplateId));
                if (diskImages != null)
                {
                    foreach (DiskImage image in diskImages)
                    {
                        retval.Add(new CLIImage(image));
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns null on a failed query or a null result; GetDiskImages turns that into an empty
        /// list.
        /// </summary>
        private List<DiskImage> GetTemplateDiskImages(Guid TemplateGuid)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplatesDisks, new GetVmTemplatesDisksParameters(TemplateGuid));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<DiskImage>)retVal.ReturnValue;
            }
            return null;
        }

        public IEnumerable<CLIVmNetworkAdapter> getNetworkAdapters()
        {
            List<CLIVmNetworkAdapter> adapters = new List<CLIVmNetworkAdapter>();
            // Uses the guid directly rather than parsing TemplateId.
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetTemplateInterfacesByTemplateId, new GetVmTemplateParameters(vmTemplate.vmt_guid));

            if (retVal != null && retVal.Succeeded)
            {
                // A ReturnValue of another type fails the cast; the exception is caught, its
                // message printed in red, and the adapters gathered so far are returned instead of
                // failing the command.
                try
                {
                    List<Interface> nics = (List<Interface>)retVal.ReturnValue;
                    if (nics != null)
                    {
                        foreach (Interface n in nics)
                        {
                            adapters.Add(new CLIVmNetworkAdapter(n));
                        }
                    }
                }
                catch (Exception e)
                {
                    PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
                }
            }
            return adapters;

        }

        #endregion
        #region Properties

        public string TemplateId
        {
            // Guid formatted with the default "D" layout, e.g. 8-4-4-4-12 hex digits.
            get { return vmTemplate.vmt_guid.ToString(); }
        }
        public DateTime CreationDate
        {
            get { return vmTemplate.creation_date; }
        }
        public string Description
        {
            get { return vmTemplate.description; }
            set { vmTemplate.description = value; }
        }
        public int MemSizeMb
        {
            get { return vmTemplate.mem_size_mb; }
            set { vmTemplate.mem_size_mb = value; }
        }
        public string Name
        {
            get { return vmTemplate.name; }
            set { vmTemplate.name = value; }
        }
        public int NumOfSockets
        {
            get { return vmTemplate.num_of_sockets; }
            set { vmTemplate.num_of_sockets = value; }
        }
        public int NumOfCpusPerSocket
        {
            get { return vmTemplate.cpu_per_socket; }
            set { vmTemplate.cpu_per_socket = value; }
        }
        public string OperatingSystem
        {
            get { return vmTemplate.os.ToString(); }
            // Assigns only when Validator accepts the string; Enum.Parse then matches the VmOsType
            // member name case-sensitively. On rejection os is left unchanged.
            set { if (Validator.ValidateEnumMemeber<VmOsType>(value, "OperatingSystem", "Unassigned", false, false)) vmTemplate.os = (VmOsType)Enum.Parse(typeof(VmOsType), value); }
        }

        public int HostClusterId
        {
            get { return vmTemplate.vds_group_id; }
            set { vmTemplate.vds_group_id = value; }
        }

        public string Domain
        {
            get { return vmTemplate.domain; }
            set { vmTemplate.domain = value; }
        }
        public int ChildCount
        {
            // Computed live through GetVmsByTemplateCount, not stored.
            get { return GetVmsByTemplateCount(); }
        }

        public double SizeGB
        {
            get { return vmTemplate.SizeGB; }
        }

        public double ActualDiskSize
        {
            get { return vmTemplate.ActualDiskSize; }
        }
        public int NumOfMonitors
        {
            get { return vmTemplate.num_of_monitors; }
        }
        public VmTemplateStatus Status
        {
            get { return vmTemplate.status; }
        }
        public int NiceLevel
        {
            get { return vmTemplate.nice_level; }
            set { vmTemplate.nice_level = value; }
        }
        public bool FailBack
        {
            get { return vmTemplate.fail_back; }
            set { vmTemplate.fail_back = value; }
        }
        public BootSequence DefaultBootSequence
        {
            get { return vmTemplate.default_boot_sequence; }
            set { vmTemplate.default_boot_sequence = value; }
        }
        public VmType VmType
        {
            get { return vmTemplate.vm_type; }
            set { vmTemplate.vm_type = value; }
        }
        public HypervisorType HypervisorType
        {
            get { return vmTemplate.hypervisor_type; }
            // Readable by anyone but settable only inside this assembly.
            internal set { vmTemplate.hypervisor_type = value; }
        }
        public OperationMode OperationMode
        {
            get { return vmTemplate.operation_mode; }
            set { vmTemplate.operation_mode = value; }
        }
        public UsbPolicy USBPolicy
        {
            get { return vmTemplate.usb_policy; }
            set { vmTemplate.usb_policy = value; }
        }
        public string TimeZone
        {
            get { return vmTemplate.time_zone; }
            set { vmTemplate.time_zone = value; }
        }
        public bool AutoStartup
        {
            get { return vmTemplate.auto_startup; }
            set { vmTemplate.auto_startup = value; }
        }
        public bool IsStateless
        {
            get { return vmTemplate.is_stateless; }
            set { vmTemplate.is_stateless = value; }
        }

        public string CdIsoPath
        {
            get { return vmTemplate.iso_path; }
            set { vmTemplate.iso_path = value; }
        }

        // from VmBase
        public string DisplayType
        {
            // Converts between the DisplayType enum and its display text through the shared
            // providers; the setter validates the text and converts it back to the enum.
            get { return EnumTranslatoinProvider.Translate<DisplayType>(vmTemplate.default_display_type); }
            set { vmTemplate.default_display_type = EnumManipulationProvider.ValidateAndRevertTranslation<DisplayType>(value, "DisplayType", string.Empty); }
        }

        //from VmBase
        public OriginType Origin 
        {
            get { return vmTemplate.origin; }
        }


        #endregion
    }
}
