-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteasync_tasks("task_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM async_tasks WHERE task_id = deleteasync_tasks."task_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletebookmark("bookmark_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM bookmarks WHERE bookmark_id = deletebookmark."bookmark_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletecustom_actions("action_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM custom_actions WHERE action_id = deletecustom_actions."action_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevdcoption("option_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vdc_options WHERE option_id = deletevdcoption."option_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromasync_tasks()
RETURNS SETOF async_tasks
LANGUAGE sql AS $f$
    SELECT * FROM async_tasks;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfrombookmarks()
RETURNS SETOF bookmarks
LANGUAGE sql AS $f$
    SELECT * FROM bookmarks;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromcustom_actions()
RETURNS SETOF custom_actions
LANGUAGE sql AS $f$
    SELECT * FROM custom_actions;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvdcoption()
RETURNS SETOF vdc_options
LANGUAGE sql AS $f$
    SELECT * FROM vdc_options ORDER BY option_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.getasync_tasksbytask_id("task_id" uuid DEFAULT NULL)
RETURNS SETOF async_tasks
LANGUAGE sql AS $f$
    SELECT * FROM async_tasks WHERE async_tasks.task_id = getasync_tasksbytask_id."task_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getbookmarkbybookmark_id("bookmark_id" integer DEFAULT NULL)
RETURNS SETOF bookmarks
LANGUAGE sql AS $f$
    SELECT * FROM bookmarks WHERE bookmarks.bookmark_id = getbookmarkbybookmark_id."bookmark_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getbookmarkbybookmark_name("bookmark_name" text DEFAULT NULL)
RETURNS SETOF bookmarks
LANGUAGE sql AS $f$
    SELECT * FROM bookmarks WHERE bookmarks.bookmark_name = getbookmarkbybookmark_name."bookmark_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getcustom_actionsbyaction_id("action_id" integer DEFAULT NULL)
RETURNS SETOF custom_actions
LANGUAGE sql AS $f$
    SELECT * FROM custom_actions WHERE custom_actions.action_id = getcustom_actionsbyaction_id."action_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getcustom_actionsbynameandtab("action_name" text DEFAULT NULL, "tab" integer DEFAULT NULL)
RETURNS SETOF custom_actions
LANGUAGE sql AS $f$
    SELECT * FROM custom_actions WHERE custom_actions.action_name = getcustom_actionsbynameandtab."action_name" AND custom_actions.tab = getcustom_actionsbynameandtab."tab";
$f$;

CREATE OR REPLACE FUNCTION dbo.getcustom_actionsbytab_id("tab" integer DEFAULT NULL)
RETURNS SETOF custom_actions
LANGUAGE sql AS $f$
    SELECT * FROM custom_actions WHERE custom_actions.tab = getcustom_actionsbytab_id."tab";
$f$;

CREATE OR REPLACE FUNCTION dbo.getsystem_statistics("entity" text DEFAULT NULL, "status" text DEFAULT NULL)
RETURNS TABLE(val INTEGER)
LANGUAGE sql AS $f$
    SELECT (CASE upper(getsystem_statistics."entity")
      WHEN 'VM' THEN (SELECT COUNT(*) FROM vms WHERE COALESCE(getsystem_statistics."status", '') = '' OR status::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getsystem_statistics."status", '')), '\s*,\s*')))
      WHEN 'HOST' THEN (SELECT COUNT(*) FROM vds WHERE COALESCE(getsystem_statistics."status", '') = '' OR status::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getsystem_statistics."status", '')), '\s*,\s*')))
      WHEN 'USER' THEN (SELECT COUNT(*) FROM users WHERE COALESCE(getsystem_statistics."status", '') = '' OR status::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getsystem_statistics."status", '')), '\s*,\s*')))
      WHEN 'TSD' THEN (SELECT COUNT(*) FROM storage_domain_static)
      WHEN 'ASD' THEN (SELECT COUNT(DISTINCT id) FROM storage_domains WHERE COALESCE(getsystem_statistics."status", '') = '' OR status::TEXT = ANY(regexp_split_to_array(btrim(COALESCE(getsystem_statistics."status", '')), '\s*,\s*')))
      ELSE 0 END)::INTEGER;
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdcoptionbyid("option_id" integer DEFAULT NULL)
RETURNS SETOF vdc_options
LANGUAGE sql AS $f$
    SELECT * FROM vdc_options WHERE vdc_options.option_id = getvdcoptionbyid."option_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvdcoptionbyname("option_name" text DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS SETOF vdc_options
