-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletead_groups("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM ad_groups WHERE id = deletead_groups."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletealluser_sessions()
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM user_sessions;
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteuser("user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM users WHERE user_id = deleteuser."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteuser_sessions("session_id" text DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM user_sessions WHERE session_id = deleteuser_sessions."session_id" AND user_id = deleteuser_sessions."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteuser_sessionsbyuser_id("user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM user_sessions WHERE user_id = deleteuser_sessionsbyuser_id."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getad_groupsbyid("id" uuid DEFAULT NULL)
RETURNS SETOF ad_groups
LANGUAGE sql AS $f$
    SELECT * FROM ad_groups WHERE ad_groups.id = getad_groupsbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getad_groupsbyname("name" text DEFAULT NULL)
RETURNS SETOF ad_groups
LANGUAGE sql AS $f$
    SELECT * FROM ad_groups WHERE ad_groups.name = getad_groupsbyname."name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getad_user_group_mapbygroup_id("group_id" uuid DEFAULT NULL)
RETURNS SETOF ad_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM ad_user_group_map WHERE ad_user_group_map.group_id = getad_user_group_mapbygroup_id."group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getad_user_group_mapbygroup_idandbyuser_id("group_id" uuid DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS SETOF ad_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM ad_user_group_map WHERE ad_user_group_map.group_id = getad_user_group_mapbygroup_idandbyuser_id."group_id" AND ad_user_group_map.user_id = getad_user_group_mapbygroup_idandbyuser_id."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getad_user_group_mapbyuser_id("user_id" uuid DEFAULT NULL)
RETURNS SETOF ad_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM ad_user_group_map WHERE ad_user_group_map.user_id = getad_user_group_mapbyuser_id."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromad_groups()
RETURNS SETOF ad_groups
LANGUAGE sql AS $f$
    SELECT * FROM ad_groups;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromad_user_group_map()
RETURNS SETOF ad_user_group_map
LANGUAGE sql AS $f$
    SELECT * FROM ad_user_group_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromuser_sessions()
RETURNS SETOF user_sessions
LANGUAGE sql AS $f$
    SELECT * FROM user_sessions;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromusers()
RETURNS SETOF users
LANGUAGE sql AS $f$
    SELECT * FROM users;
$f$;

CREATE OR REPLACE FUNCTION dbo.getuser_sessionsbysession_id("session_id" text DEFAULT NULL)
RETURNS SETOF user_sessions
LANGUAGE sql AS $f$
    SELECT * FROM user_sessions WHERE user_sessions.session_id = getuser_sessionsbysession_id."session_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuser_sessionsbysession_idandbyuser_id("session_id" text DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS SETOF user_sessions
LANGUAGE sql AS $f$
    SELECT * FROM user_sessions WHERE user_sessions.session_id = getuser_sessionsbysession_idandbyuser_id."session_id" AND user_sessions.user_id = getuser_sessionsbysession_idandbyuser_id."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuser_sessionsbyuser_id("user_id" uuid DEFAULT NULL)
RETURNS SETOF user_sessions
LANGUAGE sql AS $f$
    SELECT * FROM user_sessions WHERE user_sessions.user_id = getuser_sessionsbyuser_id."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuserbyuserid("user_id" uuid DEFAULT NULL)
RETURNS SETOF users
LANGUAGE sql AS $f$
    SELECT * FROM users WHERE users.user_id = getuserbyuserid."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuserbyusername("username" text DEFAULT NULL)
RETURNS SETOF users
LANGUAGE sql AS $f$
    SELECT * FROM users WHERE users.username = getuserbyusername."username";
$f$;

CREATE OR REPLACE FUNCTION dbo.getusersbyvmguid("vm_guid" uuid DEFAULT NULL)
RETURNS SETOF users
LANGUAGE sql AS $f$
    SELECT * FROM users
    WHERE user_id IN (SELECT tags_user_map.user_id FROM tags_user_map JOIN tags_vm_map ON tags_user_map.tag_id = tags_vm_map.tag_id
                       WHERE tags_vm_map.vm_id = getusersbyvmguid."vm_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.getuservmbyuseridandbyvmguid("user_id" uuid DEFAULT NULL, "vm_guid" uuid DEFAULT NULL)
RETURNS TABLE(user_id UUID, vm_guid UUID)
LANGUAGE sql AS $f$
    SELECT tags_user_map.user_id, tags_vm_map.vm_id FROM tags_user_map
    JOIN tags_vm_map ON tags_user_map.tag_id = tags_vm_map.tag_id WHERE tags_user_map.user_id = getuservmbyuseridandbyvmguid."user_id" AND tags_vm_map.vm_id = getuservmbyuseridandbyvmguid."vm_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuservmsbyuserid("user_id" uuid DEFAULT NULL)
RETURNS TABLE(user_id UUID, vm_guid UUID)
LANGUAGE sql AS $f$
    SELECT tags_user_map.user_id, tags_vm_map.vm_id FROM tags_user_map
    JOIN tags_vm_map ON tags_user_map.tag_id = tags_vm_map.tag_id WHERE tags_user_map.user_id = getuservmsbyuserid."user_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getuservmsbyvmid("vm_id" uuid DEFAULT NULL)
RETURNS TABLE(user_id UUID, vm_guid UUID)
LANGUAGE sql AS $f$
    SELECT tags_user_map.user_id, tags_vm_map.vm_id FROM tags_user_map
    JOIN tags_vm_map ON tags_user_map.tag_id = tags_vm_map.tag_id WHERE tags_vm_map.vm_id = getuservmsbyvmid."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertad_groups("id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "status" integer DEFAULT NULL, "domain" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO ad_groups (id, name, status, domain)
    VALUES (insertad_groups."id", insertad_groups."name", COALESCE(insertad_groups."status", 0), insertad_groups."domain");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertuser("department" text DEFAULT NULL, "desktop_device" text DEFAULT NULL, "domain" text DEFAULT NULL, "email" text DEFAULT NULL, "groups" text DEFAULT NULL, "name" text DEFAULT NULL, "note" text DEFAULT NULL, "role" text DEFAULT NULL, "status" integer DEFAULT NULL, "surname" text DEFAULT NULL, "user_icon_path" text DEFAULT NULL, "user_id" uuid DEFAULT NULL, "session_count" integer DEFAULT NULL, "username" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO users (department, desktop_device, domain, email, groups, name, note, role, status, surname, user_icon_path, user_id, session_count, username)
    VALUES (insertuser."department", insertuser."desktop_device", insertuser."domain", insertuser."email", insertuser."groups", insertuser."name", insertuser."note", insertuser."role", COALESCE(insertuser."status", 0), insertuser."surname", insertuser."user_icon_path", insertuser."user_id", COALESCE(insertuser."session_count", 0), insertuser."username");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertuser_sessions("browser" text DEFAULT NULL, "client_type" text DEFAULT NULL, "login_time" timestamptz DEFAULT NULL, "os" text DEFAULT NULL, "session_id" text DEFAULT NULL, "user_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO user_sessions (browser, client_type, login_time, os, session_id, user_id)
    VALUES (insertuser_sessions."browser", insertuser_sessions."client_type", insertuser_sessions."login_time", insertuser_sessions."os", insertuser_sessions."session_id", insertuser_sessions."user_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatead_groups("id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "status" integer DEFAULT NULL, "domain" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE ad_groups SET name = updatead_groups."name", status = updatead_groups."status", domain = updatead_groups."domain"
    WHERE id = updatead_groups."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updateuser("department" text DEFAULT NULL, "desktop_device" text DEFAULT NULL, "domain" text DEFAULT NULL, "email" text DEFAULT NULL, "groups" text DEFAULT NULL, "name" text DEFAULT NULL, "note" text DEFAULT NULL, "role" text DEFAULT NULL, "status" integer DEFAULT NULL, "surname" text DEFAULT NULL, "user_icon_path" text DEFAULT NULL, "user_id" uuid DEFAULT NULL, "session_count" integer DEFAULT NULL, "username" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE users SET department = updateuser."department", desktop_device = updateuser."desktop_device", domain = updateuser."domain", email = updateuser."email", groups = updateuser."groups", name = updateuser."name", note = updateuser."note", role = updateuser."role", status = updateuser."status", surname = updateuser."surname", user_icon_path = updateuser."user_icon_path", session_count = updateuser."session_count", username = updateuser."username"
    WHERE user_id = updateuser."user_id";
$f$;
