using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllVms
{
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
    }
}
