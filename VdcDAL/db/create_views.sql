-- Views of the data layer (PostgreSQL). Re-runnable: every view is CREATE OR REPLACE.
-- The stored functions in *_sp.sql return rows of these views; the search backend reads
-- vds, vms, vm_templates_view, vdc_users, audit_log, vm_pools_view, storage_domains and the
-- *_with_tags views.

CREATE OR REPLACE VIEW vds_groups_view AS
SELECT vds_groups.*, storage_pool.name AS storage_pool_name
FROM vds_groups
LEFT JOIN storage_pool ON vds_groups.storage_pool_id = storage_pool.id;

CREATE OR REPLACE VIEW vds AS
SELECT vds_groups.name AS vds_group_name, vds_groups.description AS vds_group_description,
       vds_groups.cpu_name AS vds_group_cpu_name, vds_groups.selection_algorithm,
       vds_groups.high_utilization, vds_groups.low_utilization,
       vds_groups.cpu_over_commit_duration_minutes, vds_groups.max_vds_memory_over_commit,
       vds_groups.storage_pool_id, storage_pool.name AS storage_pool_name,
       vds_groups.compatibility_version AS vds_group_compatibility_version,
       vds_static.vds_id, vds_static.vds_name, vds_static.ip, vds_static.vds_unique_id,
       vds_static.host_name, vds_static.port, vds_static.vds_group_id,
       vds_static.server_ssl_enabled, vds_static.vds_type, vds_static.vds_strength,
       vds_static.subnet_mask, vds_static.pm_type, vds_static.pm_user, vds_static.pm_password,
       vds_static.pm_port, vds_static.pm_options, vds_static.pm_enabled,
       COALESCE(vds_dynamic.status, 0) AS status, vds_dynamic.cpu_cores, vds_dynamic.cpu_sockets,
       vds_dynamic.cpu_model, vds_dynamic.cpu_speed_mh, vds_dynamic.if_total_speed,
       vds_dynamic.kvm_enabled, vds_dynamic.physical_mem_mb, vds_dynamic.mem_commited,
       vds_dynamic.vm_active, COALESCE(vds_dynamic.vm_count, 0) AS vm_count,
       vds_dynamic.vm_migrating, vds_dynamic.vms_cores_count, vds_dynamic.reserved_mem,
       vds_dynamic.guest_overhead, vds_dynamic.software_version, vds_dynamic.version_name,
       vds_dynamic.build_name, vds_dynamic.previous_status, vds_dynamic.cpu_flags,
       vds_dynamic.cpu_over_commit_time_stamp,
       COALESCE(vds_dynamic.hypervisor_type, vds_groups.hypervisor_type) AS hypervisor_type,
       vds_groups.is_initialized, vds_dynamic.pending_vcpus_count, vds_dynamic.net_config_dirty,
       vds_dynamic.supported_cluster_levels, vds_dynamic.supported_rhevms, vds_dynamic.host_os,
       vds_dynamic.kvm_version, vds_dynamic.spice_version, vds_dynamic.kernel_version,
       vds_statistics.cpu_idle, vds_statistics.cpu_load, vds_statistics.cpu_sys,
       vds_statistics.cpu_user, vds_statistics.usage_mem_percent, vds_statistics.usage_cpu_percent,
       vds_statistics.usage_network_percent, vds_statistics.mem_available, vds_statistics.mem_shared,
       vds_statistics.swap_free, vds_statistics.swap_total, vds_statistics.ksm_cpu_percent,
       vds_statistics.ksm_pages, vds_statistics.ksm_state,
       vds_spm_id_map.vds_spm_id,
       CASE WHEN storage_pool.spm_vds_id = vds_static.vds_id THEN 2 ELSE 0 END AS spm_status
FROM vds_static
JOIN vds_groups ON vds_static.vds_group_id = vds_groups.vds_group_id
LEFT JOIN vds_dynamic ON vds_static.vds_id = vds_dynamic.vds_id
LEFT JOIN vds_statistics ON vds_static.vds_id = vds_statistics.vds_id
LEFT JOIN storage_pool ON vds_groups.storage_pool_id = storage_pool.id
LEFT JOIN vds_spm_id_map ON vds_static.vds_id = vds_spm_id_map.vds_id;

CREATE OR REPLACE VIEW vds_with_tags AS
SELECT vds.*, tags.tag_name, tags.tag_id
FROM vds
LEFT JOIN tags_vds_map ON vds.vds_id = tags_vds_map.vds_id
LEFT JOIN tags ON tags_vds_map.tag_id = tags.tag_id;

