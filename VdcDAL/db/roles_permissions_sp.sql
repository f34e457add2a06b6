-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteaction_version_map("action_type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM action_version_map WHERE action_type = deleteaction_version_map."action_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletepermission("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM permissions WHERE id = deletepermission."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleterole("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM roles WHERE id = deleterole."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteroles_actions("action_id" integer DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM roles_actions WHERE action_id = deleteroles_actions."action_id" AND role_id = deleteroles_actions."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteroles_relations("role_container_id" uuid DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM roles_relations WHERE role_container_id = deleteroles_relations."role_container_id" AND role_id = deleteroles_relations."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.get_user_actions("user_id" uuid DEFAULT NULL)
RETURNS SETOF user_action_map
LANGUAGE sql AS $f$
    SELECT DISTINCT * FROM user_action_map WHERE user_id = get_user_actions."user_id"
    OR user_id IN (SELECT group_id FROM ad_user_group_map WHERE ad_user_group_map.user_id = get_user_actions."user_id")
    OR user_id IN (SELECT ad_groups.id FROM ad_groups JOIN users ON users.user_id = get_user_actions."user_id"
                    WHERE ad_groups.name = ANY(regexp_split_to_array(COALESCE(users.groups, ''), '\s*,\s*')));
$f$;

CREATE OR REPLACE FUNCTION dbo.get_user_actions_without_adelement_tag("user_id" uuid DEFAULT NULL)
RETURNS SETOF user_action_map
LANGUAGE sql AS $f$
    SELECT DISTINCT * FROM user_action_map WHERE (user_id = get_user_actions_without_adelement_tag."user_id"
    OR user_id IN (SELECT group_id FROM ad_user_group_map WHERE ad_user_group_map.user_id = get_user_actions_without_adelement_tag."user_id")
    OR user_id IN (SELECT ad_groups.id FROM ad_groups JOIN users ON users.user_id = get_user_actions_without_adelement_tag."user_id"
                    WHERE ad_groups.name = ANY(regexp_split_to_array(COALESCE(users.groups, ''), '\s*,\s*'))))
    AND (tag_id IS NULL OR tag_id NOT IN (SELECT tag_id FROM tags WHERE type = 1));
$f$;

CREATE OR REPLACE FUNCTION dbo.getaction_version_mapbyaction_type("action_type" integer DEFAULT NULL)
RETURNS SETOF action_version_map
LANGUAGE sql AS $f$
    SELECT * FROM action_version_map WHERE action_version_map.action_type = getaction_version_mapbyaction_type."action_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromaction_version_map()
RETURNS SETOF action_version_map
LANGUAGE sql AS $f$
    SELECT * FROM action_version_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromrole()
RETURNS SETOF roles
LANGUAGE sql AS $f$
    SELECT * FROM roles;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromroles_actions()
RETURNS SETOF roles_actions
LANGUAGE sql AS $f$
    SELECT * FROM roles_actions;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromroles_relations()
RETURNS SETOF roles_relations
LANGUAGE sql AS $f$
    SELECT * FROM roles_relations;
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionbyroleid("role_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE permissions.role_id = getpermissionbyroleid."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyadelementid("ad_element_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE permissions.ad_element_id = getpermissionsbyadelementid."ad_element_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyid("id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE permissions.id = getpermissionsbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyroleid("role_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE permissions.role_id = getpermissionsbyroleid."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyroleidandadelementid("ad_element_id" uuid DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE permissions.ad_element_id = getpermissionsbyroleidandadelementid."ad_element_id" AND permissions.role_id = getpermissionsbyroleidandadelementid."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyroleidandnulltag("role_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT * FROM permissions WHERE role_id = getpermissionsbyroleidandnulltag."role_id"
    AND NOT EXISTS (SELECT 1 FROM tags_permissions_map WHERE tags_permissions_map.permission_id = permissions.id);
$f$;

CREATE OR REPLACE FUNCTION dbo.getpermissionsbyvmid("vm_id" uuid DEFAULT NULL)
RETURNS SETOF permissions
LANGUAGE sql AS $f$
    SELECT DISTINCT permissions.* FROM permissions
    JOIN tags_permissions_map ON permissions.id = tags_permissions_map.permission_id
    JOIN tags_vm_map ON tags_permissions_map.tag_id = tags_vm_map.tag_id
    WHERE tags_vm_map.vm_id = getpermissionsbyvmid."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getrole_actionsbybyrole_id("role_id" uuid DEFAULT NULL)
RETURNS SETOF roles_actions
LANGUAGE sql AS $f$
    SELECT * FROM roles_actions WHERE roles_actions.role_id = getrole_actionsbybyrole_id."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getrole_children("role_id" uuid DEFAULT NULL)
RETURNS SETOF roles_relations
LANGUAGE sql AS $f$
    SELECT * FROM roles_relations WHERE role_container_id = getrole_children."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getrolebyname("name" text DEFAULT NULL)
RETURNS SETOF roles
LANGUAGE sql AS $f$
    SELECT * FROM roles WHERE roles.name = getrolebyname."name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getroles_actionsbyaction_id("action_id" integer DEFAULT NULL)
RETURNS SETOF roles_actions
LANGUAGE sql AS $f$
    SELECT * FROM roles_actions WHERE roles_actions.action_id = getroles_actionsbyaction_id."action_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getroles_actionsbyaction_idandbyrole_id("action_id" integer DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS SETOF roles_actions
LANGUAGE sql AS $f$
    SELECT * FROM roles_actions WHERE roles_actions.action_id = getroles_actionsbyaction_idandbyrole_id."action_id" AND roles_actions.role_id = getroles_actionsbyaction_idandbyrole_id."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getroles_actionsbyadelementid("id" uuid DEFAULT NULL)
RETURNS SETOF roles_actions
LANGUAGE sql AS $f$
    SELECT DISTINCT roles_actions.* FROM roles_actions
    JOIN permissions ON permissions.role_id = roles_actions.role_id WHERE permissions.ad_element_id = getroles_actionsbyadelementid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getroles_relationsbyrole_container_idandbyrole_id("role_container_id" uuid DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS SETOF roles_relations
LANGUAGE sql AS $f$
    SELECT * FROM roles_relations WHERE roles_relations.role_container_id = getroles_relationsbyrole_container_idandbyrole_id."role_container_id" AND roles_relations.role_id = getroles_relationsbyrole_container_idandbyrole_id."role_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getrolesbyadelementid("ad_element_id" uuid DEFAULT NULL)
RETURNS SETOF roles
LANGUAGE sql AS $f$
    SELECT DISTINCT roles.* FROM roles
    JOIN permissions ON permissions.role_id = roles.id WHERE permissions.ad_element_id = getrolesbyadelementid."ad_element_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getrolesbyadelementidandnulltag("ad_element_id" uuid DEFAULT NULL)
RETURNS SETOF roles
LANGUAGE sql AS $f$
    SELECT DISTINCT roles.* FROM roles
    JOIN permissions ON permissions.role_id = roles.id WHERE permissions.ad_element_id = getrolesbyadelementidandnulltag."ad_element_id"
    AND NOT EXISTS (SELECT 1 FROM tags_permissions_map WHERE tags_permissions_map.permission_id = permissions.id);
$f$;

CREATE OR REPLACE FUNCTION dbo.getrolsbyid("id" uuid DEFAULT NULL)
RETURNS SETOF roles
LANGUAGE sql AS $f$
    SELECT * FROM roles WHERE roles.id = getrolsbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertaction_version_map("action_type" integer DEFAULT NULL, "storage_pool_minimal_version" text DEFAULT NULL, "cluster_minimal_version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO action_version_map (action_type, storage_pool_minimal_version, cluster_minimal_version)
    VALUES (insertaction_version_map."action_type", insertaction_version_map."storage_pool_minimal_version", insertaction_version_map."cluster_minimal_version");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertpermission("ad_element_id" uuid DEFAULT NULL, "id" uuid DEFAULT NULL, "is_readonly" boolean DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO permissions (ad_element_id, id, is_readonly, role_id)
    VALUES (insertpermission."ad_element_id", insertpermission."id", COALESCE(insertpermission."is_readonly", false), insertpermission."role_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertrole("description" text DEFAULT NULL, "id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "is_readonly" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO roles (description, id, name, is_readonly)
    VALUES (insertrole."description", insertrole."id", insertrole."name", COALESCE(insertrole."is_readonly", false));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertroles_actions("action_id" integer DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO roles_actions (action_id, role_id)
    VALUES (insertroles_actions."action_id", insertroles_actions."role_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertroles_relations("role_container_id" uuid DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO roles_relations (role_container_id, role_id)
    VALUES (insertroles_relations."role_container_id", insertroles_relations."role_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatepermission("ad_element_id" uuid DEFAULT NULL, "id" uuid DEFAULT NULL, "is_readonly" boolean DEFAULT NULL, "role_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE permissions SET ad_element_id = updatepermission."ad_element_id", is_readonly = updatepermission."is_readonly", role_id = updatepermission."role_id"
    WHERE id = updatepermission."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updaterole("description" text DEFAULT NULL, "id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "is_readonly" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE roles SET description = updaterole."description", name = updaterole."name", is_readonly = updaterole."is_readonly"
    WHERE id = updaterole."id";
$f$;