LANGUAGE sql AS $f$
    SELECT * FROM vdc_options WHERE vdc_options.option_name = getvdcoptionbyname."option_name" AND vdc_options.version = getvdcoptionbyname."version";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertasync_tasks("action_type" integer DEFAULT NULL, "result" integer DEFAULT NULL, "status" integer DEFAULT NULL, "task_id" uuid DEFAULT NULL, "action_parameters" bytea DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO async_tasks (action_type, result, status, task_id, action_parameters)
    VALUES (insertasync_tasks."action_type", insertasync_tasks."result", insertasync_tasks."status", insertasync_tasks."task_id", insertasync_tasks."action_parameters");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertbookmark("bookmark_name" text DEFAULT NULL, "bookmark_value" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO bookmarks (bookmark_name, bookmark_value)
    VALUES (insertbookmark."bookmark_name", insertbookmark."bookmark_value");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertcustom_actions("action_name" text DEFAULT NULL, "path" text DEFAULT NULL, "tab" integer DEFAULT NULL, "description" text DEFAULT NULL, OUT "action_id" integer)
LANGUAGE sql AS $f$
    INSERT INTO custom_actions (action_name, path, tab, description)
    VALUES (insertcustom_actions."action_name", insertcustom_actions."path", insertcustom_actions."tab", insertcustom_actions."description")
    RETURNING action_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvdcoption("option_name" text DEFAULT NULL, "option_value" text DEFAULT NULL, "option_id" integer DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vdc_options (option_name, option_value, version)
    VALUES (insertvdcoption."option_name", insertvdcoption."option_value", COALESCE(insertvdcoption."version", 'general'::character varying));
$f$;

CREATE OR REPLACE FUNCTION dbo.telvatix_record_license_usage("dt" timestamptz DEFAULT NULL, "lic_desktops" integer DEFAULT NULL, "used_desktops" integer DEFAULT NULL, "lic_sockets" integer DEFAULT NULL, "used_sockets" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO license_usage (dt, lic_desktops, used_desktops, lic_sockets, used_sockets)
    VALUES (telvatix_record_license_usage."dt", telvatix_record_license_usage."lic_desktops", telvatix_record_license_usage."used_desktops", telvatix_record_license_usage."lic_sockets", telvatix_record_license_usage."used_sockets");
$f$;

CREATE OR REPLACE FUNCTION dbo.updateasync_tasks("action_type" integer DEFAULT NULL, "result" integer DEFAULT NULL, "status" integer DEFAULT NULL, "task_id" uuid DEFAULT NULL, "action_parameters" bytea DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE async_tasks SET action_type = updateasync_tasks."action_type", result = updateasync_tasks."result", status = updateasync_tasks."status", action_parameters = updateasync_tasks."action_parameters"
    WHERE task_id = updateasync_tasks."task_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatebookmark("bookmark_name" text DEFAULT NULL, "bookmark_value" text DEFAULT NULL, "bookmark_id" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE bookmarks SET bookmark_name = updatebookmark."bookmark_name", bookmark_value = updatebookmark."bookmark_value"
    WHERE bookmark_id = updatebookmark."bookmark_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatecustom_actions("action_id" integer DEFAULT NULL, "action_name" text DEFAULT NULL, "path" text DEFAULT NULL, "tab" integer DEFAULT NULL, "description" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE custom_actions SET action_name = updatecustom_actions."action_name", path = updatecustom_actions."path", tab = updatecustom_actions."tab", description = updatecustom_actions."description"
    WHERE action_id = updatecustom_actions."action_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdcoption("option_name" text DEFAULT NULL, "option_value" text DEFAULT NULL, "option_id" integer DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vdc_options SET option_name = updatevdcoption."option_name", option_value = updatevdcoption."option_value", version = updatevdcoption."version"
    WHERE option_id = updatevdcoption."option_id";
$f$;

-- The option factory names two of its parameters with a trailing blank ("option_id ", "version ").
-- These overloads take the names as sent; their parameter types are in another order, so a call
-- resolves to exactly one of the two functions by its parameter names.
CREATE OR REPLACE FUNCTION dbo.insertvdcoption("option_name" text DEFAULT NULL, "option_value" text DEFAULT NULL, "version " text DEFAULT NULL, "option_id " integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vdc_options (option_name, option_value, version)
    VALUES (insertvdcoption."option_name", insertvdcoption."option_value", COALESCE(insertvdcoption."version ", 'general'));
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevdcoption("option_name" text DEFAULT NULL, "option_value" text DEFAULT NULL, "version " text DEFAULT NULL, "option_id " integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vdc_options SET option_name = updatevdcoption."option_name", option_value = updatevdcoption."option_value",
           version = updatevdcoption."version "
    WHERE option_id = updatevdcoption."option_id ";
$f$;

-- DBUtils.SyncConfig: the options the fields of one version of FieldsInVDCConfig.xml name (Field key)
-- that vdc_options lacks for that version are added, with the field's value attribute or empty.
CREATE OR REPLACE FUNCTION dbo.sync_update_config_values_xml("xml" text DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vdc_options (option_name, option_value, version)
    SELECT (xpath('/Field/@key', f))[1]::text, COALESCE((xpath('/Field/@value', f))[1]::text, ''), sync_update_config_values_xml."version"
    FROM unnest(xpath('/Versions/Version', sync_update_config_values_xml."xml"::xml)) AS v,
         unnest(xpath('/Version/Fields/FieldGroup/Field', v)) AS f
    WHERE (xpath('/Version/@name', v))[1]::text = sync_update_config_values_xml."version"
    ON CONFLICT (option_name, version) DO NOTHING;
$f$;

-- DBUtils.SyncConfig, after the options: the directory administrator (option AdUserId) holds the
-- super user role system-wide.
CREATE OR REPLACE FUNCTION dbo.attach_user_to_su_role()
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO permissions (id, role_id, ad_element_id, is_readonly)
    SELECT gen_random_uuid(), '00000000-0000-0000-0000-000000000001', option_value::uuid, TRUE
    FROM vdc_options
    WHERE option_name = 'AdUserId' AND version = 'general' AND option_value <> ''
      AND NOT EXISTS (SELECT 1 FROM permissions
                      WHERE ad_element_id = vdc_options.option_value::uuid
                        AND role_id = '00000000-0000-0000-0000-000000000001');
$f$;
