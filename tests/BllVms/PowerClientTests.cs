using System;
using System.Linq;
using Tests.BllHosts;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// The check a client's connection to a VM runs (RdpConsoleManager, VdsEventListener): the power
    /// client at the client's address is looked up through the backend's query.
    /// </summary>
    [Collection("BllVms")]
    public class PowerClientTests
    {
        private readonly VmStand _stand;

        public PowerClientTests(VmStand stand)
        {
            _stand = stand;
        }

        [Fact]
        public void PowerClientAtTheClientsAddressIsFoundNoneElsewhere()
        {
            // These options are turned on for this test and set back to their stored values in the
            // finally block.
            string[] names = { ConfigValues.PowerClientAutoMigrateToPowerClientOnConnect.ToString(), ConfigValues.PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient.ToString(), ConfigValues.PowerClientAutoMigrateCheckOnRDP.ToString() };
            // Each option must already be stored; a missing one throws here, before anything has
            // been changed.
            string[] before = names.Select(n => DbFacade.Instance.GetVdcOptionByName(n, "general").option_value).ToArray();
            VdsStatic host = DbFacade.Instance.GetVdsStaticById(_stand.Host);
            // Kept so the host's type can be set back afterwards.
            VDSType type = host.vds_type;
            try
            {
                foreach (string name in names)
                {
                    SetOption(name, "true");
                }
                // The stand's host becomes a power client, so a lookup at its address finds it.
                host.vds_type = VDSType.PowerClient;
                DbFacade.Instance.UpdateVdsStatic(host);
                VmStatic vm = VmStand.NewVm(BackendSession.Name("pc"), _stand.Cluster);
                Assert.True(_stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, null, _stand.DataDomain)).Succeeded);

                // the power client at 127.0.0.1 is found: it is the host the VM is on already
                VdcReturnValueBase found = _stand.Run(VdcActionType.PowerClientMigrateOnConnectCheck, new PowerClientMigrateOnConnectCheckParameters(vm.vm_guid, "127.0.0.1", _stand.Host));
                // Refused because the client's power client is the host the VM already runs on.
                Assert.False(found.CanDoAction);
                Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_AUTO_MIGRATION_POWER_CLIENT_NET_IDENTICAL.ToString(), found.CanDoActionMessages);

                // none at another address: with the move to a power client alone, refused
                SetOption(names[1], "false");
                VdcReturnValueBase none = _stand.Run(VdcActionType.PowerClientMigrateOnConnectCheck, new PowerClientMigrateOnConnectCheckParameters(vm.vm_guid, "127.0.0.2", _stand.Host));
                Assert.False(none.CanDoAction);
                Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_AUTO_MIGRATION_CLIENT_IS_NOT_POWER_CLIENT.ToString(), none.CanDoActionMessages);
            }
            finally
            {
                // Restored even when an assert fails, since the host and options are shared with
                // the other tests in the collection.
                host.vds_type = type;
                DbFacade.Instance.UpdateVdsStatic(host);
                for (int i = 0; i < names.Length; i++)
                {
                    SetOption(names[i], before[i]);
                }
            }
        }

        private static void SetOption(string name, string value)
        {
            // The option must exist; GetVdcOptionByName returning null would throw on the next
            // line.
            VdcOption option = DbFacade.Instance.GetVdcOptionByName(name, "general");
            option.option_value = value;
            DbFacade.Instance.UpdateVdcOption(option);
            // Rebuilt so later configuration reads see the value just written.
            Config.ConfigUtils = new DBConfigUtils();
        }
    }
}