CREATE OR REPLACE VIEW vm_templates_view AS
SELECT vm_templates.*, vds_groups.name AS vds_group_name, vds_groups.storage_pool_id,
       storage_pool.name AS storage_pool_name
FROM vm_templates
LEFT JOIN vds_groups ON vm_templates.vds_group_id = vds_groups.vds_group_id
LEFT JOIN storage_pool ON vds_groups.storage_pool_id = storage_pool.id;

CREATE OR REPLACE VIEW vm_templates_storage_domain AS
SELECT DISTINCT vm_templates_view.*, images.storage_id AS storage_id
FROM vm_templates_view
JOIN image_templates ON vm_templates_view.vmt_guid = image_templates.vmt_guid
JOIN images ON images.image_guid = image_templates.it_guid;

CREATE OR REPLACE VIEW vms AS
SELECT vm_static.vm_name, vm_static.mem_size_mb AS vm_mem_size_mb, vm_static.vmt_guid,
       vm_static.os AS vm_os, vm_static.description AS vm_description, vm_static.vds_group_id,
       vm_static.domain AS vm_domain, vm_static.creation_date AS vm_creation_date,
       vm_static.num_of_monitors, vm_static.is_initialized, vm_static.is_auto_suspend,
       vm_static.num_of_sockets, vm_static.cpu_per_socket, vm_static.usb_policy,
       vm_static.time_zone, vm_static.is_stateless, vm_static.fail_back,
       vm_static.dedicated_vm_for_vds, vm_static.auto_startup, vm_static.default_boot_sequence,
       vm_static.default_display_type, vm_static.priority, vm_static.vm_type,
       vm_static.hypervisor_type, vm_static.operation_mode, vm_static.nice_level,
       vm_static.iso_path, vm_static.origin,
       vds_groups.name AS vds_group_name, vds_groups.description AS vds_group_description,
       vds_groups.cpu_name AS vds_group_cpu_name, vds_groups.selection_algorithm,
       vds_groups.storage_pool_id, storage_pool.name AS storage_pool_name,
       vds_groups.compatibility_version AS vds_group_compatibility_version,
       vm_templates.name AS vmt_name, vm_templates.mem_size_mb AS vmt_mem_size_mb,
       vm_templates.os AS vmt_os, vm_templates.creation_date AS vmt_creation_date,
       vm_templates.child_count AS vmt_child_count,
       vm_templates.num_of_sockets * vm_templates.cpu_per_socket AS vmt_num_of_cpus,
       vm_templates.num_of_sockets AS vmt_num_of_sockets,
       vm_templates.cpu_per_socket AS vmt_cpu_per_socket,
       vm_templates.description AS vmt_description,
       vm_static.vm_guid,
       COALESCE(vm_dynamic.status, 0) AS status, vm_dynamic.vm_ip, vm_dynamic.vm_host,
       vm_dynamic.vm_pid, vm_dynamic.vm_last_up_time, vm_dynamic.vm_last_boot_time,
       vm_dynamic.guest_cur_user_name, vm_dynamic.guest_cur_user_id,
       vm_dynamic.guest_last_login_time, vm_dynamic.guest_last_logout_time, vm_dynamic.guest_os,
       vm_dynamic.run_on_vds, vm_dynamic.migrating_to_vds, vm_dynamic.app_list, vm_dynamic.display,
       vm_dynamic.acpi_enable, vm_dynamic.session, vm_dynamic.display_ip, vm_dynamic.display_type,
       vm_dynamic.kvm_enable, vm_dynamic.boot_sequence, vm_dynamic.display_secure_port,
       vm_dynamic.utc_diff, vm_dynamic.last_vds_run_on, vm_dynamic.client_ip,
       vm_dynamic.guest_requested_memory, vm_dynamic.hibernation_vol_handle,
       vds_static.vds_name AS run_on_vds_name,
       vm_statistics.cpu_user, vm_statistics.cpu_sys, vm_statistics.elapsed_time,
       vm_statistics.usage_network_percent, vm_statistics.usage_mem_percent,
       vm_statistics.usage_cpu_percent,
       vm_pool_map.vm_pool_id, vm_pools.vm_pool_name
