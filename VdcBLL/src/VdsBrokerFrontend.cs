/*
 * Routes VDS commands to a resource manager and turns reported failures into exceptions. The
 * constructor picks the in-process or the created resource manager from configuration.
 * RunVdsCommand forwards a command and throws when the result carries an exception string.
 * RunAsyncVdsCommand also records the command object per VM id, which GetAsyncCommandForVm reads
 * and RemoveAsyncRunningCommand drops.
 */
using System;
using System.Collections.Generic;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VDSCommands;
using VdcDAL.Business_Entities;
using VdcBLL;
using VdcUtils;

namespace VdcBLL
{

    public class VDSBrokerFrontend
    {
        private IResourceManager _resourceManager;
        
        /// <summary>
        /// Async commands by VM id; a new successful call for the same VM replaces the earlier
        /// entry.
        /// </summary>
        private Dictionary<Guid, IVdsAsyncCommand> _asyncRunningCommands = new Dictionary<Guid, IVdsAsyncCommand>();

        public VDSBrokerFrontend(IVdsEventListener listener)
        {
            if (Config.GetValue<bool>(ConfigValues.UseVdsBrokerInProc))
            {
                _resourceManager = VdsBrokerFactory.GetDynamicResourceManager(listener);
            }
            else
            {
                _resourceManager = VdsBrokerFactory.CreateResourceManager(listener);
            }
        }

        public VDSReturnValue RunVdsCommand(VDSCommandType commandType, VDSParametersBase parameters)
        {
            VDSReturnValue returnVal = _resourceManager.RunVdsCommand(commandType, parameters);

            // Only a non-empty ExceptionString raises: a result with Succeeded false and no
            // exception string is returned to the caller as is.
            if (!String.IsNullOrEmpty(returnVal.ExceptionString))
            {
                VdcBLLException e;
                // The error code is VdsError.Code when present, otherwise the general
                // VDS_BROKER_COMMAND_FAILURE.
                if (returnVal.VdsError == null)
                {
                    e = new VdcBLLException(VdcBllErrors.VDS_BROKER_COMMAND_FAILURE, returnVal.ExceptionString);
                }
                else
                {
                    e = new VdcBLLException(returnVal.VdsError.Code, returnVal.ExceptionString); ;
                }
                throw e;
            }

            return returnVal;
        }


        public VDSReturnValue RunAsyncVdsCommand(VDSCommandType commandType, VdsAndVmIDVDSParametersBase parameters, IVdsAsyncCommand command)
        {
            VDSReturnValue returnValue = RunVdsCommand(commandType, parameters);
            // The command is registered only on success; a failed result throws, using
            // VdsError.Code.
            if (returnValue.Succeeded)
            {
                _asyncRunningCommands[parameters.VmId] = command;
            }
            else if (!returnValue.Succeeded)
            {
                throw new VdcBLLException(returnValue.VdsError.Code, returnValue.ExceptionString);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the async command that the VM with id vmId is running or null
        /// </summary>
        /// <param name="vmId">Vms id</param>
        /// <returns>The running command or null</returns>
        public IVdsAsyncCommand GetAsyncCommandForVm(Guid vmId)
        {
            IVdsAsyncCommand value = null;
            _asyncRunningCommands.TryGetValue(vmId, out value);

            return value;
        }

        public void RemoveAsyncRunningCommand(Guid vmId)
        {
            // Removing an id that is not registered does nothing.
            if (_asyncRunningCommands.ContainsKey(vmId))
            {
                _asyncRunningCommands.Remove(vmId);
            }
        }
    }

    
}
