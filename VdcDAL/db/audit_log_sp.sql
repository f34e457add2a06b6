-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteauditalertlogbyvdsidandtype("vds_id" integer DEFAULT NULL, "log_type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM audit_log WHERE vds_id = deleteauditalertlogbyvdsidandtype."vds_id" AND log_type = deleteauditalertlogbyvdsidandtype."log_type" AND severity = 10;
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteauditlog("audit_log_id" bigint DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM audit_log WHERE audit_log_id = deleteauditlog."audit_log_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteauditlogalertsbyvdsid("vds_id" integer DEFAULT NULL, "delete_config_alerts" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM audit_log WHERE vds_id = deleteauditlogalertsbyvdsid."vds_id" AND severity = 10
      AND (COALESCE(deleteauditlogalertsbyvdsid."delete_config_alerts", TRUE) OR log_type <> 9000);
$f$;

CREATE OR REPLACE FUNCTION dbo.deleteauditlogolderthendate("date" timestamptz DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM audit_log WHERE log_time < deleteauditlogolderthendate."date";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromauditlog()
RETURNS SETOF audit_log
LANGUAGE sql AS $f$
    SELECT * FROM audit_log;
$f$;

CREATE OR REPLACE FUNCTION dbo.getauditlogbyauditlogid("audit_log_id" integer DEFAULT NULL)
RETURNS SETOF audit_log
LANGUAGE sql AS $f$
    SELECT * FROM audit_log WHERE audit_log.audit_log_id = getauditlogbyauditlogid."audit_log_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getauditloglaterthendate("date" timestamptz DEFAULT NULL)
RETURNS SETOF audit_log
LANGUAGE sql AS $f$
    SELECT * FROM audit_log WHERE log_time > getauditloglaterthendate."date" ORDER BY audit_log_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.insertauditlog("log_time" timestamptz DEFAULT NULL, "log_type" integer DEFAULT NULL, "log_type_name" text DEFAULT NULL, "severity" integer DEFAULT NULL, "message" text DEFAULT NULL, "user_id" uuid DEFAULT NULL, "user_name" text DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vds_name" text DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "vm_name" text DEFAULT NULL, "vm_template_id" uuid DEFAULT NULL, "vm_template_name" text DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "storage_pool_name" text DEFAULT NULL, "storage_domain_id" uuid DEFAULT NULL, "storage_domain_name" text DEFAULT NULL, OUT "audit_log_id" bigint)
LANGUAGE sql AS $f$
    INSERT INTO audit_log (log_time, log_type, log_type_name, severity, message, user_id, user_name, vds_id, vds_name, vm_id, vm_name, vm_template_id, vm_template_name, storage_pool_id, storage_pool_name, storage_domain_id, storage_domain_name)
    VALUES (COALESCE(insertauditlog."log_time", LOCALTIMESTAMP), insertauditlog."log_type", insertauditlog."log_type_name", insertauditlog."severity", insertauditlog."message", insertauditlog."user_id", insertauditlog."user_name", insertauditlog."vds_id", insertauditlog."vds_name", insertauditlog."vm_id", insertauditlog."vm_name", insertauditlog."vm_template_id", insertauditlog."vm_template_name", insertauditlog."storage_pool_id", insertauditlog."storage_pool_name", insertauditlog."storage_domain_id", insertauditlog."storage_domain_name")
    RETURNING audit_log_id;
$f$;

CREATE OR REPLACE FUNCTION dbo.updateauditlog("audit_log_id" integer DEFAULT NULL, "log_time" timestamptz DEFAULT NULL, "log_type" integer DEFAULT NULL, "log_type_name" text DEFAULT NULL, "severity" integer DEFAULT NULL, "message" text DEFAULT NULL, "user_id" uuid DEFAULT NULL, "user_name" text DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vds_name" text DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "vm_name" text DEFAULT NULL, "vm_template_id" uuid DEFAULT NULL, "vm_template_name" text DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL, "storage_pool_name" text DEFAULT NULL, "storage_domain_id" uuid DEFAULT NULL, "storage_domain_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE audit_log SET log_time = updateauditlog."log_time", log_type = updateauditlog."log_type", log_type_name = updateauditlog."log_type_name", severity = updateauditlog."severity", message = updateauditlog."message", user_id = updateauditlog."user_id", user_name = updateauditlog."user_name", vds_id = updateauditlog."vds_id", vds_name = updateauditlog."vds_name", vm_id = updateauditlog."vm_id", vm_name = updateauditlog."vm_name", vm_template_id = updateauditlog."vm_template_id", vm_template_name = updateauditlog."vm_template_name", storage_pool_id = updateauditlog."storage_pool_id", storage_pool_name = updateauditlog."storage_pool_name", storage_domain_id = updateauditlog."storage_domain_id", storage_domain_name = updateauditlog."storage_domain_name"
    WHERE audit_log_id = updateauditlog."audit_log_id";
$f$;
