/*
 * Asks the host to log the user off a VM's desktop, sending the VM id and the force flag as
 * strings.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class VmLogoffVDSCommand : VdsBrokerCommand
    {
        #region Private Members
        private readonly Guid mVmId;
        /// <summary>
        /// The flag is sent as bool.ToString text, so true goes out as "True" and false as "False".
        /// </summary>
        private readonly bool mForce;
        #endregion
        internal VmLogoffVDSCommand(VmLogoffVDSCommandParameters parameters)
            : base(parameters)
        {
            this.mVmId = parameters.VmId;
            this.mForce = parameters.Force;
        }
        #region Public Methods
        protected override void ExecuteVdsBrokerCommand()
        {
            //Invoke return value
            status = Broker.desktopLogoff(mVmId.ToString(),mForce.ToString());//<xmlrpc input
            ProceedProxyReturnValue();
        }
        #endregion

    }//VmLogoffVDSCommand class
}
