-- Tables of the data layer (PostgreSQL). Loaded once by create_db.sh, before create_views.sql.
-- Column names follow the stored-procedure parameters and the columns the DAL factories read.
CREATE SCHEMA IF NOT EXISTS dbo;

-- Options -----------------------------------------------------------------------------------
CREATE TABLE vdc_options (
    option_id    SERIAL PRIMARY KEY,
    option_name  VARCHAR(100) NOT NULL,
    option_value TEXT,
    version      VARCHAR(40) NOT NULL DEFAULT 'general',
    CONSTRAINT uq_vdc_options UNIQUE (option_name, version)
);

-- Data centres, clusters, hosts --------------------------------------------------------------
CREATE TABLE storage_pool (
    id                    UUID PRIMARY KEY,
    name                  VARCHAR(40) NOT NULL,
    description           VARCHAR(4000),
    storage_pool_type     INTEGER,
    status                INTEGER NOT NULL DEFAULT 0,
    master_domain_version INTEGER NOT NULL DEFAULT 0,
    spm_vds_id            INTEGER,
    compatibility_version VARCHAR(40) NOT NULL DEFAULT '2.2'
);

CREATE TABLE vds_groups (
    vds_group_id                     SERIAL PRIMARY KEY,
    name                             VARCHAR(40) NOT NULL,
    description                      VARCHAR(4000),
    cpu_name                         VARCHAR(255),
    selection_algorithm              INTEGER NOT NULL DEFAULT 0,
    high_utilization                 INTEGER NOT NULL DEFAULT 75,
    low_utilization                  INTEGER NOT NULL DEFAULT 0,
    cpu_over_commit_duration_minutes INTEGER NOT NULL DEFAULT 2,
    hypervisor_type                  INTEGER NOT NULL DEFAULT 0,
    storage_pool_id                  UUID,
    is_initialized                   BOOLEAN NOT NULL DEFAULT FALSE,
    max_vds_memory_over_commit       INTEGER NOT NULL DEFAULT 100,
    compatibility_version            VARCHAR(40) NOT NULL DEFAULT '2.2',
    CONSTRAINT uq_vds_groups_name UNIQUE (name)
);

