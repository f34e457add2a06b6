/*
 * Builds the XML-RPC creation struct for a VM and sends it to the broker's create call. InitData
 * fills mCreateInfo from the VM object, configuration values and the database (the display
 * network), and InitDrivesData adds the ordered drive list. After the call, the struct is logged
 * and the status is processed, and the VM's dynamic data is then updated from the returned VM.
 * Subclasses can add keys to mCreateInfo in their constructors before Execute runs InitData.
 * Because InitData uses Add, running Execute twice on one instance would throw on duplicate keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcUtils;

namespace VdsBroker
{
    /*
     *
     * Base class for VDSM commands related to VM creation (CreateVM, CreateVM_FROM_SYSPREP)
     *
     */

    internal class CreateVDSCommand : VmReturnVdsBrokerCommand
    {
        protected VM mVm;
        /// <summary>
        /// Shared with subclasses, which may place extra keys here before execution; InitData must
        /// not add a key that a subclass has already set.
        /// </summary>
        protected XmlRpcStruct mCreateInfo = new XmlRpcStruct();

        public CreateVDSCommand(CreateVmVDSCommandParameters parameters)
            : base(parameters, parameters.Vm.vm_guid)
        {
            mVm = parameters.Vm;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            InitData();
            mVmReturn = Broker.create(mCreateInfo);
            LogCommandInfo();
            ProceedProxyReturnValue();
            // Copies the state returned by the host into the VM's dynamic data held by this
            // command.
            VdsBrokerObjectsBuilder.updateVMDynamicData(mVm.DynamicData, mVmReturn.mVm);
        }

        /// <summary>
        /// Writes every creation key as key=value, joined by commas. Non-string values such as the
        /// drives array appear as their ToString text.
        /// </summary>
        void LogCommandInfo()
        {
            StringBuilder sb = new StringBuilder();
            string sep = string.Empty;
            foreach (string key in mCreateInfo.Keys)
            {
                sb.Append(sep);
                sb.Append(key);
                sb.Append('=');
                sb.Append(mCreateInfo[key]);
                sep = ",";
            }
            QLogger.Instance.InfoFormat("{0} {1}", GetType().Name, sb.ToString());
        }

        void InitData()
        {
            // Most values are sent as strings; mem_size_mb is added as the raw value.
            mCreateInfo.Add(VdsProperties.vm_guid, mVm.vm_guid.ToString());
            mCreateInfo.Add(VdsProperties.vm_name, mVm.vm_name);
            mCreateInfo.Add(VdsProperties.mem_size_mb, mVm.vm_mem_size_mb);
            mCreateInfo.Add(VdsProperties.num_of_monitors, mVm.num_of_monitors.ToString());
            mCreateInfo.Add(VdsProperties.num_of_cpus, mVm.num_of_cpus.ToString());
            // cores_per_socket is sent only when SendSMPOnRunVm is enabled for the cluster's
            // compatibility version.
            if (Config.GetValue<bool>(ConfigValues.SendSMPOnRunVm, mVm.vds_group_compatibility_version.ToString()))
            {
                mCreateInfo.Add(VdsProperties.cores_per_socket, mVm.cpu_per_socket.ToString());
            }
            mCreateInfo.Add(VdsProperties.emulatedMachine, Config.GetValue<string>(ConfigValues.EmulatedMachine,mVm.vds_group_compatibility_version.ToString()));

            // The SPICE cipher suite and secure channels are added only when SPICE over SSL is
            // enabled.
            if (Config.GetValue<bool>(ConfigValues.SpiceUsesSsl))
            {
                mCreateInfo.Add(VdsProperties.spiceSslCipherSuite, Config.GetValue<string>(ConfigValues.CipherSuite));
                mCreateInfo.Add(VdsProperties.SpiceSecureChannels, Config.GetValue<string>(ConfigValues.SpiceSecureChannels));
            }

            if (!string.IsNullOrEmpty(mVm.CdPath))
            {
                mCreateInfo.Add(VdsProperties.CDRom, mVm.CdPath);
            }

            if (!string.IsNullOrEmpty(mVm.FloppyPath))
            {
                mCreateInfo.Add(VdsProperties.Floppy, mVm.FloppyPath);
            }
            // Booleans are sent as lower-case "true" or "false".
            mCreateInfo.Add(VdsProperties.kvmEnable, mVm.kvm_enable.ToString().ToLower());
            mCreateInfo.Add(VdsProperties.acpiEnable, mVm.acpi_enable.ToString().ToLower());

            InitDrivesData();

            StringBuilder macAddr = new StringBuilder();
            StringBuilder nicModel = new StringBuilder();
            StringBuilder networkName = new StringBuilder();
            // Builds three parallel comma-separated lists (MACs, NIC models and networks) with one
            // entry per device position, so the lists stay aligned.
            for (int i = 0; i < mVm.Interfaces.Count; i++)
            {
                macAddr.Append(mVm.Interfaces[i].mac_addr);
                networkName.Append(mVm.Interfaces[i].network_name);

                // An interface with no type is treated as rtl8139.
                VmInterfaceType nicType = VmInterfaceType.rtl8139;
                if (mVm.Interfaces[i].type != null)
                {
                    nicType = (VmInterfaceType)mVm.Interfaces[i].type;
                }

                // An rtl8139 interface produces two devices: model "rtl8139,pv", with its MAC and
                // network repeated. For example, one rtl8139 NIC with MAC m on network n gives mac
                // "m,m", model "rtl8139,pv" and bridge "n,n".
                if(nicType == VmInterfaceType.rtl8139)
                {
                    nicModel.Append("rtl8139,pv");
                    macAddr.Append(",");
                    macAddr.Append(mVm.Interfaces[i].mac_addr);
                    networkName.Append(",");
                    networkName.Append(mVm.Interfaces[i].network_name);
                }
                else
                {
                    nicModel.Append(nicType.ToString());
                }

                // Separators are added between interfaces only, so no list ends with a trailing
                // comma.
                if (i < mVm.Interfaces.Count - 1)
                {
                    // Append separator
                    macAddr.Append(",");
                    nicModel.Append(",");
                    networkName.Append(",");
                }
            }

            List<network_cluster> networkClusterList = DbFacade.Instance.GetAllNetworkToClusterByClusterId(mVm.vds_group_id);
            // Only the first cluster network flagged as the display network is used; if none is
            // flagged, or its network id is not found, no displaynetwork key is sent.
            network_cluster netCluster = networkClusterList.FirstOrDefault(n => n.is_display);
            if (netCluster != null)
            {
                List<network> networkList = DbFacade.Instance.getAllNetworks();
                // Get network for selected cluster
                network cluster = networkList.FirstOrDefault(n => n.id == netCluster.network_id);
                if (cluster != null)
                {
                    mCreateInfo.Add(VdsProperties.displaynetwork, cluster.name);
                }
            }

            // With no interfaces, all three lists are empty and none of the NIC keys is sent.
            if (!string.IsNullOrEmpty(macAddr.ToString().Trim()))
            {
                mCreateInfo.Add(VdsProperties.mac_addr, macAddr.ToString());
                mCreateInfo.Add(VdsProperties.nic_type, nicModel.ToString());
                mCreateInfo.Add(VdsProperties.bridge, networkName.ToString());
            }

            mCreateInfo.Add(VdsProperties.display, mVm.display_type.ToString());
            mCreateInfo.Add(VdsProperties.vm_type, "kvm");
            if (mVm.RunAndPause)
            {
                mCreateInfo.Add(VdsProperties.launch_paused_param, "true");
            }

            mCreateInfo.Add(VdsProperties.Boot, mVm.boot_sequence.ToString().ToLower());

            // A stored utc_diff is sent as it is; otherwise the offset comes from the VM's time
            // zone, or from the local zone if the VM has none or the id is not found.
            if (mVm.utc_diff != null)
            {
                mCreateInfo.Add(VdsProperties.utc_diff, mVm.utc_diff.ToString());
            }
            else
            {
                TimeZoneInfo zoneInfo = TimeZoneInfo.Local;
                if (!string.IsNullOrEmpty(mVm.time_zone))
                {
                    try
                    {
                        zoneInfo = TimeZoneInfo.FindSystemTimeZoneById(mVm.time_zone);
                    }
                    catch (TimeZoneNotFoundException)
                    {
                        QLogger.Instance.ErrorFormat("CreateVDSCommand::InitData, Time zone not found in registry: '{0}'", mVm.time_zone);
                        zoneInfo = TimeZoneInfo.Local;
                    }
                }

                TimeSpan utcDiff = zoneInfo.GetUtcOffset(DateTime.UtcNow);
                // The offset is sent in seconds, so a zone at UTC+2 gives "7200".
                mCreateInfo.Add(VdsProperties.utc_diff, utcDiff.TotalSeconds.ToString());
            }

            // desktops only
            if (mVm.vm_type == VmType.Desktop)
            {
                mCreateInfo.Add(VdsProperties.soundDevice, "ac97");
            }
            if (mVm.vds_group_cpu_flags_data != null)
            {
                mCreateInfo.Add(VdsProperties.cpuType, mVm.vds_group_cpu_flags_data);
            }

            mCreateInfo.Add(VdsProperties.niceLevel, mVm.nice_level.ToString());

            // The hibernation volume is passed only for a suspended VM that has a volume handle,
            // so the VM can resume from it.
            if (mVm.status == VMStatus.Suspended && !string.IsNullOrEmpty(mVm.hibernation_vol_handle))
            {
                mCreateInfo.Add(VdsProperties.hiberVolHandle, mVm.hibernation_vol_handle);
            }

            mCreateInfo.Add(VdsProperties.KeyboardLayout, Config.GetValue<string>(ConfigValues.VncKeyboardLayout));

// BZ 623374: At the moment pit_reinjection is supported only for linux guests.
            if (VM.IsLinux(mVm.vm_os))
            {
                mCreateInfo.Add(VdsProperties.PitReinjection, "false");
            }
            if (mVm.display_type == DisplayType.vnc)
            {
                mCreateInfo.Add(VdsProperties.TabletEnable, "true");

            }

        }


        /// <summary>
        /// Produces one struct per disk in DiskMap, with the storage ids, format and error
        /// propagation, plus interface-specific placement keys.
        /// </summary>
        void InitDrivesData()
        {
            // Drive selection logic:
            // IDE drives can multiply in QEMU specified by 'bus' and 'unit' numbers.
            // Only two IDE drives are supported. Therefore we've got 2 IDE 
            // controllers (bus=0-1) and device(unit)=2. However, the 'index' parameter
            // is incorrectly forwarded by the vdsm to qemu.
            // So we give mapping for both index=0 and index=1 to bus=0-1, 
            // unit=0 to fix it.
            //
            // Current indexes mapping for IDE:
            // CD-ROM: 2  -> bus=0, unit=2
            // IDE(1): 1  -> bus=0, unit=0
            // IDE(2): 0  -> bus=1, unit=0
            // IDE(3): 3  -> CD-ROM during installation with install = cdrom.
            // if second CD is added, for non Windows bus=1, unit=2, index doesn't support second CD and has duplication with it.
            //
            // Indexes are given for two IDE drives in specified Drive orders (0,1 or 1,0)
            int[] indexList = { 0, 1, 3 };
            XmlRpcStruct[] drivesInfo = new XmlRpcStruct[mVm.DiskMap.Count];
            int iIde = 0;
            int iVirtio = 0;
            // Drives in VM:
            // Virtio: sorted by their drive mapping priority:
            // The aim is to start with hard drive, if exist, not floating, second hard drive, virtio, etc.
            // The priority here should be the same as the Drive mappings priority. (Check stored procedures
            // and DiskImage class)
            // IDE: zero or one or two drives
            int i = 0;

            // Disks are sorted by numeric drive mapping, and then boot disks are moved first; the
            // second sort is stable, so ties keep the mapping order. For example, mappings 1 (not
            // boot) and 2 (boot) come out in the order 2, 1. A non-numeric mapping makes int.Parse
            // throw FormatException.
            var disks = (from a in mVm.DiskMap.Values orderby int.Parse(a.internal_drive_mapping) select a).OrderByDescending(a => a.boot);

            // BOOT priority:
            foreach (DiskImage image in disks)
            {
                XmlRpcStruct driveInfo = new XmlRpcStruct();

                driveInfo.Add("domainID", image.storage_id.ToString());
                driveInfo.Add("poolID", image.storage_pool_id.ToString());
                driveInfo.Add("volumeID", image.image_guid.ToString());
                driveInfo.Add("imageID", image.image_group_id.ToString());
                driveInfo.Add("format", image.volume_format.ToString().ToLower());
                driveInfo.Add("propagateErrors", image.propagate_errors.ToString().ToLower());

                switch (image.disk_interface)
                {
                    case DiskInterface.IDE:
                        driveInfo.Add("if", "ide");
                        driveInfo.Add("index", indexList[iIde].ToString());
                        iIde++;
                        break;
                    case DiskInterface.VirtIO:
                        driveInfo.Add("if", "virtio");
                        // VirtIO disks get consecutive bus numbers in the sorted order, counted
                        // separately from the IDE disks.
                        driveInfo.Add("bus",iVirtio.ToString());
                        driveInfo.Add("boot",image.boot.ToString().ToLower());
                        iVirtio++;
                        break;
                    // Disks with any other interface are still sent, but without if, index or bus
                    // keys.
                    default:
                        break;
                }
                
                drivesInfo[i] = driveInfo;
                i++;
            }

            mCreateInfo.Add("drives", drivesInfo);
        }
    }
}
