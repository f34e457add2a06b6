using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcDAL.DbBroker;
using VdsBroker;

namespace Tests.VdsBroker
{
    /// <summary>
    /// Starts the host agent stand-in (stubs/HostAgent, a separate program under mono) on a free port of
    /// 127.0.0.1, starts the resource manager, adds a host record pointing at the stand-in and registers
    /// it with the manager; removes the records, gives the manager back the event listener it had (the
    /// backend's, when other tests of the process started one) and stops the stand-in at the end.
    /// </summary>
    public class HostAgentFixture : IDisposable
    {
        private readonly Process _agent;
        private readonly List<Guid> _vms = new List<Guid>();
        private readonly IVdsEventListener _listener;

        public HostAgentFixture()
        {
            Port = FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostAgent.exe");
            _agent = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });
            string line = _agent.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
            {
                throw new InvalidOperationException("host agent stand-in did not start: " + line);
            }

            // the backend starts the manager by handing it its event listener; none here, so the
            // manager's own handlers (they only log) answer the events
            ResourceManager = new ResourceManagerProxy();
            _listener = ResourceManager.EventListener;
            ResourceManager.EventListener = null;

            // a cluster of its own, which requires no network the stand-in lacks
            string name = "broker-test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            VDSGroup cluster = new VDSGroup { name = name, compatibility_version = new Version(2, 2), high_utilization = 75, max_vds_memory_over_commit = 100 };
            DbFacade.Instance.AddVDSGroups(cluster);
            ClusterId = cluster.ID;

            VdsStatic host = new VdsStatic
            {
                vds_name = name,
                host_name = IPAddress.Loopback.ToString(),
                ManagmentIp = IPAddress.Loopback.ToString(),
                port = Port,
                vds_group_id = ClusterId,
                vds_type = VDSType.VDS
            };
            DbFacade.Instance.AddVdsStatic(host);
            DbFacade.Instance.AddVdsDynamic(new VdsDynamic { vds_id = host.vds_id, status = VDSStatus.Unassigned });
            DbFacade.Instance.AddVdsStatistics(new VdsStatistics { vds_id = host.vds_id });
            VdsId = host.vds_id;

            // a new host is registered with the running manager as the backend does it
            ResourceManager.RunVdsCommand(VDSCommandType.AddVds, new AddVdsVDSCommandParameters(VdsId));
        }

        public int Port { get; private set; }

        public int VdsId { get; private set; }

        public int ClusterId { get; private set; }

        public ResourceManagerProxy ResourceManager { get; private set; }

        /// <summary>A VM of the host's cluster in the database, down; removed at the end.</summary>
        public Guid AddVm()
        {
            Guid vmId = Guid.NewGuid();
            DbFacade.Instance.AddVmStatic(new VmStatic
            {
                vm_guid = vmId,
                vm_name = "broker-vm-" + vmId.ToString("N").Substring(0, 8),
                vds_group_id = ClusterId,
                vmt_guid = Guid.Empty,
                mem_size_mb = 256,
                num_of_monitors = 1,
                num_of_sockets = 1,
                cpu_per_socket = 1,
                creation_date = DateTime.Now
            });
            DbFacade.Instance.AddVmDynamic(new VmDynamic { vm_guid = vmId, status = VMStatus.Down });
            DbFacade.Instance.AddVmStatistics(new VmStatistics { vm_guid = vmId });
            _vms.Add(vmId);
            return vmId;
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            try
            {
                foreach (Guid vmId in _vms)
                {
                    DbFacade.Instance.RemoveVmStatistics(vmId);
                    DbFacade.Instance.RemoveVmDynamic(vmId);
                    DbFacade.Instance.RemoveVmStatic(vmId);
                }
                DbFacade.Instance.RemoveVdsStatistics(VdsId);
                DbFacade.Instance.RemoveVdsDynamic(VdsId);
                DbFacade.Instance.RemoveVdsStatic(VdsId);
                DbFacade.Instance.RemoveVDSGroups(ClusterId);
            }
            finally
            {
                ResourceManager.EventListener = _listener;
                if (!_agent.HasExited)
                {
                    _agent.Kill();
                }
                _agent.Dispose();
            }
        }
    }
}
