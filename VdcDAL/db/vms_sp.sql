-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletevm("vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_static WHERE vm_guid = deletevm."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevmdynamic("vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_dynamic WHERE vm_guid = deletevmdynamic."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevmstatic("vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_static WHERE vm_guid = deletevmstatic."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevmstatistics("vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_statistics WHERE vm_guid = deletevmstatistics."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvmdynamic()
RETURNS SETOF vm_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM vm_dynamic;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvms()
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvmstatic()
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvmstatistics()
RETURNS SETOF vm_statistics
LANGUAGE sql AS $f$
    SELECT * FROM vm_statistics;
$f$;

CREATE OR REPLACE FUNCTION dbo.getrunningvmsbystoragedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE status NOT IN (-1, 0, 13, 14, 15) AND vm_guid IN (SELECT image_vm_map.vm_id FROM image_vm_map
    JOIN images ON images.image_guid = image_vm_map.image_id WHERE images.storage_id = getrunningvmsbystoragedomainid."storage_domain_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmbyhibernationimageid("image_id" text DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE hibernation_vol_handle LIKE '%' || getvmbyhibernationimageid."image_id" || '%';
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmbyimagegroupid("image_group_id" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vm_guid IN (SELECT image_vm_map.vm_id FROM image_vm_map
    JOIN images ON images.image_guid = image_vm_map.image_id WHERE images.image_group_id = getvmbyimagegroupid."image_group_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmbyimageid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vm_guid IN (SELECT vm_id FROM image_vm_map WHERE image_id = getvmbyimageid."image_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vms.vm_guid = getvmbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmdynamicbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM vm_dynamic WHERE vm_dynamic.vm_guid = getvmdynamicbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsbyadgroupnames("ad_group_names" text DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms
    WHERE vm_guid IN (SELECT tags_vm_map.vm_id FROM tags_vm_map JOIN tags_user_group_map ON tags_user_group_map.tag_id = tags_vm_map.tag_id
                        JOIN ad_groups ON ad_groups.id = tags_user_group_map.group_id
                       WHERE ad_groups.name = ANY(regexp_split_to_array(btrim(COALESCE(getvmsbyadgroupnames."ad_group_names", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsbystatus("vm_status" integer DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vms.status = getvmsbystatus."vm_status";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsbystoragedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vm_guid IN (SELECT image_vm_map.vm_id FROM image_vm_map
    JOIN images ON images.image_guid = image_vm_map.image_id WHERE images.storage_id = getvmsbystoragedomainid."storage_domain_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsbyuserid("user_id" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms
    WHERE vm_guid IN (SELECT tags_vm_map.vm_id FROM tags_vm_map JOIN tags_user_map ON tags_user_map.tag_id = tags_vm_map.tag_id
                       WHERE tags_user_map.user_id = getvmsbyuserid."user_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsbyvmtguid("vmt_guid" uuid DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vms.vmt_guid = getvmsbyvmtguid."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsdedicatedtopowerclientbyvdsid("dedicated_vm_for_vds" integer DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vms.dedicated_vm_for_vds = getvmsdedicatedtopowerclientbyvdsid."dedicated_vm_for_vds";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsdynamicrunningonvds("vds_id" integer DEFAULT NULL)
RETURNS SETOF vm_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM vm_dynamic WHERE vm_dynamic.run_on_vds = getvmsdynamicrunningonvds."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmsrunningonvds("vds_id" integer DEFAULT NULL)
RETURNS SETOF vms
LANGUAGE sql AS $f$
    SELECT * FROM vms WHERE vms.run_on_vds = getvmsrunningonvds."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstaticbygroupidandnetwork("groupId" integer DEFAULT NULL, "networkName" text DEFAULT NULL)
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static WHERE vds_group_id = getvmstaticbygroupidandnetwork."groupId"
    AND vm_guid IN (SELECT vm_guid FROM vm_interface WHERE network_name = getvmstaticbygroupidandnetwork."networkName");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstaticbyname("vm_name" text DEFAULT NULL)
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static WHERE vm_static.vm_name = getvmstaticbyname."vm_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstaticbyvdsgroup("vds_group_id" integer DEFAULT NULL)
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static WHERE vm_static.vds_group_id = getvmstaticbyvdsgroup."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstaticbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static WHERE vm_static.vm_guid = getvmstaticbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstaticwithfailbackbyvdsid("vds_id" integer DEFAULT NULL)
RETURNS SETOF vm_static
LANGUAGE sql AS $f$
    SELECT * FROM vm_static WHERE fail_back = TRUE AND dedicated_vm_for_vds = getvmstaticwithfailbackbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmstatisticsbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_statistics
LANGUAGE sql AS $f$
    SELECT * FROM vm_statistics WHERE vm_statistics.vm_guid = getvmstatisticsbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvm("vds_group_id" integer DEFAULT NULL, "description" text DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "mem_size_mb" integer DEFAULT NULL, "vm_name" text DEFAULT NULL, "domain" text DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "time_zone" text DEFAULT NULL, "fail_back" boolean DEFAULT NULL, "default_boot_sequence" integer DEFAULT NULL, "default_display_type" integer DEFAULT NULL, "priority" integer DEFAULT NULL, "vm_type" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "operation_mode" integer DEFAULT NULL, "nice_level" integer DEFAULT NULL, "hibernation_vol_handle" text DEFAULT NULL, "iso_path" text DEFAULT NULL, "origin" integer DEFAULT NULL, "num_of_sockets" integer DEFAULT NULL, "cpu_per_socket" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_static (vds_group_id, description, vm_guid, mem_size_mb, vm_name, domain, vmt_guid, time_zone, fail_back,
                           default_boot_sequence, default_display_type, priority, vm_type, hypervisor_type, operation_mode,
                           nice_level, iso_path, origin, num_of_sockets, cpu_per_socket)
    VALUES (insertvm."vds_group_id", insertvm."description", insertvm."vm_guid", insertvm."mem_size_mb", insertvm."vm_name", insertvm."domain", insertvm."vmt_guid", insertvm."time_zone", COALESCE(insertvm."fail_back", FALSE),
            COALESCE(insertvm."default_boot_sequence", 0), COALESCE(insertvm."default_display_type", 0), COALESCE(insertvm."priority", 0), COALESCE(insertvm."vm_type", 0),
            COALESCE(insertvm."hypervisor_type", 0), COALESCE(insertvm."operation_mode", 0), COALESCE(insertvm."nice_level", 0), insertvm."iso_path", insertvm."origin",
            COALESCE(insertvm."num_of_sockets", 1), COALESCE(insertvm."cpu_per_socket", 1));
    INSERT INTO vm_dynamic (vm_guid, status, hibernation_vol_handle) VALUES (insertvm."vm_guid", 0, insertvm."hibernation_vol_handle");
    INSERT INTO vm_statistics (vm_guid) VALUES (insertvm."vm_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvmdynamic("status" integer DEFAULT NULL, "app_list" text DEFAULT NULL, "display" integer DEFAULT NULL, "guest_cur_user_id" uuid DEFAULT NULL, "guest_cur_user_name" text DEFAULT NULL, "guest_last_login_time" timestamptz DEFAULT NULL, "guest_last_logout_time" timestamptz DEFAULT NULL, "guest_os" text DEFAULT NULL, "migrating_to_vds" integer DEFAULT NULL, "run_on_vds" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vm_host" text DEFAULT NULL, "vm_ip" text DEFAULT NULL, "vm_last_boot_time" timestamptz DEFAULT NULL, "vm_last_up_time" timestamptz DEFAULT NULL, "vm_pid" integer DEFAULT NULL, "acpi_enable" boolean DEFAULT NULL, "session" integer DEFAULT NULL, "display_ip" text DEFAULT NULL, "display_type" integer DEFAULT NULL, "kvm_enable" boolean DEFAULT NULL, "boot_sequence" integer DEFAULT NULL, "display_secure_port" integer DEFAULT NULL, "utc_diff" integer DEFAULT NULL, "last_vds_run_on" integer DEFAULT NULL, "client_ip" text DEFAULT NULL, "guest_requested_memory" integer DEFAULT NULL, "hibernation_vol_handle" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_dynamic (status, app_list, display, guest_cur_user_id, guest_cur_user_name, guest_last_login_time, guest_last_logout_time, guest_os, migrating_to_vds, run_on_vds, vm_guid, vm_host, vm_ip, vm_last_boot_time, vm_last_up_time, vm_pid, acpi_enable, session, display_ip, display_type, kvm_enable, boot_sequence, display_secure_port, utc_diff, last_vds_run_on, client_ip, guest_requested_memory, hibernation_vol_handle)
    VALUES (COALESCE(insertvmdynamic."status", 0), insertvmdynamic."app_list", insertvmdynamic."display", insertvmdynamic."guest_cur_user_id", insertvmdynamic."guest_cur_user_name", insertvmdynamic."guest_last_login_time", insertvmdynamic."guest_last_logout_time", insertvmdynamic."guest_os", insertvmdynamic."migrating_to_vds", insertvmdynamic."run_on_vds", insertvmdynamic."vm_guid", insertvmdynamic."vm_host", insertvmdynamic."vm_ip", insertvmdynamic."vm_last_boot_time", insertvmdynamic."vm_last_up_time", insertvmdynamic."vm_pid", insertvmdynamic."acpi_enable", insertvmdynamic."session", insertvmdynamic."display_ip", insertvmdynamic."display_type", insertvmdynamic."kvm_enable", insertvmdynamic."boot_sequence", insertvmdynamic."display_secure_port", insertvmdynamic."utc_diff", insertvmdynamic."last_vds_run_on", insertvmdynamic."client_ip", insertvmdynamic."guest_requested_memory", insertvmdynamic."hibernation_vol_handle");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvmstatic("description" text DEFAULT NULL, "mem_size_mb" integer DEFAULT NULL, "os" integer DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vm_name" text DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "domain" text DEFAULT NULL, "creation_date" timestamptz DEFAULT NULL, "num_of_monitors" integer DEFAULT NULL, "is_initialized" boolean DEFAULT NULL, "is_auto_suspend" boolean DEFAULT NULL, "num_of_sockets" integer DEFAULT NULL, "cpu_per_socket" integer DEFAULT NULL, "usb_policy" integer DEFAULT NULL, "auto_startup" boolean DEFAULT NULL, "is_stateless" boolean DEFAULT NULL, "dedicated_vm_for_vds" integer DEFAULT NULL, "time_zone" text DEFAULT NULL, "fail_back" boolean DEFAULT NULL, "default_boot_sequence" integer DEFAULT NULL, "default_display_type" integer DEFAULT NULL, "priority" integer DEFAULT NULL, "vm_type" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "operation_mode" integer DEFAULT NULL, "nice_level" integer DEFAULT NULL, "iso_path" text DEFAULT NULL, "origin" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_static (description, mem_size_mb, os, vds_group_id, vm_guid, vm_name, vmt_guid, domain, creation_date, num_of_monitors, is_initialized, is_auto_suspend, num_of_sockets, cpu_per_socket, usb_policy, auto_startup, is_stateless, dedicated_vm_for_vds, time_zone, fail_back, default_boot_sequence, default_display_type, priority, vm_type, hypervisor_type, operation_mode, nice_level, iso_path, origin)
    VALUES (insertvmstatic."description", insertvmstatic."mem_size_mb", COALESCE(insertvmstatic."os", 0), insertvmstatic."vds_group_id", insertvmstatic."vm_guid", insertvmstatic."vm_name", insertvmstatic."vmt_guid", insertvmstatic."domain", insertvmstatic."creation_date", COALESCE(insertvmstatic."num_of_monitors", 1), insertvmstatic."is_initialized", insertvmstatic."is_auto_suspend", COALESCE(insertvmstatic."num_of_sockets", 1), COALESCE(insertvmstatic."cpu_per_socket", 1), insertvmstatic."usb_policy", insertvmstatic."auto_startup", insertvmstatic."is_stateless", insertvmstatic."dedicated_vm_for_vds", insertvmstatic."time_zone", COALESCE(insertvmstatic."fail_back", false), COALESCE(insertvmstatic."default_boot_sequence", 0), COALESCE(insertvmstatic."default_display_type", 0), COALESCE(insertvmstatic."priority", 0), COALESCE(insertvmstatic."vm_type", 0), COALESCE(insertvmstatic."hypervisor_type", 0), COALESCE(insertvmstatic."operation_mode", 0), COALESCE(insertvmstatic."nice_level", 0), insertvmstatic."iso_path", insertvmstatic."origin");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvmstatistics("cpu_sys" numeric DEFAULT NULL, "cpu_user" numeric DEFAULT NULL, "elapsed_time" numeric DEFAULT NULL, "usage_cpu_percent" integer DEFAULT NULL, "usage_mem_percent" integer DEFAULT NULL, "usage_network_percent" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_statistics (cpu_sys, cpu_user, elapsed_time, usage_cpu_percent, usage_mem_percent, usage_network_percent, vm_guid)
    VALUES (insertvmstatistics."cpu_sys", insertvmstatistics."cpu_user", insertvmstatistics."elapsed_time", insertvmstatistics."usage_cpu_percent", insertvmstatistics."usage_mem_percent", insertvmstatistics."usage_network_percent", insertvmstatistics."vm_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmdynamic("status" integer DEFAULT NULL, "app_list" text DEFAULT NULL, "display" integer DEFAULT NULL, "guest_cur_user_id" uuid DEFAULT NULL, "guest_cur_user_name" text DEFAULT NULL, "guest_last_login_time" timestamptz DEFAULT NULL, "guest_last_logout_time" timestamptz DEFAULT NULL, "guest_os" text DEFAULT NULL, "migrating_to_vds" integer DEFAULT NULL, "run_on_vds" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vm_host" text DEFAULT NULL, "vm_ip" text DEFAULT NULL, "vm_last_boot_time" timestamptz DEFAULT NULL, "vm_last_up_time" timestamptz DEFAULT NULL, "vm_pid" integer DEFAULT NULL, "acpi_enable" boolean DEFAULT NULL, "session" integer DEFAULT NULL, "display_ip" text DEFAULT NULL, "display_type" integer DEFAULT NULL, "kvm_enable" boolean DEFAULT NULL, "boot_sequence" integer DEFAULT NULL, "display_secure_port" integer DEFAULT NULL, "utc_diff" integer DEFAULT NULL, "last_vds_run_on" integer DEFAULT NULL, "client_ip" text DEFAULT NULL, "guest_requested_memory" integer DEFAULT NULL, "hibernation_vol_handle" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_dynamic SET status = updatevmdynamic."status", app_list = updatevmdynamic."app_list", display = updatevmdynamic."display", guest_cur_user_id = updatevmdynamic."guest_cur_user_id", guest_cur_user_name = updatevmdynamic."guest_cur_user_name", guest_last_login_time = updatevmdynamic."guest_last_login_time", guest_last_logout_time = updatevmdynamic."guest_last_logout_time", guest_os = updatevmdynamic."guest_os", migrating_to_vds = updatevmdynamic."migrating_to_vds", run_on_vds = updatevmdynamic."run_on_vds", vm_host = updatevmdynamic."vm_host", vm_ip = updatevmdynamic."vm_ip", vm_last_boot_time = updatevmdynamic."vm_last_boot_time", vm_last_up_time = updatevmdynamic."vm_last_up_time", vm_pid = updatevmdynamic."vm_pid", acpi_enable = updatevmdynamic."acpi_enable", session = updatevmdynamic."session", display_ip = updatevmdynamic."display_ip", display_type = updatevmdynamic."display_type", kvm_enable = updatevmdynamic."kvm_enable", boot_sequence = updatevmdynamic."boot_sequence", display_secure_port = updatevmdynamic."display_secure_port", utc_diff = updatevmdynamic."utc_diff", last_vds_run_on = updatevmdynamic."last_vds_run_on", client_ip = updatevmdynamic."client_ip", guest_requested_memory = updatevmdynamic."guest_requested_memory", hibernation_vol_handle = updatevmdynamic."hibernation_vol_handle"
    WHERE vm_guid = updatevmdynamic."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmstatic("description" text DEFAULT NULL, "mem_size_mb" integer DEFAULT NULL, "os" integer DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vm_name" text DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "domain" text DEFAULT NULL, "creation_date" timestamptz DEFAULT NULL, "num_of_monitors" integer DEFAULT NULL, "is_initialized" boolean DEFAULT NULL, "is_auto_suspend" boolean DEFAULT NULL, "num_of_sockets" integer DEFAULT NULL, "cpu_per_socket" integer DEFAULT NULL, "usb_policy" integer DEFAULT NULL, "auto_startup" boolean DEFAULT NULL, "is_stateless" boolean DEFAULT NULL, "dedicated_vm_for_vds" integer DEFAULT NULL, "time_zone" text DEFAULT NULL, "fail_back" boolean DEFAULT NULL, "default_boot_sequence" integer DEFAULT NULL, "default_display_type" integer DEFAULT NULL, "priority" integer DEFAULT NULL, "vm_type" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "operation_mode" integer DEFAULT NULL, "nice_level" integer DEFAULT NULL, "iso_path" text DEFAULT NULL, "origin" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_static SET description = updatevmstatic."description", mem_size_mb = updatevmstatic."mem_size_mb", os = updatevmstatic."os", vds_group_id = updatevmstatic."vds_group_id", vm_name = updatevmstatic."vm_name", vmt_guid = updatevmstatic."vmt_guid", domain = updatevmstatic."domain", creation_date = updatevmstatic."creation_date", num_of_monitors = updatevmstatic."num_of_monitors", is_initialized = updatevmstatic."is_initialized", is_auto_suspend = updatevmstatic."is_auto_suspend", num_of_sockets = updatevmstatic."num_of_sockets", cpu_per_socket = updatevmstatic."cpu_per_socket", usb_policy = updatevmstatic."usb_policy", auto_startup = updatevmstatic."auto_startup", is_stateless = updatevmstatic."is_stateless", dedicated_vm_for_vds = updatevmstatic."dedicated_vm_for_vds", time_zone = updatevmstatic."time_zone", fail_back = updatevmstatic."fail_back", default_boot_sequence = updatevmstatic."default_boot_sequence", default_display_type = updatevmstatic."default_display_type", priority = updatevmstatic."priority", vm_type = updatevmstatic."vm_type", hypervisor_type = updatevmstatic."hypervisor_type", operation_mode = updatevmstatic."operation_mode", nice_level = updatevmstatic."nice_level", iso_path = updatevmstatic."iso_path", origin = updatevmstatic."origin"
    WHERE vm_guid = updatevmstatic."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmstatistics("cpu_sys" numeric DEFAULT NULL, "cpu_user" numeric DEFAULT NULL, "elapsed_time" numeric DEFAULT NULL, "usage_cpu_percent" integer DEFAULT NULL, "usage_mem_percent" integer DEFAULT NULL, "usage_network_percent" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_statistics SET cpu_sys = updatevmstatistics."cpu_sys", cpu_user = updatevmstatistics."cpu_user", elapsed_time = updatevmstatistics."elapsed_time", usage_cpu_percent = updatevmstatistics."usage_cpu_percent", usage_mem_percent = updatevmstatistics."usage_mem_percent", usage_network_percent = updatevmstatistics."usage_network_percent"
    WHERE vm_guid = updatevmstatistics."vm_guid";
$f$;
