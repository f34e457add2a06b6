-- dwh_configuration_sync, schema dbo: the service calls it before each sample. Re-runnable.

-- Brings the configuration tables in step with the main database: new entities are added, renamed
-- or moved ones updated, and those the main database no longer holds get their delete_date.
CREATE OR REPLACE FUNCTION dbo.dwh_configuration_sync()
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO datacenter_configuration (datacenter_id, datacenter_name)
    SELECT id, name FROM telvatix.storage_pool
    ON CONFLICT (datacenter_id) DO UPDATE SET datacenter_name = EXCLUDED.datacenter_name, delete_date = NULL;
    UPDATE datacenter_configuration SET delete_date = LOCALTIMESTAMP
    WHERE delete_date IS NULL AND datacenter_id NOT IN (SELECT id FROM telvatix.storage_pool);

    INSERT INTO cluster_configuration (cluster_id, cluster_name, datacenter_id)
    SELECT vds_group_id, name, storage_pool_id FROM telvatix.vds_groups
    ON CONFLICT (cluster_id) DO UPDATE SET cluster_name = EXCLUDED.cluster_name,
        datacenter_id = EXCLUDED.datacenter_id, delete_date = NULL;
    UPDATE cluster_configuration SET delete_date = LOCALTIMESTAMP
    WHERE delete_date IS NULL AND cluster_id NOT IN (SELECT vds_group_id FROM telvatix.vds_groups);

    INSERT INTO host_configuration (host_id, host_name, cluster_id)
    SELECT vds_id, vds_name, vds_group_id FROM telvatix.vds_static
    ON CONFLICT (host_id) DO UPDATE SET host_name = EXCLUDED.host_name,
        cluster_id = EXCLUDED.cluster_id, delete_date = NULL;
    UPDATE host_configuration SET delete_date = LOCALTIMESTAMP
    WHERE delete_date IS NULL AND host_id NOT IN (SELECT vds_id FROM telvatix.vds_static);

    INSERT INTO vm_configuration (vm_id, vm_name, cluster_id)
    SELECT vm_guid, vm_name, vds_group_id FROM telvatix.vm_static
    ON CONFLICT (vm_id) DO UPDATE SET vm_name = EXCLUDED.vm_name,
        cluster_id = EXCLUDED.cluster_id, delete_date = NULL;
    UPDATE vm_configuration SET delete_date = LOCALTIMESTAMP
    WHERE delete_date IS NULL AND vm_id NOT IN (SELECT vm_guid FROM telvatix.vm_static);

    INSERT INTO storage_domain_configuration (storage_domain_id, storage_domain_name)
    SELECT id, storage_name FROM telvatix.storage_domain_static
    ON CONFLICT (storage_domain_id) DO UPDATE SET storage_domain_name = EXCLUDED.storage_domain_name, delete_date = NULL;
    UPDATE storage_domain_configuration SET delete_date = LOCALTIMESTAMP
    WHERE delete_date IS NULL AND storage_domain_id NOT IN (SELECT id FROM telvatix.storage_domain_static);
$f$;
