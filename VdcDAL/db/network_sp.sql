-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteinterface_statistics("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM interface_statistics WHERE id = deleteinterface_statistics."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletenetwork("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM network WHERE id = deletenetwork."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletenetwork_cluster("cluster_id" integer DEFAULT NULL, "network_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM network_cluster WHERE cluster_id = deletenetwork_cluster."cluster_id" AND network_id = deletenetwork_cluster."network_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevds_interface("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vds_interface WHERE id = deletevds_interface."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.deletevm_interface("id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM vm_interface WHERE id = deletevm_interface."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromnetwork()
RETURNS SETOF network_view
LANGUAGE sql AS $f$
    SELECT * FROM network_view;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromnetwork_cluster()
RETURNS SETOF network_cluster
LANGUAGE sql AS $f$
    SELECT * FROM network_cluster;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromnetwork_clusterbyclusterid("cluster_id" integer DEFAULT NULL)
RETURNS SETOF network_cluster
LANGUAGE sql AS $f$
    SELECT * FROM network_cluster WHERE network_cluster.cluster_id = getallfromnetwork_clusterbyclusterid."cluster_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromnetwork_clusterbynetworkid("network_id" uuid DEFAULT NULL)
RETURNS SETOF network_cluster
LANGUAGE sql AS $f$
    SELECT * FROM network_cluster WHERE network_cluster.network_id = getallfromnetwork_clusterbynetworkid."network_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallnetworkbyclusterid("ID" integer DEFAULT NULL)
RETURNS SETOF network_view
LANGUAGE sql AS $f$
    SELECT network.*, network_cluster.status, network_cluster.is_display FROM network
    JOIN network_cluster ON network.id = network_cluster.network_id
    WHERE network_cluster.cluster_id = getallnetworkbyclusterid."ID";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallnetworkbystoragepoolid("ID" uuid DEFAULT NULL)
RETURNS SETOF network_view
LANGUAGE sql AS $f$
    SELECT * FROM network_view WHERE network_view.storage_pool_id = getallnetworkbystoragepoolid."ID";
$f$;

CREATE OR REPLACE FUNCTION dbo.getinterface_viewbyvds_id("vds_id" integer DEFAULT NULL)
RETURNS SETOF interface_view
LANGUAGE sql AS $f$
    SELECT * FROM interface_view WHERE interface_view.vds_id = getinterface_viewbyvds_id."vds_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getnetworkbyid("id" uuid DEFAULT NULL)
RETURNS SETOF network_view
LANGUAGE sql AS $f$
    SELECT * FROM network_view WHERE network_view.id = getnetworkbyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getnetworkbyname("networkName" text DEFAULT NULL)
RETURNS SETOF network_view
LANGUAGE sql AS $f$
    SELECT * FROM network_view WHERE network_view.name = getnetworkbyname."networkName";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_interfacebyid("id" uuid DEFAULT NULL)
RETURNS SETOF vm_interface
LANGUAGE sql AS $f$
    SELECT * FROM vm_interface WHERE vm_interface.id = getvm_interfacebyid."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_interfacebytemplate_id("template_id" uuid DEFAULT NULL)
RETURNS SETOF interface_view
LANGUAGE sql AS $f$
    SELECT * FROM interface_view WHERE interface_view.vmt_guid = getvm_interfacebytemplate_id."template_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.getvm_interfacebyvm_id("vm_id" uuid DEFAULT NULL)
RETURNS SETOF interface_view
LANGUAGE sql AS $f$
    SELECT * FROM interface_view WHERE interface_view.vm_guid = getvm_interfacebyvm_id."vm_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertinterface_statistics("id" uuid DEFAULT NULL, "rx_drop" numeric DEFAULT NULL, "rx_rate" numeric DEFAULT NULL, "tx_drop" numeric DEFAULT NULL, "tx_rate" numeric DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "iface_status" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO interface_statistics (id, rx_drop, rx_rate, tx_drop, tx_rate, vds_id, vm_id, iface_status)
    VALUES (insertinterface_statistics."id", insertinterface_statistics."rx_drop", insertinterface_statistics."rx_rate", insertinterface_statistics."tx_drop", insertinterface_statistics."tx_rate", insertinterface_statistics."vds_id", insertinterface_statistics."vm_id", insertinterface_statistics."iface_status");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertnetwork("addr" text DEFAULT NULL, "description" text DEFAULT NULL, "id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "subnet" text DEFAULT NULL, "gateway" text DEFAULT NULL, "type" integer DEFAULT NULL, "vlan_id" integer DEFAULT NULL, "stp" boolean DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO network (addr, description, id, name, subnet, gateway, type, vlan_id, stp, storage_pool_id)
    VALUES (insertnetwork."addr", insertnetwork."description", insertnetwork."id", insertnetwork."name", insertnetwork."subnet", insertnetwork."gateway", insertnetwork."type", insertnetwork."vlan_id", COALESCE(insertnetwork."stp", false), insertnetwork."storage_pool_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertnetwork_cluster("cluster_id" integer DEFAULT NULL, "network_id" uuid DEFAULT NULL, "status" integer DEFAULT NULL, "is_display" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO network_cluster (cluster_id, network_id, status, is_display)
    VALUES (insertnetwork_cluster."cluster_id", insertnetwork_cluster."network_id", COALESCE(insertnetwork_cluster."status", 0), COALESCE(insertnetwork_cluster."is_display", false));
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvds_interface("addr" text DEFAULT NULL, "bond_name" text DEFAULT NULL, "bond_type" integer DEFAULT NULL, "gateway" text DEFAULT NULL, "id" uuid DEFAULT NULL, "is_bond" boolean DEFAULT NULL, "mac_addr" text DEFAULT NULL, "name" text DEFAULT NULL, "network_name" text DEFAULT NULL, "speed" integer DEFAULT NULL, "subnet" text DEFAULT NULL, "type" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vlan_id" integer DEFAULT NULL, "boot_protocol" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vds_interface (addr, bond_name, bond_type, gateway, id, is_bond, mac_addr, name, network_name, speed, subnet, type, vds_id, vlan_id, boot_protocol)
    VALUES (insertvds_interface."addr", insertvds_interface."bond_name", insertvds_interface."bond_type", insertvds_interface."gateway", insertvds_interface."id", insertvds_interface."is_bond", insertvds_interface."mac_addr", insertvds_interface."name", insertvds_interface."network_name", insertvds_interface."speed", insertvds_interface."subnet", insertvds_interface."type", insertvds_interface."vds_id", insertvds_interface."vlan_id", insertvds_interface."boot_protocol");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertvm_interface("id" uuid DEFAULT NULL, "mac_addr" text DEFAULT NULL, "name" text DEFAULT NULL, "network_name" text DEFAULT NULL, "speed" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO vm_interface (id, mac_addr, name, network_name, speed, vm_guid, vmt_guid, type)
    VALUES (insertvm_interface."id", insertvm_interface."mac_addr", insertvm_interface."name", insertvm_interface."network_name", insertvm_interface."speed", insertvm_interface."vm_guid", insertvm_interface."vmt_guid", insertvm_interface."type");
$f$;

CREATE OR REPLACE FUNCTION dbo.updateinterface_statistics("id" uuid DEFAULT NULL, "rx_drop" numeric DEFAULT NULL, "rx_rate" numeric DEFAULT NULL, "tx_drop" numeric DEFAULT NULL, "tx_rate" numeric DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vm_id" uuid DEFAULT NULL, "iface_status" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE interface_statistics SET rx_drop = updateinterface_statistics."rx_drop", rx_rate = updateinterface_statistics."rx_rate", tx_drop = updateinterface_statistics."tx_drop", tx_rate = updateinterface_statistics."tx_rate", vds_id = updateinterface_statistics."vds_id", vm_id = updateinterface_statistics."vm_id", iface_status = updateinterface_statistics."iface_status"
    WHERE id = updateinterface_statistics."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatenetwork("addr" text DEFAULT NULL, "description" text DEFAULT NULL, "id" uuid DEFAULT NULL, "name" text DEFAULT NULL, "subnet" text DEFAULT NULL, "gateway" text DEFAULT NULL, "type" integer DEFAULT NULL, "vlan_id" integer DEFAULT NULL, "stp" boolean DEFAULT NULL, "storage_pool_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE network SET addr = updatenetwork."addr", description = updatenetwork."description", name = updatenetwork."name", subnet = updatenetwork."subnet", gateway = updatenetwork."gateway", type = updatenetwork."type", vlan_id = updatenetwork."vlan_id", stp = updatenetwork."stp", storage_pool_id = updatenetwork."storage_pool_id"
    WHERE id = updatenetwork."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatenetwork_cluster("cluster_id" integer DEFAULT NULL, "network_id" uuid DEFAULT NULL, "status" integer DEFAULT NULL, "is_display" boolean DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE network_cluster SET status = updatenetwork_cluster."status", is_display = updatenetwork_cluster."is_display"
    WHERE cluster_id = updatenetwork_cluster."cluster_id" AND network_id = updatenetwork_cluster."network_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevds_interface("addr" text DEFAULT NULL, "bond_name" text DEFAULT NULL, "bond_type" integer DEFAULT NULL, "gateway" text DEFAULT NULL, "id" uuid DEFAULT NULL, "is_bond" boolean DEFAULT NULL, "mac_addr" text DEFAULT NULL, "name" text DEFAULT NULL, "network_name" text DEFAULT NULL, "speed" integer DEFAULT NULL, "subnet" text DEFAULT NULL, "type" integer DEFAULT NULL, "vds_id" integer DEFAULT NULL, "vlan_id" integer DEFAULT NULL, "boot_protocol" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vds_interface SET addr = updatevds_interface."addr", bond_name = updatevds_interface."bond_name", bond_type = updatevds_interface."bond_type", gateway = updatevds_interface."gateway", is_bond = updatevds_interface."is_bond", mac_addr = updatevds_interface."mac_addr", name = updatevds_interface."name", network_name = updatevds_interface."network_name", speed = updatevds_interface."speed", subnet = updatevds_interface."subnet", type = updatevds_interface."type", vds_id = updatevds_interface."vds_id", vlan_id = updatevds_interface."vlan_id", boot_protocol = updatevds_interface."boot_protocol"
    WHERE id = updatevds_interface."id";
$f$;

CREATE OR REPLACE FUNCTION dbo.updatevm_interface("id" uuid DEFAULT NULL, "mac_addr" text DEFAULT NULL, "name" text DEFAULT NULL, "network_name" text DEFAULT NULL, "speed" integer DEFAULT NULL, "vm_guid" uuid DEFAULT NULL, "vmt_guid" uuid DEFAULT NULL, "type" integer DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE vm_interface SET mac_addr = updatevm_interface."mac_addr", name = updatevm_interface."name", network_name = updatevm_interface."network_name", speed = updatevm_interface."speed", vm_guid = updatevm_interface."vm_guid", vmt_guid = updatevm_interface."vmt_guid", type = updatevm_interface."type"
    WHERE id = updatevm_interface."id";
$f$;
