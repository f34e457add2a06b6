/*
 * Wraps one host record for the command-line layer. It is built either from a fetched VDS object,
 * whose static, dynamic and statistics parts it adopts, or from raw creation arguments, which fill
 * fresh empty parts and take the secure-connection flag from a configuration query. Most settable
 * properties read or write the static part. Status and VM counts come from the dynamic part, and
 * the CPU, memory and KSM snapshots combine dynamic and statistics data. SpmStatus and the
 * network-adapter list instead run new server queries keyed by the host id.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalvaRix.Infrastructure;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcQueries;

using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    /// <summary>
    /// Holds Basic Host information
    /// </summary>
    public class CLIHost : CLIObject
    {
        /// <summary>
        /// Set only by the VDS constructor, so it stays null for hosts built from creation
        /// arguments. GetCpuStatistics checks for that before reading the CPU name.
        /// </summary>
        private VDS _vds;

        /// <summary>
        /// The initialisers give every part a non-null default. Both constructors replace these
        /// defaults, except that _vdsVersion keeps its empty default when the fetched VDS has no
        /// version.
        /// </summary>
        internal VdsStatic _vdsStatic = new VdsStatic();
        internal VdsDynamic _vdsDynamic = new VdsDynamic();
        internal VdsVersion _vdsVersion = new VdsVersion();
        internal VdsStatistics _vdsStatistics = new VdsStatistics();
        /// <summary>
        /// Both constructors build this after the static part is assigned, so it wraps the same
        /// static object that this host's setters edit.
        /// </summary>
        internal CLIHostPowerManagement _CLIHostManagement;

        /// <summary>
        /// Returns false for a null or empty name, a name longer than maxLength, or any character
        /// not found in allowedChar. For example, with allowedChar "ab" and maxLength 3, "aba"
        /// passes, while "abc" fails on 'c'.
        /// </summary>
        internal static bool validateName(string name, int maxLength, string allowedChar)
        {
            // test that name isn't empty
            if (string.IsNullOrEmpty(name)) return false;

            // test max length
            if (name.Length > maxLength) return false;

            foreach (char c in name)
            {
                if (allowedChar.IndexOf(c) < 0) return false;
            }

                return true;
        }

        /// <summary>
        /// Create constructor
        /// </summary>
        public static CLIHost create(int vds_group_id,string vds_name,HostType vds_type,string managmentHostName,string host_name, int port, int vdsStrength, string managementType, string managementUser, string managementPassword, int? managementPort, int? managementSlot, bool? managementSecure, string options,bool allowManagement,string uniqueId)
        {
            // Both create overloads only forward to the matching constructor; this one builds the
            // host from separate values instead of a fetched record.
            return new CLIHost(vds_group_id,vds_name,vds_type,managmentHostName,host_name,port,vdsStrength,managementType,managementUser,managementPassword, managementPort, managementSlot, managementSecure,options, allowManagement,uniqueId);
        }
        /// <summary>
        /// Get constructor
        /// </summary>
        public static CLIHost create(VDS vds)
        {
            return new CLIHost(vds);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal CLIHost(VDS vds)
        {
            // The VDS itself is kept because GetCpuStatistics reads the CPU name from it.
            _vds = vds;
            _vdsStatic = vds.StaticData;
            _vdsDynamic = vds.DynamicData;
            _vdsStatistics = vds.StatisticsData;
            _CLIHostManagement = new CLIHostPowerManagement(_vdsStatic);
            // The fencing options are set only after _CLIHostManagement exists, because
            // PowerManagement returns that field. This path uses the overload with no arguments,
            // while the creation path passes port, slot and secure flag.
            if (_vdsStatic.pm_enabled)
            {
                PowerManagement.SetFencingOptions();
            }
            // A missing version leaves the initialiser's empty VdsVersion in place rather than
            // null.
            if (vds.Version != null)
            {
                _vdsVersion = vds.Version;
            }
        }

        private CLIHost(int vds_group_id, string vds_name, HostType vds_type, string managmentHostName, string host_name, int port, int vdsStrength, string managementType, string managementUser, string managementPassword, int? managementPort, int? managementSlot, bool? managementSecure, string options, bool allowManagement, string uniqueId)
        {
            // Fresh parts replace the initialiser instances. The dynamic and statistics parts stay
            // empty here, so status, counts and statistics show their default values.
            _vdsStatic = new VdsStatic();
            _vdsDynamic = new VdsDynamic();
            _vdsVersion = new VdsVersion();
            _vdsStatistics = new VdsStatistics();

            // The secure-connection flag is not a parameter. It is read from the server
            // configuration by a blocking query, and the result is cast straight to bool.
            bool serverIsSSLEnabled = (bool)Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(VdcCommon.VdcQueries.ConfigurationValues.UseSecureConnectionWithServers)).ReturnValue;

            _vdsStatic.vds_group_id = vds_group_id;
            _vdsStatic.vds_name = vds_name;
            _vdsStatic.ManagmentIp = managmentHostName;
            _vdsStatic.host_name = host_name;
            // The conversion casts by underlying number, so HostType and VDSType values must line
            // up one for one.
            _vdsStatic.vds_type = (VDSType)vds_type;
            _vdsStatic.port = port;
            _vdsStatic.server_SSL_enabled = serverIsSSLEnabled;
            _vdsStatic.vds_strength = vdsStrength;

            _vdsStatic.pm_type = managementType;
            _vdsStatic.pm_user = managementUser;
            _vdsStatic.pm_password = managementPassword;
            _vdsStatic.pm_options = options;
            _vdsStatic.pm_enabled = allowManagement;
            _vdsStatic.UniqueID = uniqueId;
            _CLIHostManagement = new CLIHostPowerManagement(_vdsStatic);
            if (_vdsStatic.pm_enabled)
            {
                // Port, slot and secure flag are used only on this line, so they are dropped when
                // management is not allowed.
                PowerManagement.SetFencingOptions(managementPort, managementSlot, managementSecure);
            }
        }

        /// <summary>
        /// The id of the host
        /// </summary>
        public int HostId
        {
            get { return _vdsStatic.vds_id; }
            set { _vdsStatic.vds_id = value; }
        }

        /// <summary>
        /// ClusterId
        /// </summary>
        public int HostClusterId
        {
            get { return _vdsStatic.vds_group_id; }
            set { _vdsStatic.vds_group_id = value; }
        }

        /// <summary>
        /// The name of the Host
        /// </summary>
        public string Name
        {
            get { return _vdsStatic.vds_name; }
            set { _vdsStatic.vds_name = value; }
        }

        /// <summary>
        /// The host name
        /// </summary>
        public string Address
        {
            get { return _vdsStatic.host_name; }
            set { _vdsStatic.host_name = value; }
        }

        /// <summary>
        /// Type of the host
        /// </summary>
        public String HostType
        {
            get { return EnumTranslatoinProvider.Translate(_vdsStatic.vds_type); }
            // The setter validates the text against HostType, reverts the translation to the enum
            // value and casts that value to VDSType. The two string arguments are passed through
            // as they stand.
            set { _vdsStatic.vds_type = (VDSType)EnumManipulationProvider.ValidateAndRevertTranslation<HostType>(value, "HostType", "PowerClient"); }
        }

        /// <summary>
        /// On which port the vdsm is running at at the host machine.
        /// </summary>
        public int Port
        {
            get { return _vdsStatic.port; }
            set { _vdsStatic.port = value; }
        }

        /// <summary>
        /// The vdsm Host Version.
        /// </summary>
        public String HostVersion
        {
            get {
                // Returns null when there is no version or no full version. Otherwise the full
                // version is turned into a string, parsed into System.Version and then made
                // friendly.
                if (_vdsVersion != null && _vdsVersion.FullVersion != null)
                {
                    return UI.Common.Extensions.GetFriendlyVersion(new Version(_vdsVersion.FullVersion.ToString())).ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Is the host use secure tunnel.
        /// </summary>
        public bool? UseSecureConnection
        {
            get { return _vdsStatic.server_SSL_enabled; }
        }

        /// <summary>
        /// Status of the host
        /// </summary>
        public string Status
        {
            get { return EnumTranslatoinProvider.Translate(_vdsDynamic.status); }
        }

        /// <summary>
        /// The host SPM status
        /// </summary>
        public VdsSpmStatus SpmStatus
        {
            get {
                // Falls back to the enum default when the query returns nothing. Each read costs
                // one server round trip, because the status is fetched anew rather than taken from
                // _vdsDynamic.
                VdsSpmStatus status = default(VdsSpmStatus);
                VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(_vdsStatic.vds_id));
                if (ret != null && ret.ReturnValue != null)
                {
                    VDS vds = (VDS)ret.ReturnValue;
                    status = vds.spm_status;
                }
                return status;
            }
        }

        /// <summary>
        /// Retrieves host cpu statistics.
        /// </summary>
        /// <returns>List of all cpu</returns>
        public List<CLICpu> GetCpuStatistics()
        {
            List<CLICpu> RetVal = new List<CLICpu>();

            // The list always holds exactly one entry covering the host's CPUs as a whole. The
            // name needs _vds, so hosts built from arguments get a null name, and CLICpu replaces
            // null counts and rates with its defaults.
            CLICpu cpu = new CLICpu(_vds != null ? _vds.CpuName.CpuName : null, _vdsDynamic.cpu_cores, _vdsDynamic.cpu_model, _vdsDynamic.cpu_speed_mh,
                _vdsStatistics.cpu_user, _vdsStatistics.cpu_sys, _vdsStatistics.cpu_idle, _vdsStatistics.cpu_load);
            RetVal.Add(cpu);
            return RetVal;
        }

        /// <summary>
        /// Returns all nic query for a host from server.
        /// </summary>
        /// <returns>List Network Adapters which configured on the host. or null if not configured</returns>
        /// <param name="hostId"></param>
        public static List<Interface> GetNetworkAdaptersByHostId(int hostId)
        {
            GetVdsByVdsIdParameters queryParameters = new GetVdsByVdsIdParameters(hostId);
            VdcQueryReturnValue retValue = Frontend.RunQuery(VdcQueryType.GetVdsInterfacesByVdsId, queryParameters);
            // Null signals a missing or failed query, which callers can tell apart from a host
            // with no adapters.
            if (retValue == null || !retValue.Succeeded) return null;

            return  (List<Interface>)retValue.ReturnValue;
        }
        /// <summary>
        /// Get all Network Adapters configured in the host.
        /// </summary>
        /// <returns></returns>
        public List<CLIHostNetworkAdapter> GetNetworkAdapters()
        {
            List<CLIHostNetworkAdapter> RetVal = new List<CLIHostNetworkAdapter>();
            // When the query fails, this is null and the method returns an empty list rather than
            // null.
            List<Interface> networkAdapters = GetNetworkAdaptersByHostId(_vdsStatic.vds_id);
            if (networkAdapters != null)
            {
                foreach (Interface inter in networkAdapters)
                {
                    // A null bond flag counts as not a bond.
                    bool isBond = inter.is_bond != null ? inter.is_bond.Value : false;
                    // Generate Slaves
                    List<string> slaveInterfacesNames = new List<string>();
                    // Slaves are found by scanning the whole adapter list for entries whose
                    // bond_name equals this adapter's name. For example, with bond0, eth0 and
                    // eth1, where both eth entries name bond0, bond0 gets [eth0, eth1]. Adapters
                    // that are not bonds get an empty array, never null.
                    if (isBond)
                    {
                        slaveInterfacesNames = new List<string>();
                        foreach (Interface slave in networkAdapters)
                        {
                            if (slave.bond_name == inter.name)
                                slaveInterfacesNames.Add(slave.name);
                        }
                    }
                    CLIHostNetworkAdapter currCLIHostNetworkAdapter = new CLIHostNetworkAdapter(inter);
                    currCLIHostNetworkAdapter.BondInterfaces = slaveInterfacesNames.ToArray();

                    RetVal.Add(currCLIHostNetworkAdapter);
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Get host Memory usage
        /// </summary>
        /// <returns></returns>
        public CLIMemory GetMemoryStatistics()
        {
            // Combines sizes from the dynamic part with usage and swap from the statistics part.
            // Both are read from the cached parts at call time and are not fetched again.
            return new CLIMemory(_vdsDynamic.physical_mem_mb, _vdsDynamic.mem_commited, _vdsStatistics.usage_mem_percent, _vdsStatistics.swap_free, _vdsStatistics.swap_total);
        }
        /// <summary>
        /// Get host KSM usage.
        /// </summary>
        /// <returns></returns>
        public CLIKsm GetKsmStatistics()
        {
            return new CLIKsm(_vdsStatistics.ksm_state, _vdsStatistics.ksm_cpu_percent, _vdsStatistics.ksm_pages, _vdsStatistics.mem_shared, _vdsStatistics.mem_available);
        }
        /// <summary>
        /// Return host kvm capability.
        /// </summary>
        public bool HardwareAccelerationEnabled
        {
            // A null flag is reported as disabled.
            get { return _vdsDynamic.kvm_enabled != null ? _vdsDynamic.kvm_enabled.Value : false; }
        }
        /// <summary>
        /// Protocol - hold the backend version.
        /// </summary>
        public Decimal Protocol
        {
            get
            {
                decimal protocol;
                // Parsing uses the invariant culture, so "4.9" reads as 4.9 on any locale. Text
                // that does not parse as a number yields -1 instead of an exception.
                if (decimal.TryParse(_vdsDynamic.Version.SoftwareVersion, NumberStyles.Number, CultureInfo.InvariantCulture, out protocol)) return protocol;
                return -1;
             }
        }
        /// <summary>
        /// Hold VM Count of the host.
        /// </summary>
        public int VmCount
        {
            // This count, and the active and migrating counts below, report 0 when the dynamic
            // part holds no value.
            get { return _vdsDynamic.vm_count != null ? _vdsDynamic.vm_count.Value : 0; }
        }
        /// <summary>
        /// Hold Active VM Count of the Host.
        /// </summary>
        public int VmActive
        {
            get { return _vdsDynamic.vm_active != null ? _vdsDynamic.vm_active.Value : 0;}
        }
        /// <summary>
        /// Hold VM Migrating Count of the host.
        /// </summary>
        public int VmMigrating
        {
            get { return _vdsDynamic.vm_migrating != null ? _vdsDynamic.vm_migrating.Value : 0;}
        }
        /// <summary>
        /// Host strength.
        /// </summary>
        public int HostStrength
        {
            get { return _vdsStatic.vds_strength; }
            set { _vdsStatic.vds_strength = value; }
        }
        /// <summary>
        /// Host fencing
        /// </summary>
        public CLIHostPowerManagement PowerManagement
        {
            get { return _CLIHostManagement; }
            // Settable only within the assembly. Both constructors assign the backing field
            // directly.
            internal set { _CLIHostManagement = value; }
        }
    }
}
