-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletevds("vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_static WHERE vds_id = deletevds."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevds_spm_id_map("vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_spm_id_map WHERE vds_id = deletevds_spm_id_map."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevdsdynamic("vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_dynamic WHERE vds_id = deletevdsdynamic."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevdsgroup("vds_group_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_groups WHERE vds_group_id = deletevdsgroup."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevdsstatic("vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_static WHERE vds_id = deletevdsstatic."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevdsstatistics("vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_statistics WHERE vds_id = deletevdsstatistics."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvds()
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvds_spm_id_map()
RETURNS SETOF vds_spm_id_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_spm_id_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvdsdynamic()
RETURNS SETOF vds_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM vds_dynamic;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvdsgroups()
RETURNS SETOF vds_groups
LANGUAGE sql AS $f$
    SELECT * FROM vds_groups;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvdsstatic()
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvdsstatistics()
RETURNS SETOF vds_statistics
LANGUAGE sql AS $f$
    SELECT * FROM vds_statistics;
$f$;

CREATE OR REPLACE FUNCTION dbo.getvds_spm_id_mapbystorage_pool_id("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF vds_spm_id_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_spm_id_map WHERE vds_spm_id_map.storage_pool_id = getvds_spm_id_mapbystorage_pool_id."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvds_spm_id_mapbystorage_pool_idandbyvds_spm_id("storage_pool_id" uuid DEFAULT NULL, "vds_spm_id" integer DEFAULT NULL)
RETURNS SETOF vds_spm_id_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_spm_id_map WHERE vds_spm_id_map.storage_pool_id = getvds_spm_id_mapbystorage_pool_idandbyvds_spm_id."storage_pool_id" AND vds_spm_id_map.vds_spm_id = getvds_spm_id_mapbystorage_pool_idandbyvds_spm_id."vds_spm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvds_spm_id_mapbyvds_id("vds_id" integer DEFAULT NULL)
RETURNS SETOF vds_spm_id_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_spm_id_map WHERE vds_spm_id_map.vds_id = getvds_spm_id_mapbyvds_id."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbyhostname("host_name" text DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.host_name = getvdsbyhostname."host_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbyip("ip" text DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.ip = getvdsbyip."ip";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbyname("vds_name" text DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.vds_name = getvdsbyname."vds_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbytype("vds_type" integer DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.vds_type = getvdsbytype."vds_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbyuniqueid("vds_unique_id" text DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.vds_unique_id = getvdsbyuniqueid."vds_unique_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsbyvdsid("vds_id" integer DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds.vds_id = getvdsbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsdynamicbyvdsid("vds_id" integer DEFAULT NULL)
RETURNS SETOF vds_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM vds_dynamic WHERE vds_dynamic.vds_id = getvdsdynamicbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsgroupbyvdsgroupid("vds_group_id" integer DEFAULT NULL)
RETURNS SETOF vds_groups
LANGUAGE sql AS $f$
    SELECT * FROM vds_groups WHERE vds_groups.vds_group_id = getvdsgroupbyvdsgroupid."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsgroupbyvdsgroupname("vds_group_name" text DEFAULT NULL)
RETURNS SETOF vds_groups
LANGUAGE sql AS $f$
    SELECT * FROM vds_groups WHERE vds_groups.name = getvdsgroupbyvdsgroupname."vds_group_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsgroupsbystoragepoolid("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF vds_groups
LANGUAGE sql AS $f$
    SELECT * FROM vds_groups WHERE vds_groups.storage_pool_id = getvdsgroupsbystoragepoolid."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstaticbyhostname("host_name" text DEFAULT NULL)
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static WHERE vds_static.host_name = getvdsstaticbyhostname."host_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstaticbyip("ip" text DEFAULT NULL)
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static WHERE vds_static.ip = getvdsstaticbyip."ip";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstaticbyvdsgroupid("vds_group_id" integer DEFAULT NULL)
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static WHERE vds_static.vds_group_id = getvdsstaticbyvdsgroupid."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstaticbyvdsid("vds_id" integer DEFAULT NULL)
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static WHERE vds_static.vds_id = getvdsstaticbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstaticbyvdsname("vds_name" text DEFAULT NULL)
RETURNS SETOF vds_static
LANGUAGE sql AS $f$
    SELECT * FROM vds_static WHERE vds_static.vds_name = getvdsstaticbyvdsname."vds_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdsstatisticsbyvdsid("vds_id" integer DEFAULT NULL)
RETURNS SETOF vds_statistics
LANGUAGE sql AS $f$
    SELECT * FROM vds_statistics WHERE vds_statistics.vds_id = getvdsstatisticsbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdswithoutmigratingvmsbyvdsgroupid("vds_group_id" integer DEFAULT NULL)
RETURNS SETOF vds
LANGUAGE sql AS $f$
    SELECT * FROM vds WHERE vds_group_id = getvdswithoutmigratingvmsbyvdsgroupid."vds_group_id"
    AND NOT EXISTS (SELECT 1 FROM vm_dynamic WHERE vm_dynamic.status IN (5, 6)
                     AND (vm_dynamic.run_on_vds = vds.vds_id OR vm_dynamic.migrating_to_vds = vds.vds_id));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvds("host_name" text DEFAULT NULL, "ip" text DEFAULT NULL, "vds_unique_id" text DEFAULT NULL, "port" integer DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "vds_name" text DEFAULT NULL, "server_SSL_enabled" boolean DEFAULT NULL, "vds_strength" integer DEFAULT NULL, "pm_type" text DEFAULT NULL, "pm_user" text DEFAULT NULL, "pm_password" text DEFAULT NULL, "pm_port" integer DEFAULT NULL, "pm_options" text DEFAULT NULL, "pm_enabled" boolean DEFAULT NULL, OUT "vds_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO vds_static (host_name, ip, vds_unique_id, port, vds_group_id, vds_name, server_ssl_enabled, vds_strength,
                            pm_type, pm_user, pm_password, pm_port, pm_options, pm_enabled)
    VALUES (insertvds."host_name", insertvds."ip", insertvds."vds_unique_id", COALESCE(insertvds."port", 54321), insertvds."vds_group_id", insertvds."vds_name", insertvds."server_SSL_enabled",
            COALESCE(insertvds."vds_strength", 100), insertvds."pm_type", insertvds."pm_user", insertvds."pm_password", insertvds."pm_port", insertvds."pm_options", COALESCE(insertvds."pm_enabled", FALSE));
    INSERT INTO vds_dynamic (vds_id) VALUES (currval(pg_get_serial_sequence('vds_static', 'vds_id')));
    INSERT INTO vds_statistics (vds_id) VALUES (currval(pg_get_serial_sequence('vds_static', 'vds_id')));
    SELECT currval(pg_get_serial_sequence('vds_static', 'vds_id'))::INTEGER;
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvds_spm_id_map("vds_spm_id" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vds_spm_id_map (vds_spm_id, vds_id, storage_pool_id)
    VALUES (insertvds_spm_id_map."vds_spm_id", insertvds_spm_id_map."vds_id", insertvds_spm_id_map."storage_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvdsdynamic("cpu_cores" integer DEFAULT NULL, "cpu_sockets" integer DEFAULT NULL, "cpu_model" text DEFAULT NULL, "cpu_speed_mh" numeric DEFAULT NULL, "if_total_speed" text DEFAULT NULL, "kvm_enabled" boolean DEFAULT NULL, "mem_commited" integer DEFAULT NULL, "physical_mem_mb" integer DEFAULT NULL, "status" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vm_active" integer DEFAULT NULL, "vm_count" integer DEFAULT NULL, "vms_cores_count" integer DEFAULT NULL, "vm_migrating" integer DEFAULT NULL, "reserved_mem" integer DEFAULT NULL, "guest_overhead" integer DEFAULT NULL, "software_version" text DEFAULT NULL, "version_name" text DEFAULT NULL, "build_name" text DEFAULT NULL, "previous_status" integer DEFAULT NULL, "cpu_flags" text DEFAULT NULL, "cpu_over_commit_time_stamp" timestamptz DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "pending_vcpus_count" integer DEFAULT NULL, "net_config_dirty" boolean DEFAULT NULL, "supported_cluster_levels" text DEFAULT NULL, "supported_rhevms" text DEFAULT NULL, "host_os" text DEFAULT NULL, "kvm_version" text DEFAULT NULL, "spice_version" text DEFAULT NULL, "kernel_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vds_dynamic (cpu_cores, cpu_sockets, cpu_model, cpu_speed_mh, if_total_speed, kvm_enabled, mem_commited, physical_mem_mb, status, vds_id, vm_active, vm_count, vms_cores_count, vm_migrating, reserved_mem, guest_overhead, software_version, version_name, build_name, previous_status, cpu_flags, cpu_over_commit_time_stamp, hypervisor_type, pending_vcpus_count, net_config_dirty, supported_cluster_levels, supported_rhevms, host_os, kvm_version, spice_version, kernel_version)
    VALUES (insertvdsdynamic."cpu_cores", insertvdsdynamic."cpu_sockets", insertvdsdynamic."cpu_model", insertvdsdynamic."cpu_speed_mh", insertvdsdynamic."if_total_speed", insertvdsdynamic."kvm_enabled", insertvdsdynamic."mem_commited", insertvdsdynamic."physical_mem_mb", COALESCE(insertvdsdynamic."status", 0), insertvdsdynamic."vds_id", insertvdsdynamic."vm_active", COALESCE(insertvdsdynamic."vm_count", 0), insertvdsdynamic."vms_cores_count", insertvdsdynamic."vm_migrating", insertvdsdynamic."reserved_mem", insertvdsdynamic."guest_overhead", insertvdsdynamic."software_version", insertvdsdynamic."version_name", insertvdsdynamic."build_name", insertvdsdynamic."previous_status", insertvdsdynamic."cpu_flags", insertvdsdynamic."cpu_over_commit_time_stamp", insertvdsdynamic."hypervisor_type", insertvdsdynamic."pending_vcpus_count", insertvdsdynamic."net_config_dirty", insertvdsdynamic."supported_cluster_levels", insertvdsdynamic."supported_rhevms", insertvdsdynamic."host_os", insertvdsdynamic."kvm_version", insertvdsdynamic."spice_version", insertvdsdynamic."kernel_version");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvdsgroups("name" text DEFAULT NULL, "description" text DEFAULT NULL, "cpu_name" text DEFAULT NULL, "selection_algorithm" integer DEFAULT NULL, "high_utilization" integer DEFAULT NULL, "low_utilization" integer DEFAULT NULL, "cpu_over_commit_duration_minutes" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "is_initialized" boolean DEFAULT NULL, "max_vds_memory_over_commit" integer DEFAULT NULL, "compatibility_version" text DEFAULT NULL, OUT "vds_group_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO vds_groups (name, description, cpu_name, selection_algorithm, high_utilization, low_utilization, cpu_over_commit_duration_minutes, hypervisor_type, storage_pool_id, is_initialized, max_vds_memory_over_commit, compatibility_version)
    VALUES (insertvdsgroups."name", insertvdsgroups."description", insertvdsgroups."cpu_name", COALESCE(insertvdsgroups."selection_algorithm", 0), COALESCE(insertvdsgroups."high_utilization", 75), COALESCE(insertvdsgroups."low_utilization", 0), COALESCE(insertvdsgroups."cpu_over_commit_duration_minutes", 2), COALESCE(insertvdsgroups."hypervisor_type", 0), insertvdsgroups."storage_pool_id", COALESCE(insertvdsgroups."is_initialized", false), COALESCE(insertvdsgroups."max_vds_memory_over_commit", 100), COALESCE(insertvdsgroups."compatibility_version", '2.2'::character varying))
    RETURNING vds_group_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvdsstatic("host_name" text DEFAULT NULL, "ip" text DEFAULT NULL, "vds_unique_id" text DEFAULT NULL, "port" integer DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "vds_name" text DEFAULT NULL, "vds_type" integer DEFAULT NULL, "subnet_mask" text DEFAULT NULL, "server_SSL_enabled" boolean DEFAULT NULL, "vds_strength" integer DEFAULT NULL, "pm_type" text DEFAULT NULL, "pm_user" text DEFAULT NULL, "pm_password" text DEFAULT NULL, "pm_port" integer DEFAULT NULL, "pm_options" text DEFAULT NULL, "pm_enabled" boolean DEFAULT NULL, OUT "vds_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO vds_static (host_name, ip, vds_unique_id, port, vds_group_id, vds_name, vds_type, subnet_mask, server_ssl_enabled, vds_strength, pm_type, pm_user, pm_password, pm_port, pm_options, pm_enabled)
    VALUES (insertvdsstatic."host_name", insertvdsstatic."ip", insertvdsstatic."vds_unique_id", COALESCE(insertvdsstatic."port", 54321), insertvdsstatic."vds_group_id", insertvdsstatic."vds_name", COALESCE(insertvdsstatic."vds_type", 0), insertvdsstatic."subnet_mask", insertvdsstatic."server_SSL_enabled", COALESCE(insertvdsstatic."vds_strength", 100), insertvdsstatic."pm_type", insertvdsstatic."pm_user", insertvdsstatic."pm_password", insertvdsstatic."pm_port", insertvdsstatic."pm_options", COALESCE(insertvdsstatic."pm_enabled", false))
    RETURNING vds_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvdsstatistics("cpu_idle" numeric DEFAULT NULL, "cpu_load" numeric DEFAULT NULL, "cpu_sys" numeric DEFAULT NULL, "cpu_user" numeric DEFAULT NULL, "usage_cpu_percent" integer DEFAULT NULL, "usage_mem_percent" integer DEFAULT NULL, "usage_network_percent" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "mem_available" integer DEFAULT NULL, "mem_shared" integer DEFAULT NULL, "swap_free" bigint DEFAULT NULL, "swap_total" bigint DEFAULT NULL, "ksm_cpu_percent" integer DEFAULT NULL, "ksm_pages" bigint DEFAULT NULL, "ksm_state" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vds_statistics (cpu_idle, cpu_load, cpu_sys, cpu_user, usage_cpu_percent, usage_mem_percent, usage_network_percent, vds_id, mem_available, mem_shared, swap_free, swap_total, ksm_cpu_percent, ksm_pages, ksm_state)
    VALUES (insertvdsstatistics."cpu_idle", insertvdsstatistics."cpu_load", insertvdsstatistics."cpu_sys", insertvdsstatistics."cpu_user", insertvdsstatistics."usage_cpu_percent", insertvdsstatistics."usage_mem_percent", insertvdsstatistics."usage_network_percent", insertvdsstatistics."vds_id", insertvdsstatistics."mem_available", insertvdsstatistics."mem_shared", insertvdsstatistics."swap_free", insertvdsstatistics."swap_total", insertvdsstatistics."ksm_cpu_percent", insertvdsstatistics."ksm_pages", insertvdsstatistics."ksm_state");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdsdynamic("cpu_cores" integer DEFAULT NULL, "cpu_sockets" integer DEFAULT NULL, "cpu_model" text DEFAULT NULL, "cpu_speed_mh" numeric DEFAULT NULL, "if_total_speed" text DEFAULT NULL, "kvm_enabled" boolean DEFAULT NULL, "mem_commited" integer DEFAULT NULL, "physical_mem_mb" integer DEFAULT NULL, "status" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vm_active" integer DEFAULT NULL, "vm_count" integer DEFAULT NULL, "vms_cores_count" integer DEFAULT NULL, "vm_migrating" integer DEFAULT NULL, "reserved_mem" integer DEFAULT NULL, "guest_overhead" integer DEFAULT NULL, "software_version" text DEFAULT NULL, "version_name" text DEFAULT NULL, "build_name" text DEFAULT NULL, "previous_status" integer DEFAULT NULL, "cpu_flags" text DEFAULT NULL, "cpu_over_commit_time_stamp" timestamptz DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "pending_vcpus_count" integer DEFAULT NULL, "net_config_dirty" boolean DEFAULT NULL, "supported_cluster_levels" text DEFAULT NULL, "supported_rhevms" text DEFAULT NULL, "host_os" text DEFAULT NULL, "kvm_version" text DEFAULT NULL, "spice_version" text DEFAULT NULL, "kernel_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vds_dynamic SET cpu_cores = updatevdsdynamic."cpu_cores", cpu_sockets = updatevdsdynamic."cpu_sockets", cpu_model = updatevdsdynamic."cpu_model", cpu_speed_mh = updatevdsdynamic."cpu_speed_mh", if_total_speed = updatevdsdynamic."if_total_speed", kvm_enabled = updatevdsdynamic."kvm_enabled", mem_commited = updatevdsdynamic."mem_commited", physical_mem_mb = updatevdsdynamic."physical_mem_mb", status = updatevdsdynamic."status", vm_active = updatevdsdynamic."vm_active", vm_count = updatevdsdynamic."vm_count", vms_cores_count = updatevdsdynamic."vms_cores_count", vm_migrating = updatevdsdynamic."vm_migrating", reserved_mem = updatevdsdynamic."reserved_mem", guest_overhead = updatevdsdynamic."guest_overhead", software_version = updatevdsdynamic."software_version", version_name = updatevdsdynamic."version_name", build_name = updatevdsdynamic."build_name", previous_status = updatevdsdynamic."previous_status", cpu_flags = updatevdsdynamic."cpu_flags", cpu_over_commit_time_stamp = updatevdsdynamic."cpu_over_commit_time_stamp", hypervisor_type = updatevdsdynamic."hypervisor_type", pending_vcpus_count = updatevdsdynamic."pending_vcpus_count", net_config_dirty = updatevdsdynamic."net_config_dirty", supported_cluster_levels = updatevdsdynamic."supported_cluster_levels", supported_rhevms = updatevdsdynamic."supported_rhevms", host_os = updatevdsdynamic."host_os", kvm_version = updatevdsdynamic."kvm_version", spice_version = updatevdsdynamic."spice_version", kernel_version = updatevdsdynamic."kernel_version"
    WHERE vds_id = updatevdsdynamic."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdsgroup("vds_group_id" integer DEFAULT NULL, "name" text DEFAULT NULL, "description" text DEFAULT NULL, "cpu_name" text DEFAULT NULL, "selection_algorithm" integer DEFAULT NULL, "high_utilization" integer DEFAULT NULL, "low_utilization" integer DEFAULT NULL, "cpu_over_commit_duration_minutes" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "is_initialized" boolean DEFAULT NULL, "max_vds_memory_over_commit" integer DEFAULT NULL, "compatibility_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vds_groups SET name = updatevdsgroup."name", description = updatevdsgroup."description", cpu_name = updatevdsgroup."cpu_name", selection_algorithm = updatevdsgroup."selection_algorithm", high_utilization = updatevdsgroup."high_utilization", low_utilization = updatevdsgroup."low_utilization", cpu_over_commit_duration_minutes = updatevdsgroup."cpu_over_commit_duration_minutes", hypervisor_type = updatevdsgroup."hypervisor_type", storage_pool_id = updatevdsgroup."storage_pool_id", is_initialized = updatevdsgroup."is_initialized", max_vds_memory_over_commit = updatevdsgroup."max_vds_memory_over_commit", compatibility_version = updatevdsgroup."compatibility_version"
    WHERE vds_group_id = updatevdsgroup."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdsstatic("vds_id" integer DEFAULT NULL, "host_name" text DEFAULT NULL, "ip" text DEFAULT NULL, "vds_unique_id" text DEFAULT NULL, "port" integer DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "vds_name" text DEFAULT NULL, "vds_type" integer DEFAULT NULL, "subnet_mask" text DEFAULT NULL, "server_SSL_enabled" boolean DEFAULT NULL, "vds_strength" integer DEFAULT NULL, "pm_type" text DEFAULT NULL, "pm_user" text DEFAULT NULL, "pm_password" text DEFAULT NULL, "pm_port" integer DEFAULT NULL, "pm_options" text DEFAULT NULL, "pm_enabled" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vds_static SET host_name = updatevdsstatic."host_name", ip = updatevdsstatic."ip", vds_unique_id = updatevdsstatic."vds_unique_id", port = updatevdsstatic."port", vds_group_id = updatevdsstatic."vds_group_id", vds_name = updatevdsstatic."vds_name", vds_type = updatevdsstatic."vds_type", subnet_mask = updatevdsstatic."subnet_mask", server_ssl_enabled = updatevdsstatic."server_SSL_enabled", vds_strength = updatevdsstatic."vds_strength", pm_type = updatevdsstatic."pm_type", pm_user = updatevdsstatic."pm_user", pm_password = updatevdsstatic."pm_password", pm_port = updatevdsstatic."pm_port", pm_options = updatevdsstatic."pm_options", pm_enabled = updatevdsstatic."pm_enabled"
    WHERE vds_id = updatevdsstatic."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdsstatistics("cpu_idle" numeric DEFAULT NULL, "cpu_load" numeric DEFAULT NULL, "cpu_sys" numeric DEFAULT NULL, "cpu_user" numeric DEFAULT NULL, "usage_cpu_percent" integer DEFAULT NULL, "usage_mem_percent" integer DEFAULT NULL, "usage_network_percent" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "mem_available" integer DEFAULT NULL, "mem_shared" integer DEFAULT NULL, "swap_free" bigint DEFAULT NULL, "swap_total" bigint DEFAULT NULL, "ksm_cpu_percent" integer DEFAULT NULL, "ksm_pages" bigint DEFAULT NULL, "ksm_state" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vds_statistics SET cpu_idle = updatevdsstatistics."cpu_idle", cpu_load = updatevdsstatistics."cpu_load", cpu_sys = updatevdsstatistics."cpu_sys", cpu_user = updatevdsstatistics."cpu_user", usage_cpu_percent = updatevdsstatistics."usage_cpu_percent", usage_mem_percent = updatevdsstatistics."usage_mem_percent", usage_network_percent = updatevdsstatistics."usage_network_percent", mem_available = updatevdsstatistics."mem_available", mem_shared = updatevdsstatistics."mem_shared", swap_free = updatevdsstatistics."swap_free", swap_total = updatevdsstatistics."swap_total", ksm_cpu_percent = updatevdsstatistics."ksm_cpu_percent", ksm_pages = updatevdsstatistics."ksm_pages", ksm_state = updatevdsstatistics."ksm_state"
    WHERE vds_id = updatevdsstatistics."vds_id";
$f$;
