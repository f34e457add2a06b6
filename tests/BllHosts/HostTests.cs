/*
 * Runs host life cycles through Backend.RunAction and RunQuery as the collection's super user.
 * They cover add, approve, maintenance, activation and removal, SPM id reuse, SAN domain
 * extension, installation over SSH, and the failures of install and approval. Most tests start a
 * HostAgentProcess whose port goes into the host record, then wait with HostAgentProcess.WaitFor
 * for the status the monitoring reaches. Each test creates its own data centre and cluster and
 * removes leftovers in a finally block through CleanUp, which HostNetworkTests also calls along
 * with Why. Tests that change database options go through SetOptions, whose returned action writes
 * the old values back and reloads the configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using VdcBLL;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllHosts
{
    /// <summary>
    /// Hosts through Backend.RunAction/RunQuery: the host agent stand-in on 127.0.0.1 plays the host and
    /// the backend's own monitoring moves it through its states.
    /// </summary>
    [Collection("BllHosts")]
    public class HostTests
    {
        // the network each data centre gets (AddVdsGroupCommand.DefaultNetworks), which the installed host carries
        internal const string AddVdsGroupCommandDefaultNetwork = "telvatix";

        /// <summary>
        /// Given by xunit from the BllHosts collection fixture; its session id goes on every action
        /// run here.
        /// </summary>
        private readonly BackendSession _session;

        public HostTests(BackendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Every action gets the shared session id, so it runs as the signed-in super user.
        /// </summary>
        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            parameters.SessionId = _session.SessionId;
            return Backend.Instance.RunAction(type, parameters);
        }

        internal static string Why(VdcReturnValueBase r)
        {
            // Builds an assertion message from the CanDoAction flag, its messages joined by
            // commas, and the fault's code and message when there is a fault. For example, a
            // refused action with messages A and B and no fault gives "candoaction False A,B ".
            return "candoaction " + r.CanDoAction + " " + string.Join(",", r.CanDoActionMessages) + " " + (r.Fault != null ? r.Fault.ErrorCode + ": " + r.Fault.Message : "");
        }

        private static VdsStatic NewHost(int cluster, int port, VDSType type)
        {
            return new VdsStatic
            {
                vds_name = BackendSession.Name("host"),
                host_name = "127.0.0.1",
                ManagmentIp = "",
                port = port,
                vds_group_id = cluster,
                vds_type = type
            };
        }

        /// <summary>
        /// Removes what a failed test left (the host's rows, the cluster, the data centre).
        /// </summary>
        internal static void CleanUp(int vdsId, int cluster, Guid dc)
        {
            // A host id of 0 means no host was made. Otherwise the resource manager's RemoveVds
            // command runs first, then the host's statistics, dynamic and static rows are deleted.
            if (vdsId != 0 && DbFacade.Instance.GetVdsStaticById(vdsId) != null)
            {
                Backend.Instance.ResourceManager.RunVdsCommand(global::VdcCommon.VDSCommands.VDSCommandType.RemoveVds, new global::VdcCommon.VDSCommands.RemoveVdsVDSCommandParameters(vdsId));
                DbFacade.Instance.RemoveVdsStatistics(vdsId);
                DbFacade.Instance.RemoveVdsDynamic(vdsId);
                DbFacade.Instance.RemoveVdsStatic(vdsId);
            }
            // The cluster goes after its host and before the data centre. Each step first checks
            // that its row still exists, so CleanUp after a test that already removed everything
            // deletes nothing more.
            if (DbFacade.Instance.GetVDSGroupsByGroupId(cluster) != null)
            {
                DbFacade.Instance.RemoveVDSGroups(cluster);
            }
            if (DbFacade.Instance.GetStoragePoolById(dc) != null)
            {
                // The data centre's networks are removed before the pool row itself.
                DbFacade.Instance.GetNetworksByStoragePoolId(dc).ForEach(n => DbFacade.Instance.removeNetwork(n.id));
                DbFacade.Instance.RemoveStoragePool(dc);
            }
        }

        private int AddCluster(Guid? dataCentre)
        {
            // A null data centre is passed on to NewCluster as it is; the new cluster's id comes
            // back as the action's return value.
            VdcReturnValueBase added = Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(DataCentreAndClusterTests.NewCluster(dataCentre)));
            Assert.True(added.Succeeded, Why(added));
            return (int)added.ActionReturnValue;
        }

        /// <summary>A host on the agent, added, approved and Up.</summary>
        private VdsStatic UpHost(int cluster, int port)
        {
            // Added awaiting approval, approved, then left to the monitoring to bring Up within
            // WaitFor's minute.
            VdsStatic host = NewHost(cluster, port, VDSType.oVirtNode);
            Assert.True(Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true }).Succeeded);
            Assert.True(Run(VdcActionType.ApproveVds, new ApproveVdsParameters(host.vds_id)).Succeeded);
            Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.Up));
            return host;
        }

        [Fact]
        public void HostIsAddedApprovedComesUpGoesToMaintenanceIsActivatedAndRemoved()
        {
            // The data centre and cluster are made before the try, so their ids are known in the
            // finally block. The try/finally sits inside the using block, so CleanUp runs before
            // the agent is killed.
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session);
            int cluster = AddCluster(dc);
            VdsStatic host = null;
            using (HostAgentProcess agent = new HostAgentProcess(AddVdsGroupCommandDefaultNetwork))
            try
            {
                // Assigned inside the try so the finally block can clean up whatever host was
                // created.
                host = NewHost(cluster, agent.Port, VDSType.oVirtNode);
                VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
                Assert.True(added.Succeeded, Why(added));
                // AddVds fills vds_id on the VdsStatic it was given.
                int id = host.vds_id;
                Assert.Equal(VDSStatus.PendingApproval, DbFacade.Instance.GetVdsDynamicById(id).status);

                // A second host at the same address and port is refused before it runs.
                VdcReturnValueBase again = Run(VdcActionType.AddVds, new AddVdsActionParameters(NewHost(cluster, agent.Port, VDSType.oVirtNode), null, null) { AddPending = true });
                Assert.False(again.CanDoAction);

                VdcReturnValueBase approved = Run(VdcActionType.ApproveVds, new ApproveVdsParameters(id));
                Assert.True(approved.Succeeded, Why(approved));
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(id, VDSStatus.Up));

                VDS read = (VDS)Backend.Instance.RunQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(id)).ReturnValue;
                Assert.Equal(host.vds_name, read.vds_name);
                Assert.Equal(4, read.cpu_cores);
                // A search on both name and status must find exactly this one host.
                var found = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search,
                    new SearchParameters("Host: name = " + host.vds_name + " and status = up", SearchType.VDS)).ReturnValue;
                Assert.Equal(new[] { id }, found.Cast<VDS>().Select(v => v.vds_id));

                VdcReturnValueBase maintenance = Run(VdcActionType.MaintananceNumberOfVdss, new MaintananceNumberOfVdssParameters(new[] { id }, false));
                Assert.True(maintenance.Succeeded, Why(maintenance));
                Assert.Equal(VDSStatus.Maintenance, HostAgentProcess.WaitFor(id, VDSStatus.Maintenance));

                VdcReturnValueBase activated = Run(VdcActionType.ActivateVds, new VdsActionParameters(id));
                Assert.True(activated.Succeeded, Why(activated));
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(id, VDSStatus.Up));

                // an Up host is not removed
                VdcReturnValueBase refused = Run(VdcActionType.RemoveVds, new VdsActionParameters(id));
                Assert.False(refused.CanDoAction);

                // Back to Maintenance, after which RemoveVds succeeds where it was refused while
                // the host was Up.
                Assert.True(Run(VdcActionType.MaintananceNumberOfVdss, new MaintananceNumberOfVdssParameters(new[] { id }, false)).Succeeded);
                Assert.Equal(VDSStatus.Maintenance, HostAgentProcess.WaitFor(id, VDSStatus.Maintenance));
                VdcReturnValueBase removed = Run(VdcActionType.RemoveVds, new VdsActionParameters(id));
                Assert.True(removed.Succeeded, Why(removed));
                Assert.Null(DbFacade.Instance.GetVdsStaticById(id));
                // The cluster and data centre are removed by actions too, so on success CleanUp
                // finds nothing left.
                Assert.True(Run(VdcActionType.RemoveVdsGroup, new VdsGroupParametersBase(cluster)).Succeeded);
                Assert.True(Run(VdcActionType.RemoveStoragePool, new StoragePoolParametersBase(dc)).Succeeded);
            }
            finally
            {
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

        [Fact]
        public void RemovedHostAndClusterLeaveNoRowsTheirNetworkGoesAndTheAddressIsTakenAgain()
        {
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session);
            // second stays 0 until the second cluster exists, and is passed to CleanUp as 0 when
            // it never does.
            int cluster = AddCluster(dc), second = 0;
            VdsStatic host = null, again = null;
            using (HostAgentProcess agent = new HostAgentProcess(AddVdsGroupCommandDefaultNetwork))
            try
            {
                // Single asserts that the new data centre has exactly one network, its default
                // one.
                network net = DbFacade.Instance.GetNetworksByStoragePoolId(dc).Single();
                host = UpHost(cluster, agent.Port);
                Assert.NotEmpty(DbFacade.Instance.getInterfacesByVdsId(host.vds_id));
                // The data centre's first host gets SPM id 1.
                Assert.Equal(1, DbFacade.Instance.Getvds_spm_id_mapByVdsId(host.vds_id).vds_spm_id);
                Assert.True(Run(VdcActionType.MaintananceNumberOfVdss, new MaintananceNumberOfVdssParameters(new[] { host.vds_id }, false)).Succeeded);
                Assert.Equal(VDSStatus.Maintenance, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.Maintenance));

                VdcReturnValueBase removed = Run(VdcActionType.RemoveVds, new VdsActionParameters(host.vds_id));
                Assert.True(removed.Succeeded, Why(removed));
                // Removing the host also removes its interfaces and its SPM id mapping.
                Assert.Empty(DbFacade.Instance.getInterfacesByVdsId(host.vds_id));
                Assert.Null(DbFacade.Instance.Getvds_spm_id_mapByVdsId(host.vds_id));
                Assert.True(Run(VdcActionType.RemoveVdsGroup, new VdsGroupParametersBase(cluster)).Succeeded);
                // Removing the cluster leaves no cluster link for the network.
                Assert.Empty(DbFacade.Instance.GetAllNetworkToClusterByNetworkId(net.id));

                // the network the removed cluster had goes; a host at the same address comes in a new
                // cluster of the data centre and takes the SPM id the removed one had
                VdcReturnValueBase netRemoved = Run(VdcActionType.RemoveNetwork, new AddNetworkStoragePoolParameters(dc, net));
                Assert.True(netRemoved.Succeeded, Why(netRemoved));
                Assert.Empty(DbFacade.Instance.GetNetworksByStoragePoolId(dc));
                second = AddCluster(dc);
                again = NewHost(second, agent.Port, VDSType.oVirtNode);
                VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(again, null, null) { AddPending = true });
                Assert.True(added.Succeeded, Why(added));
                // The freed SPM id 1 is taken again instead of a new id 2.
                Assert.Equal(1, DbFacade.Instance.Getvds_spm_id_mapByVdsId(again.vds_id).vds_spm_id);
            }
            finally
            {
                // The later host and cluster go first. This call also removes the data centre, so
                // the next call finds it gone and handles only the first host and cluster if they
                // remain.
                CleanUp(again == null ? 0 : again.vds_id, second, dc);
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

        /// <summary>
        /// A SAN domain of an iSCSI data centre (the host agent stand-in its host and SPM) on two of the
        /// host's LUNs, extended by a third.
        /// </summary>
        [Fact]
        public void SanDomainIsExtendedByAFreeLunNotByOneInUse()
        {
            // An ISCSI data centre to match the storage type of the SAN domain below.
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session, StorageType.ISCSI);
            int cluster = AddCluster(dc);
            VdsStatic host = null;
            Guid domain = Guid.Empty;
            using (HostAgentProcess agent = new HostAgentProcess(AddVdsGroupCommandDefaultNetwork))
            try
            {
                host = UpHost(cluster, agent.Port);
                // LUN ids as the host reports them through GetDeviceList.
                List<string> luns = ((List<LUNs>)Backend.Instance.RunQuery(VdcQueryType.GetDeviceList, new GetDeviceListQueryParameters(host.vds_id, StorageType.ISCSI)).ReturnValue).Select(l => l.LUN_id).ToList();
                // Two LUNs build the domain and a third extends it, so at least three are needed.
                Assert.True(luns.Count >= 3, "free LUNs seen: " + luns.Count);
                storage_domain_static san = new storage_domain_static { storage_domain_type = StorageDomainType.Data, storage_type = StorageType.ISCSI, storage_name = BackendSession.Name("san") };
                VdcReturnValueBase added = Run(VdcActionType.AddSANStorageDomain, new AddSANStorageDomainParameters(san) { LunIds = luns.Take(2).ToList(), VdsId = host.vds_id });
                Assert.True(added.Succeeded, Why(added));
                // The new domain's id is the action's return value; once set, the finally block
                // removes the domain's rows.
                domain = (Guid)added.ActionReturnValue;
                VdcReturnValueBase attached = Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(domain, dc));
                Assert.True(attached.Succeeded, Why(attached));
                // The domain's storage field holds the volume group id under which its LUNs are
                // listed.
                string vg = DbFacade.Instance.GetStorageDomainStaticById(domain).storage;

                VdcReturnValueBase extended = Run(VdcActionType.ExtendSANStorageDomain, new ExtendSANStorageDomainParameters(domain, new List<string> { luns[2] }));
                Assert.True(extended.Succeeded, Why(extended));
                // Both sides are sorted, so the comparison ignores order.
                Assert.Equal(luns.Take(3).OrderBy(l => l), DbFacade.Instance.GetLunsByVGId(vg).Select(l => l.LUN_id).OrderBy(l => l));
                // The volume group as the host reports it must hold the same three LUNs.
                List<LUNs> pvs = (List<LUNs>)Backend.Instance.RunQuery(VdcQueryType.GetVGInfo, new VGQueryParametersBase(vg, host.vds_id)).ReturnValue;
                Assert.Equal(luns.Take(3).OrderBy(l => l), pvs.Select(l => l.LUN_id).OrderBy(l => l));

                // a LUN the domain holds already
                VdcReturnValueBase refused = Run(VdcActionType.ExtendSANStorageDomain, new ExtendSANStorageDomainParameters(domain, new List<string> { luns[0] }));
                Assert.False(refused.CanDoAction);
                Assert.Contains(VdcBllMessages.ERROR_CANNOT_EXTEND_STORAGE_SERVER_CONNECTION_ALREADY_EXISTS.ToString(), refused.CanDoActionMessages);
                Assert.Equal(3, DbFacade.Instance.GetLunsByVGId(vg).Count);
            }
            finally
            {
                // the master domain's rows and LUNs go, so that the host's LUNs are free again
                if (domain != Guid.Empty)
                {
                    // The LUN rows go first. They are found through the domain's volume group id
                    // while its static row still exists. The pool map, the domain and its dynamic
                    // row follow.
                    DbFacade.Instance.GetLunsByVGId(DbFacade.Instance.GetStorageDomainStaticById(domain).storage).ForEach(l => DbFacade.Instance.RemoveLun(l.LUN_id));
                    DbFacade.Instance.RemoveStoragePoolIsoMap(dc, domain);
                    DbFacade.Instance.RemoveStorageDomain(domain);
                    DbFacade.Instance.RemoveStorageDomainDynamic(domain);
                }
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

            [Fact]
        public void HostInAMissingClusterIsRefused()
        {
            // Cluster -1 does not exist, so the action is refused in CanDoAction and no agent is
            // needed on port 54321.
            VdcReturnValueBase refused = Run(VdcActionType.AddVds, new AddVdsActionParameters(NewHost(-1, 54321, VDSType.VDS), "pw", null));
            Assert.False(refused.CanDoAction);
            Assert.Contains(VdcBllMessages.CAN_DO_ACTION_FAILED_VDS_GROUP_NOT_EXISTS.ToString(), refused.CanDoActionMessages);
        }

        /// <summary>
        /// Sets options in the database for a test, as the service reads them at its start; gives
        /// back what restores them.
        /// </summary>
        private static Action SetOptions(params string[] nameValue)
        {
            // nameValue holds name, value pairs: index i is a name and i + 1 its value, so an odd
            // count throws at the last name.
            var stored = new List<VdcOption>();
            for (int i = 0; i < nameValue.Length; i += 2)
            {
                VdcOption option = DbFacade.Instance.GetVdcOptionByName(nameValue[i], "general");
                // A copy of the old values, since the option object itself is changed and written
                // below.
                stored.Add(new VdcOption { option_id = option.option_id, option_name = option.option_name, option_value = option.option_value, version = option.version });
                option.option_value = nameValue[i + 1];
                DbFacade.Instance.UpdateVdcOption(option);
            }
            // A new DBConfigUtils reads the options anew from the database, so the changed values
            // take effect in the running backend.
            Config.ConfigUtils = new DBConfigUtils();
            return () =>
            {
                // Writes each stored option back, then reloads the configuration from the
                // database.
                stored.ForEach(DbFacade.Instance.UpdateVdcOption);
                Config.ConfigUtils = new DBConfigUtils();
            };
        }

        /// <summary>
        /// A new host is installed over SSH as AddVds starts it (the test host of
        /// stubs/IPWorksSSH/setup-sshd.sh on 127.0.0.1, root password from VDC_SSH_ROOT_PASSWORD): the
        /// installer runs the bootstrap stand-in (stubs/HostBootstrap, option VdsInstalationFilesLocation)
        /// on it, signs its certificate request with the service's CA (CA/SignReq.bat; the CA made by
        /// CA/create-ca.sh), uploads the certificate and the CA; the host reboots and comes Up by
        /// monitoring (the host agent stand-in).
        /// </summary>
        [Fact]
        public void HostIsInstalledOverSshRebootsAndComesUp()
        {
            string ca = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CA");
            // Runs the CA script and waits for it to finish before its files are named in the
            // options.
            Process.Start("sh", Path.Combine(ca, "create-ca.sh")).WaitForExit();
            // the CA as the build ships it beside the tests (a relative CABaseDirectory is taken from
            // the folder above xunit's application base, which has no trailing separator)
            Action restore = SetOptions(ConfigValues.VdsInstalationFilesLocation.ToString(), Path.GetFullPath(Path.Combine(ca, "../../../../stubs/HostBootstrap")),
                ConfigValues.WaitForVdsInitInSec.ToString(), "3", ConfigValues.CABaseDirectory.ToString(), ca, ConfigValues.CACertificatePath.ToString(), Path.Combine(ca, "ca.pem"));
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session);
            int cluster = AddCluster(dc);
            VdsStatic host = null;
            using (HostAgentProcess agent = new HostAgentProcess(AddVdsGroupCommandDefaultNetwork))
            try
            {
                // VDS type with a root password and no AddPending, so AddVds starts the install
                // over SSH.
                host = NewHost(cluster, agent.Port, VDSType.VDS);
                VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, RootPassword, null));
                Assert.True(added.Succeeded, Why(added));
                Assert.Equal(VDSStatus.Reboot, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.Reboot));
                Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.Up));

                Assert.Contains(DbFacade.Instance.GetAllFromAuditLog(), l => l.vds_id == host.vds_id && l.log_type == AuditLogType.VDS_INSTALL);
                // the host's certificate and the CA as the installer uploaded them (the bootstrap
                // stand-in checked the one against the other)
                string log = Messages(host.vds_id);
                // The backreference \1 requires the same suffix in both names, as in
                // /tmp/cert_x1.pem signed by /tmp/CA_x1.pem; that suffix names the files compared
                // below.
                Match signed = Regex.Match(log, "/tmp/cert_(\\S+)\\.pem signed by /tmp/CA_\\1\\.pem");
                Assert.True(signed.Success, log);
                Assert.Equal(File.ReadAllText(Path.Combine(ca, "certs", host.host_name + "cert.pem")), File.ReadAllText("/tmp/cert_" + signed.Groups[1].Value + ".pem"));
                Assert.Equal(File.ReadAllText(Path.Combine(ca, "ca.pem")), File.ReadAllText("/tmp/CA_" + signed.Groups[1].Value + ".pem"));
            }
            finally
            {
                // Options are restored first, so they are back even if the file deletion below
                // throws.
                restore();
                // what the install left in the host's /tmp, named as the request the stand-in reported
                Match request = Regex.Match(host == null ? "" : Messages(host.vds_id), "/tmp/cert_(\\S+)\\.req");
                // Deletes every /tmp file whose name ends in an underscore, the request's suffix
                // and an extension, such as the request, certificate and CA files of this install.
                foreach (string left in request.Success ? Directory.GetFiles("/tmp", "*_" + request.Groups[1].Value + ".*") : new string[0])
                {
                    File.Delete(left);
                }
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

        private static string Messages(int vdsId)
        {
            // All audit messages of the host, one per line, for regex matching and assertion
            // messages.
            return string.Join("\n", DbFacade.Instance.GetAllFromAuditLog().Where(l => l.vds_id == vdsId).Select(l => l.message));
        }

        [Fact]
        public void HostWithAWrongRootPasswordEndsInstallFailedWithTheInstallersMessage()
        {
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session);
            int cluster = AddCluster(dc);
            VdsStatic host = null;
            try
            {
                // Port 54321 has no agent; this test expects the install to fail at the SSH login
                // first.
                host = NewHost(cluster, 54321, VDSType.VDS);
                VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, "wrong-" + RootPassword, null));
                Assert.True(added.Succeeded, Why(added));
                Assert.Equal(VDSStatus.InstallFailed, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.InstallFailed));
                // The failure is logged with the installer's message at its end.
                Assert.Contains(DbFacade.Instance.GetAllFromAuditLog(), l => l.vds_id == host.vds_id && l.log_type == AuditLogType.VDS_INSTALL_FAILED
                    && l.message.EndsWith(". Password authentication failed"));
            }
            finally
            {
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

        [Fact]
        public void ApprovalWhoseInstallFailsIsAFailure()
        {
            // approval installs the host (ManualHostApproveTriggerInstall, not in the shipped options):
            // the install connects with the service's certificate, which the options do not name
            string name = ConfigValues.ManualHostApproveTriggerInstall.ToString();
            // The option is not among the shipped options, so it is added as a new row rather than
            // updated, and the configuration is then reloaded.
            DbFacade.Instance.AddVdcOption(new VdcOption { option_name = name, option_value = "true", version = "general" });
            Config.ConfigUtils = new DBConfigUtils();
            // A certificate path that does not exist, so the install that approval now starts
            // fails.
            Action restore = SetOptions(ConfigValues.CertificateFileName.ToString(), "/nonexistent/vdc-cert.p12");
            Guid dc = DataCentreAndClusterTests.AddDataCentre(_session);
            int cluster = AddCluster(dc);
            VdsStatic host = null;
            try
            {
                host = NewHost(cluster, 54321, VDSType.oVirtNode);
                VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
                Assert.True(added.Succeeded, Why(added));
                VdcReturnValueBase approved = Run(VdcActionType.ApproveVds, new ApproveVdsParameters(host.vds_id));
                // The approval fails along with the install, leaving the host InstallFailed and no
                // approval in the audit log.
                Assert.False(approved.Succeeded);
                Assert.Equal(VDSStatus.InstallFailed, DbFacade.Instance.GetVdsDynamicById(host.vds_id).status);
                Assert.Contains(DbFacade.Instance.GetAllFromAuditLog(), l => l.vds_id == host.vds_id && l.log_type == AuditLogType.VDS_INSTALL_FAILED);
                Assert.DoesNotContain(DbFacade.Instance.GetAllFromAuditLog(), l => l.vds_id == host.vds_id && l.log_type == AuditLogType.USER_APPROVE_VDS);
            }
            finally
            {
                // Restores the certificate option, deletes the added option row and reloads the
                // configuration before the host and data centre rows go.
                restore();
                DbFacade.Instance.RemoveVdcOption(DbFacade.Instance.GetVdcOptionByName(name, "general").option_id);
                Config.ConfigUtils = new DBConfigUtils();
                CleanUp(host == null ? 0 : host.vds_id, cluster, dc);
            }
        }

        private static string RootPassword
        {
            // The test host's SSH root password, from VDC_SSH_ROOT_PASSWORD, with a default when
            // that variable is unset.
            get { return Environment.GetEnvironmentVariable("VDC_SSH_ROOT_PASSWORD") ?? "vdctest-root-pw"; }
        }
    }
}