CREATE TABLE vds_static (
    vds_id             SERIAL PRIMARY KEY,
    vds_name           VARCHAR(255) NOT NULL,
    ip                 VARCHAR(255),
    vds_unique_id      VARCHAR(128),
    host_name          VARCHAR(255) NOT NULL,
    port               INTEGER NOT NULL DEFAULT 54321,
    vds_group_id       INTEGER NOT NULL,
    server_ssl_enabled BOOLEAN,
    vds_type           INTEGER NOT NULL DEFAULT 0,
    vds_strength       INTEGER NOT NULL DEFAULT 100,
    subnet_mask        VARCHAR(255),
    pm_type            VARCHAR(20),
    pm_user            VARCHAR(50),
    pm_password        VARCHAR(50),
    pm_port            INTEGER,
    pm_options         VARCHAR(4000),
    pm_enabled         BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE vds_dynamic (
    vds_id                     INTEGER PRIMARY KEY,
    status                     INTEGER NOT NULL DEFAULT 0,
    cpu_cores                  INTEGER,
    cpu_sockets                INTEGER,
    cpu_model                  VARCHAR(255),
    cpu_speed_mh               NUMERIC(18,2),
    if_total_speed             VARCHAR(40),
    kvm_enabled                BOOLEAN,
    physical_mem_mb            INTEGER,
    mem_commited               INTEGER DEFAULT 0,
    vm_active                  INTEGER DEFAULT 0,
    vm_count                   INTEGER NOT NULL DEFAULT 0,
    vm_migrating               INTEGER DEFAULT 0,
    vms_cores_count            INTEGER,
    reserved_mem               INTEGER,
    guest_overhead             INTEGER,
    software_version           VARCHAR(40),
    version_name               VARCHAR(40),
    build_name                 VARCHAR(40),
    previous_status            INTEGER,
    cpu_flags                  VARCHAR(4000),
    cpu_over_commit_time_stamp TIMESTAMP,
    hypervisor_type            INTEGER,
    pending_vcpus_count        INTEGER,
    net_config_dirty           BOOLEAN,
    supported_cluster_levels   VARCHAR(40),
    supported_rhevms           VARCHAR(40),
    host_os                    VARCHAR(4000),
    kvm_version                VARCHAR(4000),
    spice_version              VARCHAR(4000),
    kernel_version             VARCHAR(4000)
);

CREATE TABLE vds_statistics (
    vds_id                INTEGER PRIMARY KEY,
    cpu_idle              NUMERIC(18,2) DEFAULT 0,
    cpu_load              NUMERIC(18,2) DEFAULT 0,
    cpu_sys               NUMERIC(18,2) DEFAULT 0,
    cpu_user              NUMERIC(18,2) DEFAULT 0,
    usage_mem_percent     INTEGER DEFAULT 0,
    usage_cpu_percent     INTEGER DEFAULT 0,
    usage_network_percent INTEGER,
    mem_available         BIGINT,
    mem_shared            BIGINT,
    swap_free             BIGINT,
    swap_total            BIGINT,
    ksm_cpu_percent       INTEGER DEFAULT 0,
    ksm_pages             BIGINT,
    ksm_state             BOOLEAN
);

CREATE TABLE vds_spm_id_map (
    storage_pool_id UUID NOT NULL,
    vds_spm_id      INTEGER NOT NULL,
    vds_id          INTEGER NOT NULL,
    PRIMARY KEY (storage_pool_id, vds_spm_id),
    CONSTRAINT uq_vds_spm_id_map_vds UNIQUE (vds_id)
);

-- Templates, VMs, images ---------------------------------------------------------------------
CREATE TABLE vm_templates (
    vmt_guid              UUID PRIMARY KEY,
    name                  VARCHAR(40) NOT NULL,
    mem_size_mb           INTEGER NOT NULL,
    os                    INTEGER NOT NULL DEFAULT 0,
    creation_date         TIMESTAMP NOT NULL DEFAULT LOCALTIMESTAMP,
    child_count           INTEGER NOT NULL DEFAULT 0,
    num_of_sockets        INTEGER NOT NULL DEFAULT 1,
    cpu_per_socket        INTEGER NOT NULL DEFAULT 1,
    description           VARCHAR(4000),
    vds_group_id          INTEGER NOT NULL,
    domain                VARCHAR(40),
    num_of_monitors       INTEGER NOT NULL DEFAULT 1,
    status                INTEGER NOT NULL DEFAULT 0,
    usb_policy            INTEGER,
    time_zone             VARCHAR(40),
    is_auto_suspend       BOOLEAN DEFAULT FALSE,
    fail_back             BOOLEAN NOT NULL DEFAULT FALSE,
    default_boot_sequence INTEGER NOT NULL DEFAULT 0,
    default_display_type  INTEGER NOT NULL DEFAULT 0,
    priority              INTEGER NOT NULL DEFAULT 0,
    auto_startup          BOOLEAN,
    is_stateless          BOOLEAN,
    vm_type               INTEGER NOT NULL DEFAULT 0,
    hypervisor_type       INTEGER NOT NULL DEFAULT 0,
    operation_mode        INTEGER NOT NULL DEFAULT 0,
    nice_level            INTEGER NOT NULL DEFAULT 0,
    iso_path              VARCHAR(4000) DEFAULT '',
    origin                INTEGER DEFAULT 0
);

CREATE TABLE image_templates (
    it_guid                UUID NOT NULL,
    vmt_guid               UUID NOT NULL,
    creation_date          TIMESTAMP NOT NULL DEFAULT LOCALTIMESTAMP,
    size                   BIGINT NOT NULL,
    os                     VARCHAR(40),
    os_version             VARCHAR(40),
    bootable               BOOLEAN DEFAULT FALSE,
    description            VARCHAR(4000),
    internal_drive_mapping VARCHAR(50),
    vtim_it_guid           UUID,
    PRIMARY KEY (vmt_guid, it_guid)
);

CREATE TABLE vm_static (
    vm_guid               UUID PRIMARY KEY,
    vm_name               VARCHAR(255) NOT NULL,
    mem_size_mb           INTEGER NOT NULL,
    vmt_guid              UUID NOT NULL,
    os                    INTEGER NOT NULL DEFAULT 0,
    description           VARCHAR(4000),
    vds_group_id          INTEGER NOT NULL,
    domain                VARCHAR(40),
    creation_date         TIMESTAMP DEFAULT LOCALTIMESTAMP,
    num_of_monitors       INTEGER NOT NULL DEFAULT 1,
    is_initialized        BOOLEAN DEFAULT FALSE,
    is_auto_suspend       BOOLEAN DEFAULT FALSE,
    num_of_sockets        INTEGER NOT NULL DEFAULT 1,
    cpu_per_socket        INTEGER NOT NULL DEFAULT 1,
    usb_policy            INTEGER,
    time_zone             VARCHAR(40),
    is_stateless          BOOLEAN,
    fail_back             BOOLEAN NOT NULL DEFAULT FALSE,
    dedicated_vm_for_vds  INTEGER,
    auto_startup          BOOLEAN,
    default_boot_sequence INTEGER NOT NULL DEFAULT 0,
    default_display_type  INTEGER NOT NULL DEFAULT 0,
    priority              INTEGER NOT NULL DEFAULT 0,
    vm_type               INTEGER NOT NULL DEFAULT 0,
    hypervisor_type       INTEGER NOT NULL DEFAULT 0,
    operation_mode        INTEGER NOT NULL DEFAULT 0,
    nice_level            INTEGER NOT NULL DEFAULT 0,
    iso_path              VARCHAR(4000) DEFAULT '',
    origin                INTEGER DEFAULT 0
);

CREATE TABLE vm_dynamic (
    vm_guid                UUID PRIMARY KEY,
    status                 INTEGER NOT NULL DEFAULT 0,
    vm_ip                  VARCHAR(255),
    vm_host                VARCHAR(255),
    vm_pid                 INTEGER,
    vm_last_up_time        TIMESTAMP,
    vm_last_boot_time      TIMESTAMP,
    guest_cur_user_name    VARCHAR(255),
    guest_cur_user_id      UUID,
    guest_last_login_time  TIMESTAMP,
    guest_last_logout_time TIMESTAMP,
    guest_os               VARCHAR(255),
    run_on_vds             INTEGER,
    migrating_to_vds       INTEGER,
    app_list               VARCHAR(4000),
    display                INTEGER,
    acpi_enable            BOOLEAN,
    session                INTEGER,
    display_ip             VARCHAR(255),
    display_type           INTEGER,
    kvm_enable             BOOLEAN,
    display_secure_port    INTEGER,
    utc_diff               INTEGER,
    last_vds_run_on        INTEGER,
    client_ip              VARCHAR(255),
    guest_requested_memory INTEGER,
    hibernation_vol_handle VARCHAR(255),
    boot_sequence          INTEGER
);

CREATE TABLE vm_statistics (
    vm_guid               UUID PRIMARY KEY,
    cpu_user              NUMERIC(18,2) DEFAULT 0,
    cpu_sys               NUMERIC(18,2) DEFAULT 0,
    elapsed_time          NUMERIC(18,2) DEFAULT 0,
    usage_network_percent INTEGER DEFAULT 0,
    usage_mem_percent     INTEGER DEFAULT 0,
    usage_cpu_percent     INTEGER DEFAULT 0
);

CREATE TABLE images (
    image_guid             UUID PRIMARY KEY,
    creation_date          TIMESTAMP NOT NULL DEFAULT LOCALTIMESTAMP,
    size                   BIGINT NOT NULL,
    it_guid                UUID NOT NULL,
    internal_drive_mapping VARCHAR(50),
    description            VARCHAR(4000),
    app_list               VARCHAR(4000),
    parentid               UUID,
    imagestatus            INTEGER NOT NULL DEFAULT 0,
    lastmodified           TIMESTAMP,
    storage_id             UUID,
    vm_snapshot_id         UUID,
    volume_type            INTEGER NOT NULL DEFAULT 2,
    volume_format          INTEGER NOT NULL DEFAULT 4,
    disk_type              INTEGER NOT NULL DEFAULT 1,
    image_group_id         UUID,
    disk_interface         INTEGER NOT NULL DEFAULT 0,
    boot                   BOOLEAN NOT NULL DEFAULT FALSE,
    wipe_after_delete      BOOLEAN NOT NULL DEFAULT FALSE,
    propagate_errors       INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE image_vm_map (
    image_id UUID NOT NULL,
    vm_id    UUID NOT NULL,
    active   BOOLEAN,
    PRIMARY KEY (image_id, vm_id)
);

CREATE TABLE disk_image_dynamic (
    image_id    UUID PRIMARY KEY,
    read_rate   INTEGER,
    write_rate  INTEGER,
    actual_size BIGINT NOT NULL DEFAULT 0
);

CREATE TABLE image_group_storage_domain_map (
    image_group_id    UUID NOT NULL,
    storage_domain_id UUID NOT NULL,
    PRIMARY KEY (image_group_id, storage_domain_id)
);

CREATE TABLE stateless_vm_image_map (
    image_guid             UUID PRIMARY KEY,
    internal_drive_mapping VARCHAR(50),
    vm_guid                UUID NOT NULL
);

-- Pools --------------------------------------------------------------------------------------
CREATE TABLE vm_pools (
    vm_pool_id          SERIAL PRIMARY KEY,
    vm_pool_name        VARCHAR(255) NOT NULL,
    vm_pool_description VARCHAR(4000),
    vm_pool_type        INTEGER,
    parameters          VARCHAR(200),
    vds_group_id        INTEGER
);

CREATE TABLE vm_pool_map (
    vm_guid    UUID PRIMARY KEY,
    vm_pool_id INTEGER NOT NULL
);

CREATE TABLE image_vm_pool_map (
    image_guid             UUID PRIMARY KEY,
    internal_drive_mapping VARCHAR(50),
    vm_guid                UUID NOT NULL
);

CREATE TABLE time_lease_vm_pool_map (
    id         UUID NOT NULL,
    vm_pool_id INTEGER NOT NULL,
    start_time TIMESTAMP,
    end_time   TIMESTAMP,
    type       INTEGER,
    PRIMARY KEY (id, vm_pool_id)
);

CREATE TABLE ad_vm_pool_group_map (
    ad_group_id UUID NOT NULL,
    vm_pool_id  INTEGER NOT NULL,
    PRIMARY KEY (ad_group_id, vm_pool_id)
);

-- Users, groups, roles, permissions ------------------------------------------------------------
CREATE TABLE users (
    user_id        UUID PRIMARY KEY,
    name           VARCHAR(255),
    surname        VARCHAR(255),
    domain         VARCHAR(255) NOT NULL,
    username       VARCHAR(255) NOT NULL,
    groups         VARCHAR(4000),
    department     VARCHAR(255),
    role           VARCHAR(255),
    email          VARCHAR(255),
    note           VARCHAR(255),
    status         INTEGER NOT NULL DEFAULT 0,
    session_count  INTEGER NOT NULL DEFAULT 0,
    user_icon_path VARCHAR(255),
    desktop_device VARCHAR(255)
);

CREATE TABLE ad_groups (
    id     UUID PRIMARY KEY,
    name   VARCHAR(256) NOT NULL,
    status INTEGER NOT NULL DEFAULT 0,
    domain VARCHAR(100)
);

CREATE TABLE ad_user_group_map (
    group_id UUID NOT NULL,
    user_id  UUID NOT NULL,
    PRIMARY KEY (group_id, user_id)
);

CREATE TABLE user_sessions (
    session_id  VARCHAR(50) NOT NULL,
    user_id     UUID NOT NULL,
    login_time  TIMESTAMP,
    client_type VARCHAR(50),
    browser     VARCHAR(50),
    os          VARCHAR(50),
    PRIMARY KEY (session_id, user_id)
);

CREATE TABLE roles (
    id          UUID PRIMARY KEY,
    name        VARCHAR(126) NOT NULL,
    description VARCHAR(4000),
    is_readonly BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE roles_actions (
    role_id   UUID NOT NULL,
    action_id INTEGER NOT NULL,
    PRIMARY KEY (role_id, action_id)
);

CREATE TABLE roles_relations (
    role_id           UUID NOT NULL,
    role_container_id UUID NOT NULL,
    PRIMARY KEY (role_id, role_container_id)
);

CREATE TABLE permissions (
    id            UUID PRIMARY KEY,
    role_id       UUID NOT NULL,
    ad_element_id UUID NOT NULL,
    is_readonly   BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE action_version_map (
    action_type                  INTEGER PRIMARY KEY,
    cluster_minimal_version      VARCHAR(40) NOT NULL,
    storage_pool_minimal_version VARCHAR(40) NOT NULL
);

-- Tags -----------------------------------------------------------------------------------------
CREATE TABLE tags (
    tag_id      SERIAL PRIMARY KEY,
    tag_name    VARCHAR(50) NOT NULL DEFAULT '',
    description VARCHAR(4000),
    parent_id   INTEGER,
    readonly    BOOLEAN,
    type        INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE tags_vm_map (
    tag_id             INTEGER NOT NULL,
    vm_id              UUID NOT NULL,
    defaultdisplaytype INTEGER DEFAULT 0,
    PRIMARY KEY (tag_id, vm_id)
);

CREATE TABLE tags_vds_map (
    tag_id INTEGER NOT NULL,
    vds_id INTEGER NOT NULL,
    PRIMARY KEY (tag_id, vds_id)
);

CREATE TABLE tags_user_map (
    tag_id  INTEGER NOT NULL,
    user_id UUID NOT NULL,
    PRIMARY KEY (tag_id, user_id)
);

CREATE TABLE tags_user_group_map (
    tag_id   INTEGER NOT NULL,
    group_id UUID NOT NULL,
    PRIMARY KEY (tag_id, group_id)
);

CREATE TABLE tags_vm_pool_map (
    tag_id     INTEGER NOT NULL,
    vm_pool_id INTEGER NOT NULL,
    PRIMARY KEY (tag_id, vm_pool_id)
);

CREATE TABLE tags_permissions_map (
    tag_id        INTEGER NOT NULL,
    permission_id UUID NOT NULL,
    PRIMARY KEY (tag_id, permission_id)
);

-- Bookmarks, custom actions, tasks, licence usage ----------------------------------------------
CREATE TABLE bookmarks (
    bookmark_id    SERIAL PRIMARY KEY,
    bookmark_name  VARCHAR(40),
    bookmark_value VARCHAR(300) NOT NULL
);

CREATE TABLE custom_actions (
    action_id   SERIAL PRIMARY KEY,
    action_name VARCHAR(50) NOT NULL,
    path        VARCHAR(300) NOT NULL,
    tab         INTEGER NOT NULL,
    description VARCHAR(4000),
    CONSTRAINT uq_custom_actions UNIQUE (action_name, tab)
);

CREATE TABLE async_tasks (
    task_id           UUID PRIMARY KEY,
    action_type       INTEGER NOT NULL,
    status            INTEGER NOT NULL,
    result            INTEGER NOT NULL,
    action_parameters BYTEA
);

CREATE TABLE license_usage (
    dt            TIMESTAMP NOT NULL,
    lic_desktops  INTEGER,
    used_desktops INTEGER,
    lic_sockets   INTEGER,
    used_sockets  INTEGER
);

-- Events and notification ------------------------------------------------------------------------
CREATE TABLE audit_log (
    audit_log_id        BIGSERIAL PRIMARY KEY,
    user_id             UUID,
    user_name           VARCHAR(255),
    vm_id               UUID,
    vm_name             VARCHAR(255),
    vm_template_id      UUID,
    vm_template_name    VARCHAR(40),
    vds_id              INTEGER,
    vds_name            VARCHAR(255),
    log_time            TIMESTAMP NOT NULL DEFAULT LOCALTIMESTAMP,
    log_type_name       VARCHAR(100) DEFAULT '',
    log_type            INTEGER NOT NULL,
    severity            INTEGER NOT NULL,
    message             TEXT NOT NULL,
    processed           BOOLEAN NOT NULL DEFAULT FALSE,
    storage_pool_id     UUID,
    storage_pool_name   VARCHAR(40),
    storage_domain_id   UUID,
    storage_domain_name VARCHAR(250)
);
CREATE INDEX ix_audit_log_log_time ON audit_log (log_time);

CREATE TABLE event_map (
    event_up_name   VARCHAR(100) PRIMARY KEY,
    event_up_id     INTEGER,
    event_down_name VARCHAR(100) NOT NULL,
    event_down_id   INTEGER
);

CREATE TABLE event_notification_methods (
    method_id   INTEGER PRIMARY KEY,
    method_type VARCHAR(10) NOT NULL
);

CREATE TABLE event_subscriber (
    subscriber_id  UUID NOT NULL,
    event_up_name  VARCHAR(100) NOT NULL,
    method_id      INTEGER NOT NULL,
    method_address VARCHAR(255),
    tag_name       VARCHAR(50) NOT NULL DEFAULT '',
    PRIMARY KEY (subscriber_id, event_up_name, method_id, tag_name)
);

CREATE TABLE event_notification_hist (
    subscriber_id UUID NOT NULL,
    event_name    VARCHAR(100) NOT NULL,
    audit_log_id  BIGINT NOT NULL,
    method_type   CHAR(10) NOT NULL,
    sent_at       TIMESTAMP NOT NULL,
    status        BOOLEAN NOT NULL,
    reason        VARCHAR(255)
);

-- Storage -----------------------------------------------------------------------------------------
CREATE TABLE storage_domain_static (
    id                  UUID PRIMARY KEY,
    storage             VARCHAR(250) NOT NULL,
    storage_name        VARCHAR(250) NOT NULL,
    storage_type        INTEGER NOT NULL,
    storage_domain_type INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE storage_domain_dynamic (
    id                  UUID PRIMARY KEY,
    available_disk_size INTEGER,
    used_disk_size      INTEGER
);

CREATE TABLE storage_pool_iso_map (
    storage_id      UUID NOT NULL,
    storage_pool_id UUID NOT NULL,
    status          INTEGER,
    owner           INTEGER,
    PRIMARY KEY (storage_id, storage_pool_id)
);

CREATE TABLE storage_server_connections (
    id           VARCHAR(50) PRIMARY KEY,
    connection   VARCHAR(250) NOT NULL,
    user_name    VARCHAR(50),
    password     VARCHAR(50),
    iqn          VARCHAR(128),
    port         VARCHAR(50),
    portal       VARCHAR(50),
    storage_type INTEGER NOT NULL
);

CREATE TABLE luns (
    lun_id             VARCHAR(50) PRIMARY KEY,
    phisical_volume_id VARCHAR(50),
    volume_group_id    VARCHAR(50)
);

CREATE TABLE lun_storage_server_connection_map (
    lun_id                    VARCHAR(50) NOT NULL,
    storage_server_connection VARCHAR(50) NOT NULL,
    PRIMARY KEY (lun_id, storage_server_connection)
);

CREATE TABLE vds_tools_version_map (
    storage_domain_id UUID NOT NULL,
    tools_version     INTEGER NOT NULL,
    cluster_version   VARCHAR(40) NOT NULL,
    PRIMARY KEY (storage_domain_id, tools_version, cluster_version)
);

-- Networks and interfaces -------------------------------------------------------------------------
CREATE TABLE network (
    id              UUID PRIMARY KEY,
    name            VARCHAR(50) NOT NULL,
    description     VARCHAR(4000),
    type            INTEGER,
    addr            VARCHAR(50),
    subnet          VARCHAR(20),
    gateway         VARCHAR(20),
    vlan_id         INTEGER,
    stp             BOOLEAN NOT NULL DEFAULT FALSE,
    storage_pool_id UUID
);

CREATE TABLE network_cluster (
    network_id UUID NOT NULL,
    cluster_id INTEGER NOT NULL,
    status     INTEGER NOT NULL DEFAULT 0,
    is_display BOOLEAN NOT NULL DEFAULT FALSE,
    PRIMARY KEY (network_id, cluster_id)
);

CREATE TABLE vds_interface (
    id            UUID PRIMARY KEY,
    name          VARCHAR(50) NOT NULL,
    network_name  VARCHAR(50),
    vds_id        INTEGER,
    mac_addr      VARCHAR(20),
    is_bond       BOOLEAN DEFAULT FALSE,
    bond_name     VARCHAR(50),
    bond_type     INTEGER,
    vlan_id       INTEGER,
    speed         INTEGER,
    addr          VARCHAR(20),
    subnet        VARCHAR(20),
    gateway       VARCHAR(20),
    boot_protocol INTEGER,
    type          INTEGER DEFAULT 0
);

CREATE TABLE vm_interface (
    id           UUID PRIMARY KEY,
    network_name VARCHAR(50),
    vm_guid      UUID,
    vmt_guid     UUID,
    mac_addr     VARCHAR(20),
    name         VARCHAR(50) NOT NULL,
    speed        INTEGER,
    type         INTEGER DEFAULT 0
);

CREATE TABLE interface_statistics (
    id           UUID PRIMARY KEY,
    vds_id       INTEGER,
    vm_id        UUID,
    rx_rate      NUMERIC(18,4),
    tx_rate      NUMERIC(18,4),
    rx_drop      NUMERIC(18,4),
    tx_drop      NUMERIC(18,4),
    iface_status INTEGER
);

-- Removing a host or VM removes its dynamic and statistics rows with it.
ALTER TABLE vds_dynamic ADD CONSTRAINT fk_vds_dynamic_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE vds_statistics ADD CONSTRAINT fk_vds_statistics_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE vm_dynamic ADD CONSTRAINT fk_vm_dynamic_vm_static
    FOREIGN KEY (vm_guid) REFERENCES vm_static (vm_guid) ON DELETE CASCADE;
ALTER TABLE vm_statistics ADD CONSTRAINT fk_vm_statistics_vm_static
    FOREIGN KEY (vm_guid) REFERENCES vm_static (vm_guid) ON DELETE CASCADE;
-- a VM's NICs go with it (RemoveVm only frees their MAC addresses)
ALTER TABLE vm_interface ADD CONSTRAINT fk_vm_interface_vm_static
    FOREIGN KEY (vm_guid) REFERENCES vm_static (vm_guid) ON DELETE CASCADE;
-- a host's NICs (and their statistics), SPM id and tags go with it (RemoveVds removes its static,
-- dynamic and statistics rows); a cluster's networks with it (RemoveVdsGroup removes its row)
ALTER TABLE vds_interface ADD CONSTRAINT fk_vds_interface_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE interface_statistics ADD CONSTRAINT fk_interface_statistics_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE vds_spm_id_map ADD CONSTRAINT fk_vds_spm_id_map_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE tags_vds_map ADD CONSTRAINT fk_tags_vds_map_vds_static
    FOREIGN KEY (vds_id) REFERENCES vds_static (vds_id) ON DELETE CASCADE;
ALTER TABLE network_cluster ADD CONSTRAINT fk_network_cluster_vds_groups
    FOREIGN KEY (cluster_id) REFERENCES vds_groups (vds_group_id) ON DELETE CASCADE;
