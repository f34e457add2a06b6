/*
 * Logs a user on to a VM's desktop through the host, using the domain, user name and password
 * prepared in the constructor.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class VmLogonVDSCommand : VdsBrokerCommand
    {
        private Guid mVmId;
        private readonly String mDomain;
        private readonly String mUserName;
        private readonly String mPassword;

        internal VmLogonVDSCommand(VmLogonVDSCommandParameters parameters)
            : base(parameters)
        {
            mVmId = parameters.VmId;
            mDomain = parameters.Domain;
            mUserName = parameters.UserName;
            // Everything from the first @ onward is dropped, so admin@example becomes admin; the
            // domain is sent separately as given.
            if (parameters.UserName.Contains("@"))
            {
                mUserName = parameters.UserName.Remove(parameters.UserName.IndexOf('@'));
            }
            // A null password is sent as an empty string.
            mPassword = parameters.Password != null ? parameters.Password : "";
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            //Invoke return value
            status = Broker.desktopLogin(mVmId.ToString(), mDomain, mUserName, mPassword);//<xmlrpc input
            ProceedProxyReturnValue();
        }
    }//VmLogonVDSCommand
}
