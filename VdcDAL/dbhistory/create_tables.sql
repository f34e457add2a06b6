-- Tables of the history database (PostgreSQL), loaded by create_db.sh beside this file, after it has
-- made the foreign server `telvatix` (postgres_fdw) that reaches the main database.
CREATE SCHEMA IF NOT EXISTS dbo;

-- The main database's tables the procedures read, as foreign tables in schema telvatix.
CREATE SCHEMA telvatix;
IMPORT FOREIGN SCHEMA public LIMIT TO (storage_pool, vds_groups, vds_static, vds_dynamic, vds_statistics,
    vm_static, vm_dynamic, vm_statistics, storage_domain_static)
    FROM SERVER telvatix INTO telvatix;

-- The configuration the samples refer to (dwh_configuration_sync): ids and names as the main
-- database holds them; a row whose entity is gone from it keeps its name and gets its delete_date.
CREATE TABLE datacenter_configuration (
    datacenter_id   UUID PRIMARY KEY,
    datacenter_name VARCHAR(40) NOT NULL,
    delete_date     TIMESTAMP
);

CREATE TABLE cluster_configuration (
    cluster_id    INTEGER PRIMARY KEY,
    cluster_name  VARCHAR(40) NOT NULL,
    datacenter_id UUID,
    delete_date   TIMESTAMP
);

CREATE TABLE host_configuration (
    host_id     INTEGER PRIMARY KEY,
    host_name   VARCHAR(255) NOT NULL,
    cluster_id  INTEGER NOT NULL,
    delete_date TIMESTAMP
);

CREATE TABLE vm_configuration (
    vm_id       UUID PRIMARY KEY,
    vm_name     VARCHAR(255) NOT NULL,
    cluster_id  INTEGER NOT NULL,
    delete_date TIMESTAMP
);

CREATE TABLE storage_domain_configuration (
    storage_domain_id   UUID PRIMARY KEY,
    storage_domain_name VARCHAR(250) NOT NULL,
    delete_date         TIMESTAMP
);

-- One row a host and a VM at each sample (dwh_history_add): the status and statistics the main
-- database held at history_datetime.
CREATE TABLE host_samples_history (
    history_datetime      TIMESTAMP NOT NULL,
    host_id               INTEGER NOT NULL,
    host_status           INTEGER NOT NULL,
    cpu_usage_percent     INTEGER,
    memory_usage_percent  INTEGER,
    network_usage_percent INTEGER,
    cpu_load              NUMERIC(18,2),
    mem_available         BIGINT,
    swap_free             BIGINT,
    ksm_cpu_percent       INTEGER,
    active_vms            INTEGER,
    PRIMARY KEY (history_datetime, host_id)
);

CREATE TABLE vm_samples_history (
    history_datetime      TIMESTAMP NOT NULL,
    vm_id                 UUID NOT NULL,
    vm_status             INTEGER NOT NULL,
    run_on_host           INTEGER,
    cpu_usage_percent     INTEGER,
    memory_usage_percent  INTEGER,
    network_usage_percent INTEGER,
    PRIMARY KEY (history_datetime, vm_id)
);

-- The samples of each hour rolled up (dwh_history_aggregate): history_datetime is the hour's start.
CREATE TABLE host_hourly_history (
    history_datetime          TIMESTAMP NOT NULL,
    host_id                   INTEGER NOT NULL,
    samples                   INTEGER NOT NULL,
    cpu_usage_percent         INTEGER,
    max_cpu_usage_percent     INTEGER,
    memory_usage_percent      INTEGER,
    max_memory_usage_percent  INTEGER,
    network_usage_percent     INTEGER,
    PRIMARY KEY (history_datetime, host_id)
);

CREATE TABLE vm_hourly_history (
    history_datetime          TIMESTAMP NOT NULL,
    vm_id                     UUID NOT NULL,
    samples                   INTEGER NOT NULL,
    cpu_usage_percent         INTEGER,
    max_cpu_usage_percent     INTEGER,
    memory_usage_percent      INTEGER,
    max_memory_usage_percent  INTEGER,
    network_usage_percent     INTEGER,
    PRIMARY KEY (history_datetime, vm_id)
);
