using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllHosts
{
    /// <summary>
    /// Data centres (storage pools) and clusters (VDS groups) through Backend.RunAction/RunQuery by a
    /// signed-in super user, read back through the queries and from the database.
    /// </summary>
    [Collection("BllHosts")]
    public class DataCentreAndClusterTests
    {
        private readonly BackendSession _session;

        public DataCentreAndClusterTests(BackendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// This mutates the parameters to carry the signed-in session id, so every action runs as
        /// the session's super user.
        /// </summary>
        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            parameters.SessionId = _session.SessionId;
            return Backend.Instance.RunAction(type, parameters);
        }

        [Fact]
        public void DataCentresAreAddedRenamedRefusedTwiceAndRemoved()
        {
            var names = new[] { BackendSession.Name("dc-a"), BackendSession.Name("dc-b") };
            var ids = new List<Guid>();
            foreach (string name in names)
            {
                VdcReturnValueBase added = Run(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(
                    new storage_pool { name = name, description = "test", storage_pool_type = StorageType.NFS, compatibility_version = new Version(2, 2) }));
                // The CanDoAction messages are joined into the assert text, so a refusal shows its
                // reasons.
                Assert.True(added.Succeeded, string.Join(",", added.CanDoActionMessages));
                ids.Add((Guid)added.ActionReturnValue);
            }
            // the default network comes with each
            Assert.Equal(new[] { "telvatix" }, DbFacade.Instance.GetNetworksByStoragePoolId(ids[0]).Select(n => n.name));

            // The duplicate name is refused at CanDoAction, before anything is written.
            VdcReturnValueBase duplicate = Run(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(
                new storage_pool { name = names[1], storage_pool_type = StorageType.NFS, compatibility_version = new Version(2, 2) }));
            Assert.False(duplicate.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_ALREADY_EXIST.ToString(), duplicate.CanDoActionMessages);

            storage_pool first = (storage_pool)Backend.Instance.RunQuery(VdcQueryType.GetStoragePoolById, new StoragePoolQueryParametersBase(ids[0])).ReturnValue;
            first.name = BackendSession.Name("dc-renamed");
            Assert.True(Run(VdcActionType.UpdateStoragePool, new StoragePoolManagementParameter(first)).Succeeded);
            first.name = names[1];
            // Renaming onto the other pool's name is refused just as adding it was.
            VdcReturnValueBase taken = Run(VdcActionType.UpdateStoragePool, new StoragePoolManagementParameter(first));
            Assert.False(taken.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_OBJECT_ALREADY_EXIST.ToString(), taken.CanDoActionMessages);
            // BackendSession.Name appends a suffix after a hyphen, so only the prefix is checked.
            // The refused update left the first rename in place.
            Assert.StartsWith("dc-renamed-", DbFacade.Instance.GetStoragePoolById(ids[0]).name);

            foreach (Guid id in ids)
            {
                VdcReturnValueBase removed = Run(VdcActionType.RemoveStoragePool, new StoragePoolParametersBase(id));
                Assert.True(removed.Succeeded, string.Join(",", removed.CanDoActionMessages));
                Assert.Null(DbFacade.Instance.GetStoragePoolById(id));
                // Removing a pool also removes its networks.
                Assert.Empty(DbFacade.Instance.GetNetworksByStoragePoolId(id));
            }
        }
            /// <summary>
            /// The pool uses version 2.2, the same version NewCluster gives its clusters.
            /// </summary>
            internal static Guid AddDataCentre(BackendSession session, StorageType type = StorageType.NFS)
        {
            var added = Backend.Instance.RunAction(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(
                new storage_pool { name = BackendSession.Name("dc"), storage_pool_type = type, compatibility_version = new Version(2, 2) }) { SessionId = session.SessionId });
            Assert.True(added.Succeeded, string.Join(",", added.CanDoActionMessages));
            return (Guid)added.ActionReturnValue;
        }

        /// <summary>
        /// Only builds the object; nothing is stored. A null dataCentre gives a cluster with no
        /// pool.
        /// </summary>
        internal static VDSGroup NewCluster(Guid? dataCentre)
        {
            return new VDSGroup
            {
                name = BackendSession.Name("cl"),
                description = "test",
                cpu_name = "intel-qemu64",
                compatibility_version = new Version(2, 2),
                storage_pool_id = dataCentre,
                high_utilization = 75,
                max_vds_memory_over_commit = 100
            };
        }

        [Fact]
        public void ClustersAreAddedRefusedTwiceUpdatedGivenANetworkAndRemoved()
        {
            Guid dc = AddDataCentre(_session);
            var ids = new List<int>();
            var names = new List<string>();
            for (int i = 0; i < 2; i++)
            {
                VDSGroup cluster = NewCluster(dc);
                VdcReturnValueBase added = Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(cluster));
                Assert.True(added.Succeeded, string.Join(",", added.CanDoActionMessages));
                ids.Add((int)added.ActionReturnValue);
                names.Add(cluster.name);
            }
            List<VDSGroup> all = (List<VDSGroup>)Backend.Instance.RunQuery(VdcQueryType.GetAllVdsGroups, new VdcQueryParametersBase()).ReturnValue;
            // The check is restricted to the ids added here, since other clusters may exist.
            // Ordering by ID matches the order of addition only if IDs grow with each add.
            Assert.Equal(names, all.Where(c => ids.Contains(c.ID)).OrderBy(c => c.ID).Select(c => c.name));
            // the data centre's default network is attached to each new cluster
            Assert.Equal(new[] { "telvatix" }, DbFacade.Instance.getNetworksByClusterId(ids[1]).Select(n => n.name));

            VDSGroup twin = NewCluster(dc);
            // A new object under an existing name must be refused by name, not by identity.
            twin.name = names[0];
            VdcReturnValueBase duplicate = Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(twin));
            Assert.False(duplicate.CanDoAction);
            Assert.Contains(VdcBllMessages.CLUSTER_ERROR_NAME_ALREADY_EXISTS.ToString(), duplicate.CanDoActionMessages);

            VDSGroup stored = DbFacade.Instance.GetVDSGroupsByGroupId(ids[0]);
            stored.description = "edited";
            stored.high_utilization = 60;
            Assert.True(Run(VdcActionType.UpdateVdsGroup, new VdsGroupOperationParameters(stored)).Succeeded);
            VDSGroup read = (VDSGroup)Backend.Instance.RunQuery(VdcQueryType.GetVdsGroupById, new GetVdsGroupByIdParameters(ids[0])).ReturnValue;
            Assert.Equal("edited", read.description);
            Assert.Equal(60, read.high_utilization);

            // A random six-character suffix keeps the network name unique across runs.
            network storageNetwork = new network { id = Guid.NewGuid(), name = "st" + Guid.NewGuid().ToString("N").Substring(0, 6), storage_pool_id = dc, description = "storage" };
            Assert.True(Run(VdcActionType.AddNetwork, new AddNetworkStoragePoolParameters(dc, storageNetwork)).Succeeded);
            Assert.True(Run(VdcActionType.AttachNetworkToVdsGroup, new AttachNetworkToVdsGroupParameter(stored, storageNetwork)).Succeeded);
            // The names are sorted because the database gives no fixed order.
            Assert.Equal(new[] { storageNetwork.name, "telvatix" }, DbFacade.Instance.getNetworksByClusterId(ids[0]).Select(n => n.name).OrderBy(n => n));

            foreach (int id in ids)
            {
                Assert.True(Run(VdcActionType.RemoveVdsGroup, new VdsGroupParametersBase(id)).Succeeded);
                Assert.Null(DbFacade.Instance.GetVDSGroupsByGroupId(id));
            }
            // The pool is removed last, after both of its clusters.
            Assert.True(Run(VdcActionType.RemoveStoragePool, new StoragePoolParametersBase(dc)).Succeeded);
        }
    }
}
