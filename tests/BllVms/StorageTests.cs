/*
 * Exercises storage-domain life cycles on the shared stand: the stand's own data and ISO domains
 * reaching Active, a spare NFS data domain taken from Active to InActive, detached and removed,
 * the ISO domain force-removed and replaced, and an iSCSI data domain built on the host's LUNs.
 * Each step asserts CanDoAction or Succeeded of a command sent through the stand, then reads the
 * database through DbFacade or DomainStatus to confirm the effect. The ISO test ends by storing a
 * newly attached domain in _stand.IsoDomain, so later tests that use the stand's ISO domain see
 * the new id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tests.BllHosts;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// Sharing the BllVms collection means xUnit runs these tests one at a time with the other
    /// classes of the collection, so no test sees the pool between the ISO removal and its
    /// replacement.
    /// </summary>
    [Collection("BllVms")]
    public class StorageTests
    {
        private readonly VmStand _stand;

        public StorageTests(VmStand stand)
        {
            _stand = stand;
        }

        [Fact]
        public void DataAndIsoDomainsReachActive()
        {
            Assert.Equal(StorageDomainStatus.Active, _stand.DomainStatus(_stand.DataDomain));
            Assert.Equal(StorageDomainStatus.Active, _stand.DomainStatus(_stand.IsoDomain));
        }

        [Fact]
        public void DataDomainIsDeactivatedDetachedAndRemovedNotDetachedWhileActive()
        {
            // A spare domain is created and attached, so the stand's own data domain is never
            // deactivated or detached here.
            Guid domain = _stand.AddNfsDomain("spare", StorageDomainType.Data);
            _stand.Attach(domain);
            Assert.Equal(StorageDomainStatus.Active, _stand.DomainStatus(domain));

            // an Active domain is deactivated before it is detached
            VdcReturnValueBase early = _stand.Run(VdcActionType.DetachStorageDomainFromPool, new DetachStorageDomainFromPoolParameters(domain, _stand.DataCentre));
            // The refused detach must leave the domain Active, with nothing half done.
            Assert.False(early.CanDoAction);
            Assert.Equal(StorageDomainStatus.Active, _stand.DomainStatus(domain));

            VdcReturnValueBase off = _stand.Run(VdcActionType.DeactivateStorageDomain, new StorageDomainPoolParametersBase(domain, _stand.DataCentre));
            Assert.True(off.Succeeded, HostTests.Why(off));
            Assert.Equal(StorageDomainStatus.InActive, _stand.DomainStatus(domain));
            // no disk is made on a domain in maintenance
            VmStatic vm = VmStand.NewVm(BackendSession.Name("nodisk"), _stand.Cluster);
            // The VM is added with a null disk list, so the refused disk below would be its only
            // image.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, null, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            // StorageDomainId directs the disk at the InActive domain. The refusal must leave the
            // VM with no images at all.
            VdcReturnValueBase disk = _stand.Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(vm.vm_guid, VmStand.NewDisk(1)) { StorageDomainId = domain });
            Assert.False(disk.CanDoAction);
            Assert.Empty(DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid));
            VdcReturnValueBase detached = _stand.Run(VdcActionType.DetachStorageDomainFromPool, new DetachStorageDomainFromPoolParameters(domain, _stand.DataCentre));
            Assert.True(detached.Succeeded, HostTests.Why(detached));
            // Detaching an InActive domain must not carry the illegal-status message among its
            // CanDoAction messages.
            Assert.DoesNotContain(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL2.ToString(), detached.CanDoActionMessages);
            // A null status after the detach means the domain no longer belongs to the data
            // centre's pool.
            Assert.Null(_stand.DomainStatus(domain));
            // The removal names the stand's host and asks for formatting. Only the disappearance
            // of the static row is checked.
            VdcReturnValueBase removed = _stand.Run(VdcActionType.RemoveStorageDomain, new RemoveStorageDomainParameters(domain) { VdsId = _stand.Host, DoFormat = true });
            Assert.True(removed.Succeeded, HostTests.Why(removed));
            Assert.Null(DbFacade.Instance.GetStorageDomainStaticById(domain));
        }

        [Fact]
        public void IsoDomainInMaintenanceIsForceRemovedAndThePoolStays()
        {
            // the pool's one ISO domain
            Guid iso = _stand.IsoDomain;
            VdcReturnValueBase off = _stand.Run(VdcActionType.DeactivateStorageDomain, new StorageDomainPoolParametersBase(iso, _stand.DataCentre));
            Assert.True(off.Succeeded, HostTests.Why(off));
            // Force removal takes the host id on its parameters, like the plain removal in the
            // previous test.
            VdcReturnValueBase removed = _stand.Run(VdcActionType.ForceRemoveStorageDomain, new StorageDomainParametersBase(iso) { VdsId = _stand.Host });
            Assert.True(removed.Succeeded, HostTests.Why(removed));
            Assert.Null(DbFacade.Instance.GetStorageDomainStaticById(iso));

            // the data centre's pool is still on the host: a disk is made on its data domain
            VmStatic vm = VmStand.NewVm(BackendSession.Name("afteriso"), _stand.Cluster);
            // A disk created on the data domain after the ISO domain is gone shows the pool still
            // serves it.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, new List<DiskImageBase> { VmStand.NewDisk(1) }, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm.vm_guid, VMStatus.Down));
            // ImageStatus OK on the single image shows the asynchronous creation finished, not
            // just that it started.
            Assert.Equal(ImageStatus.OK, DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid).Single().imageStatus);

            // a new ISO domain for the other tests
            _stand.IsoDomain = _stand.AddNfsDomain("iso", StorageDomainType.ISO);
            // Attaching makes the new domain active in the pool again, which
            // DataAndIsoDomainsReachActive expects of the stand's ISO domain.
            _stand.Attach(_stand.IsoDomain);
        }

        [Fact]
        public void SanDomainIsMadeOnTheHostsLunsAndRemovedNotMadeWithoutLuns()
        {
            // The query lists the iSCSI devices the stand's host sees. At least two are needed,
            // and the failure message reports how many were found.
            List<LUNs> luns = (List<LUNs>)_stand.Query(VdcQueryType.GetDeviceList, new GetDeviceListQueryParameters(_stand.Host, StorageType.ISCSI));
            Assert.True(luns.Count >= 2, "free LUNs seen: " + luns.Count);

            storage_domain_static empty = new storage_domain_static { storage_domain_type = StorageDomainType.Data, storage_type = StorageType.ISCSI, storage_name = BackendSession.Name("san") };
            // An empty LunIds list is refused at CanDoAction with the empty-volume-group message.
            VdcReturnValueBase refused = _stand.Run(VdcActionType.AddSANStorageDomain, new AddSANStorageDomainParameters(empty) { LunIds = new List<string>(), VdsId = _stand.Host });
            Assert.False(refused.CanDoAction);
            Assert.Contains(VdcBllMessages.ERROR_CANNOT_ADD_EMPTY_VOLUME_GROUP.ToString(), refused.CanDoActionMessages);

            // a volume group on two LUNs, the domain on it
            storage_domain_static san = new storage_domain_static { storage_domain_type = StorageDomainType.Data, storage_type = StorageType.ISCSI, storage_name = BackendSession.Name("san") };
            // Take(2) uses the first two LUNs in the order the query returned them.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddSANStorageDomain, new AddSANStorageDomainParameters(san) { LunIds = luns.Take(2).Select(l => l.LUN_id).ToList(), VdsId = _stand.Host });
            Assert.True(added.Succeeded, HostTests.Why(added));
            // The command's ActionReturnValue carries the new domain's id.
            Guid id = (Guid)added.ActionReturnValue;
            // The storage field of the SAN domain holds its volume group id. Exactly the two
            // chosen LUN rows must reference it through volume_group_id.
            string vg = DbFacade.Instance.GetStorageDomainStaticById(id).storage;
            Assert.False(string.IsNullOrEmpty(vg));
            Assert.Equal(2, DbFacade.Instance.GetAllFromLuns().Count(l => l.volume_group_id == vg));

            VdcReturnValueBase removed = _stand.Run(VdcActionType.RemoveStorageDomain, new RemoveStorageDomainParameters(id) { VdsId = _stand.Host, DoFormat = true });
            Assert.True(removed.Succeeded, HostTests.Why(removed));
            Assert.Null(DbFacade.Instance.GetStorageDomainStaticById(id));
        }
    }
}
