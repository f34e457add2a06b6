/*
 * An RDP console: Connect passes the VM's host address and guid to an IRdp resolved from the
 * container. The connect command is allowed only for a Windows VM that is Up or PoweringDown.
 */
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class RdpConsoleModel : ConsoleModel
    {
        readonly IRdp rdp;

        public RdpConsoleModel(IUnityContainer container)
            : base(container)
        {
            Title = "RDP";
            rdp = container.Resolve<IRdp>();
        }

        protected override void Connect()
        {
            if (Entity != null)
            {
                VdcUtils.QLogger.Instance.Debug("Connecting to RDP console...");

                // Only the first space-separated token of vm_host is used; for example, "h1 h2"
                // gives "h1".
                rdp.Address = Entity.vm_host.Split(' ')[0];
                rdp.GuestID = Entity.vm_guid.ToString();
                try
                {
                    rdp.Connect();
                    UpdateActionAvailability();
                }
                catch (System.Exception ex)
                {
                    // A failed connect is logged and not rethrown, and action availability is not
                    // refreshed in that case.
                    VdcUtils.QLogger.Instance.Error("Exception on RDP connect", ex);
                }
            }
        }

        protected override void UpdateActionAvailability()
        {
            base.UpdateActionAvailability();
            ConnectCommand.IsExecutionAllowed = Entity != null && ((Entity.status == VMStatus.Up || Entity.status == VMStatus.PoweringDown) && VM.IsWindows(Entity.vm_os));
        }

    }
}
