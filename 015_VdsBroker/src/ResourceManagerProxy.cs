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
        public IVdsEventListener EventListener
        {
            get { return ResourceManager.Instance.EventListener; }
            set { ResourceManager.Instance.EventListener = value; }
        }
    }
}
