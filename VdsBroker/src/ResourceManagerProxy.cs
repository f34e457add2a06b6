using System.ServiceModel;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    /// <summary>
    /// Instances may be called on several threads at once. All state lives in the ResourceManager
    /// singleton, so this class holds nothing of its own to guard.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ResourceManagerProxy : IResourceManager
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults", MessageId = "VdsBroker.ResourceManager.Instance")]
        public VdcCommon.VDSCommands.VDSReturnValue RunVdsCommand(VDSCommandType commandType, VdcCommon.VDSCommands.VDSParametersBase parameters)
        {
            // Every call is forwarded to the singleton, so all proxy instances share one resource
            // manager and one event listener.
            return ResourceManager.Instance.RunVdsCommand(commandType, parameters);
        }
        /// <summary>
        /// Property to indiciate the listener that the Resource Manager will 
        /// use to call the business logic layer. 
        /// The listener also talks to the monitoring layer.
        /// </summary>
        /// <summary>
        /// Hands a VM's changed dynamic data to the manager of the host it runs on, which saves it.
        /// </summary>
        public void VmUpdated(VmDynamic vm)
        {
            if (vm.run_on_vds != null)
            {
                VdsManager vdsManager = ResourceManager.Instance.GetVdsManager(vm.run_on_vds.Value);
                if (vdsManager != null)
                {
                    vdsManager.UpdateVmDynamic(vm);
                }
            }
        }

        /// <summary>
        /// Hands a host's changed dynamic data to its manager.
        /// </summary>
        public void VdsUpdated(VdsDynamic vds)
        {
            ResourceManager.Instance.UpdateVdsDynamicData(vds);
        }

        public IVdsEventListener EventListener
        {
            get { return ResourceManager.Instance.EventListener; }
            set { ResourceManager.Instance.EventListener = value; }
        }
    }
}
