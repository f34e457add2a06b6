-- dwh_history_add and dwh_history_aggregate, schema dbo: the service calls the first at each
-- sample, the second at each aggregation. Re-runnable.

-- One sample of every host and every VM, all stamped with the time of this call.
CREATE OR REPLACE FUNCTION dbo.dwh_history_add()
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO host_samples_history (history_datetime, host_id, host_status, cpu_usage_percent,
        memory_usage_percent, network_usage_percent, cpu_load, mem_available, swap_free, ksm_cpu_percent, active_vms)
    SELECT LOCALTIMESTAMP, d.vds_id, d.status, s.usage_cpu_percent, s.usage_mem_percent,
           s.usage_network_percent, s.cpu_load, s.mem_available, s.swap_free, s.ksm_cpu_percent, d.vm_active
    FROM telvatix.vds_dynamic d LEFT JOIN telvatix.vds_statistics s ON s.vds_id = d.vds_id;

    INSERT INTO vm_samples_history (history_datetime, vm_id, vm_status, run_on_host, cpu_usage_percent,
        memory_usage_percent, network_usage_percent)
    SELECT LOCALTIMESTAMP, d.vm_guid, d.status, d.run_on_vds, s.usage_cpu_percent, s.usage_mem_percent,
           s.usage_network_percent
    FROM telvatix.vm_dynamic d LEFT JOIN telvatix.vm_statistics s ON s.vm_guid = d.vm_guid;
$f$;

-- Rolls the samples up into one row a host and a VM for each hour, from the last hour already
-- rolled up (counted again, since it may have had more samples since) onwards.
CREATE OR REPLACE FUNCTION dbo.dwh_history_aggregate()
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO host_hourly_history (history_datetime, host_id, samples, cpu_usage_percent, max_cpu_usage_percent,
        memory_usage_percent, max_memory_usage_percent, network_usage_percent)
    SELECT date_trunc('hour', history_datetime), host_id, count(*), avg(cpu_usage_percent), max(cpu_usage_percent),
           avg(memory_usage_percent), max(memory_usage_percent), avg(network_usage_percent)
    FROM host_samples_history
    WHERE history_datetime >= COALESCE((SELECT max(history_datetime) FROM host_hourly_history), '-infinity')
    GROUP BY 1, 2
    ON CONFLICT (history_datetime, host_id) DO UPDATE SET samples = EXCLUDED.samples,
        cpu_usage_percent = EXCLUDED.cpu_usage_percent, max_cpu_usage_percent = EXCLUDED.max_cpu_usage_percent,
        memory_usage_percent = EXCLUDED.memory_usage_percent, max_memory_usage_percent = EXCLUDED.max_memory_usage_percent,
        network_usage_percent = EXCLUDED.network_usage_percent;

    INSERT INTO vm_hourly_history (history_datetime, vm_id, samples, cpu_usage_percent, max_cpu_usage_percent,
        memory_usage_percent, max_memory_usage_percent, network_usage_percent)
    SELECT date_trunc('hour', history_datetime), vm_id, count(*), avg(cpu_usage_percent), max(cpu_usage_percent),
           avg(memory_usage_percent), max(memory_usage_percent), avg(network_usage_percent)
    FROM vm_samples_history
    WHERE history_datetime >= COALESCE((SELECT max(history_datetime) FROM vm_hourly_history), '-infinity')
    GROUP BY 1, 2
    ON CONFLICT (history_datetime, vm_id) DO UPDATE SET samples = EXCLUDED.samples,
        cpu_usage_percent = EXCLUDED.cpu_usage_percent, max_cpu_usage_percent = EXCLUDED.max_cpu_usage_percent,
        memory_usage_percent = EXCLUDED.memory_usage_percent, max_memory_usage_percent = EXCLUDED.max_memory_usage_percent,
        network_usage_percent = EXCLUDED.network_usage_percent;
$f$;
