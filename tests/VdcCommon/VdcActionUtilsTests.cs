/*
 * Builds hosts and storage domains with only their status set and passes them to
 * VdcActionUtils.CanExecute along with the entity type and the action. A host in Maintenance
 * beside one that is Up makes ActivateVds unavailable for the pair, while the Maintenance host
 * alone allows it. A storage domain whose status is null is refused ActivateStorageDomain.
 */
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using Xunit;

namespace Tests.VdcCommon
{
    /// <summary>
    /// The clients enable an action on a selection only when no selected entity's status forbids
    /// it (a deny list per status).
    /// </summary>
    public class VdcActionUtilsTests
    {
        private static VDS Host(VDSStatus status)
        {
            VDS vds = new VDS();
            vds.status = status;
            return vds;
        }

        [Fact]
        public void OneHostWhoseStatusForbidsTheAction_BlocksTheSelection()
        {
            Assert.False(VdcActionUtils.CanExecute(new List<VDS> { Host(VDSStatus.Maintenance), Host(VDSStatus.Up) }, typeof(VDS), VdcActionType.ActivateVds));
            Assert.True(VdcActionUtils.CanExecute(new List<VDS> { Host(VDSStatus.Maintenance) }, typeof(VDS), VdcActionType.ActivateVds));
        }

        [Fact]
        public void StorageDomainWithoutStatus_IsTreatedAsUninitialized()
        {
            storage_domains domain = new storage_domains();
            domain.status = null;

            Assert.False(VdcActionUtils.CanExecute(new List<storage_domains> { domain }, typeof(storage_domains), VdcActionType.ActivateStorageDomain));
        }
    }
}