FROM vm_static
LEFT JOIN vm_dynamic ON vm_static.vm_guid = vm_dynamic.vm_guid
LEFT JOIN vm_statistics ON vm_static.vm_guid = vm_statistics.vm_guid
LEFT JOIN vm_templates ON vm_static.vmt_guid = vm_templates.vmt_guid
LEFT JOIN vds_groups ON vm_static.vds_group_id = vds_groups.vds_group_id
LEFT JOIN storage_pool ON vds_groups.storage_pool_id = storage_pool.id
LEFT JOIN vds_static ON vm_dynamic.run_on_vds = vds_static.vds_id
LEFT JOIN vm_pool_map ON vm_static.vm_guid = vm_pool_map.vm_guid
LEFT JOIN vm_pools ON vm_pool_map.vm_pool_id = vm_pools.vm_pool_id;

CREATE OR REPLACE VIEW vms_with_tags AS
SELECT vms.*, tags.tag_name, tags.tag_id
FROM vms
LEFT JOIN tags_vm_map ON vms.vm_guid = tags_vm_map.vm_id
LEFT JOIN tags ON tags_vm_map.tag_id = tags.tag_id;

CREATE OR REPLACE VIEW images_view AS
SELECT images.image_guid, images.creation_date, images.size, images.it_guid,
       images.internal_drive_mapping, images.description, images.app_list, images.parentid,
       images.imagestatus, images.lastmodified, images.storage_id, images.vm_snapshot_id,
       images.volume_type, images.volume_format, images.disk_type, images.image_group_id,
       images.disk_interface, images.boot, images.wipe_after_delete, images.propagate_errors,
       image_vm_map.vm_id AS vm_guid, image_vm_map.active,
       COALESCE(disk_image_dynamic.actual_size, 0) AS actual_size,
       disk_image_dynamic.read_rate, disk_image_dynamic.write_rate,
       storage_domain_static.storage AS storage_path,
       (SELECT storage_pool_iso_map.storage_pool_id FROM storage_pool_iso_map
         WHERE storage_pool_iso_map.storage_id = images.storage_id LIMIT 1) AS storage_pool_id
FROM images
LEFT JOIN image_vm_map ON images.image_guid = image_vm_map.image_id
LEFT JOIN disk_image_dynamic ON images.image_guid = disk_image_dynamic.image_id
LEFT JOIN storage_domain_static ON images.storage_id = storage_domain_static.id;

CREATE OR REPLACE VIEW storage_domain_static_view AS
SELECT storage_domain_static.*, storage_domain_static.storage_type AS storage_pool_type
FROM storage_domain_static;

CREATE OR REPLACE VIEW storage_domains AS
SELECT storage_domain_static.id, storage_domain_static.storage,
       storage_domain_static.storage_name, storage_domain_static.storage_type,
       storage_domain_static.storage_domain_type,
       storage_pool_iso_map.storage_pool_id, storage_pool.name AS storage_pool_name,
       storage_pool_iso_map.status, storage_pool_iso_map.owner,
       storage_domain_dynamic.available_disk_size, storage_domain_dynamic.used_disk_size,
       COALESCE((SELECT (SUM(images.size) / 1073741824)::INTEGER FROM images
                  WHERE images.storage_id = storage_domain_static.id), 0) AS commited_disk_size,
       CASE
         WHEN NOT EXISTS (SELECT 1 FROM storage_pool_iso_map m WHERE m.storage_id = storage_domain_static.id) THEN 0
         WHEN NOT EXISTS (SELECT 1 FROM storage_pool_iso_map m WHERE m.storage_id = storage_domain_static.id AND COALESCE(m.status, 0) <> 3) THEN 1
         WHEN NOT EXISTS (SELECT 1 FROM storage_pool_iso_map m WHERE m.storage_id = storage_domain_static.id AND COALESCE(m.status, 0) = 3) THEN 2
         ELSE 3
       END AS storage_domain_shared_status
FROM storage_domain_static
LEFT JOIN storage_domain_dynamic ON storage_domain_static.id = storage_domain_dynamic.id
LEFT JOIN storage_pool_iso_map ON storage_domain_static.id = storage_pool_iso_map.storage_id
LEFT JOIN storage_pool ON storage_pool_iso_map.storage_pool_id = storage_pool.id;

