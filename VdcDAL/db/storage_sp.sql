-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletelun("LUN_id" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM luns WHERE lun_id = deletelun."LUN_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletelun_storage_server_connection_map("lUN_id" text DEFAULT NULL, "storage_server_connection" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM lun_storage_server_connection_map WHERE lun_id = deletelun_storage_server_connection_map."lUN_id" AND storage_server_connection = deletelun_storage_server_connection_map."storage_server_connection";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestorage_domain_dynamic("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM storage_domain_dynamic WHERE id = deletestorage_domain_dynamic."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestorage_domain_static("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM storage_domain_static WHERE id = deletestorage_domain_static."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestorage_pool("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM storage_pool WHERE id = deletestorage_pool."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestorage_pool_iso_map("storage_id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM storage_pool_iso_map WHERE storage_id = deletestorage_pool_iso_map."storage_id" AND storage_pool_id = deletestorage_pool_iso_map."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestorage_server_connections("id" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM storage_server_connections WHERE id = deletestorage_server_connections."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevds_tools_version_map("storage_domain_id" uuid DEFAULT NULL, "tools_version" integer DEFAULT NULL, "cluster_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_tools_version_map WHERE storage_domain_id = deletevds_tools_version_map."storage_domain_id" AND tools_version = deletevds_tools_version_map."tools_version" AND cluster_version = deletevds_tools_version_map."cluster_version";
$f$;

CREATE OR REPLACE FUNCTION dbo.force_delete_storage_domain("storage_domain_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM image_vm_map WHERE image_id IN (SELECT image_guid FROM images WHERE storage_id = force_delete_storage_domain."storage_domain_id");
    DELETE FROM disk_image_dynamic WHERE image_id IN (SELECT image_guid FROM images WHERE storage_id = force_delete_storage_domain."storage_domain_id");
    DELETE FROM images WHERE storage_id = force_delete_storage_domain."storage_domain_id";
    DELETE FROM image_group_storage_domain_map WHERE storage_domain_id = force_delete_storage_domain."storage_domain_id";
    DELETE FROM vds_tools_version_map WHERE storage_domain_id = force_delete_storage_domain."storage_domain_id";
    DELETE FROM storage_pool_iso_map WHERE storage_id = force_delete_storage_domain."storage_domain_id";
    DELETE FROM storage_domain_dynamic WHERE id = force_delete_storage_domain."storage_domain_id";
    DELETE FROM storage_domain_static WHERE id = force_delete_storage_domain."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromlun_storage_server_connection_map()
RETURNS SETOF lun_storage_server_connection_map
LANGUAGE sql AS $f$
    SELECT * FROM lun_storage_server_connection_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromluns()
RETURNS SETOF luns
LANGUAGE sql AS $f$
    SELECT * FROM luns;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_domain_dynamic()
RETURNS SETOF storage_domain_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_dynamic;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_domain_static()
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_static_view;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_domains()
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_pool()
RETURNS SETOF storage_pool
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_pool_iso_map()
RETURNS SETOF storage_pool_iso_map
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool_iso_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_server_connections()
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_server_connectionsbyconnectionandbytype("connection" text DEFAULT NULL, "vfs_type" text DEFAULT NULL, "storage_type" integer DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE connection = getallfromstorage_server_connectionsbyconnectionandbytype."connection" AND storage_type = getallfromstorage_server_connectionsbyconnectionandbytype."storage_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstorage_server_connectionsbyiqnandbytype("iqn" text DEFAULT NULL, "storage_type" integer DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE iqn = getallfromstorage_server_connectionsbyiqnandbytype."iqn" AND storage_type = getallfromstorage_server_connectionsbyiqnandbytype."storage_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvds_tools_version_map()
RETURNS SETOF vds_tools_version_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_tools_version_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getlun_storage_server_connection_mapbylunbystorage_server_conn("LUN_id" text DEFAULT NULL, "storage_server_connection" text DEFAULT NULL)
RETURNS SETOF lun_storage_server_connection_map
LANGUAGE sql AS $f$
    SELECT * FROM lun_storage_server_connection_map WHERE lun_storage_server_connection_map.lun_id = getlun_storage_server_connection_mapbylunbystorage_server_conn."LUN_id" AND lun_storage_server_connection_map.storage_server_connection = getlun_storage_server_connection_mapbylunbystorage_server_conn."storage_server_connection";
$f$;

CREATE OR REPLACE FUNCTION dbo.getlunbylunid("LUN_id" text DEFAULT NULL)
RETURNS SETOF luns
LANGUAGE sql AS $f$
    SELECT * FROM luns WHERE luns.lun_id = getlunbylunid."LUN_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getlunsbystorage_server_connection("storage_server_connection" text DEFAULT NULL)
RETURNS SETOF luns
LANGUAGE sql AS $f$
    SELECT luns.* FROM luns
    JOIN lun_storage_server_connection_map ON luns.lun_id = lun_storage_server_connection_map.lun_id
    WHERE lun_storage_server_connection_map.storage_server_connection = getlunsbystorage_server_connection."storage_server_connection";
$f$;

CREATE OR REPLACE FUNCTION dbo.getlunsbyvolumegroupid("volume_group_id" text DEFAULT NULL)
RETURNS SETOF luns
LANGUAGE sql AS $f$
    SELECT * FROM luns WHERE luns.volume_group_id = getlunsbyvolumegroupid."volume_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getnfsstorage_server_connectionsbystoragepoolid("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections
    WHERE id IN (SELECT storage_domain_static.storage FROM storage_domain_static
                   JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_id = storage_domain_static.id
                  WHERE storage_pool_iso_map.storage_pool_id = getnfsstorage_server_connectionsbystoragepoolid."storage_pool_id" AND storage_domain_static.storage_type = 1);
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_dynamicbyid("id" uuid DEFAULT NULL)
RETURNS SETOF storage_domain_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_dynamic WHERE storage_domain_dynamic.id = getstorage_domain_dynamicbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_staticbyid("id" uuid DEFAULT NULL)
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_static_view WHERE storage_domain_static_view.id = getstorage_domain_staticbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_staticbyname("name" text DEFAULT NULL)
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_static_view WHERE storage_domain_static_view.storage_name = getstorage_domain_staticbyname."name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_staticbystorage_pool_id("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT storage_domain_static_view.* FROM storage_domain_static_view
    JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_id = storage_domain_static_view.id
    WHERE storage_pool_iso_map.storage_pool_id = getstorage_domain_staticbystorage_pool_id."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_staticbystorage_type("storage_pool_type" integer DEFAULT NULL)
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT * FROM storage_domain_static_view WHERE storage_type = getstorage_domain_staticbystorage_type."storage_pool_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domain_staticbystorage_type_and_storage_pool_id("storage_pool_id" uuid DEFAULT NULL, "storage_type" integer DEFAULT NULL)
RETURNS SETOF storage_domain_static_view
LANGUAGE sql AS $f$
    SELECT storage_domain_static_view.* FROM storage_domain_static_view
    JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_id = storage_domain_static_view.id
    WHERE storage_pool_iso_map.storage_pool_id = getstorage_domain_staticbystorage_type_and_storage_pool_id."storage_pool_id" AND storage_domain_static_view.storage_type = getstorage_domain_staticbystorage_type_and_storage_pool_id."storage_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domains_by_id("id" uuid DEFAULT NULL)
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains WHERE storage_domains.id = getstorage_domains_by_id."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domains_by_id_and_by_storage_pool_id("id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains WHERE storage_domains.id = getstorage_domains_by_id_and_by_storage_pool_id."id" AND storage_domains.storage_pool_id = getstorage_domains_by_id_and_by_storage_pool_id."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domains_by_imagegroupid("image_group_id" uuid DEFAULT NULL)
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains
    WHERE id IN (SELECT storage_domain_id FROM image_group_storage_domain_map WHERE image_group_id = getstorage_domains_by_imagegroupid."image_group_id"
                 UNION SELECT storage_id FROM images WHERE image_group_id = getstorage_domains_by_imagegroupid."image_group_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domains_by_storagepoolid("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains WHERE storage_domains.storage_pool_id = getstorage_domains_by_storagepoolid."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_domains_list_by_storagedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF storage_domains
LANGUAGE sql AS $f$
    SELECT * FROM storage_domains WHERE storage_domains.id = getstorage_domains_list_by_storagedomainid."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_pool_iso_mapbystorage_idandbystorage_pool_id("storage_id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_pool_iso_map
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool_iso_map WHERE storage_pool_iso_map.storage_id = getstorage_pool_iso_mapbystorage_idandbystorage_pool_id."storage_id" AND storage_pool_iso_map.storage_pool_id = getstorage_pool_iso_mapbystorage_idandbystorage_pool_id."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_pool_iso_mapsbybystorage_pool_id("storage_id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_pool_iso_map
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool_iso_map WHERE storage_pool_id = getstorage_pool_iso_mapsbybystorage_pool_id."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_pool_iso_mapsbystorage_id("storage_id" uuid DEFAULT NULL)
RETURNS SETOF storage_pool_iso_map
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool_iso_map WHERE storage_pool_iso_map.storage_id = getstorage_pool_iso_mapsbystorage_id."storage_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_poolbyid("id" uuid DEFAULT NULL)
RETURNS SETOF storage_pool
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool WHERE storage_pool.id = getstorage_poolbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_poolbyname("name" text DEFAULT NULL)
RETURNS SETOF storage_pool
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool WHERE storage_pool.name = getstorage_poolbyname."name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_poolsbystoragedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF storage_pool
LANGUAGE sql AS $f$
    SELECT storage_pool.* FROM storage_pool
    JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_pool_id = storage_pool.id
    WHERE storage_pool_iso_map.storage_id = getstorage_poolsbystoragedomainid."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_poolsbytype("storage_pool_type" integer DEFAULT NULL)
RETURNS SETOF storage_pool
LANGUAGE sql AS $f$
    SELECT * FROM storage_pool WHERE storage_pool.storage_pool_type = getstorage_poolsbytype."storage_pool_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbyconnection("connection" text DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE storage_server_connections.connection = getstorage_server_connectionsbyconnection."connection";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbyid("id" text DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE storage_server_connections.id = getstorage_server_connectionsbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbyiqn("iqn" text DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE storage_server_connections.iqn = getstorage_server_connectionsbyiqn."iqn";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbykey("connection" text DEFAULT NULL, "iqn" text DEFAULT NULL, "password" text DEFAULT NULL, "port" text DEFAULT NULL, "portal" text DEFAULT NULL, "username" text DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections
    WHERE connection = getstorage_server_connectionsbykey."connection" AND iqn IS NOT DISTINCT FROM getstorage_server_connectionsbykey."iqn" AND password IS NOT DISTINCT FROM getstorage_server_connectionsbykey."password"
      AND port IS NOT DISTINCT FROM getstorage_server_connectionsbykey."port" AND portal IS NOT DISTINCT FROM getstorage_server_connectionsbykey."portal"
      AND user_name IS NOT DISTINCT FROM getstorage_server_connectionsbykey."username";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbystoragepoolid("storage_pool_id" uuid DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections
    WHERE id IN (SELECT storage_domain_static.storage FROM storage_domain_static
                   JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_id = storage_domain_static.id
                  WHERE storage_pool_iso_map.storage_pool_id = getstorage_server_connectionsbystoragepoolid."storage_pool_id")
       OR id IN (SELECT lun_storage_server_connection_map.storage_server_connection
                   FROM lun_storage_server_connection_map
                   JOIN luns ON luns.lun_id = lun_storage_server_connection_map.lun_id
                   JOIN storage_domain_static ON storage_domain_static.storage = luns.volume_group_id
                   JOIN storage_pool_iso_map ON storage_pool_iso_map.storage_id = storage_domain_static.id
                  WHERE storage_pool_iso_map.storage_pool_id = getstorage_server_connectionsbystoragepoolid."storage_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbystoragetype("storage_type" integer DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections WHERE storage_server_connections.storage_type = getstorage_server_connectionsbystoragetype."storage_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstorage_server_connectionsbyvolumegroupid("volume_group_id" text DEFAULT NULL)
RETURNS SETOF storage_server_connections
LANGUAGE sql AS $f$
    SELECT * FROM storage_server_connections
    WHERE id IN (SELECT lun_storage_server_connection_map.storage_server_connection
                   FROM lun_storage_server_connection_map
                   JOIN luns ON luns.lun_id = lun_storage_server_connection_map.lun_id
                  WHERE luns.volume_group_id = getstorage_server_connectionsbyvolumegroupid."volume_group_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvds_tools_ver_mapbystorage_poolandtools_verandvds_min_ver("storage_domain_id" uuid DEFAULT NULL, "tools_version" integer DEFAULT NULL, "cluster_version" text DEFAULT NULL)
RETURNS SETOF vds_tools_version_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_tools_version_map WHERE vds_tools_version_map.storage_domain_id = getvds_tools_ver_mapbystorage_poolandtools_verandvds_min_ver."storage_domain_id" AND vds_tools_version_map.tools_version = getvds_tools_ver_mapbystorage_poolandtools_verandvds_min_ver."tools_version" AND vds_tools_version_map.cluster_version = getvds_tools_ver_mapbystorage_poolandtools_verandvds_min_ver."cluster_version";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvds_tools_version_mapbystorage_domain_id("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF vds_tools_version_map
LANGUAGE sql AS $f$
    SELECT * FROM vds_tools_version_map WHERE vds_tools_version_map.storage_domain_id = getvds_tools_version_mapbystorage_domain_id."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertlun_storage_server_connection_map("LUN_id" text DEFAULT NULL, "storage_server_connection" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO lun_storage_server_connection_map (lun_id, storage_server_connection)
    VALUES (insertlun_storage_server_connection_map."LUN_id", insertlun_storage_server_connection_map."storage_server_connection");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertluns("LUN_id" text DEFAULT NULL, "phisical_volume_id" text DEFAULT NULL, "volume_group_id" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO luns (lun_id, phisical_volume_id, volume_group_id)
    VALUES (insertluns."LUN_id", insertluns."phisical_volume_id", insertluns."volume_group_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstorage_domain_dynamic("available_disk_size" integer DEFAULT NULL, "id" uuid DEFAULT NULL, "used_disk_size" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO storage_domain_dynamic (available_disk_size, id, used_disk_size)
    VALUES (insertstorage_domain_dynamic."available_disk_size", insertstorage_domain_dynamic."id", insertstorage_domain_dynamic."used_disk_size");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstorage_domain_static("id" uuid DEFAULT NULL, "storage" text DEFAULT NULL, "storage_name" text DEFAULT NULL, "storage_type" integer DEFAULT NULL, "storage_domain_type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO storage_domain_static (id, storage, storage_name, storage_type, storage_domain_type)
    VALUES (insertstorage_domain_static."id", insertstorage_domain_static."storage", insertstorage_domain_static."storage_name", insertstorage_domain_static."storage_type", COALESCE(insertstorage_domain_static."storage_domain_type", 1));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstorage_pool("id" uuid DEFAULT NULL, "description" text DEFAULT NULL, "name" text DEFAULT NULL, "storage_pool_type" integer DEFAULT NULL, "status" integer DEFAULT NULL, "master_domain_version" integer DEFAULT NULL, "spm_vds_id" integer DEFAULT NULL, "compatibility_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO storage_pool (id, description, name, storage_pool_type, status, master_domain_version, spm_vds_id, compatibility_version)
    VALUES (insertstorage_pool."id", insertstorage_pool."description", insertstorage_pool."name", insertstorage_pool."storage_pool_type", COALESCE(insertstorage_pool."status", 0), COALESCE(insertstorage_pool."master_domain_version", 0), insertstorage_pool."spm_vds_id", COALESCE(insertstorage_pool."compatibility_version", '2.2'::character varying));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstorage_pool_iso_map("storage_id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "status" integer DEFAULT NULL, "owner" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO storage_pool_iso_map (storage_id, storage_pool_id, status, owner)
    VALUES (insertstorage_pool_iso_map."storage_id", insertstorage_pool_iso_map."storage_pool_id", insertstorage_pool_iso_map."status", insertstorage_pool_iso_map."owner");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstorage_server_connections("connection" text DEFAULT NULL, "id" text DEFAULT NULL, "iqn" text DEFAULT NULL, "portal" text DEFAULT NULL, "port" text DEFAULT NULL, "password" text DEFAULT NULL, "storage_type" integer DEFAULT NULL, "user_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO storage_server_connections (connection, id, iqn, portal, port, password, storage_type, user_name)
    VALUES (insertstorage_server_connections."connection", insertstorage_server_connections."id", insertstorage_server_connections."iqn", insertstorage_server_connections."portal", insertstorage_server_connections."port", insertstorage_server_connections."password", insertstorage_server_connections."storage_type", insertstorage_server_connections."user_name");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvds_tools_version_map("storage_domain_id" uuid DEFAULT NULL, "tools_version" integer DEFAULT NULL, "cluster_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vds_tools_version_map (storage_domain_id, tools_version, cluster_version)
    VALUES (insertvds_tools_version_map."storage_domain_id", insertvds_tools_version_map."tools_version", insertvds_tools_version_map."cluster_version");
$f$;

CREATE OR REPLACE FUNCTION dbo.update_lun("LUN_id" text DEFAULT NULL, "phisical_volume_id" text DEFAULT NULL, "volume_group_id" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE luns SET phisical_volume_id = update_lun."phisical_volume_id", volume_group_id = update_lun."volume_group_id"
    WHERE lun_id = update_lun."LUN_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestorage_domain_dynamic("available_disk_size" integer DEFAULT NULL, "id" uuid DEFAULT NULL, "used_disk_size" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE storage_domain_dynamic SET available_disk_size = updatestorage_domain_dynamic."available_disk_size", used_disk_size = updatestorage_domain_dynamic."used_disk_size"
    WHERE id = updatestorage_domain_dynamic."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestorage_domain_static("id" uuid DEFAULT NULL, "storage" text DEFAULT NULL, "storage_name" text DEFAULT NULL, "storage_type" integer DEFAULT NULL, "storage_domain_type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE storage_domain_static SET storage = updatestorage_domain_static."storage", storage_name = updatestorage_domain_static."storage_name", storage_type = updatestorage_domain_static."storage_type", storage_domain_type = updatestorage_domain_static."storage_domain_type"
    WHERE id = updatestorage_domain_static."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestorage_pool("description" text DEFAULT NULL, "id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "storage_pool_type" integer DEFAULT NULL, "status" integer DEFAULT NULL, "master_domain_version" integer DEFAULT NULL, "spm_vds_id" integer DEFAULT NULL, "compatibility_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE storage_pool SET description = updatestorage_pool."description", name = updatestorage_pool."name", storage_pool_type = updatestorage_pool."storage_pool_type", status = updatestorage_pool."status", master_domain_version = updatestorage_pool."master_domain_version", spm_vds_id = updatestorage_pool."spm_vds_id", compatibility_version = updatestorage_pool."compatibility_version"
    WHERE id = updatestorage_pool."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestorage_pool_iso_map("storage_id" uuid DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "status" integer DEFAULT NULL, "owner" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE storage_pool_iso_map SET status = updatestorage_pool_iso_map."status", owner = updatestorage_pool_iso_map."owner"
    WHERE storage_id = updatestorage_pool_iso_map."storage_id" AND storage_pool_id = updatestorage_pool_iso_map."storage_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestorage_server_connections("connection" text DEFAULT NULL, "id" text DEFAULT NULL, "iqn" text DEFAULT NULL, "portal" text DEFAULT NULL, "port" text DEFAULT NULL, "password" text DEFAULT NULL, "storage_type" integer DEFAULT NULL, "user_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE storage_server_connections SET connection = updatestorage_server_connections."connection", iqn = updatestorage_server_connections."iqn", portal = updatestorage_server_connections."portal", port = updatestorage_server_connections."port", password = updatestorage_server_connections."password", storage_type = updatestorage_server_connections."storage_type", user_name = updatestorage_server_connections."user_name"
    WHERE id = updatestorage_server_connections."id";
$f$;
