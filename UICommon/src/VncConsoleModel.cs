/*
 * Console model for VNC. Connect resolves the host address, sets a one-time password on the VM
 * through a ticket action, configures the resolved IVnc client and connects. The connect command
 * is enabled only for VMs with a VNC display in a running-like state. It is re-evaluated whenever
 * the base class reports an entity or status change.
 */
using System;

using Unity;

using VdcDAL;
using VdcFrontend;
using VdcUtils;
using VdcCommon.VdcAction;

namespace UI.Common
{
    public class VncConsoleModel : ConsoleModel
     {
        private readonly IVnc vnc;

        public VncConsoleModel(IUnityContainer container)
            : base(container)
        {
            Title = "VNC";

             vnc = container.Resolve<IVnc>();
        }

         protected override void Connect()
         {
             if (Entity != null)
             {
                 QLogger.Instance.Debug("Connecting to VNC console...");

                 string host = Entity.display_ip;
                 // A missing display address or the value "0" falls back to the name of the host
                 // the VM runs on. If that host can't be found, Connect returns before any ticket
                 // is set.
                 if (string.IsNullOrEmpty(Entity.display_ip) || Entity.display_ip == "0")
                 {
                     var vds = DataProvider.GetHostById(Entity.run_on_vds.GetValueOrDefault());
                     if (vds == null)
                     {
                         return;
                     }
                     host = vds.host_name;
                 }

                 string password = Ticketing.GenerateOTP();
                 // The ticket action runs before the client is configured, so the password is set
                 // on the VM before the client connects with it.
                 Frontend.RunAction(
                     VdcActionType.SetVmTicket,
                     new SetVmTicketParameters(
                     Entity.vm_guid, 
                     password, 
                     120)
                     );

                 vnc.Host = host;
                 // A null display port becomes 0.
                 vnc.Port = Entity.display.GetValueOrDefault();
                 vnc.Password = password;
                 vnc.Title = Entity.vm_name;

                 // Connect failures are logged and not rethrown; availability is refreshed only
                 // after a successful connect.
                 try
                 {
                     vnc.Connect();
                     UpdateActionAvailability();
                 }
                 catch (Exception ex)
                 {
                     QLogger.Instance.Error("Exception on VNC connect", ex);
                 }
             }
         }

         protected override void UpdateActionAvailability()
         {
             base.UpdateActionAvailability();

             ConnectCommand.IsExecutionAllowed = Entity != null
                 && Entity.display_type == DisplayType.vnc
                 && (Entity.status == VMStatus.PoweringUp
                 || Entity.status == VMStatus.NotResponding
                 || Entity.status == VMStatus.SavingState
                 || Entity.status == VMStatus.RebootInProgress
                 || Entity.status == VMStatus.Up);
         }
     }
}
