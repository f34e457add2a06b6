using System;
using System.Linq;
using VdcDAL.Business_Entities;
using System.Reflection;
using VdcCommon.Interfaces;
using VdcUtils;
using System.ServiceModel;
using VdcCommon.Errors;

namespace VdcBLL
{
    /// <summary>
    /// This class is responsible for isolation the dependency on VdsBroker
    /// We do not have direct reference to that dll. 
    /// Added methods to select the listener according to the configuration. 
    /// </summary>
    static class VdsBrokerFactory
    {
        /// <summary>
        /// A process-wide static shared by all callers. The Faulted handler resets it to null and
        /// CreateResourceManager replaces it.
        /// </summary>
        static internal VdcCommon.Interfaces.IResourceManager VdsBroker { get; set; }

        #region Hosts Management

        /// <summary>
        /// Loads VdsBroker by reflection so no compile-time reference is needed. If it is not
        /// already loaded, the name comes from this assembly's full name with "VdcBLL" swapped for
        /// "VdsBroker", so version, culture and key token are carried over.
        /// </summary>
        static internal IResourceManager GetDynamicResourceManager(IVdsEventListener listener)
        {
            // trying to get the assembly from VdcBLL
            Assembly assembly = ReflectionServices.GetAssembly("VdsBroker");
            if (assembly == null)
            {
                string vdsBrokerAssemblyInfo = System.Reflection.Assembly.GetExecutingAssembly().FullName;
                vdsBrokerAssemblyInfo = vdsBrokerAssemblyInfo.Replace("VdcBLL", "VdsBroker");
                assembly = Assembly.Load(vdsBrokerAssemblyInfo);
            }

            // Trying to create the c'tor
            Type resourceManagerType = assembly.GetType("VdsBroker.ResourceManagerProxy");
            object resourceManagerObject = Activator.CreateInstance(resourceManagerType);
            // The result is null if the proxy does not implement IResourceManager, and callers
            // receive that null.
            IResourceManager resourceManager = resourceManagerObject as IResourceManager;

            // if we succeeded with IResourceManager type, set the listener and return it
            if (resourceManager != null)
            {
                resourceManager.EventListener = listener;
            }

            return resourceManager;
        }        

        /// <summary>
        /// Closes the current channel and creates a new one.
        /// </summary>
        /// <param name="listener"></param>
        /// <returns></returns>
        static internal VdcCommon.Interfaces.IResourceManager CreateResourceManager(VdcDAL.Business_Entities.IVdsEventListener listener)
        {
            // closing old channel
            if (VdsBroker != null)
            {
                // if current object is not ICommunicationObject, cannot close. 
                ICommunicationObject communicationObject = (VdsBroker as ICommunicationObject);
                if (communicationObject != null)
                    communicationObject.Close();
            }

            // creating new channel
            // create the channel according to the configuration
            VdsBroker = DuplexChannelFactory<IResourceManager>.CreateChannel(listener, "BrokerBackend_tcp");

            ICommunicationObject channel = (VdsBroker as ICommunicationObject);
            // A channel that is already faulted, or does not implement ICommunicationObject,
            // raises an error instead of being returned.
            if (channel != null && channel.State != CommunicationState.Faulted)
                // channel.Close is allowed and will close also the callback object
                channel.Faulted += ResourceManager_Faulted;
            else
                throw new VdcBLLException(VdcBllErrors.VDS_AGENT_CANNOT_BE_REACHED, "Could not connect to VdsBroker.");

            return VdsBroker;
        }

        /// <summary>
        /// A faulted WCF channel cannot be closed, only aborted. Clearing the field makes
        /// GetResourceManager throw until a new channel is created.
        /// </summary>
        private static void ResourceManager_Faulted(object sender, EventArgs e)
        {
            (sender as ICommunicationObject).Abort();
            VdsBroker = null;
        }

        /// <summary>
        /// This method is to get the listener in case it is not supposed to change
        /// </summary>
        /// <returns></returns>
        static internal IResourceManager GetResourceManager()
        {
            if (VdsBroker == null)
                throw new VdcBLLException(VdcBllErrors.VDS_AGENT_CANNOT_BE_REACHED, "Could not connect to VdsBroker.");

            ICommunicationObject communicationObject = (VdsBroker as ICommunicationObject);
            if (communicationObject == null)
                throw new VdcBLLException(VdcBllErrors.VDS_AGENT_CANNOT_BE_REACHED, "Could not connect to VdsBroker.");

            return VdsBroker;
        }
        #endregion
    }
}
