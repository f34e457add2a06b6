-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletetags("tag_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags WHERE tag_id = deletetags."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_permissions_map("permission_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_permissions_map WHERE permission_id = deletetags_permissions_map."permission_id" AND tag_id = deletetags_permissions_map."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_user_group_map("group_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_user_group_map WHERE group_id = deletetags_user_group_map."group_id" AND tag_id = deletetags_user_group_map."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_user_map("tag_id" integer DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_user_map WHERE tag_id = deletetags_user_map."tag_id" AND user_id = deletetags_user_map."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_vds_map("tag_id" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_vds_map WHERE tag_id = deletetags_vds_map."tag_id" AND vds_id = deletetags_vds_map."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_vm_map("tag_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_vm_map WHERE tag_id = deletetags_vm_map."tag_id" AND vm_id = deletetags_vm_map."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletetags_vm_pool_map("tag_id" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_vm_pool_map WHERE tag_id = deletetags_vm_pool_map."tag_id" AND vm_pool_id = deletetags_vm_pool_map."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags()
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_permissions_map()
RETURNS SETOF tags_permissions_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_permissions_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_user_group_map()
RETURNS SETOF tags_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_user_group_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_user_map()
RETURNS SETOF tags_user_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_user_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_vds_map()
RETURNS SETOF tags_vds_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vds_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_vm_map()
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromtags_vm_pool_map()
RETURNS SETOF tags_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_pool_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getnvmtagsbyadelementid("ad_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_map WHERE tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id = getnvmtagsbyadelementid."ad_id" UNION SELECT tag_id FROM tags_user_group_map WHERE group_id = getnvmtagsbyadelementid."ad_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getnvmtagsbyvmid("vm_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_map WHERE tags_vm_map.vm_id = getnvmtagsbyvmid."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getnvmtagsbyvmidanddefaulttag("vm_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT tags_vm_map.* FROM tags_vm_map JOIN tags ON tags.tag_id = tags_vm_map.tag_id
    WHERE tags_vm_map.vm_id = getnvmtagsbyvmidanddefaulttag."vm_id" AND tags.type = 1;
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_permissions_mapbypermission_id("permission_id" uuid DEFAULT NULL)
RETURNS SETOF tags_permissions_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_permissions_map WHERE tags_permissions_map.permission_id = gettags_permissions_mapbypermission_id."permission_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_permissions_mapbypermission_idandbytag_id("permission_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS SETOF tags_permissions_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_permissions_map WHERE tags_permissions_map.permission_id = gettags_permissions_mapbypermission_idandbytag_id."permission_id" AND tags_permissions_map.tag_id = gettags_permissions_mapbypermission_idandbytag_id."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_permissions_mapbytag_id("tag_id" integer DEFAULT NULL)
RETURNS SETOF tags_permissions_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_permissions_map WHERE tags_permissions_map.tag_id = gettags_permissions_mapbytag_id."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_user_group_mapbytagname("tag_name" text DEFAULT NULL)
RETURNS SETOF tags_user_group_map
LANGUAGE sql AS $f$
    SELECT tags_user_group_map.* FROM tags_user_group_map JOIN tags ON tags.tag_id = tags_user_group_map.tag_id WHERE tags.tag_name = gettags_user_group_mapbytagname."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_user_mapbytagname("tag_name" text DEFAULT NULL)
RETURNS SETOF tags_user_map
LANGUAGE sql AS $f$
    SELECT tags_user_map.* FROM tags_user_map JOIN tags ON tags.tag_id = tags_user_map.tag_id WHERE tags.tag_name = gettags_user_mapbytagname."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_vds_mapbytagname("tag_name" text DEFAULT NULL)
RETURNS SETOF tags_vds_map
LANGUAGE sql AS $f$
    SELECT tags_vds_map.* FROM tags_vds_map JOIN tags ON tags.tag_id = tags_vds_map.tag_id WHERE tags.tag_name = gettags_vds_mapbytagname."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_vm_mapbytagname("tag_name" text DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT tags_vm_map.* FROM tags_vm_map JOIN tags ON tags.tag_id = tags_vm_map.tag_id WHERE tags.tag_name = gettags_vm_mapbytagname."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettags_vm_pool_mapbytag_idandbyvm_pool_id("tag_id" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF tags_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_pool_map WHERE tags_vm_pool_map.tag_id = gettags_vm_pool_mapbytag_idandbyvm_pool_id."tag_id" AND tags_vm_pool_map.vm_pool_id = gettags_vm_pool_mapbytag_idandbyvm_pool_id."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyadelement("id" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id::TEXT = lower(gettagsbyadelement."id")
                                          UNION SELECT tag_id FROM tags_user_group_map WHERE group_id::TEXT = lower(gettagsbyadelement."id")
                                          UNION SELECT tag_id FROM tags_permissions_map JOIN permissions ON permissions.id = tags_permissions_map.permission_id
                                                WHERE permissions.ad_element_id::TEXT = lower(gettagsbyadelement."id"));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyadelementandtagtype("id" uuid DEFAULT NULL, "tagId" integer DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE type = gettagsbyadelementandtagtype."tagId"
      AND tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id = gettagsbyadelementandtagtype."id" UNION SELECT tag_id FROM tags_user_group_map WHERE group_id = gettagsbyadelementandtagtype."id");
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyparent_id("parent_id" integer DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tags.parent_id = gettagsbyparent_id."parent_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbypermissionid("permission_id" uuid DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT tags.* FROM tags JOIN tags_permissions_map ON tags.tag_id = tags_permissions_map.tag_id WHERE tags_permissions_map.permission_id = gettagsbypermissionid."permission_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbytag_id("tag_id" integer DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tags.tag_id = gettagsbytag_id."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbytag_name("tag_name" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tags.tag_name = gettagsbytag_name."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyusergroupid("group_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_user_group_map WHERE group_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(gettagsbyusergroupid."group_ids", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyuserid("user_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(gettagsbyuserid."user_ids", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyvdsid("vds_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_vds_map WHERE vds_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(gettagsbyvdsid."vds_ids", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyvmid("vm_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_vm_map WHERE vm_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(gettagsbyvmid."vm_ids", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagsbyvmpoolid("vm_pool_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id IN (SELECT tag_id FROM tags_vm_pool_map WHERE vm_pool_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(gettagsbyvmpoolid."vm_pool_ids", '')), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.gettaguserbytagidandbyuserid("tag_id" integer DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS SETOF tags_user_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_user_map WHERE tags_user_map.tag_id = gettaguserbytagidandbyuserid."tag_id" AND tags_user_map.user_id = gettaguserbytagidandbyuserid."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagusergroupbygroupidandbytagid("group_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS SETOF tags_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_user_group_map WHERE tags_user_group_map.group_id = gettagusergroupbygroupidandbytagid."group_id" AND tags_user_group_map.tag_id = gettagusergroupbygroupidandbytagid."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagvdsbytagidandbyvdsid("tag_id" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL)
RETURNS SETOF tags_vds_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vds_map WHERE tags_vds_map.tag_id = gettagvdsbytagidandbyvdsid."tag_id" AND tags_vds_map.vds_id = gettagvdsbytagidandbyvdsid."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.gettagvmbytagidandbyvmid("tag_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_map WHERE tags_vm_map.tag_id = gettagvmbytagidandbyvmid."tag_id" AND tags_vm_map.vm_id = gettagvmbytagidandbyvmid."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getusergrouptagsbytagids("tag_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getusergrouptagsbytagids."tag_ids", '')), '\s*,\s*')) AND tag_id IN (SELECT tag_id FROM tags_user_group_map);
$f$;

CREATE OR REPLACE FUNCTION dbo.getusertagsbytagids("tag_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getusertagsbytagids."tag_ids", '')), '\s*,\s*')) AND tag_id IN (SELECT tag_id FROM tags_user_map);
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdstagsbytagids("tag_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getvdstagsbytagids."tag_ids", '')), '\s*,\s*')) AND tag_id IN (SELECT tag_id FROM tags_vds_map);
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmpooltagsbyadelementid("ad_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_pool_map WHERE tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id = getvmpooltagsbyadelementid."ad_id" UNION SELECT tag_id FROM tags_user_group_map WHERE group_id = getvmpooltagsbyadelementid."ad_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmpooltagsbyvmpoolidandadelementid("ad_id" uuid DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF tags_vm_pool_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_pool_map WHERE vm_pool_id = getvmpooltagsbyvmpoolidandadelementid."vm_pool_id" AND tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id = getvmpooltagsbyvmpoolidandadelementid."ad_id" UNION SELECT tag_id FROM tags_user_group_map WHERE group_id = getvmpooltagsbyvmpoolidandadelementid."ad_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmpooltagsbyvmpoolidanddefaulttag("vm_pool_id" integer DEFAULT NULL)
RETURNS SETOF tags_vm_pool_map
LANGUAGE sql AS $f$
    SELECT tags_vm_pool_map.* FROM tags_vm_pool_map JOIN tags ON tags.tag_id = tags_vm_pool_map.tag_id
    WHERE tags_vm_pool_map.vm_pool_id = getvmpooltagsbyvmpoolidanddefaulttag."vm_pool_id" AND tags.type = 1;
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtagsbytagid("tag_ids" text DEFAULT NULL)
RETURNS SETOF tags
LANGUAGE sql AS $f$
    SELECT * FROM tags WHERE tag_id::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getvmtagsbytagid."tag_ids", '')), '\s*,\s*')) AND tag_id IN (SELECT tag_id FROM tags_vm_map);
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtagsbyvmidandadelementid("ad_id" uuid DEFAULT NULL, "vm_id" uuid DEFAULT NULL)
RETURNS SETOF tags_vm_map
LANGUAGE sql AS $f$
    SELECT * FROM tags_vm_map WHERE vm_id = getvmtagsbyvmidandadelementid."vm_id" AND tag_id IN (SELECT tag_id FROM tags_user_map WHERE user_id = getvmtagsbyvmidandadelementid."ad_id" UNION SELECT tag_id FROM tags_user_group_map WHERE group_id = getvmtagsbyvmidandadelementid."ad_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags("description" text DEFAULT NULL, "tag_name" text DEFAULT NULL, "parent_id" integer DEFAULT NULL, "readonly" boolean DEFAULT NULL, "type" integer DEFAULT NULL, OUT "tag_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO tags (description, tag_name, parent_id, readonly, type)
    VALUES (inserttags."description", COALESCE(inserttags."tag_name", ''::character varying), inserttags."parent_id", inserttags."readonly", COALESCE(inserttags."type", 0))
    RETURNING tag_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_permissions_map("permission_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_permissions_map (permission_id, tag_id)
    VALUES (inserttags_permissions_map."permission_id", inserttags_permissions_map."tag_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_user_group_map("group_id" uuid DEFAULT NULL, "tag_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_user_group_map (group_id, tag_id)
    VALUES (inserttags_user_group_map."group_id", inserttags_user_group_map."tag_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_user_map("tag_id" integer DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_user_map (tag_id, user_id)
    VALUES (inserttags_user_map."tag_id", inserttags_user_map."user_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_vds_map("tag_id" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_vds_map (tag_id, vds_id)
    VALUES (inserttags_vds_map."tag_id", inserttags_vds_map."vds_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_vm_map("tag_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "DefaultDisplayType" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_vm_map (tag_id, vm_id, defaultdisplaytype)
    VALUES (inserttags_vm_map."tag_id", inserttags_vm_map."vm_id", inserttags_vm_map."DefaultDisplayType");
$f$;

CREATE OR REPLACE FUNCTION dbo.inserttags_vm_pool_map("tag_id" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO tags_vm_pool_map (tag_id, vm_pool_id)
    VALUES (inserttags_vm_pool_map."tag_id", inserttags_vm_pool_map."vm_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.removeallvmtagsbyvmid("vm_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM tags_vm_map WHERE vm_id = removeallvmtagsbyvmid."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatetags("description" text DEFAULT NULL, "tag_id" integer DEFAULT NULL, "tag_name" text DEFAULT NULL, "parent_id" integer DEFAULT NULL, "readonly" boolean DEFAULT NULL, "type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE tags SET description = updatetags."description", tag_name = updatetags."tag_name", parent_id = updatetags."parent_id", readonly = updatetags."readonly", type = updatetags."type"
    WHERE tag_id = updatetags."tag_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatetags_vm_pool_map("tag_id" integer DEFAULT NULL, "vm_pool_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE tags_vm_pool_map SET vm_pool_id = updatetags_vm_pool_map."vm_pool_id" WHERE tag_id = updatetags_vm_pool_map."tag_id" AND vm_pool_id = updatetags_vm_pool_map."vm_pool_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmtagsdefaultdisplaytype("tag_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "DefaultDisplayType" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE tags_vm_map SET defaultdisplaytype = updatevmtagsdefaultdisplaytype."DefaultDisplayType" WHERE tag_id = updatevmtagsdefaultdisplaytype."tag_id" AND vm_id = updatevmtagsdefaultdisplaytype."vm_id";
$f$;
