using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;

namespace Tests.BllJobs
{
    /// <summary>VM, host and event rows made for a test under one unique prefix, removed at the end.</summary>
    public sealed class Rows : IDisposable
    {
        private readonly List<Guid> _vms = new List<Guid>();
        private readonly List<int> _hosts = new List<int>();
        /// <summary>
        /// A minute before the rows are made, so the audit read in Dispose covers every event added
        /// through this instance even with some clock drift.
        /// </summary>
        private readonly DateTime _start = DateTime.Now.AddMinutes(-1);

        public Rows()
        {
            // Every row name starts with Prefix, so searches and cleanup can pick out this test's
            // rows among whatever else the database holds.
            Prefix = BackendStart.Name("bj");
        }

        public string Prefix { get; private set; }

        private static int Cluster
        {
            get { return DbFacade.Instance.GetVdsGroupByGroupName("Default").ID; }
        }

        public void AddVm(string name, VMStatus status)
        {
            VmStatic vm = new VmStatic
            {
                vm_guid = Guid.NewGuid(),
                vm_name = Prefix + name,
                vds_group_id = Cluster,
                vmt_guid = Guid.Empty,
                mem_size_mb = 512,
                num_of_monitors = 1,
                num_of_sockets = 1,
                cpu_per_socket = 1,
                creation_date = DateTime.Now
            };
            DbFacade.Instance.AddVmStatic(vm);
            // The id is kept as soon as the static row exists, so Dispose removes it even if
            // adding the dynamic row then throws.
            _vms.Add(vm.vm_guid);
            DbFacade.Instance.AddVmDynamic(new VmDynamic { vm_guid = vm.vm_guid, status = status });
        }

        public void AddHost(string name, VDSStatus status)
        {
            VdsStatic host = new VdsStatic
            {
                vds_name = Prefix + name,
                host_name = Prefix + name + ".vdc.local",
                ManagmentIp = "127.0.0.1",
                port = 54321,
                vds_group_id = Cluster,
                vds_type = VDSType.VDS
            };
            DbFacade.Instance.AddVdsStatic(host);
            // vds_id is not set in the initializer above; it is read only after AddVdsStatic has
            // run.
            _hosts.Add(host.vds_id);
            DbFacade.Instance.AddVdsDynamic(new VdsDynamic { vds_id = host.vds_id, status = status });
        }

        public void AddEvent(string message)
        {
            DbFacade.Instance.AddAuditLog(new AuditLog(AuditLogType.UNASSIGNED, AuditLogSeverity.Normal, Prefix + message, null, null, null, null, null, null, null, null));
        }

        public void Dispose()
        {
            // Each dynamic row is removed before its static row, the reverse of the order they
            // were added.
            foreach (Guid vm in _vms)
            {
                DbFacade.Instance.RemoveVmDynamic(vm);
                DbFacade.Instance.RemoveVmStatic(vm);
            }
            foreach (int host in _hosts)
            {
                DbFacade.Instance.RemoveVdsDynamic(host);
                DbFacade.Instance.RemoveVdsStatic(host);
            }
            // Event ids are not kept, so events are found by time and prefix; events of other
            // tests since _start do not match Prefix and stay.
            foreach (AuditLog ev in DbFacade.Instance.GetAuditLogLaterThenDate(_start))
            {
                if (ev.message != null && ev.message.StartsWith(Prefix))
                {
                    DbFacade.Instance.RemoveAuditLog((int)ev.audit_log_id);
                }
            }
        }
    }
}