CREATE OR REPLACE VIEW vm_pools_view AS
SELECT vm_pools.vm_pool_id, vm_pools.vm_pool_name, vm_pools.vm_pool_description,
       vm_pools.vm_pool_type, vm_pools.parameters, vm_pools.vds_group_id,
       vds_groups.name AS vds_group_name,
       (SELECT COUNT(*)::INTEGER FROM vm_pool_map WHERE vm_pool_map.vm_pool_id = vm_pools.vm_pool_id) AS assigned_vm_count,
       (SELECT COUNT(*)::INTEGER FROM vm_pool_map
          JOIN vm_dynamic ON vm_pool_map.vm_guid = vm_dynamic.vm_guid
         WHERE vm_pool_map.vm_pool_id = vm_pools.vm_pool_id AND vm_dynamic.status NOT IN (-1, 0, 13, 14, 15)) AS vm_running_count
FROM vm_pools
LEFT JOIN vds_groups ON vm_pools.vds_group_id = vds_groups.vds_group_id;

CREATE OR REPLACE VIEW vm_pools_with_tags AS
SELECT vm_pools_view.*, tags.tag_name, tags.tag_id
FROM vm_pools_view
LEFT JOIN tags_vm_pool_map ON vm_pools_view.vm_pool_id = tags_vm_pool_map.vm_pool_id
LEFT JOIN tags ON tags_vm_pool_map.tag_id = tags.tag_id;

CREATE OR REPLACE VIEW vdc_users AS
SELECT users.* FROM users;

-- The search joins users to their VMs (through the users' tags) and to their pools (the pools
-- tagged like the user, or leased to the user) by vm_guid and vm_pool_name.
CREATE OR REPLACE VIEW vdc_users_with_tags AS
SELECT users.*, tags.tag_name, tags.tag_id, tags_vm_map.vm_id AS vm_guid, vm_pools.vm_pool_name
FROM users
LEFT JOIN tags_user_map ON users.user_id = tags_user_map.user_id
LEFT JOIN tags ON tags_user_map.tag_id = tags.tag_id
LEFT JOIN tags_vm_map ON tags.tag_id = tags_vm_map.tag_id
LEFT JOIN vm_pools ON vm_pools.vm_pool_id IN (
    SELECT tags_vm_pool_map.vm_pool_id FROM tags_vm_pool_map WHERE tags_vm_pool_map.tag_id = tags.tag_id
    UNION SELECT time_lease_vm_pool_map.vm_pool_id FROM time_lease_vm_pool_map WHERE time_lease_vm_pool_map.id = users.user_id);

CREATE OR REPLACE VIEW interface_view AS
SELECT interface_statistics.rx_rate, interface_statistics.tx_rate, interface_statistics.rx_drop,
       interface_statistics.tx_drop, interface_statistics.iface_status,
       vds_interface.type, vds_interface.gateway, vds_interface.subnet, vds_interface.addr,
       vds_interface.speed, vds_interface.vlan_id, vds_interface.bond_type,
       vds_interface.bond_name, vds_interface.is_bond, vds_interface.mac_addr,
       vds_interface.network_name, vds_interface.name, vds_interface.vds_id,
       vds_static.vds_name, NULL::UUID AS vm_guid, NULL::UUID AS vmt_guid,
       NULL::VARCHAR(255) AS vm_name, vds_interface.id, vds_interface.boot_protocol,
       1 AS is_vds
FROM vds_interface
LEFT JOIN interface_statistics ON vds_interface.id = interface_statistics.id
LEFT JOIN vds_static ON vds_interface.vds_id = vds_static.vds_id
UNION ALL
SELECT interface_statistics.rx_rate, interface_statistics.tx_rate, interface_statistics.rx_drop,
       interface_statistics.tx_drop, interface_statistics.iface_status,
       vm_interface.type, NULL, NULL, NULL,
       vm_interface.speed, NULL::INTEGER, NULL::INTEGER,
       NULL, NULL::BOOLEAN, vm_interface.mac_addr,
       vm_interface.network_name, vm_interface.name, NULL::INTEGER,
       NULL, vm_interface.vm_guid, vm_interface.vmt_guid,
       vm_static.vm_name, vm_interface.id, NULL::INTEGER,
       0 AS is_vds
FROM vm_interface
LEFT JOIN interface_statistics ON vm_interface.id = interface_statistics.id
LEFT JOIN vm_static ON vm_interface.vm_guid = vm_static.vm_guid;

CREATE OR REPLACE VIEW network_cluster_view AS
SELECT network.*, network_cluster.cluster_id, network_cluster.status, network_cluster.is_display
FROM network
JOIN network_cluster ON network.id = network_cluster.network_id;

CREATE OR REPLACE VIEW network_view AS
SELECT network.*, NULL::INTEGER AS status, NULL::BOOLEAN AS is_display
FROM network;

