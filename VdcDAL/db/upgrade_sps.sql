-- Upgrade step (TelvatixScriptManager): the functions the first upgrade step calls once per
-- /Versions/Version of FieldsInVDCConfig.xml, each with the whole document (xml) and the version
-- name. A Field's key names a vdc_options row; a Field may carry the value to set (value="...").

-- The keys (and values, where given) of the Fields of one Version of the document.
CREATE OR REPLACE FUNCTION dbo.upgrade_config_fields("xml" text, "version" text)
RETURNS TABLE(option_name text, option_value text)
LANGUAGE sql AS $f$
    SELECT f.option_name, f.option_value
      FROM XMLTABLE('/Versions/Version/Fields//Field'
                    PASSING xmlparse(DOCUMENT regexp_replace(upgrade_config_fields."xml", '^\s*<\?xml[^>]*\?>', ''))
                    COLUMNS version_name text PATH 'ancestor::Version/@name',
                            option_name text PATH '@key',
                            option_value text PATH '@value') AS f
     WHERE f.version_name = upgrade_config_fields."version" AND f.option_name IS NOT NULL;
$f$;

-- Options the document names that the database lacks are added (a NULL value means the
-- declared default applies).
CREATE OR REPLACE FUNCTION dbo.upgrade_insert_new_config_values("xml" text DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vdc_options (option_name, option_value, version)
    SELECT DISTINCT ON (f.option_name) f.option_name, f.option_value, upgrade_insert_new_config_values."version"
      FROM dbo.upgrade_config_fields(upgrade_insert_new_config_values."xml", upgrade_insert_new_config_values."version") AS f
    ON CONFLICT (option_name, version) DO NOTHING;
$f$;

-- Values the document gives replace the stored ones.
CREATE OR REPLACE FUNCTION dbo.upgrade_override_config_values("xml" text DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vdc_options SET option_value = f.option_value
      FROM dbo.upgrade_config_fields(upgrade_override_config_values."xml", upgrade_override_config_values."version") AS f
     WHERE vdc_options.option_name = f.option_name
       AND vdc_options.version = upgrade_override_config_values."version"
       AND f.option_value IS NOT NULL;
$f$;

-- Rows of a version-specific set ("general" excepted) that the document no longer names are removed.
CREATE OR REPLACE FUNCTION dbo.upgrade_cleanup_config_values("xml" text DEFAULT NULL, "version" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vdc_options
     WHERE vdc_options.version = upgrade_cleanup_config_values."version"
       AND upgrade_cleanup_config_values."version" <> 'general'
       AND vdc_options.option_name NOT IN
           (SELECT f.option_name FROM dbo.upgrade_config_fields(upgrade_cleanup_config_values."xml", upgrade_cleanup_config_values."version") AS f);
$f$;
