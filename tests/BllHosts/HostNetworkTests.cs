using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllHosts
{
    /// <summary>
    /// A host's networks, bonds and power management through Backend, the host agent stand-in playing
    /// the host: a host that lacks a network of its cluster is set non-operational by the monitoring;
    /// two NICs are bonded for a network of the cluster; the fence status is asked through a proxy host.
    /// </summary>
    [Collection("BllHosts")]
    public class HostNetworkTests
    {
        /// <summary>
        /// Given by xunit from the BllHosts collection fixture, so every test in the collection
        /// shares one session and one signed-in user.
        /// </summary>
        private readonly BackendSession _session;

        public HostNetworkTests(BackendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Puts the shared session id on the parameters before running, so the action runs as the
        /// super user the session holds.
        /// </summary>
        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            parameters.SessionId = _session.SessionId;
            return Backend.Instance.RunAction(type, parameters);
        }

        /// <summary>A data centre, a cluster in it and an approved host on the stand-in; returns the host id.</summary>
        private int AddHost(HostAgentProcess agent, out Guid dc, out int cluster)
        {
            // dc and cluster are out parameters written straight into the caller's variables, so
            // the caller's finally block sees them even when a later assertion here throws.
            dc = DataCentreAndClusterTests.AddDataCentre(_session);
            VdcReturnValueBase group = Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(DataCentreAndClusterTests.NewCluster(dc)));
            Assert.True(group.Succeeded, HostTests.Why(group));
            cluster = (int)group.ActionReturnValue;
            VdsStatic host = new VdsStatic { vds_name = BackendSession.Name("host"), host_name = "127.0.0.1", port = agent.Port, vds_group_id = cluster, vds_type = VDSType.oVirtNode };
            // AddPending adds the host awaiting approval; ApproveVds below is what hands it over
            // to the monitoring.
            VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
            Assert.True(added.Succeeded, HostTests.Why(added));
            Assert.True(Run(VdcActionType.ApproveVds, new ApproveVdsParameters(host.vds_id)).Succeeded);
            // vds_id is read from the VdsStatic after AddVds has run, so the action fills it in on
            // the object passed to it.
            return host.vds_id;
        }

        [Fact]
        public void HostLackingTheClusterNetworkIsSetNonOperational()
        {
            Guid dc = Guid.Empty;
            int cluster = 0, id = 0;
            // The try/finally is the body of the using block, so CleanUp runs while the agent
            // still lives and the agent is killed afterwards.
            using (HostAgentProcess agent = new HostAgentProcess(null))
            try
            {
                id = AddHost(agent, out dc, out cluster);
                Assert.Equal(VDSStatus.NonOperational, HostAgentProcess.WaitFor(id, VDSStatus.NonOperational));
            }
            finally
            {
                HostTests.CleanUp(id, cluster, dc);
            }
        }

        [Fact]
        public void TheLastHostOfAPoolWithStorageGoingNonOperationalSetsThePoolNotOperational()
        {
            // a data centre whose NFS data domain is Active, its one host the SPM
            using (global::Tests.BllVms.VmStand stand = new global::Tests.BllVms.VmStand())
            {
                // as a refresh of the pool does for a host that cannot reach a domain: no host is left for the SPM
                VdcReturnValueBase set = stand.Run(VdcActionType.SetNonOperationalVds,
                    new SetNonOperationalVdsParameters(stand.Host, VdsMovedToNonOperationalType.Domain) { SaveToDb = true, StorageDomainId = stand.DataDomain });
                Assert.True(set.Succeeded, HostTests.Why(set));
                Assert.Equal(VDSStatus.NonOperational, DbFacade.Instance.GetVdsDynamicById(stand.Host).status);
                // True once the audit log holds the no-host-for-SPM status change for this stand's
                // data centre.
                Func<bool> noHostForSpm = () => DbFacade.Instance.GetAllFromAuditLog().Any(l => l.storage_pool_id == stand.DataCentre &&
                    l.log_type == AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_NO_HOST_FOR_SPM);
                // Polls up to 40 × 500 ms, 20 seconds, because the entry may come after the action
                // returns. The assertion below checks once more, so a timeout fails.
                for (int i = 0; i < 40 && !noHostForSpm(); i++)
                {
                    System.Threading.Thread.Sleep(500);
                }
                // SetStoragePoolStatus set the pool NotOperational and logged (the monitoring may move it on later)
                Assert.True(noHostForSpm());
            }
        }

        [Fact]
        public void TwoNicsAreBondedForANetworkOfTheCluster()
        {
            Guid dc = Guid.Empty;
            int cluster = 0, id = 0;
            using (HostAgentProcess agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork))
            try
            {
                id = AddHost(agent, out dc, out cluster);
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(id, VDSStatus.Up));
                // A name unique to this run: bd plus the first six hex digits of a new GUID.
                network net = new network { id = Guid.NewGuid(), name = "bd" + Guid.NewGuid().ToString("N").Substring(0, 6), storage_pool_id = dc };
                Assert.True(Run(VdcActionType.AddNetwork, new AddNetworkStoragePoolParameters(dc, net)).Succeeded);
                // The network is attached to the host's cluster before any bond is asked to carry
                // it.
                Assert.True(Run(VdcActionType.AttachNetworkToVdsGroup, new AttachNetworkToVdsGroupParameter(DbFacade.Instance.GetVDSGroupsByGroupId(cluster), net)).Succeeded);

                VdcReturnValueBase one = Run(VdcActionType.AddBond, new AddBondParameters(id, "bond0", net, new[] { "eth1" }));
                // A single slave is refused in the CanDoAction phase, before anything is executed.
                Assert.False(one.CanDoAction);
                Assert.Contains(VdcBllMessages.BOND_REQUIRES_2_NICS.ToString(), one.CanDoActionMessages);

                VdcReturnValueBase bonded = Run(VdcActionType.AddBond, new AddBondParameters(id, "bond0", net, new[] { "eth1", "eth2" }));
                Assert.True(bonded.Succeeded, HostTests.Why(bonded));
                List<Interface> nics = (List<Interface>)Backend.Instance.RunQuery(VdcQueryType.GetVdsInterfacesByVdsId, new GetVdsByVdsIdParameters(id)).ReturnValue;
                Assert.Equal(net.name, nics.Single(i => i.name == "bond0").network_name);
                // Both slaves record the bond name; the two values are equal, so the order the
                // rows come in does not matter.
                Assert.Equal(new[] { "bond0", "bond0" }, DbFacade.Instance.getInterfacesByVdsId(id).Where(i => i.name == "eth1" || i.name == "eth2").Select(i => i.bond_name));
                // the bond's options are read from the host's capabilities (the stand-in reports none)
                Assert.True(Backend.Instance.RunQuery(VdcQueryType.GetVdsBondingOptions, new GetVdsBondingOptionsQueryParameters(id, "bond0")).Succeeded);

                // eth1 and eth2 now belong to bond0, so a second bond over them is refused.
                VdcReturnValueBase again = Run(VdcActionType.AddBond, new AddBondParameters(id, "bond1", net, new[] { "eth1", "eth2" }));
                Assert.Contains(VdcBllMessages.SLAVE_ALREADY_ATTACHED_TO_BOND.ToString(), again.CanDoActionMessages);
            }
            finally
            {
                HostTests.CleanUp(id, cluster, dc);
            }
        }

        [Fact]
        public void TheManagementNetworkOfAnUpHostIsEditedKeepingItsName()
        {
            Guid dc = Guid.Empty;
            int cluster = 0, id = 0;
            using (HostAgentProcess agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork))
            try
            {
                id = AddHost(agent, out dc, out cluster);
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(id, VDSStatus.Up));
                network net = DbFacade.Instance.getNetworksByClusterId(cluster).Single(n => n.name == HostTests.AddVdsGroupCommandDefaultNetwork);
                List<Interface> nics = DbFacade.Instance.getInterfacesByVdsId(id).Where(i => i.network_name == net.name).ToList();
                // OldNetworkName equals the network's own name, so this edits the management
                // network in place under its current name, together with the NICs that carry it.
                VdcReturnValueBase edited = Run(VdcActionType.UpdateNetworkToVdsInterface, new UpdateNetworkToVdsParameters(id, net, nics) { OldNetworkName = net.name });
                Assert.True(edited.Succeeded, HostTests.Why(edited));
            }
            finally
            {
                HostTests.CleanUp(id, cluster, dc);
            }
        }

        [Fact]
        public void FenceStatusIsAskedThroughAnUpHostOfTheDataCentre()
        {
            Guid dc = Guid.Empty;
            int cluster = 0, id = 0;
            using (HostAgentProcess agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork))
            try
            {
                id = AddHost(agent, out dc, out cluster);
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(id, VDSStatus.Up));

                // the host itself has no other Up host of its data centre to act as its proxy
                var own = (FenceStatusReturnValue)Backend.Instance.RunQuery(VdcQueryType.GetVdsFenceStatus, new VdsIdParametersBase(id)).ReturnValue;
                Assert.Equal("unknown", own.Status);

                // a new host's power management is asked through the Up host
                VdcQueryReturnValue status = Backend.Instance.RunQuery(VdcQueryType.GetNewVdsFenceStatus, new GetNewVdsFenceStatusParameters(
                    null, dc, "127.0.0.1", new VdsFencingOptions(), "ipmilan", "admin", "pm-pw"));
                // If the query fails, ExceptionString becomes the assertion message.
                Assert.True(status.Succeeded, status.ExceptionString);
                Assert.Equal("on", ((FenceStatusReturnValue)status.ReturnValue).Status);
            }
            finally
            {
                // Runs whether or not the test failed; a host id still 0 makes CleanUp skip the
                // host rows.
                HostTests.CleanUp(id, cluster, dc);
            }
        }
    }
}
