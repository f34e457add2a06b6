/*
 * Turns XML-RPC structs into the broker's VM and host (VDS) entity objects, either building new
 * ones or updating existing ones in place. The build methods create an empty object and hand it to
 * the matching update method. Each update method reads keys through the small Assign helpers,
 * which accept missing keys and string-encoded numbers and return null instead of throwing. Host
 * network data is rebuilt first by updateNetworkData, and the statistics pass later matches
 * per-interface figures against that rebuilt list by name. VM disk data is joined with image
 * records read from the database for the same VM guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VdcUtils;
using VdcDAL;
using CookComputing.XmlRpc;
using System.Collections;
using System.Globalization;
using VdcDAL.DbBroker;

namespace VdsBroker
{
    /// <summary>
    /// Holds no state of its own: every member is static, so callers can use it from anywhere
    /// without setup, and results go only into the objects passed in or returned.
    /// </summary>
    internal class VdsBrokerObjectsBuilder
    {
        /// <summary>
        /// Base added to a bare display number when no explicit display port is reported, so
        /// display "2" becomes port 5902.
        /// </summary>
        private static readonly int VNC_START_PORT = 5900;

        /// <summary>
        /// Builds a VmDynamic from only the guid and status keys and ignores every other field,
        /// unlike buildVMDynamicData which runs the full update.
        /// </summary>
        internal static VmDynamic buildVMDynamicDataFromList(XmlRpcStruct xmlRpcStruct)
        {
            VmDynamic vm = new VmDynamic();
            if (xmlRpcStruct.Contains(VdsProperties.vm_guid))
            {
                try
                {
                    // A guid string that Guid cannot parse is logged at debug level and stored as
                    // Guid.Empty rather than aborting the whole conversion.
                    vm.vm_guid = new Guid((string)xmlRpcStruct[VdsProperties.vm_guid]);
                }
                catch (FormatException e)
                {
                    QLogger.Instance.Debug("vm id is not in uuid format, ", e);
                    vm.vm_guid = Guid.Empty;
                }
            }

            if (xmlRpcStruct.Contains(VdsProperties.status))
            {
                // Status text goes through convertToVmStatus, which maps the special names and
                // falls back to a case-insensitive enum parse.
                vm.status = convertToVmStatus((string)xmlRpcStruct[VdsProperties.status]);
            }
            return vm;
        }

        /// <summary>
        /// Returns a fresh VmDynamic filled by updateVMDynamicData; absent keys leave the
        /// constructor defaults in place.
        /// </summary>
        internal static VmDynamic buildVMDynamicData(XmlRpcStruct xmlRpcStruct)
        {
            VmDynamic vm = new VmDynamic();
            updateVMDynamicData(vm, xmlRpcStruct);
            return vm;
        }

        /// <summary>
        /// Returns a fresh VmStatistics filled by updateVMStatisticsData.
        /// </summary>
        internal static VmStatistics buildVMStatisticsData(XmlRpcStruct xmlRpcStruct)
        {
            VmStatistics vm = new VmStatistics();
            updateVMStatisticsData(vm, xmlRpcStruct);
            return vm;
        }

        /// <summary>
        /// Updates a VmDynamic in place. Most fields change only when their key is present, so a
        /// partial struct keeps earlier values, but guest user name, last login time, vm host,
        /// guest os and vm ip are assigned through helpers that return null, so they are cleared
        /// when their key is absent. The guid is read first because initDisks looks up images by
        /// vm.vm_guid.
        /// </summary>
        internal static void updateVMDynamicData(VmDynamic vm, XmlRpcStruct xmlRpcStruct)
        {
            if (xmlRpcStruct.Contains(VdsProperties.vm_guid))
            {
                try
                {
                    vm.vm_guid = new Guid((string)xmlRpcStruct[VdsProperties.vm_guid]);
                }
                catch (FormatException e)
                {
                    QLogger.Instance.Debug("vm id is not in uuid format, ", e);
                    vm.vm_guid = Guid.Empty;
                }
            }

            if (xmlRpcStruct.Contains(VdsProperties.session))
            {
                string session = (string)xmlRpcStruct[VdsProperties.session];
                try
                {
                    // Enum.Parse here is case-sensitive; an unknown session name is logged and the
                    // previous session value is kept.
                    vm.session = (SessionState)Enum.Parse(typeof(SessionState), session);
                }
                catch
                {
                    QLogger.Instance.ErrorFormat("vm session value illegal : {0}", session);
                }
            }

            bool kvmEnable;
            // The flag is changed only when the value parses as a boolean string such as "true" or
            // "False"; otherwise the current setting stays.
            if (xmlRpcStruct.Contains(VdsProperties.kvmEnable) && bool.TryParse((string)xmlRpcStruct[VdsProperties.kvmEnable], out kvmEnable))
            {
                vm.kvm_enable = kvmEnable;
            }

            bool acpiEnable;
            if (xmlRpcStruct.Contains(VdsProperties.acpiEnable) && bool.TryParse((string)xmlRpcStruct[VdsProperties.acpiEnable], out acpiEnable))
            {
                vm.acpi_enable = acpiEnable;
            }

            bool win2kHackEnable;
            if (xmlRpcStruct.Contains(VdsProperties.win2kHackEnable) && bool.TryParse((string)xmlRpcStruct[VdsProperties.win2kHackEnable], out win2kHackEnable))
            {
                vm.Win2kHackEnable = win2kHackEnable;
            }

            if (xmlRpcStruct.Contains(VdsProperties.status))
            {
                vm.status = convertToVmStatus((string)xmlRpcStruct[VdsProperties.status]);
            }
            // An explicit display_port wins over the display number; only when it is missing is
            // the number offset from VNC_START_PORT, e.g. display "3" gives 5903.
            if (xmlRpcStruct.Contains(VdsProperties.display_port))
            {
                vm.display = Convert.ToInt32(xmlRpcStruct[VdsProperties.display_port].ToString());
            }
            else if (xmlRpcStruct.Contains(VdsProperties.display))
            {
                vm.display = VNC_START_PORT + Convert.ToInt32(xmlRpcStruct[VdsProperties.display].ToString());
            }
            if (xmlRpcStruct.Contains(VdsProperties.display_secure_port))
            {
                vm.display_secure_port = Convert.ToInt32(xmlRpcStruct[VdsProperties.display_secure_port].ToString());
            }
            if (xmlRpcStruct.Contains(VdsProperties.displayType))
            {
                string type = xmlRpcStruct[VdsProperties.displayType].ToString();
                try
                {
                    // An unknown display type name is logged and the previous display_type is
                    // kept.
                    vm.display_type = (DisplayType)Enum.Parse(typeof(DisplayType), type);
                }
                catch
                {
                    QLogger.Instance.ErrorFormat("vm display type value illegal : {0}", type);
                }
            }
            if (xmlRpcStruct.Contains(VdsProperties.displayIp))
            {
                vm.display_ip = (string)xmlRpcStruct[VdsProperties.displayIp];
            }
            if (xmlRpcStruct.Contains(VdsProperties.utc_diff))
            {
                vm.utc_diff = Convert.ToInt32(xmlRpcStruct[VdsProperties.utc_diff].ToString());
            }

            // Disk data is read only when a "disks" struct is present; without it vm.Disks is left
            // as it was.
            if (xmlRpcStruct.Contains("disks"))
            {
                initDisks(xmlRpcStruct, vm);
            }

            vm.guest_cur_user_name = AssignStringValue(xmlRpcStruct, VdsProperties.guest_cur_user_name);
            // Login time comes as seconds since the epoch and is converted to local time; it
            // becomes null if missing or not a double.
            vm.guest_last_login_time = AssignDateTImeFromEpoch(xmlRpcStruct, VdsProperties.guest_last_login_time);
            vm.vm_host = AssignStringValue(xmlRpcStruct, VdsProperties.vm_host);
            // Leaves app_list unchanged when the key is absent, and sets an empty string when the
            // value is not enumerable.
            initAppsList(xmlRpcStruct, vm);
            vm.guest_os = AssignStringValue(xmlRpcStruct, VdsProperties.guest_os);
            vm.vm_ip = AssignStringValue(xmlRpcStruct, VdsProperties.vm_ip);
            if (vm.vm_ip != null)
            {
                if (vm.vm_ip.StartsWith("127.0."))
                {
                    // dont present local ip address
                    vm.vm_ip = null;
                }
                else
                {
                    vm.vm_ip = vm.vm_ip.Trim();
                }
            }

            if (xmlRpcStruct.Contains("exitCode"))
            {
                // Enum.Parse accepts the numeric code text, so "1" maps to the VmExitStatus member
                // with value 1; a value it cannot parse is not caught here.
                vm.ExitStatus = (VmExitStatus)Enum.Parse(typeof(VmExitStatus), xmlRpcStruct["exitCode"].ToString());
            }

            if (xmlRpcStruct.Contains("exitMessage"))
            {
                vm.ExitMessage = (string)xmlRpcStruct["exitMessage"];
            }

            // A negative monitor response overrides whatever status was set above with
            // NotResponding, so this check has to run after the status assignment.
            if (xmlRpcStruct.Contains("monitorResponse"))
            {
                int monitorResponse = Convert.ToInt32(xmlRpcStruct["monitorResponse"].ToString());
                if (monitorResponse < 0)
                {
                    vm.status = VMStatus.NotResponding;
                }
            }

            if (xmlRpcStruct.Contains(VdsProperties.clientIp))
            {
                vm.client_ip = xmlRpcStruct[VdsProperties.clientIp].ToString();
            }

            // The pause code is stored in ExitMessage and, when both keys are present, replaces
            // the exitMessage value set earlier.
            if (xmlRpcStruct.Contains(VdsProperties.pauseCode))
            {
                vm.ExitMessage = xmlRpcStruct[VdsProperties.pauseCode].ToString();
            }
        }

        /// <summary>
        /// Updates VM statistics in place. Decimal and int fields are assigned on every call and
        /// become null when their key is missing or cannot be parsed.
        /// </summary>
        internal static void updateVMStatisticsData(VmStatistics vm, XmlRpcStruct xmlRpcStruct)
        {
            if (xmlRpcStruct.Contains(VdsProperties.vm_guid))
            {
                try
                {
                    vm.vm_guid = new Guid((string)xmlRpcStruct[VdsProperties.vm_guid]);
                }
                catch (FormatException e)
                {
                    QLogger.Instance.Debug("vm id is not in uuid format, ", e);
                    vm.vm_guid = Guid.Empty;
                }
            }

            vm.elapsed_time = AssignDecimalValue(xmlRpcStruct, VdsProperties.elapsed_time);

            // The interface list is replaced by a new one built only from this struct, so
            // interfaces reported earlier but absent now disappear.
            if (xmlRpcStruct.ContainsKey("network"))
            {
                XmlRpcStruct nincomeStruct = xmlRpcStruct["network"] as XmlRpcStruct;
                vm.InterfaceStatistics = new List<Interface>();

                // Keys of the network struct are ignored; each value is one NIC's statistics
                // struct.
                foreach (XmlRpcStruct nic in nincomeStruct.Values)
                {
                    Interface iface = new Interface();
                    vm.InterfaceStatistics.Add(iface);

                    if (nic.ContainsKey("name"))
                    {
                        iface.name = nic["name"] as string;
                    }

                    iface.rx_rate = AssignDecimalValue(nic, VdsProperties.rx_rate);
                    iface.rx_drop = AssignDecimalValue(nic, VdsProperties.rx_dropped);
                    iface.tx_rate = AssignDecimalValue(nic, VdsProperties.tx_rate);
                    iface.tx_drop = AssignDecimalValue(nic, VdsProperties.tx_dropped);
                    // The Hashtable indexer yields null for a missing key, so a NIC without a MAC
                    // address gets a null mac_addr.
                    iface.mac_addr = nic[VdsProperties.mac_addr] as string;
                    iface.speed = AssignIntValue(nic, "speed");
                }
            }

            vm.cpu_sys = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_sys);
            vm.cpu_user = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_user);
            vm.usage_mem_percent = AssignIntValue(xmlRpcStruct, VdsProperties.vm_usage_mem_percent);
        }

        /// <summary>
        /// Refreshes the host's capabilities and counters from one struct. The network rebuild runs
        /// first so that interfaces and networks are current, and later statistics updates can find
        /// interfaces by name.
        /// </summary>
        internal static void updateVDSDynamicData(VDS vds, XmlRpcStruct xmlRpcStruct)
        {
            updateNetworkData(vds, xmlRpcStruct);

            vds.cpu_cores = AssignIntValue(xmlRpcStruct, VdsProperties.cpu_cores);
            vds.cpu_sockets = AssignIntValue(xmlRpcStruct, VdsProperties.cpu_sockets);
            vds.cpu_model = AssignStringValue(xmlRpcStruct, VdsProperties.cpu_model);
            vds.cpu_speed_mh = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_speed_mh);
            vds.physical_mem_mb = AssignIntValue(xmlRpcStruct, VdsProperties.physical_mem_mb);
            vds.kvm_enabled = AssignBoolValue(xmlRpcStruct, VdsProperties.kvm_enabled);
            vds.reserved_mem = AssignIntValue(xmlRpcStruct, VdsProperties.reservedMem);

            int? tempGuestOverhead = AssignIntValue(xmlRpcStruct, VdsProperties.guestOverhead);
            // A missing or unparsable overhead is stored as 0 instead of null.
            vds.guest_overhead = tempGuestOverhead.HasValue ? tempGuestOverhead.Value : 0;

            updateVdsStaticVersion(vds, xmlRpcStruct);

            vds.cpu_flags = AssignStringValue(xmlRpcStruct, VdsProperties.cpu_flags);

            UpdatePackagesVersions(vds, xmlRpcStruct);

            vds.vm_count = AssignIntValue(xmlRpcStruct, VdsProperties.vm_count);
            vds.vm_active = AssignIntValue(xmlRpcStruct, VdsProperties.vm_active);
            vds.vm_migrating = AssignIntValue(xmlRpcStruct, VdsProperties.vm_migrating);
            vds.ImagesLastCheck = AssignDecimalValue(xmlRpcStruct, VdsProperties.images_last_check);
            vds.ImagesLastDelay = AssignDecimalValue(xmlRpcStruct, VdsProperties.images_last_delay);
            // Array values are flattened to a comma-separated string, e.g. {"2.1","2.2"} becomes
            // "2.1,2.2"; a missing key gives null.
            vds.supported_cluster_levels = AssignStringValueFromArray(xmlRpcStruct,VdsProperties.supported_cluster_levels);
            vds.supported_rhevms = AssignStringValueFromArray(xmlRpcStruct, VdsProperties.supported_rhevms);
        }

        /// <summary>
        /// Fills host_os from its own struct, then scans the package list and copies formatted
        /// versions only for the kvm, spice and kernel package names; any other package is ignored,
        /// and a repeated name overwrites the earlier one.
        /// </summary>
        private static void UpdatePackagesVersions(VDS vds, XmlRpcStruct xmlRpcStruct)
        {
            if (xmlRpcStruct.Contains(VdsProperties.host_os))
            {
                vds.host_os = GetPackageVersionFormated((XmlRpcStruct)xmlRpcStruct[VdsProperties.host_os],true);
            }

            if (xmlRpcStruct.Contains(VdsProperties.packages))
            {
                // The packages value is cast to object[] with each element treated as an
                // XmlRpcStruct.
                foreach (XmlRpcStruct hostPackage in (object[])xmlRpcStruct[VdsProperties.packages])
                {
                   string packageName = AssignStringValue(hostPackage, VdsProperties.package_name);
                   if (  packageName == VdsProperties.kvmPackageName)
                   {
                       vds.kvm_version = GetPackageVersionFormated(hostPackage,false);
                   }
                   else if (packageName == VdsProperties.spicePackageName)
                   {
                       vds.spice_version = GetPackageVersionFormated(hostPackage, false);
                   }
                   else if (packageName == VdsProperties.kernelPackageName)
                   {
                       vds.kernel_version = GetPackageVersionFormated(hostPackage, false);
                   }
                }
            }
        }

        /// <summary>
        /// Joins name (only when getName is true), version and release with " - ", skipping empty
        /// parts; e.g. name "kernel", version "2.6", release "1" gives "kernel - 2.6 - 1" with
        /// getName and "2.6 - 1" without it. If all parts are empty the result is "".
        /// </summary>
        private static string GetPackageVersionFormated(XmlRpcStruct hostPackage,bool getName)
        {
            string name = AssignStringValue(hostPackage, VdsProperties.package_name);
            string version = AssignStringValue(hostPackage, VdsProperties.package_version);
            string release = AssignStringValue(hostPackage, VdsProperties.package_release);

            StringBuilder versionStr = new StringBuilder();
            if (!string.IsNullOrEmpty(name))
            {
                if (getName)
                {
                    versionStr.Append(name);
                }
            }


            if (!string.IsNullOrEmpty(version))
            {
                // The separator is added only after something is already in the builder, so no
                // leading " - " appears when the name was skipped.
                if (versionStr.Length > 0)
                {
                    versionStr.AppendFormat(" - {0}", version);
                }
                else
                {
                    versionStr.Append(version);
                }
            }

            if (!string.IsNullOrEmpty(release))
            {
                if (versionStr.Length > 0)
                {
                    versionStr.AppendFormat(" - {0}", release);
                }
                else
                {
                    versionStr.Append(release);
                }
            }

            return versionStr.ToString();
        }

        /// <summary>
        /// Applies one statistics sample to the host. Per-interface figures are written onto
        /// interfaces already in vds.Interfaces and matched by name, so updateNetworkData must have
        /// run earlier; names reported here but unknown there are skipped.
        /// </summary>
        internal static void updateVDSStatisticsData(VDS vds, XmlRpcStruct xmlRpcStruct)
        {
            vds.usage_mem_percent = AssignIntValue(xmlRpcStruct, VdsProperties.mem_usage);

            // A missing key gives null from the Hashtable indexer, so the whole network block is
            // skipped and usage_network_percent keeps its old value.
            XmlRpcStruct memberStruct = xmlRpcStruct[VdsProperties.network] as XmlRpcStruct;

            if (memberStruct != null)
            {
                int usageNetwork = 0;
                foreach (string name in memberStruct.Keys)
                {
                    Interface iface = vds.Interfaces.FirstOrDefault(x => x.name == name);
                    if (iface != null)
                    {
                        iface.vds_id = vds.vds_id;
                        XmlRpcStruct interfaceStatusStruct = memberStruct[name] as XmlRpcStruct;

                        iface.rx_rate = AssignDecimalValue(interfaceStatusStruct, VdsProperties.rx_rate);
                        iface.rx_drop = AssignDecimalValue(interfaceStatusStruct, VdsProperties.rx_dropped);
                        iface.tx_rate = AssignDecimalValue(interfaceStatusStruct, VdsProperties.tx_rate);
                        iface.tx_drop = AssignDecimalValue(interfaceStatusStruct, VdsProperties.tx_dropped);
                        iface.speed = AssignIntValue(interfaceStatusStruct, "speed");
                        iface.IfaceStatus = AssignInterfaceStatusValue(interfaceStatusStruct, VdsProperties.iface_status);

                        try
                        {
                            // Takes the larger of tx and rx rate (missing counts as 0) and
                            // truncates it toward zero, e.g. tx 12.7 and rx 3 give 12.
                            int usage = decimal.ToInt32(iface.tx_rate.GetValueOrDefault() > iface.rx_rate.GetValueOrDefault() ? iface.tx_rate.GetValueOrDefault() : iface.rx_rate.GetValueOrDefault());
                            if (usage > usageNetwork)
                            {
                                usageNetwork = usage;
                            }
                        }
                        catch (OverflowException oe)
                        {
                            QLogger.Instance.Error("Failed to assign usage network percent", oe);
                        }
                    }
                }
                // Host network usage is the busiest interface's value, capped at 100; e.g.
                // interfaces at 12 and 40 give 40, and 130 gives 100.
                vds.usage_network_percent = (usageNetwork > 100) ? 100 : usageNetwork;
            }
            

            vds.cpu_sys = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_sys);
            vds.cpu_user = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_user);

            // CPU usage is computed only when both parts are present; otherwise usage_cpu_percent
            // and the over-commit timestamp stay as they were.
            if (vds.cpu_sys != null && vds.cpu_user != null)
            {
                try
                {
                    // Sum is truncated to an int, e.g. sys 35.6 + user 20.7 = 56.3 gives 56; a sum
                    // beyond int range throws OverflowException, which is logged below.
                    vds.usage_cpu_percent = decimal.ToInt32(vds.cpu_sys.Value + vds.cpu_user.Value);

                    // Outside the band (at or above high, or at or below low), the timestamp is
                    // set only if it is empty, so it keeps the time the host first left the band;
                    // going back inside the band clears it.
                    if (vds.usage_cpu_percent >= vds.high_utilization ||	vds.usage_cpu_percent <= vds.low_utilization)
                    {
                        if (vds.cpu_over_commit_time_stamp == null)
                        {
                            vds.cpu_over_commit_time_stamp = DateTime.Now;
                        }
                    }
                    else
                    {
                        vds.cpu_over_commit_time_stamp = null;
                    }
                }
                catch (OverflowException oe)
                {
                    QLogger.Instance.Error("Failed to assign usage cpu percent", oe);
                }
            }

            vds.cpu_load = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_load);
            vds.cpu_idle = AssignDecimalValue(xmlRpcStruct, VdsProperties.cpu_idle);
            // Long values accept boxed int or long, or numeric strings whose fractional part is
            // cut off.
            vds.mem_available = AssignLongValue(xmlRpcStruct, VdsProperties.mem_available);
            vds.mem_shared = AssignLongValue(xmlRpcStruct, VdsProperties.mem_shared);
            vds.swap_free = AssignLongValue(xmlRpcStruct, VdsProperties.swap_free);
            vds.swap_total = AssignLongValue(xmlRpcStruct, VdsProperties.swap_total);
            vds.ksm_cpu_percent = AssignIntValue(xmlRpcStruct, VdsProperties.ksm_cpu_percent);
            vds.ksm_pages = AssignLongValue(xmlRpcStruct, VdsProperties.ksm_pages);
            vds.ksm_state = AssignBoolValue(xmlRpcStruct, VdsProperties.ksm_state);
            vds.net_config_dirty = AssignBoolValue(xmlRpcStruct, VdsProperties.netConfigDirty);

            vds.ImagesLastCheck = AssignDecimalValue(xmlRpcStruct, VdsProperties.images_last_check);
            vds.ImagesLastDelay = AssignDecimalValue(xmlRpcStruct, VdsProperties.images_last_delay);

            vds.vm_count = AssignIntValue(xmlRpcStruct, VdsProperties.vm_count);
            vds.vm_active = AssignIntValue(xmlRpcStruct, VdsProperties.vm_active);
            vds.vm_migrating = AssignIntValue(xmlRpcStruct, VdsProperties.vm_migrating);

            // When domains are reported, vds.Domains is replaced by a new list, even an empty one.
            if (xmlRpcStruct.ContainsKey(VdsProperties.domains))
            {
                XmlRpcStruct domainHashData = xmlRpcStruct[VdsProperties.domains] as XmlRpcStruct;
                List<VDSDomainsData> domains = new List<VDSDomainsData>();

                foreach (DictionaryEntry s in (Hashtable)domainHashData)
                {
                    try
                    {
                        VDSDomainsData domain = new VDSDomainsData();
                        // Each key must be a guid string and each value a struct whose "code" is a
                        // boxed int; an entry that fails either step is silently left out of the
                        // list.
                        domain.DomainId = new Guid(s.Key.ToString());
                        domain.Code = (int)((XmlRpcStruct)s.Value)["code"];

                        domains.Add(domain);
                    }
                    catch
                    {
                        // ignore error
                    }
                }

                vds.Domains = domains;
            }

            
        }

        /// <summary>
        /// Maps a link state to Up only for "up" after trim and lowercasing; any other non-empty
        /// string gives Down, and a missing, empty or non-string value gives None.
        /// </summary>
        private static InterfaceStatus AssignInterfaceStatusValue(XmlRpcStruct input, string name)
        {
            InterfaceStatus result = InterfaceStatus.None;
            if (input.ContainsKey(name))
            {
                string statusStr = input[name] as string;
                if (!string.IsNullOrEmpty(statusStr))
                {
                    if (statusStr.ToLower().Trim() == "up")
                    {
                        result = InterfaceStatus.Up;
                    }
                    else
                    {
                        result = InterfaceStatus.Down;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only string values are parsed, using invariant culture and NumberStyles.Any, so "12.5"
        /// gives 12.5; a boxed number or text that does not parse gives null.
        /// </summary>
        private static decimal? AssignDecimalValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                string valueStr = input[name] as string;
                decimal result;
                if (decimal.TryParse(valueStr, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts a boxed int directly; a string is truncated at its first dot before parsing,
        /// e.g. "2.3" gives 2. A missing key returns null without logging, while an unparsable
        /// value or a non-int, non-string value is logged and gives null.
        /// </summary>
        private static int? AssignIntValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                if (input[name] is int)
                {
                    return (int)input[name];
                }
                else
                {
                    string valueStr = input[name] as string;
                    //The statistics of VDSM for example can contains 
                    // "vmMemoryUsage" : "2.3"
                    if (!string.IsNullOrEmpty(valueStr))
                    {
                        valueStr = valueStr.Split('.')[0];
                    }
                    int result;                    
                    if (int.TryParse(valueStr, out result))
                    {
                        return result;
                    }
                    else
                    {
                        QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to integer", name, valueStr);
                    }
                }
            }

            return null;
        }

        private static long? AssignLongValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                if (input[name] is long || input[name] is int)
                {
                    // A boxed int or long is converted through its text form, so both integer
                    // widths give the same long.
                    return long.Parse(input[name].ToString());
                }
                else
                {
                    string valueStr = input[name] as string;
                    //The statistics of VDSM for example can contains 
                    // "vmMemoryUsage" : "2.3"
                    if (!string.IsNullOrEmpty(valueStr))
                    {
                        valueStr = valueStr.Split('.')[0];
                    }
                    long result;                    
                    if (long.TryParse(valueStr, out result))
                    {
                        return result;
                    }
                    else
                    {
                        QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to long", name, valueStr);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the value only if it is a string; a missing key or a value of another type gives
        /// null.
        /// </summary>
        private static string AssignStringValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                return input[name] as string;
            }

            return null;
        }

        private static string AssignStringValueFromArray(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                // The value must be an actual string[]; any other type, including object[], yields
                // null.
                string[] arrayString = input[name] as string[];
                if (arrayString != null)
                {
                    return string.Join(",", arrayString);
                }
            }

            return null;
        }

        /// <summary>
        /// Converts seconds since 1970-01-01 to local time; the base DateTime has unspecified kind,
        /// which ToLocalTime treats as UTC, so 86400.0 gives 1970-01-02 00:00 UTC shown in local
        /// time.
        /// </summary>
        private static DateTime? AssignDateTImeFromEpoch(XmlRpcStruct input, string name)
        {
            DateTime? retTime = null;
            DateTime time = new DateTime(1970, 1, 1);
            try
            {
                if (input.ContainsKey(name))
                {
                    // The unboxing cast needs a boxed double; a boxed int or a string throws, and
                    // the catch below logs a warning and returns null.
                    double timeSincEpoch = (double)input[name];
                    time = time.AddSeconds(timeSincEpoch);
                    retTime = time.ToLocalTime();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format(@"VdsBroker::AssignDateTImeFromEpoch - failed to convert field {0} to dateTime", name);
                QLogger.Instance.Warn(msg, ex);

                retTime = null;
            }

            return retTime;
        }

        /// <summary>
        /// A boxed bool is returned as is; otherwise its text is parsed case-insensitively, e.g.
        /// "True" or "false". Unparsable text is logged and gives null.
        /// </summary>
        private static bool? AssignBoolValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                if (input[name] is bool)
                {
                    return ((bool)input[name]);
                }

                bool result;
                if (bool.TryParse(input[name].ToString(), out result))
                {
                    return result;
                }
                else
                {
                    QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to bool", name, input[name].ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the VM's disk list by matching each reported imageID to an image of this VM read
        /// from the database, using the image group id for the match. Disks with no imageID or no
        /// matching image are dropped, and vm.Disks is always replaced.
        /// </summary>
        private static void initDisks(XmlRpcStruct vmStruct, VmDynamic vm)
        {
            XmlRpcStruct disksStruct = vmStruct["disks"] as XmlRpcStruct;

            List<DiskImageDynamic> disks = new List<DiskImageDynamic>();

            // Needs vm.vm_guid already set; with Guid.Empty the lookup runs for that guid.
            List<DiskImage> images = DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid);

            foreach (XmlRpcStruct dStruct in disksStruct.Values)
            {
                DiskImageDynamic disk = new DiskImageDynamic();
                string imgId = AssignStringValue(dStruct, "imageID");
                if (!string.IsNullOrEmpty(imgId))
                {
                    // imageID holds the image group id, which is matched below; the stored disk id
                    // is the matched image's own image_guid.
                    Guid id = new Guid(imgId);                

                    DiskImage foundImg = null;
                    foreach (DiskImage img in images)
                    {
                        if (img.image_group_id != null && img.image_group_id.Value == id)
                        {
                            foundImg = img;
                            break;
                        }
                    }
                    
                    if (foundImg != null)
                    {
                        disk.image_id = foundImg.image_guid;
                        disk.read_rate = AssignIntValue(dStruct, "readRate");
                        disk.write_rate = AssignIntValue(dStruct, "writeRate");
                        if (dStruct.Contains("actualsize"))
                        {
                            // the "actualsize" is measured using 512 bytes blocks, thus it must be multiplied by 512
                            long? actualSizeInBlocks = AssignLongValue(dStruct, "actualsize");
                            // e.g. 2048 blocks give 1048576 bytes; a value that cannot be parsed
                            // gives 0, and when neither size key is present actual_size keeps its
                            // default.
                            disk.actual_size = actualSizeInBlocks.HasValue ? actualSizeInBlocks.Value * 512 : 0;
                        }
                        // otherwise fall back to the truesize attribute, given in bytes
                        else if (dStruct.Contains("truesize"))
                        {
                            long? actualSizeInBytes = AssignLongValue(dStruct, "truesize");
                            disk.actual_size = actualSizeInBytes.HasValue ? actualSizeInBytes.Value : 0;
                        }

                        disks.Add(disk);
                    }
                }
                
            }

            vm.Disks = disks;
        }

        /// <summary>
        /// Joins the application entries into one comma-separated string. Entries that are not
        /// strings are logged and add nothing, though the comma is still written, so ["a", 5, "b"]
        /// becomes "a,,b".
        /// </summary>
        private static void initAppsList(XmlRpcStruct vmStruct, VmDynamic vm)
        {
            if (vmStruct.Contains(VdsProperties.app_list))
            {
                IEnumerable arrayStruct = vmStruct[VdsProperties.app_list] as IEnumerable;

                if (arrayStruct != null)
                {
                    StringBuilder apps = new StringBuilder();
                    bool firstRun = true;
                    foreach (object app in arrayStruct)
                    {
                        string appStr = app as string;
                        if (appStr == null)
                        {
                            QLogger.Instance.WarnFormat("Failed to convert app: {0} to string", app);
                        }

                        if (!firstRun)
                        {
                            apps.Append(",");
                        }
                        else
                        {
                            firstRun = false;
                        }

                        apps.Append(appStr);
                    }

                    vm.app_list = apps.ToString();
                }
                else
                {
                    vm.app_list = string.Empty;
                }
            }
        }

        /// <summary>
        /// Always replaces vds.Version with a new object; any of the four keys that is missing
        /// leaves its field null.
        /// </summary>
        private static void updateVdsStaticVersion(VDS vds, XmlRpcStruct xmlRpcStruct)
        {
            VdcDAL.VdsVersion version = new VdcDAL.VdsVersion();
            version.VersionName = AssignStringValue(xmlRpcStruct,"version_name");
            version.SoftwareVersion = AssignStringValue(xmlRpcStruct,"software_version");
            version.SoftwareRevision = AssignStringValue(xmlRpcStruct,"software_revision");
            version.BuildName = AssignStringValue(xmlRpcStruct,"build_name");
            vds.Version = version;
        }

        private static VMStatus convertToVmStatus(string statusName)
        {
            // Unassigned is the result whenever no case matches and the enum parse fails.
            VMStatus retVal = VMStatus.Unassigned;
            switch (statusName)
            {
                case "Running":
                // Both "Running" and "Unknown" map to Up.
                case "Unknown":
                    retVal = VMStatus.Up;
                    break;
                case "Migration Source":
                    retVal = VMStatus.MigratingFrom;
                    break;
                case "Migration Destination":
                    retVal = VMStatus.MigratingTo;
                    break;
                default:
                    try
                    {
                        // Spaces are removed before a case-insensitive parse, so "Not Responding"
                        // matches NotResponding.
                        statusName = statusName.Replace(" ", "");
                        retVal = (VMStatus)Enum.Parse(typeof(VMStatus), statusName, true);
                    }
                    catch
                    {
                    QLogger.Instance.ErrorFormat("Vm status: {0} illegal", statusName);
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds the host's interface list from scratch, in this order: physical NICs, VLANs,
        /// bonds, then networks. The order matters: bonds mark slaves that must already be in the
        /// list, and networks attach to port interfaces by name. The network list is cleared only
        /// when a networks struct is present.
        /// </summary>
        internal static void updateNetworkData(VDS vds, XmlRpcStruct xmlRpcStruct)
        {
            vds.Interfaces.Clear();
            string lastClientIface = xmlRpcStruct["lastClientIface"] as string;
            XmlRpcStruct ifaceStruct = xmlRpcStruct["nics"] as XmlRpcStruct;                        

            if (ifaceStruct != null)
            {
                foreach (string name in ifaceStruct.Keys)
                {
                    interface_dynamic dbIface = new interface_dynamic();
                    interface_statistics stats = new interface_statistics();
                    // The dynamic and statistics records share one new id, so every rebuild gives
                    // each interface a fresh id.
                    dbIface.id = stats.id = Guid.NewGuid();
                    
                    dbIface.name = name;
                    dbIface.vds_id = vds.vds_id;

                    XmlRpcStruct ifaceDataStruct = ifaceStruct[name] as XmlRpcStruct;

                    if (ifaceDataStruct != null)
                    {
                        // get Speed
                        if (ifaceDataStruct["speed"] != null)
                        {
                            object o = ifaceDataStruct["speed"];
                            // Convert.ToInt32 accepts either a boxed number or numeric text.
                            dbIface.speed = Convert.ToInt32(o);
                        }

                        if (ifaceDataStruct["addr"] != null)
                        {
                            dbIface.addr = ifaceDataStruct["addr"] as string;
                        }

                        if (ifaceDataStruct["netmask"] != null)
                        {
                            dbIface.subnet = ifaceDataStruct["netmask"] as string;
                        }

                        if (ifaceDataStruct["hwaddr"] != null)
                        {
                            dbIface.mac_addr = ifaceDataStruct["hwaddr"] as string;
                        }
                    }
                    stats.vds_id = vds.vds_id;
                    vds.Interfaces.Add(new Interface(dbIface, stats));
                }

            }

            XmlRpcStruct vlanStruct = xmlRpcStruct["vlans"] as XmlRpcStruct;
            if (vlanStruct != null)
            {
                foreach (string name in vlanStruct.Keys)
                {
                    interface_dynamic dbIface = new interface_dynamic();
                    interface_statistics stats = new interface_statistics();
                    dbIface.id = stats.id = Guid.NewGuid();
                    dbIface.name = name;
                    dbIface.vds_id = vds.vds_id;

                    // The VLAN id is taken from the part after the first dot, e.g. "eth0.100"
                    // gives 100; a name without a dot keeps the default vlan_id.
                    if (name.Contains("."))
                    {
                        string[] vlanParams = name.Split(new char[] { '.' });
                        string vlanIdStr = vlanParams[1];
                        dbIface.vlan_id = Convert.ToInt32(vlanIdStr);
                    }

                    XmlRpcStruct ifaceDataStruct = vlanStruct[name] as XmlRpcStruct;

                    if (ifaceDataStruct["addr"] != null)
                    {
                        dbIface.addr = ifaceDataStruct["addr"] as string;
                    }

                    if (ifaceDataStruct["netmask"] != null)
                    {
                        dbIface.subnet = ifaceDataStruct["netmask"] as string;
                    }

                    stats.vds_id = vds.vds_id;
                    vds.Interfaces.Add(new Interface(dbIface, stats));
                }
            }

            XmlRpcStruct bondingstruct = xmlRpcStruct["bondings"] as XmlRpcStruct;

            if (bondingstruct != null)
            {
                foreach (string name in bondingstruct.Keys)
                {
                    interface_dynamic dbIface = new interface_dynamic();
                    interface_statistics stats = new interface_statistics();
                    dbIface.id = stats.id = Guid.NewGuid();
                    
                    dbIface.name = name;
                    dbIface.vds_id = vds.vds_id;
                    dbIface.is_bond = true;

                    XmlRpcStruct bondingDataStruct = bondingstruct[name] as XmlRpcStruct;

                    if (bondingDataStruct != null)
                    {
                        if (bondingDataStruct["addr"] != null)
                        {
                            dbIface.addr = bondingDataStruct["addr"] as string;
                        }

                        if (bondingDataStruct["netmask"] != null)
                        {
                            dbIface.subnet = bondingDataStruct["netmask"] as string;
                        }

                        // The bond is added to vds.Interfaces inside AddBond, so a bond whose data
                        // has no "slaves" entry is not added to the list.
                        if (bondingDataStruct["slaves"] != null)
                        {
                            string[] ifaceMembers = bondingDataStruct["slaves"] as string[];

                            stats.vds_id = vds.vds_id;
                            AddBond(vds, new Interface(dbIface, stats), ifaceMembers);
                        }

                        // Runs whether or not slaves were present, and writes straight onto the
                        // bond's dynamic record.
                        AddBootProtocol(bondingDataStruct["cfg"] as XmlRpcStruct, dbIface);
                    }
                }
            }

            XmlRpcStruct networkstruct = xmlRpcStruct["networks"] as XmlRpcStruct;

            if (networkstruct != null)
            {
                vds.Networks.Clear();
                foreach (string name in networkstruct.Keys)
                {
                    XmlRpcStruct nwDataStruct = networkstruct[name] as XmlRpcStruct;

                    if (nwDataStruct != null)
                    {
                        network network = new network();
                        network.name = name;

                        if (nwDataStruct["addr"] != null)
                        {
                            network.addr = nwDataStruct["addr"].ToString();
                        }

                        if (nwDataStruct["netmask"] != null)
                        {
                            network.subnet = nwDataStruct["netmask"].ToString();
                        }

                        // Ports are interface names; each one found in the rebuilt list takes the
                        // network's name, address and subnet, and a port with no matching
                        // interface is skipped.
                        string[] ports = nwDataStruct["ports"] as string[];

                        if (ports != null)
                        {
                            foreach (string port in ports)
                            {
                                Interface netIface = vds.Interfaces.FirstOrDefault(i => i.name == port);
                                if (netIface != null)
                                {
                                    netIface.network_name = network.name;
                                    netIface.addr = network.addr;                                    
                                    if (!string.IsNullOrEmpty(lastClientIface) && netIface.network_name == lastClientIface)
                                    {
                                        //Mark as VM network
                                        netIface.type = (netIface.type ?? 0) | 2;
                                    }
                                    netIface.subnet = network.subnet;

                                    // The network's cfg sets the boot protocol on each attached
                                    // port's dynamic record.
                                    AddBootProtocol(nwDataStruct["cfg"] as XmlRpcStruct, netIface.InterfaceDynamic);
                                }
                            }
                        }

                        vds.Networks.Add(network);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the boot protocol from the BOOTPROTO value, compared case-insensitively: "dhcp"
        /// gives Dhcp, "none" gives None, and any other value (e.g. "static") or a missing key
        /// gives StaticIp. A null cfg leaves the protocol unchanged.
        /// </summary>
        private static void AddBootProtocol(XmlRpcStruct cfg, interface_dynamic iface)
        {
            if (cfg != null)
            {
                if (cfg["BOOTPROTO"] != null)
                {
                    if (cfg["BOOTPROTO"].ToString().ToLower() == "dhcp")
                    {
                        iface.BootProtocol = NetworkBootProtocol.Dhcp;
                    }
                    else if (cfg["BOOTPROTO"].ToString().ToLower() == "none")
                    {
                        iface.BootProtocol = NetworkBootProtocol.None;
                    }
                    else
                    {
                        iface.BootProtocol = NetworkBootProtocol.StaticIp;
                    }
                }
                else
                {
                    iface.BootProtocol = NetworkBootProtocol.StaticIp;
                }
            }
        }

        /// <summary>
        /// Adds the bond first, then writes its name into bond_name on each listed slave already in
        /// the list; slave names with no matching interface are ignored, and a null slave array
        /// adds only the bond.
        /// </summary>
        private static void AddBond(VDS vds, Interface iface, string[] interfaces)
        {
            vds.Interfaces.Add(iface);

            if (interfaces != null)
            {
                foreach (string int_array in interfaces)
                {
                    // FirstOrDefault picks the first interface with that name, so only one
                    // interface per slave name is marked.
                    Interface temp = vds.Interfaces.FirstOrDefault(n => n.name == int_array);
                    if (temp != null)
                    {
                        temp.bond_name = iface.name;
                    }
                }
            }
        }
    }
}
