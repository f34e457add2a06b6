-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletedisk_image_dynamic("image_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM disk_image_dynamic WHERE image_id = deletedisk_image_dynamic."image_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteimage("image_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    -- the image's VM mapping goes with it (else a VM removed and imported back finds its old mapping)
    DELETE FROM image_vm_map WHERE image_id = deleteimage."image_guid";
    DELETE FROM images WHERE image_guid = deleteimage."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteimage_group_storage_domain_map("image_group_id" uuid DEFAULT NULL, "storage_domain_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM image_group_storage_domain_map WHERE image_group_id = deleteimage_group_storage_domain_map."image_group_id" AND storage_domain_id = deleteimage_group_storage_domain_map."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteimage_vm_map("image_id" uuid DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM image_vm_map WHERE image_id = deleteimage_vm_map."image_id" AND vm_id = deleteimage_vm_map."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletestateless_vm_image_map("image_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM stateless_vm_image_map WHERE image_guid = deletestateless_vm_image_map."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromdisk_image_dynamic()
RETURNS SETOF disk_image_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM disk_image_dynamic;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromimage_group_storage_domain_mapselectionfactory()
RETURNS SETOF image_group_storage_domain_map
LANGUAGE sql AS $f$
    SELECT * FROM image_group_storage_domain_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromimage_vm_map()
RETURNS SETOF image_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromimages()
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromstateless_vm_image_map()
RETURNS SETOF stateless_vm_image_map
LANGUAGE sql AS $f$
    SELECT * FROM stateless_vm_image_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getdisk_image_dynamicbyimage_id("image_id" uuid DEFAULT NULL)
RETURNS SETOF disk_image_dynamic
LANGUAGE sql AS $f$
    SELECT * FROM disk_image_dynamic WHERE disk_image_dynamic.image_id = getdisk_image_dynamicbyimage_id."image_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_group_storage_domain_mapbyimage_group_id("image_group_id" uuid DEFAULT NULL)
RETURNS SETOF image_group_storage_domain_map
LANGUAGE sql AS $f$
    SELECT * FROM image_group_storage_domain_map WHERE image_group_storage_domain_map.image_group_id = getimage_group_storage_domain_mapbyimage_group_id."image_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_group_storage_domain_mapbyimg_group_idandstorage_domain("image_group_id" uuid DEFAULT NULL, "storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF image_group_storage_domain_map
LANGUAGE sql AS $f$
    SELECT * FROM image_group_storage_domain_map WHERE image_group_storage_domain_map.image_group_id = getimage_group_storage_domain_mapbyimg_group_idandstorage_domain."image_group_id" AND image_group_storage_domain_map.storage_domain_id = getimage_group_storage_domain_mapbyimg_group_idandstorage_domain."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_group_storage_domain_mapbystorage_domain_id("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF image_group_storage_domain_map
LANGUAGE sql AS $f$
    SELECT * FROM image_group_storage_domain_map WHERE image_group_storage_domain_map.storage_domain_id = getimage_group_storage_domain_mapbystorage_domain_id."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_vm_mapbyimage_id("image_id" uuid DEFAULT NULL)
RETURNS SETOF image_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_map WHERE image_vm_map.image_id = getimage_vm_mapbyimage_id."image_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_vm_mapbyimage_idandbyvm_id("image_id" uuid DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS SETOF image_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_map WHERE image_vm_map.image_id = getimage_vm_mapbyimage_idandbyvm_id."image_id" AND image_vm_map.vm_id = getimage_vm_mapbyimage_idandbyvm_id."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_vm_mapbyvm_id("vm_id" uuid DEFAULT NULL)
RETURNS SETOF image_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_map WHERE image_vm_map.vm_id = getimage_vm_mapbyvm_id."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimagebyimageguid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    -- an image a VM is on (mapped to it); any image, a snapshot too, is found by getsnapshotbyguid
    SELECT * FROM images_view WHERE images_view.image_guid = getimagebyimageguid."image_guid" AND images_view.vm_guid IS NOT NULL;
$f$;

CREATE OR REPLACE FUNCTION dbo.getimagesbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.vm_guid = getimagesbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsnapshotbyguid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.image_guid = getsnapshotbyguid."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsnapshotbyparentguid("parent_guid" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.parentid = getsnapshotbyparentguid."parent_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsnapshotsbyimagegroupid("image_group_id" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.image_group_id = getsnapshotsbyimagegroupid."image_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsnapshotsbystoragedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.storage_id = getsnapshotsbystoragedomainid."storage_domain_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsnapshotsbyvmsnapshotid("vm_snapshot_id" uuid DEFAULT NULL)
RETURNS SETOF images_view
LANGUAGE sql AS $f$
    SELECT * FROM images_view WHERE images_view.vm_snapshot_id = getsnapshotsbyvmsnapshotid."vm_snapshot_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstateless_vm_image_mapbyimage_guid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF stateless_vm_image_map
LANGUAGE sql AS $f$
    SELECT * FROM stateless_vm_image_map WHERE stateless_vm_image_map.image_guid = getstateless_vm_image_mapbyimage_guid."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getstateless_vm_image_mapbyvm_guid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF stateless_vm_image_map
LANGUAGE sql AS $f$
    SELECT * FROM stateless_vm_image_map WHERE stateless_vm_image_map.vm_guid = getstateless_vm_image_mapbyvm_guid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertdisk_image_dynamic("actual_size" bigint DEFAULT NULL, "image_id" uuid DEFAULT NULL, "read_rate" integer DEFAULT NULL, "write_rate" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO disk_image_dynamic (actual_size, image_id, read_rate, write_rate)
    VALUES (COALESCE(insertdisk_image_dynamic."actual_size", 0), insertdisk_image_dynamic."image_id", insertdisk_image_dynamic."read_rate", insertdisk_image_dynamic."write_rate");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertimage("creation_date" timestamptz DEFAULT NULL, "image_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "it_guid" uuid DEFAULT NULL, "size" bigint DEFAULT NULL, "description" text DEFAULT NULL, "app_list" text DEFAULT NULL, "ParentId" uuid DEFAULT NULL, "imageStatus" integer DEFAULT NULL, "lastModified" timestamptz DEFAULT NULL, "volume_type" integer DEFAULT NULL, "volume_format" integer DEFAULT NULL, "disk_type" integer DEFAULT NULL, "storage_id" uuid DEFAULT NULL, "vm_snapshot_id" uuid DEFAULT NULL, "image_group_id" uuid DEFAULT NULL, "disk_interface" integer DEFAULT NULL, "boot" boolean DEFAULT NULL, "wipe_after_delete" boolean DEFAULT NULL, "propagate_errors" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO images (creation_date, image_guid, internal_drive_mapping, it_guid, size, description, app_list, parentid, imagestatus, lastmodified, volume_type, volume_format, disk_type, storage_id, vm_snapshot_id, image_group_id, disk_interface, boot, wipe_after_delete, propagate_errors)
    VALUES (COALESCE(insertimage."creation_date", LOCALTIMESTAMP), insertimage."image_guid", insertimage."internal_drive_mapping", insertimage."it_guid", insertimage."size", insertimage."description", insertimage."app_list", insertimage."ParentId", COALESCE(insertimage."imageStatus", 0), insertimage."lastModified", COALESCE(insertimage."volume_type", 2), COALESCE(insertimage."volume_format", 4), COALESCE(insertimage."disk_type", 1), insertimage."storage_id", insertimage."vm_snapshot_id", insertimage."image_group_id", COALESCE(insertimage."disk_interface", 0), COALESCE(insertimage."boot", false), COALESCE(insertimage."wipe_after_delete", false), COALESCE(insertimage."propagate_errors", 0));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertimage_group_storage_domain_map("image_group_id" uuid DEFAULT NULL, "storage_domain_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO image_group_storage_domain_map (image_group_id, storage_domain_id)
    VALUES (insertimage_group_storage_domain_map."image_group_id", insertimage_group_storage_domain_map."storage_domain_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertimage_vm_map("active" boolean DEFAULT NULL, "image_id" uuid DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO image_vm_map (active, image_id, vm_id)
    VALUES (insertimage_vm_map."active", insertimage_vm_map."image_id", insertimage_vm_map."vm_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertstateless_vm_image_map("image_guid" uuid DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO stateless_vm_image_map (image_guid, vm_guid, internal_drive_mapping)
    VALUES (insertstateless_vm_image_map."image_guid", insertstateless_vm_image_map."vm_guid", insertstateless_vm_image_map."internal_drive_mapping");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatedisk_image_dynamic("actual_size" bigint DEFAULT NULL, "image_id" uuid DEFAULT NULL, "read_rate" integer DEFAULT NULL, "write_rate" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE disk_image_dynamic SET actual_size = updatedisk_image_dynamic."actual_size", read_rate = updatedisk_image_dynamic."read_rate", write_rate = updatedisk_image_dynamic."write_rate"
    WHERE image_id = updatedisk_image_dynamic."image_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updateimage("creation_date" timestamptz DEFAULT NULL, "image_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "it_guid" uuid DEFAULT NULL, "size" bigint DEFAULT NULL, "description" text DEFAULT NULL, "app_list" text DEFAULT NULL, "ParentId" uuid DEFAULT NULL, "imageStatus" integer DEFAULT NULL, "lastModified" timestamptz DEFAULT NULL, "volume_type" integer DEFAULT NULL, "volume_format" integer DEFAULT NULL, "disk_type" integer DEFAULT NULL, "storage_id" uuid DEFAULT NULL, "vm_snapshot_id" uuid DEFAULT NULL, "image_group_id" uuid DEFAULT NULL, "disk_interface" integer DEFAULT NULL, "boot" boolean DEFAULT NULL, "wipe_after_delete" boolean DEFAULT NULL, "propagate_errors" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE images SET creation_date = updateimage."creation_date", internal_drive_mapping = updateimage."internal_drive_mapping", it_guid = updateimage."it_guid", size = updateimage."size", description = updateimage."description", app_list = updateimage."app_list", parentid = updateimage."ParentId", imagestatus = updateimage."imageStatus", lastmodified = updateimage."lastModified", volume_type = updateimage."volume_type", volume_format = updateimage."volume_format", disk_type = updateimage."disk_type", storage_id = updateimage."storage_id", vm_snapshot_id = updateimage."vm_snapshot_id", image_group_id = updateimage."image_group_id", disk_interface = updateimage."disk_interface", boot = updateimage."boot", wipe_after_delete = updateimage."wipe_after_delete", propagate_errors = updateimage."propagate_errors"
    WHERE image_guid = updateimage."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.updateimage_vm_map("active" boolean DEFAULT NULL, "image_id" uuid DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE image_vm_map SET active = updateimage_vm_map."active"
    WHERE image_id = updateimage_vm_map."image_id" AND vm_id = updateimage_vm_map."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatestateless_vm_image_map("image_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE stateless_vm_image_map SET internal_drive_mapping = updatestateless_vm_image_map."internal_drive_mapping", vm_guid = updatestateless_vm_image_map."vm_guid"
    WHERE image_guid = updatestateless_vm_image_map."image_guid";
$f$;
