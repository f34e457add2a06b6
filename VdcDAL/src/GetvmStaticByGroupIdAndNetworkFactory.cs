/*
 * Builds a VmStatic from one reader row by looking up each column by name and copying it only when
 * the column is not DB null; a null column leaves the property at whatever value a new VmStatic
 * holds. Integer columns become the enums VmType, HypervisorType, VmOsType, BootSequence,
 * UsbPolicy and OperationMode by plain cast. Booleans, strings, Guids, a DateTime and the other
 * ints are read with the matching typed getter. The order of the blocks does not affect the
 * result, since each block reads only its own column.
 */
using System.Data;
using System.Data.Common;
namespace VdcDAL
{
    internal class GetvmStaticByGroupIdAndNetworkFactory : IDomainObjectFactory<VmStatic>
    {
        public VmStatic Construct(IDataReader reader)
        {
            VmStatic vmStatic = new VmStatic();
            int vm_guidOrdinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(vm_guidOrdinal))
            {
                // GetGuid needs the column to hold a uniqueidentifier value; a column of another
                // type makes the typed getter fail instead of converting.
                vmStatic.vm_guid = reader.GetGuid(vm_guidOrdinal);
            }
            int vm_nameOrdinal = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(vm_nameOrdinal))
            {
                vmStatic.vm_name = reader.GetString(vm_nameOrdinal);
            }
            int vmt_guidOrdinal = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(vmt_guidOrdinal))
            {
                vmStatic.vmt_guid = reader.GetGuid(vmt_guidOrdinal);
            }
            int vm_typeOrdinal = reader.GetOrdinal("vm_type");
            if (!reader.IsDBNull(vm_typeOrdinal))
            {
                // Casting an int to an enum keeps any number, so a value outside VmType's named
                // members passes through unchanged.
                vmStatic.vm_type = (VmType)reader.GetInt32(vm_typeOrdinal);
            }
            int is_auto_suspendOrdinal = reader.GetOrdinal("is_auto_suspend");
            if (!reader.IsDBNull(is_auto_suspendOrdinal) && !reader.IsDBNull(is_auto_suspendOrdinal))
            {
                vmStatic.is_auto_suspend = reader.GetBoolean(is_auto_suspendOrdinal);
            }
            int hypervisor_typeOrdinal = reader.GetOrdinal("hypervisor_type");
            if (!reader.IsDBNull(hypervisor_typeOrdinal))
            {
                vmStatic.hypervisor_type = (HypervisorType)reader.GetInt32(hypervisor_typeOrdinal);
            }
            int is_initializedOrdinal = reader.GetOrdinal("is_initialized");
            if (!reader.IsDBNull(is_initializedOrdinal) && !reader.IsDBNull(is_initializedOrdinal))
            {
                vmStatic.is_initialized = reader.GetBoolean(is_initializedOrdinal);
            }
            int fail_backOrdinal = reader.GetOrdinal("fail_back");
            if (!reader.IsDBNull(fail_backOrdinal))
            {
                vmStatic.fail_back = reader.GetBoolean(fail_backOrdinal);
            }
            // os is assigned through a VmBase cast, so the value goes to the member as seen
            // through VmBase. This matters if VmStatic declares its own os member that hides the
            // base one, because that hiding member would then stay untouched.
            int osOrdinal = reader.GetOrdinal("os");
            if (!reader.IsDBNull(osOrdinal))
            {
                ((VmBase)vmStatic).os = (VmOsType)reader.GetInt32(osOrdinal);
            }
            int domainOrdinal = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(domainOrdinal))
            {
                vmStatic.domain = reader.GetString(domainOrdinal);
            }
            int mem_size_mbOrdinal = reader.GetOrdinal("mem_size_mb");
            if (!reader.IsDBNull(mem_size_mbOrdinal))
            {
                vmStatic.mem_size_mb = reader.GetInt32(mem_size_mbOrdinal);
            }
            int descriptionOrdinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(descriptionOrdinal))
            {
                vmStatic.description = reader.GetString(descriptionOrdinal);
            }
            int is_statelessOrdinal = reader.GetOrdinal("is_stateless");
            if (!reader.IsDBNull(is_statelessOrdinal) && !reader.IsDBNull(is_statelessOrdinal))
            {
                vmStatic.is_stateless = reader.GetBoolean(is_statelessOrdinal);
            }
            int default_boot_sequenceOrdinal = reader.GetOrdinal("default_boot_sequence");
            if (!reader.IsDBNull(default_boot_sequenceOrdinal))
            {
                vmStatic.default_boot_sequence = (BootSequence)reader.GetInt32(default_boot_sequenceOrdinal);
            }
            int time_zoneOrdinal = reader.GetOrdinal("time_zone");
            if (!reader.IsDBNull(time_zoneOrdinal))
            {
                vmStatic.time_zone = reader.GetString(time_zoneOrdinal);
            }
            int auto_startupOrdinal = reader.GetOrdinal("auto_startup");
            if (!reader.IsDBNull(auto_startupOrdinal) && !reader.IsDBNull(auto_startupOrdinal))
            {
                vmStatic.auto_startup = reader.GetBoolean(auto_startupOrdinal);
            }
            int vds_group_idOrdinal = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(vds_group_idOrdinal))
            {
                // vds_group_id is read as an int, unlike the Guid ids above, so the column must
                // come back as a 32-bit integer.
                vmStatic.vds_group_id = reader.GetInt32(vds_group_idOrdinal);
            }
            int usb_policyOrdinal = reader.GetOrdinal("usb_policy");
            if (!reader.IsDBNull(usb_policyOrdinal) && !reader.IsDBNull(usb_policyOrdinal))
            {
                vmStatic.usb_policy = (UsbPolicy)reader.GetInt32(usb_policyOrdinal);
            }
            int operation_modeOrdinal = reader.GetOrdinal("operation_mode");
            if (!reader.IsDBNull(operation_modeOrdinal))
            {
                vmStatic.operation_mode = (OperationMode)reader.GetInt32(operation_modeOrdinal);
            }
            int num_of_monitorsOrdinal = reader.GetOrdinal("num_of_monitors");
            if (!reader.IsDBNull(num_of_monitorsOrdinal))
            {
                vmStatic.num_of_monitors = reader.GetInt32(num_of_monitorsOrdinal);
            }
            // num_of_sockets and cpu_per_socket are stored separately and nothing here multiplies
            // them: 2 sockets with 4 per socket stay 2 and 4.
            int num_of_socketsOrdinal = reader.GetOrdinal("num_of_sockets");
            if (!reader.IsDBNull(num_of_socketsOrdinal))
            {
                vmStatic.num_of_sockets = reader.GetInt32(num_of_socketsOrdinal);
            }
            int cpu_per_socketOrdinal = reader.GetOrdinal("cpu_per_socket");
            if (!reader.IsDBNull(cpu_per_socketOrdinal))
            {
                vmStatic.cpu_per_socket = reader.GetInt32(cpu_per_socketOrdinal);
            }
            int creation_dateOrdinal = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(creation_dateOrdinal) && !reader.IsDBNull(creation_dateOrdinal))
            {
                // creation_date is taken as the reader returns it, with no time zone conversion.
                // The time_zone string read above is stored separately and is not applied to this
                // value.
                vmStatic.creation_date = reader.GetDateTime(creation_dateOrdinal);
            }
            int dedicated_vm_for_vdsOrdinal = reader.GetOrdinal("dedicated_vm_for_vds");
            if (!reader.IsDBNull(dedicated_vm_for_vdsOrdinal) && !reader.IsDBNull(dedicated_vm_for_vdsOrdinal))
            {
                // dedicated_vm_for_vds is read as an int, the same type as vds_group_id.
                vmStatic.dedicated_vm_for_vds = reader.GetInt32(dedicated_vm_for_vdsOrdinal);
            }
            int nice_levelOrdinal = reader.GetOrdinal("nice_level");
            if (!reader.IsDBNull(nice_levelOrdinal))
            {
                vmStatic.nice_level = reader.GetInt32(nice_levelOrdinal);
            }
            // A new object is returned on every call; nothing is cached between rows.
            return vmStatic;
        }
    }
}
