-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteimage_vm_pool_map("image_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM image_vm_pool_map WHERE image_guid = deleteimage_vm_pool_map."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetime_lease_vm_pool_map("id" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM time_lease_vm_pool_map WHERE id = deletetime_lease_vm_pool_map."id" AND vm_pool_id = deletetime_lease_vm_pool_map."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevm_pool_map("vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_pool_map WHERE vm_guid = deletevm_pool_map."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevm_pools("vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_pools WHERE vm_pool_id = deletevm_pools."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromad_vm_pool_group_map()
RETURNS SETOF ad_vm_pool_group_map
LANGUAGE sql AS $f$
    SELECT * FROM ad_vm_pool_group_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromimage_vm_pool_map()
RETURNS SETOF image_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_pool_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtime_lease_vm_pool_map()
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvm_pools()
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallgroupsfromtime_lease_vm_pool_map()
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map WHERE id IN (SELECT id FROM ad_groups);
$f$;

CREATE OR REPLACE FUNCTION dbo.getallusersfromtime_lease_vm_pool_map()
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map WHERE id IN (SELECT user_id FROM users);
$f$;

CREATE OR REPLACE FUNCTION dbo.getallvm_poolsbyuser_id("user_id" uuid DEFAULT NULL)
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view
    WHERE vm_pool_id IN (SELECT vm_pool_id FROM tags_vm_pool_map JOIN tags_user_map ON tags_user_map.tag_id = tags_vm_pool_map.tag_id
                          WHERE tags_user_map.user_id = getallvm_poolsbyuser_id."user_id"
                         UNION SELECT vm_pool_id FROM time_lease_vm_pool_map WHERE id = getallvm_poolsbyuser_id."user_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_vm_pool_mapbyimage_guid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF image_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_pool_map WHERE image_vm_pool_map.image_guid = getimage_vm_pool_mapbyimage_guid."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getimage_vm_pool_mapbyvm_guid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF image_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM image_vm_pool_map WHERE image_vm_pool_map.vm_guid = getimage_vm_pool_mapbyvm_guid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettime_lease_vm_pool_mapbyid("id" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map WHERE id = gettime_lease_vm_pool_mapbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettime_lease_vm_pool_mapbyidandbyvm_pool_id("id" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map WHERE time_lease_vm_pool_map.id = gettime_lease_vm_pool_mapbyidandbyvm_pool_id."id" AND time_lease_vm_pool_map.vm_pool_id = gettime_lease_vm_pool_mapbyidandbyvm_pool_id."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettime_lease_vm_pool_mapbyvm_pool_id("id" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF time_lease_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM time_lease_vm_pool_map WHERE vm_pool_id = gettime_lease_vm_pool_mapbyvm_pool_id."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettime_leasedad_groups_by_vm_pool_id("vmPoolId" integer DEFAULT NULL)
RETURNS SETOF ad_groups
LANGUAGE sql AS $f$
    SELECT * FROM ad_groups WHERE id IN (SELECT id FROM time_lease_vm_pool_map WHERE vm_pool_id = gettime_leasedad_groups_by_vm_pool_id."vmPoolId");
$f$;

CREATE OR REPLACE FUNCTION dbo.gettime_leasedusers_by_vm_pool_id("vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF users
LANGUAGE sql AS $f$
    SELECT * FROM users WHERE user_id IN (SELECT id FROM time_lease_vm_pool_map WHERE vm_pool_id = gettime_leasedusers_by_vm_pool_id."vm_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.gettimeleasedusersvmsbygroupidandpoolid("groupId" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT tags_vm_map.* FROM tags_vm_map
    JOIN tags_user_map ON tags_user_map.tag_id = tags_vm_map.tag_id
    JOIN users ON users.user_id = tags_user_map.user_id
    WHERE tags_vm_map.vm_id IN (SELECT vm_guid FROM vm_pool_map WHERE vm_pool_id = gettimeleasedusersvmsbygroupidandpoolid."vm_pool_id")
      AND (users.user_id IN (SELECT user_id FROM ad_user_group_map WHERE group_id = gettimeleasedusersvmsbygroupidandpoolid."groupId")
           OR EXISTS (SELECT 1 FROM ad_groups WHERE ad_groups.id = gettimeleasedusersvmsbygroupidandpoolid."groupId"
                       AND ad_groups.name = ANY(regexp_split_to_array(COALESCE(users.groups, ''), '\s*,\s*'))));
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_pool_mapbyvm_guid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM vm_pool_map WHERE vm_pool_map.vm_guid = getvm_pool_mapbyvm_guid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_pool_mapbyvm_pool_id("vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM vm_pool_map WHERE vm_pool_map.vm_pool_id = getvm_pool_mapbyvm_pool_id."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_poolsbyadgroup_id("ad_group_id" uuid DEFAULT NULL)
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view
    WHERE vm_pool_id IN (SELECT vm_pool_id FROM tags_vm_pool_map JOIN tags_user_group_map ON tags_user_group_map.tag_id = tags_vm_pool_map.tag_id
                          WHERE tags_user_group_map.group_id = getvm_poolsbyadgroup_id."ad_group_id"
                         UNION SELECT vm_pool_id FROM ad_vm_pool_group_map WHERE ad_group_id = getvm_poolsbyadgroup_id."ad_group_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_poolsbyadgroup_names("ad_group_names" text DEFAULT NULL)
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view
    WHERE vm_pool_id IN (SELECT vm_pool_id FROM tags_vm_pool_map JOIN tags_user_group_map ON tags_user_group_map.tag_id = tags_vm_pool_map.tag_id
                           JOIN ad_groups ON ad_groups.id = tags_user_group_map.group_id
                          WHERE ad_groups.name = ANY(regexp_split_to_array(btrim(COALESCE(getvm_poolsbyadgroup_names."ad_group_names", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_poolsbyvm_pool_id("vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view WHERE vm_pools_view.vm_pool_id = getvm_poolsbyvm_pool_id."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_poolsbyvm_pool_name("vm_pool_name" text DEFAULT NULL)
RETURNS SETOF vm_pools_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_pools_view WHERE vm_pools_view.vm_pool_name = getvm_poolsbyvm_pool_name."vm_pool_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertimage_vm_pool_map("image_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO image_vm_pool_map (image_guid, internal_drive_mapping, vm_guid)
    VALUES (insertimage_vm_pool_map."image_guid", insertimage_vm_pool_map."internal_drive_mapping", insertimage_vm_pool_map."vm_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttime_lease_vm_pool_map("end_time" timestamptz DEFAULT NULL, "id" uuid DEFAULT NULL, "start_time" timestamptz DEFAULT NULL, "type" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO time_lease_vm_pool_map (end_time, id, start_time, type, vm_pool_id)
    VALUES (inserttime_lease_vm_pool_map."end_time", inserttime_lease_vm_pool_map."id", inserttime_lease_vm_pool_map."start_time", inserttime_lease_vm_pool_map."type", inserttime_lease_vm_pool_map."vm_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvm_pool_map("vm_guid" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_pool_map (vm_guid, vm_pool_id)
    VALUES (insertvm_pool_map."vm_guid", insertvm_pool_map."vm_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvm_pools("vm_pool_description" text DEFAULT NULL, "vm_pool_name" text DEFAULT NULL, "vm_pool_type" integer DEFAULT NULL, "parameters" text DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, OUT "vm_pool_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO vm_pools (vm_pool_description, vm_pool_name, vm_pool_type, parameters, vds_group_id)
    VALUES (insertvm_pools."vm_pool_description", insertvm_pools."vm_pool_name", insertvm_pools."vm_pool_type", insertvm_pools."parameters", insertvm_pools."vds_group_id")
    RETURNING vm_pool_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.updateimage_vm_pool_map("image_guid" uuid DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE image_vm_pool_map SET internal_drive_mapping = updateimage_vm_pool_map."internal_drive_mapping", vm_guid = updateimage_vm_pool_map."vm_guid"
    WHERE image_guid = updateimage_vm_pool_map."image_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatetime_lease_vm_pool_map("end_time" timestamptz DEFAULT NULL, "id" uuid DEFAULT NULL, "start_time" timestamptz DEFAULT NULL, "type" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE time_lease_vm_pool_map SET end_time = updatetime_lease_vm_pool_map."end_time", start_time = updatetime_lease_vm_pool_map."start_time", type = updatetime_lease_vm_pool_map."type"
    WHERE id = updatetime_lease_vm_pool_map."id" AND vm_pool_id = updatetime_lease_vm_pool_map."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevm_pools("vm_pool_description" text DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL, "vm_pool_name" text DEFAULT NULL, "vm_pool_type" integer DEFAULT NULL, "parameters" text DEFAULT NULL, "vds_group_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_pools SET vm_pool_description = updatevm_pools."vm_pool_description", vm_pool_name = updatevm_pools."vm_pool_name", vm_pool_type = updatevm_pools."vm_pool_type", parameters = updatevm_pools."parameters", vds_group_id = updatevm_pools."vds_group_id"
    WHERE vm_pool_id = updatevm_pools."vm_pool_id";
$f$;
