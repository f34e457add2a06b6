using System.Text;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    public static class VdsProperties
    {
        /// <summary>
        /// The same string "network" is also held by the static readonly field network, so both
        /// names refer to one wire key.
        /// </summary>
        public const string vm_network = "network";

        /// <summary>
        /// Several names map to the key "name" (if_name, vm_disk_name, package_name, vm_if_name);
        /// which one applies depends only on the struct being read.
        /// </summary>
        public const string if_name = "name";

        /// <summary>
        /// Shares the key "speed" with vm_line_rate.
        /// </summary>
        public const string if_speed = "speed";

        public const string exit_code = "exitCode";

        public const string exit_message = "exitMessage";

        public const string multimedia_ports = "multimediaPorts";

        public const string monitorResponse = "monitorResponse";

        public const string network_nics = "nics";

        public const string network_vlans = "vlans";

        public const string network_networks = "networks";

        public const string network_bondings = "bondings";

        public const string network_lastclientinterface = "lastClientIface";

        public const string vm_disks = "disks";

        public const string vm_disk_name = "name";

        public const string vm_disk_read_rate = "readRate";

        public const string vm_disk_write_rate = "writeRate";

        public const string disk_actual_size = "actualsize";

        public const string disk_true_size = "truesize";

        public const string image_group_id = "imageID";

        /// <summary>
        /// DriveC, DriveE, DriveF and DriveG are device names, not property keys, and map in order
        /// to the first four drive names.
        /// </summary>
        public const string DriveC = "hda";

        public const string DriveE = "hdb";

        public const string DriveF = "hdc";

        public const string DriveG = "hdd";

        public const string serverType = "serverType";

        public const string target = "target";

        /// <summary>
        /// From here on the keys are static readonly fields, not const, so they are read at run
        /// time and cannot be used where a compile-time constant is required, such as in attribute
        /// arguments or switch case labels.
        /// </summary>
        public static readonly string time_zone = "timeZone";

        public static readonly string utc_diff = "timeOffset";

        public static readonly string cpu_flags = "cpuFlags";

        public static readonly string SpiceSecureChannels = "spiceSecureChannels"; // channels on which ssl encryption be used

        public static readonly string cpu_cores = "cpuCores";

        public static readonly string cpu_sockets = "cpuSockets";

        public static readonly string cpu_model = "cpuModel";

        public static readonly string cpu_speed_mh = "cpuSpeed";

        public static readonly string if_total_speed = "eth0Speed";

        public static readonly string kvm_enabled = "kvmEnabled";

        /// <summary>
        /// Same key string as mem_size_mb ("memSize"); the host-side and machine-side names share
        /// one wire key.
        /// </summary>
        public static readonly string physical_mem_mb = "memSize";

        public static readonly string Protocol = "protocol";

        public static readonly string vm_types = "vmTypes";

        public static readonly string reservedMem = "reservedMem";

        public static readonly string netConfigDirty = "netConfigDirty";

        public static readonly string status = "status";

        public static readonly string cpu_idle = "cpuIdle";

        public static readonly string cpu_load = "cpuLoad";

        public static readonly string cpu_sys = "cpuSys";

        public static readonly string cpu_user = "cpuUser";

        public static readonly string destroy_rate = "destroyRate";

        public static readonly string destroy_total = "destroyTotal";

        public static readonly string elapsed_time = "elapsedTime";

        public static readonly string launch_rate = "launchRate";

        public static readonly string launch_total = "launchTotal";

        /// <summary>
        /// Holds the same wire key "memUsed" as mem_usage; both names read the same entry from a
        /// host reply.
        /// </summary>
        public static readonly string vds_usage_mem_percent = "memUsed";

        public static readonly string rx_dropped = "rxDropped";

        public static readonly string guestOverhead = "guestOverhead";

        public static readonly string rx_rate = "rxRate";

        public static readonly string tx_dropped = "txDropped";

        public static readonly string tx_rate = "txRate";

        /// <summary>
        /// The interface status is read from the key "state", not "status".
        /// </summary>
        public static readonly string iface_status = "state";

        public static readonly string vm_active = "vmActive";

        public static readonly string vm_count = "vmCount";

        public static readonly string vm_migrating = "vmMigrating";

        public static readonly string images_last_check = "imagesLastCheck";

        public static readonly string images_last_delay = "imagesLastDelay";

        /// <summary>
        /// Same value as the const vm_network.
        /// </summary>
        public static readonly string network = "network";

        public static readonly string bootproto = "BOOTPROTO";

        public static readonly string stp = "STP";

        public static readonly string bonding_opts = "BONDING_OPTS";

        public static readonly string dhcp = "dhcp";

        public static readonly string force = "force";

        public static readonly string connectivityCheck = "connectivityCheck";

        public static readonly string connectivityTimeout = "connectivityTimeout";

        public static readonly string ipaddr = "IPADDR";

        public static readonly string netmask = "NETMASK";

        public static readonly string gateway = "GATEWAY";

        public static readonly string displaynetwork = "displayNetwork";

        public static readonly string supported_cluster_levels = "clusterLevels";

        public static readonly string supported_rhevms = "supportedRHEVMs";

        public static readonly string emulatedMachine = "emulatedMachine";

        public static readonly string host_os = "operatingSystem";

        public static readonly string packages = "packages";

        public static readonly string package_name = "name";

        public static readonly string package_version = "version";

        public static readonly string package_release = "release";

        public static readonly string kvmPackageName = "kvm";

        public static readonly string spicePackageName = "qspice-libs";

        public static readonly string kernelPackageName = "kernel";

        public static readonly string mem_available = "memAvailable";

        public static readonly string mem_shared = "memShared";

        /// <summary>
        /// Same key string as vds_usage_mem_percent, so changing one without the other makes the
        /// two names read different entries.
        /// </summary>
        public static readonly string mem_usage = "memUsed";

        public static readonly string swap_free = "swapFree";

        public static readonly string swap_total = "swapTotal";

        public static readonly string ksm_cpu_percent = "ksmCpu";

        public static readonly string ksm_pages = "ksmPages";

        public static readonly string ksm_state = "ksmState";

        /// <summary>
        /// Shares the "memSize" key with physical_mem_mb; keep both in step if the key changes.
        /// </summary>
        public static readonly string mem_size_mb = "memSize";

        public static readonly string nic_type = "nicModel";

        public static readonly string bridge = "bridge";

        public static readonly string num_of_monitors = "spiceMonitors";

        public static readonly string num_of_cpus = "smp";

        public static readonly string cores_per_socket = "smpCoresPerSocket";

        public static readonly string vm_name = "vmName";

        public static readonly string vm_guid = "vmId";

        public static readonly string guest_cur_user_name = "username";

        public static readonly string vm_ip = "guestIPs";

        public static readonly string vm_usage_mem_percent = "memUsage";

        public static readonly string vm_if_id = "ifid";

        public static readonly string vm_if_name = "name";

        public static readonly string vm_line_rate = "speed";

        public static readonly string mac_addr = "macAddr";

        public static readonly string vm_host = "guestName";

        public static readonly string app_list = "appsList";

        public static readonly string guest_os = "guestOs";

        public static readonly string display = "display";

        public static readonly string display_port = "displayPort";

        public static readonly string display_secure_port = "displaySecurePort";

        public static readonly string displayType = "displayType";

        public static readonly string displayIp = "displayIp";

        public static readonly string vm_pid = "pid";

        public static readonly string vm_type = "vmType";

        public static readonly string guest_last_login_time = "lastLogin";

        public static readonly string guest_last_logout_time = "lastLogout";

        public static readonly string launch_paused_param = "launchPaused";

        public static readonly string session = "session";

        public static readonly string spiceSslCipherSuite = "spiceSslCipherSuite";

        public static readonly string kvmEnable = "kvmEnable";

        public static readonly string acpiEnable = "acpiEnable";

        public static readonly string win2kHackEnable = "win2kHackEnable";

        public static readonly string initFromFloppy = "initFromFloppy";

        public static readonly string sysprepInf = "sysprepInf";

        public static readonly string Boot = "boot";

        public static readonly string CDRom = "cdrom";

        public static readonly string Floppy = "floppy";

        public static readonly string Snapshot = "snapshotFile";

        public static readonly string soundDevice = "soundDevice";

        public static readonly string cpuType = "cpuType";

        public static readonly string niceLevel = "nice";

        public static readonly string hiberVolHandle = "hiberVolHandle";

        public static readonly string pauseCode = "pauseCode";

        public static readonly string KeyboardLayout = "keyboardLayout";

        public static readonly string TabletEnable = "tabletEnable";

        public static readonly string PitReinjection = "pitReinjection";

        public static readonly string clientIp = "clientIp";

        public static readonly string src = "src";

        public static readonly string dst = "dst";

        public static readonly string method = "method";

        public static readonly string offline = "offline";

        public static readonly string online = "online";

        /// <summary>
        /// Maps a migration mode to the wire value sent under the "method" key. OFFLINE gives
        /// "offline", ONLINE gives "online", and any other enum value gives an empty string rather
        /// than throwing, so a caller that adds a new mode gets an empty value on the wire unless a
        /// branch is added here.
        /// </summary>
        public static string MigrationMethosToString(VdcDAL.MigrationMethod method)
        {
            if (method == VdcDAL.MigrationMethod.OFFLINE) return offline;
            if (method == VdcDAL.MigrationMethod.ONLINE) return online;
            // Reached for every MigrationMethod value other than OFFLINE and ONLINE.
            return string.Empty;
        }

        public static readonly string domains = "storageDomains";

    }

	///<summary>
	///This class represents the XmlRpc struct returned by the Vds
	///Should contain the statusForXmlRpc obj and a key "vmList" which
	///is an array of XmlRpcStructs. Each XmlRpcStruct represents a
	///VmBase object.
	///</summary>
    public sealed class VMListReturnForXmlRpc
    {
        /// <summary>
        /// Every reply shape carries the same "status" struct with a code and a message, and
        /// callers read it before trusting the payload.
        /// </summary>
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        /// <summary>
        /// Ignore on a missing mapping lets the reply deserialize when the host leaves out
        /// "vmList", for example on an error reply, so the field is null and callers must check for
        /// that.
        /// </summary>
        [XmlRpcMember("vmList")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] mVmList;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///Should contain the statusForXmlRpc obj and a key "vmList" which is
    ///an XmlRpcStruct.
    ///</summary>
    public sealed class OneVmReturnForXmlRpc
    {
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        /// <summary>
        /// Uses the same "vmList" key as VMListReturnForXmlRpc but binds it to a single struct
        /// instead of an array, so the class chosen has to match the shape of the reply to the call
        /// that was made.
        /// </summary>
        [XmlRpcMember("vmList")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct mVm;
    }
    ///<summary>
    ///This class represents the XmlRpc struct returned by the vds.
    ///Should contain the statusForXmRpc obj and a key "info" which is
    ///an XmlRpcStruct.
    ///</summary>
    public sealed class VDSInfoReturnForXmlRpc
    {
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        /// <summary>
        /// May be null when the host omits "info".
        /// </summary>
        [XmlRpcMember("info")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct mInfo;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the vds.
    ///Should contain the statusForXmRpc obj and a key "statsList" which is
    ///an array of XmlRpcStructs.
    ///</summary>
    public sealed class VMInfoListReturnForXmlRpc
    {
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        /// <summary>
        /// The key is "statsList" even though the field is named mInfoList.
        /// </summary>
        [XmlRpcMember("statsList")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] mInfoList;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///</summary>
    public class StatusReturnForXmlRpc
    {
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        /// <summary>
        /// Built only from this object's fields by the shared descriptor; subclasses that add
        /// payload fields append that payload to this text themselves.
        /// </summary>
        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the "spm_st" value which is an XmlRpcStruct as well.
    ///</summary>
    public sealed class SpmStatusReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// May be null when the host omits "spm_st".
        /// </summary>
        [XmlRpcMember("spm_st")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct spmStatus;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key serverList which in is an array of XmlRpcStructs.
    ///</summary>
    public sealed class ServerConnectionListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("serverList")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] mConnectionList;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key statuslist which in is an array of XmlRpcStructs.
    ///</summary>
    public sealed class ServerConnectionStatusReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("statuslist")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] mStatusList;

        /// <summary>
        /// The leading line break keeps the status text on its own line when the result is joined
        /// to a log message. The base status comes first, then the list. The list may be null when
        /// the host omitted "statuslist".
        /// </summary>
        public override string ToString()
        {
            // The same layout is used by every list and info reply below: a line break, the base
            // status, another line break, then the payload.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(mStatusList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key vglist which in is an array of XmlRpcStructs.
    ///</summary>
    public sealed class VGListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("vglist")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] vgList;

        
        //For debug
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(vgList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key info which is an XmlRpcStruct.
    ///</summary>
    public sealed class OneVGReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("info")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct vgInfo;

        //For debug
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(vgInfo, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key devList which in is an array of XmlRpcStructs.
    ///</summary>
    public sealed class LUNListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("devList")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] lunList;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(lunList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key info which is an XmlRpcStruct.
    ///</summary>
    public sealed class OneLUNReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("info")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct lunInfo;
        //For debug
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(lunInfo, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key targets which is a string array.
    ///</summary>
    public sealed class IQNListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// Each target is a plain string rather than a struct; the array is null when the host
        /// omits "targets".
        /// </summary>
        [XmlRpcMember("targets")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public string[] iqnList;
    }


    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key sessions which has an array of XmlRpcStructs.
    ///</summary>
    public sealed class SessionsListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("sessions")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct[] sessionsList;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(sessionsList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key TaskInfo which an XmlRpcStructs.
    ///</summary>
    public sealed class TaskInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// The wire key starts with a capital T ("TaskInfo"), unlike the other payload keys.
        /// </summary>
        [XmlRpcMember("TaskInfo")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct TaskInfo;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(TaskInfo, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key allTasksInfo which an XmlRpcStructs.
    ///</summary>
    public sealed class TaskInfoListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// "allTasksInfo" binds to a single struct, not an array; the tasks arrive as members of
        /// that one struct.
        /// </summary>
        [XmlRpcMember("allTasksInfo")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct TaskInfoList;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(TaskInfoList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key taskStatus which is a task status struct.
    ///</summary>
    public sealed class TaskStatusReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// Binds to the typed TaskStatusForXmlRpc instead of a raw struct, so the code and message
        /// fields are always mapped. This class does not override ToString, so the base text leaves
        /// out the task status.
        /// </summary>
        [XmlRpcMember("taskStatus")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public TaskStatusForXmlRpc TaskStatus;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key allTasksStatus of XmlRpcStructs.
    ///</summary>
    public sealed class TaskStatusListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// A single struct holding the status of every task, like allTasksInfo.
        /// </summary>
        [XmlRpcMember("allTasksStatus")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct TaskStatusList;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(TaskStatusList, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key power which returns the status of the power fencing.
    ///</summary>
    public sealed class FenceStatusReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// Holds the power state as the host reports it. It is null when "power" is absent.
        /// </summary>
        [XmlRpcMember("power")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public string Power;
    }


    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key "stats" value which is an XmlRpcStruct as well.
    ///</summary>
    public sealed class OneStorageDomainStatsReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("stats")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct mStorageStats;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(mStorageStats, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key "info" value which is an XmlRpcStruct as well.
    ///</summary>
    public sealed class OneStorageDomainInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMember("info")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct mStorageInfo;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(base.ToString());
            sb.AppendLine();
            VdcUtils.ObjectDescriptor.ToStringBuilder(mStorageInfo, sb);
            return sb.ToString();
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///It also contains the key "domlist" value which is a string array.
    ///</summary>
    public sealed class StorageDomainListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// The domain list is a plain string array, and it is null when "domlist" is absent.
        /// </summary>
        [XmlRpcMember("domlist")]
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public string[] mStorageDomainList;
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message.
    ///</summary>
    public class StatusForXmlRpc
    {
        /// <summary>
        /// The return code the host reports. Without Ignore on this member and on message, both
        /// keys have to be present in the reply.
        /// </summary>
        [XmlRpcMember("code")]
        public int mCode;

        [XmlRpcMember("message")]
        public string mMessage;

        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }
    }

    ///<summary>
    ///This class represents the XmlRpc struct returned by the Vds.
    ///Extends the status struct to also allow to return InProgress result in the taskResult property.
    ///</summary>
    public sealed class TaskStatusForXmlRpc : StatusForXmlRpc
    {
        /// <summary>
        /// taskState and taskResult carry no Ignore mapping, so a "taskStatus" struct that lacks
        /// either key fails to deserialize.
        /// </summary>
        [XmlRpcMember("taskState")]
        public string mTaskState;
        [XmlRpcMember("taskResult")]
        public string mTaskResult;
    }


    /// <summary>
    ///This class represents the XmlRpc struct returned by the Vds
    ///It contains one actual key. "status" which is an XmlRpcStruct of key value pairs.
    ///"code" which is the return code and "message" which is a human
    ///readable message. 
    ///</summary>
    public sealed class StatusOnlyReturnForXmlRpc
    {
        /// <summary>
        /// This is the same shape as StatusReturnForXmlRpc, but this class is sealed and is not the
        /// base for the list replies.
        /// </summary>
        [XmlRpcMember("status")]
        public StatusForXmlRpc mStatus;

        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }
    }
}
