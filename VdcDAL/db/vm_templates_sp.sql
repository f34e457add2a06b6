-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deletevmtemplateimagemap("it_guid" uuid DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM image_templates WHERE it_guid = deletevmtemplateimagemap."it_guid" AND vmt_guid = deletevmtemplateimagemap."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevmtemplates("vmt_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_templates WHERE vmt_guid = deletevmtemplates."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromvmtemplates()
RETURNS SETOF vm_templates_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_templates_view;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallvmtemplatedisks()
RETURNS SETOF image_templates
LANGUAGE sql AS $f$
    SELECT * FROM image_templates;
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatebyimageid("image_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_templates_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_templates_view WHERE vmt_guid IN (SELECT vmt_guid FROM image_templates WHERE it_guid = getvmtemplatebyimageid."image_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatebyvdsgroupid("vds_group_id" integer DEFAULT NULL)
RETURNS SETOF vm_templates_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_templates_view WHERE vm_templates_view.vds_group_id = getvmtemplatebyvdsgroupid."vds_group_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatebyvmtguid("vmt_guid" uuid DEFAULT NULL)
RETURNS SETOF vm_templates_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_templates_view WHERE vm_templates_view.vmt_guid = getvmtemplatebyvmtguid."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatediskbyvmtguidanditguid("it_guid" uuid DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL)
RETURNS SETOF image_templates
LANGUAGE sql AS $f$
    SELECT * FROM image_templates WHERE image_templates.it_guid = getvmtemplatediskbyvmtguidanditguid."it_guid" AND image_templates.vmt_guid = getvmtemplatediskbyvmtguidanditguid."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatedisksbyimagetemplateguid("it_guid" uuid DEFAULT NULL)
RETURNS SETOF image_templates
LANGUAGE sql AS $f$
    SELECT * FROM image_templates WHERE image_templates.it_guid = getvmtemplatedisksbyimagetemplateguid."it_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatedisksbyvmtguid("vmt_guid" uuid DEFAULT NULL)
RETURNS SETOF image_templates
LANGUAGE sql AS $f$
    SELECT * FROM image_templates WHERE image_templates.vmt_guid = getvmtemplatedisksbyvmtguid."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvmtemplatesbystoragedomainid("storage_domain_id" uuid DEFAULT NULL)
RETURNS SETOF vm_templates_view
LANGUAGE sql AS $f$
    SELECT * FROM vm_templates_view WHERE vmt_guid IN (SELECT image_templates.vmt_guid FROM image_templates
    JOIN images ON images.image_guid = image_templates.it_guid WHERE images.storage_id = getvmtemplatesbystoragedomainid."storage_domain_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvmtemplate("child_count" integer DEFAULT NULL, "creation_date" timestamptz DEFAULT NULL, "description" text DEFAULT NULL, "mem_size_mb" integer DEFAULT NULL, "name" text DEFAULT NULL, "num_of_sockets" integer DEFAULT NULL, "cpu_per_socket" integer DEFAULT NULL, "os" integer DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "domain" text DEFAULT NULL, "num_of_monitors" integer DEFAULT NULL, "status" integer DEFAULT NULL, "usb_policy" integer DEFAULT NULL, "time_zone" text DEFAULT NULL, "is_auto_suspend" boolean DEFAULT NULL, "fail_back" boolean DEFAULT NULL, "default_boot_sequence" integer DEFAULT NULL, "default_display_type" integer DEFAULT NULL, "priority" integer DEFAULT NULL, "vm_type" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "operation_mode" integer DEFAULT NULL, "nice_level" integer DEFAULT NULL, "auto_startup" boolean DEFAULT NULL, "is_stateless" boolean DEFAULT NULL, "iso_path" text DEFAULT NULL, "origin" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_templates (child_count, creation_date, description, mem_size_mb, name, num_of_sockets, cpu_per_socket, os, vmt_guid, vds_group_id, domain, num_of_monitors, status, usb_policy, time_zone, is_auto_suspend, fail_back, default_boot_sequence, default_display_type, priority, vm_type, hypervisor_type, operation_mode, nice_level, auto_startup, is_stateless, iso_path, origin)
    VALUES (COALESCE(insertvmtemplate."child_count", 0), COALESCE(insertvmtemplate."creation_date", LOCALTIMESTAMP), insertvmtemplate."description", insertvmtemplate."mem_size_mb", insertvmtemplate."name", COALESCE(insertvmtemplate."num_of_sockets", 1), COALESCE(insertvmtemplate."cpu_per_socket", 1), COALESCE(insertvmtemplate."os", 0), insertvmtemplate."vmt_guid", insertvmtemplate."vds_group_id", insertvmtemplate."domain", COALESCE(insertvmtemplate."num_of_monitors", 1), COALESCE(insertvmtemplate."status", 0), insertvmtemplate."usb_policy", insertvmtemplate."time_zone", insertvmtemplate."is_auto_suspend", COALESCE(insertvmtemplate."fail_back", false), COALESCE(insertvmtemplate."default_boot_sequence", 0), COALESCE(insertvmtemplate."default_display_type", 0), COALESCE(insertvmtemplate."priority", 0), COALESCE(insertvmtemplate."vm_type", 0), COALESCE(insertvmtemplate."hypervisor_type", 0), COALESCE(insertvmtemplate."operation_mode", 0), COALESCE(insertvmtemplate."nice_level", 0), insertvmtemplate."auto_startup", insertvmtemplate."is_stateless", insertvmtemplate."iso_path", insertvmtemplate."origin");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvmtemplatedisk("creation_date" timestamptz DEFAULT NULL, "description" text DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "it_guid" uuid DEFAULT NULL, "size" bigint DEFAULT NULL, "os" text DEFAULT NULL, "os_version" text DEFAULT NULL, "bootable" boolean DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "vtim_it_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO image_templates (creation_date, description, internal_drive_mapping, it_guid, size, os, os_version, bootable, vmt_guid, vtim_it_guid)
    VALUES (COALESCE(insertvmtemplatedisk."creation_date", LOCALTIMESTAMP), insertvmtemplatedisk."description", insertvmtemplatedisk."internal_drive_mapping", insertvmtemplatedisk."it_guid", insertvmtemplatedisk."size", insertvmtemplatedisk."os", insertvmtemplatedisk."os_version", insertvmtemplatedisk."bootable", insertvmtemplatedisk."vmt_guid", insertvmtemplatedisk."vtim_it_guid");
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmtemplate("child_count" integer DEFAULT NULL, "creation_date" timestamptz DEFAULT NULL, "description" text DEFAULT NULL, "mem_size_mb" integer DEFAULT NULL, "name" text DEFAULT NULL, "num_of_sockets" integer DEFAULT NULL, "cpu_per_socket" integer DEFAULT NULL, "os" integer DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "vds_group_id" integer DEFAULT NULL, "domain" text DEFAULT NULL, "num_of_monitors" integer DEFAULT NULL, "status" integer DEFAULT NULL, "usb_policy" integer DEFAULT NULL, "time_zone" text DEFAULT NULL, "is_auto_suspend" boolean DEFAULT NULL, "fail_back" boolean DEFAULT NULL, "default_boot_sequence" integer DEFAULT NULL, "default_display_type" integer DEFAULT NULL, "priority" integer DEFAULT NULL, "vm_type" integer DEFAULT NULL, "hypervisor_type" integer DEFAULT NULL, "operation_mode" integer DEFAULT NULL, "nice_level" integer DEFAULT NULL, "auto_startup" boolean DEFAULT NULL, "is_stateless" boolean DEFAULT NULL, "iso_path" text DEFAULT NULL, "origin" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_templates SET child_count = updatevmtemplate."child_count", creation_date = updatevmtemplate."creation_date", description = updatevmtemplate."description", mem_size_mb = updatevmtemplate."mem_size_mb", name = updatevmtemplate."name", num_of_sockets = updatevmtemplate."num_of_sockets", cpu_per_socket = updatevmtemplate."cpu_per_socket", os = updatevmtemplate."os", vds_group_id = updatevmtemplate."vds_group_id", domain = updatevmtemplate."domain", num_of_monitors = updatevmtemplate."num_of_monitors", status = updatevmtemplate."status", usb_policy = updatevmtemplate."usb_policy", time_zone = updatevmtemplate."time_zone", is_auto_suspend = updatevmtemplate."is_auto_suspend", fail_back = updatevmtemplate."fail_back", default_boot_sequence = updatevmtemplate."default_boot_sequence", default_display_type = updatevmtemplate."default_display_type", priority = updatevmtemplate."priority", vm_type = updatevmtemplate."vm_type", hypervisor_type = updatevmtemplate."hypervisor_type", operation_mode = updatevmtemplate."operation_mode", nice_level = updatevmtemplate."nice_level", auto_startup = updatevmtemplate."auto_startup", is_stateless = updatevmtemplate."is_stateless", iso_path = updatevmtemplate."iso_path", origin = updatevmtemplate."origin"
    WHERE vmt_guid = updatevmtemplate."vmt_guid";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevmtemplatedisk("creation_date" timestamptz DEFAULT NULL, "description" text DEFAULT NULL, "internal_drive_mapping" text DEFAULT NULL, "it_guid" uuid DEFAULT NULL, "size" bigint DEFAULT NULL, "os" text DEFAULT NULL, "os_version" text DEFAULT NULL, "bootable" boolean DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "vtim_it_guid" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE image_templates SET creation_date = updatevmtemplatedisk."creation_date", description = updatevmtemplatedisk."description", internal_drive_mapping = updatevmtemplatedisk."internal_drive_mapping", size = updatevmtemplatedisk."size", os = updatevmtemplatedisk."os", os_version = updatevmtemplatedisk."os_version", bootable = updatevmtemplatedisk."bootable", vtim_it_guid = updatevmtemplatedisk."vtim_it_guid"
    WHERE it_guid = updatevmtemplatedisk."it_guid" AND vmt_guid = updatevmtemplatedisk."vmt_guid";
$f$;