CREATE OR REPLACE VIEW event_subscriber_notification_methods AS
SELECT event_subscriber.subscriber_id, event_subscriber.event_up_name,
       event_subscriber.method_id, event_subscriber.method_address, event_subscriber.tag_name,
       event_notification_methods.method_type
FROM event_subscriber
JOIN event_notification_methods ON event_subscriber.method_id = event_notification_methods.method_id;

-- Audit-log entries not yet notified to a subscriber (no event_notification_hist row for that
-- entry and subscriber), one row per matching subscription: event_type 0 for the event
-- subscribed to, 1 for its paired "down" event.
CREATE OR REPLACE VIEW event_audit_log_subscriber AS
SELECT 0 AS event_type, event_subscriber.subscriber_id, event_subscriber.event_up_name,
       event_subscriber.method_id, event_subscriber.method_address, event_subscriber.tag_name,
       audit_log.audit_log_id, audit_log.user_id, audit_log.user_name, audit_log.vm_id,
       audit_log.vm_name, audit_log.vm_template_id, audit_log.vm_template_name, audit_log.vds_id,
       audit_log.vds_name, audit_log.storage_pool_id, audit_log.storage_pool_name,
       audit_log.storage_domain_id, audit_log.storage_domain_name, audit_log.log_time,
       audit_log.severity, audit_log.message
FROM audit_log
JOIN event_subscriber ON audit_log.log_type_name = event_subscriber.event_up_name
WHERE NOT EXISTS (SELECT 1 FROM event_notification_hist
                   WHERE event_notification_hist.audit_log_id = audit_log.audit_log_id
                     AND event_notification_hist.subscriber_id = event_subscriber.subscriber_id)
UNION ALL
SELECT 1 AS event_type, event_subscriber.subscriber_id, event_subscriber.event_up_name,
       event_subscriber.method_id, event_subscriber.method_address, event_subscriber.tag_name,
       audit_log.audit_log_id, audit_log.user_id, audit_log.user_name, audit_log.vm_id,
       audit_log.vm_name, audit_log.vm_template_id, audit_log.vm_template_name, audit_log.vds_id,
       audit_log.vds_name, audit_log.storage_pool_id, audit_log.storage_pool_name,
       audit_log.storage_domain_id, audit_log.storage_domain_name, audit_log.log_time,
       audit_log.severity, audit_log.message
FROM audit_log
JOIN event_map ON audit_log.log_type_name = event_map.event_down_name
JOIN event_subscriber ON event_map.event_up_name = event_subscriber.event_up_name
WHERE NOT EXISTS (SELECT 1 FROM event_notification_hist
                   WHERE event_notification_hist.audit_log_id = audit_log.audit_log_id
                     AND event_notification_hist.subscriber_id = event_subscriber.subscriber_id);

-- Actions a directory element holds through its permissions (tag_id is the tag a permission is
-- limited to, or NULL).
CREATE OR REPLACE VIEW user_action_map AS
SELECT permissions.ad_element_id AS user_id, tags_permissions_map.tag_id, roles_actions.action_id
FROM permissions
JOIN roles_actions ON permissions.role_id = roles_actions.role_id
LEFT JOIN tags_permissions_map ON permissions.id = tags_permissions_map.permission_id;

-- The SQL Server catalog names the tools read through the SQL Server stand-in (stubs/SqlServer):
-- DBUtils' IsDBExists (sys.databases by name) and the log collector's database information
-- (collation, version and compatibility level of the current database). compatibility_level is
-- the server's major version, as PostgreSQL's one-byte type "char" (the stand-in sends it as tinyint);
-- the version is the catalog version of the server's data directory.
CREATE SCHEMA IF NOT EXISTS sys;

CREATE OR REPLACE VIEW sys.databases AS
SELECT datname::text AS name, datcollate::text AS collation_name,
       (current_setting('server_version_num')::integer / 10000)::"char" AS compatibility_level
FROM pg_database;

CREATE OR REPLACE FUNCTION db_name()
RETURNS text
LANGUAGE sql STABLE AS $f$
    SELECT current_database()::text;
$f$;

CREATE OR REPLACE FUNCTION databasepropertyex("database" text, "property" text)
RETURNS text
LANGUAGE sql STABLE AS $f$
    SELECT CASE lower("property")
               WHEN 'version' THEN (SELECT catalog_version_no::text FROM pg_control_system())
               WHEN 'collation' THEN (SELECT datcollate::text FROM pg_database WHERE datname = "database")
           END;
$f$;
