/*
 * Changes a local account's password. It binds to the account through the WinNT provider and
 * invokes the ADSI ChangePassword method with the old and the new password. The account and both
 * passwords come from the Destination* parameter fields, not from LoginName and Password.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.DirectoryServices;
    using System.Security.Principal;
    using VdcUtils;

    internal class LUChangeUserPasswordCommand : LUBrokerCommandBase
    {
        private string DestinationNewPassword
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserNewPassword; }
        }

        private string DestinationUserName
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserName; }
        }

        private string DestinationUserPassword
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserPassword; }
        }

        internal LUChangeUserPasswordCommand(AdChangeUserPasswordParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            QLogger.Instance.Info("Running AD command: ChangeUserPassword");
            using (DirectoryEntry entry = new DirectoryEntry("WinNT://" + Environment.MachineName + "/" + DestinationUserName))
            {
                // If ChangePassword fails, Invoke throws, Succeeded stays unset and the base
                // Execute logs the failure.
                entry.Invoke("ChangePassword", new Object[] { DestinationUserPassword, DestinationNewPassword });
                Succeeded = true;
            }
        }
    }
}
