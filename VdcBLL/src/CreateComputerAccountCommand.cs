/*
 * Creates a directory computer account named after an existing VM. CanDoAction loads the VM,
 * stores its name in ComputerName and asks the directory whether a computer with that name already
 * exists. ExecuteCommand then creates the account under the path from the parameters and relies on
 * the ComputerName set during validation. Both steps resolve credentials the same way: values from
 * the parameters, with each empty one taken from the current user.
 */
using System;

using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.AdBroker;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// A Command class for CreateComputerAccount action.<br />
    /// Purpose: Creates a directory computer account for a vm.<br />
    /// Performed operations:
    /// <ul>
    /// <li>Creates a computer account named after the vm.</li>
    /// </ul>
    /// </summary>
    /// <remarks>Creates the computer account with the given parameters.</remarks>
    internal class CreateComputerAccountCommand : CommandBase
    {
        private CreateComputerAccountParameters CreateComputerAccountParameters
        {
            get { return Parameters as CreateComputerAccountParameters; }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get { return Succeeded ? AuditLogType.AD_COMPUTER_ACCOUNT_SUCCEEDED : AuditLogType.CREATE_COMPUTER_ACCOUNT_FAILED; }
        }

        /// <summary>
        /// Set only by CanDoAction and only when the VM exists; otherwise it stays null.
        /// </summary>
        public string ComputerName { get; private set; }

        internal CreateComputerAccountCommand(CreateComputerAccountParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            // retVal means "cannot proceed" (name taken or VM missing) and is inverted on return.
            bool retVal = true;

            string username, password, domain;
            Guid vmId = CreateComputerAccountParameters.VmId;
            GetActualCredentials(out username, out password, out domain);

            VmStatic vmStatic = DbFacade.Instance.GetVmStaticById(vmId);
            if (vmStatic != null)
            {
                ComputerName = vmStatic.vm_name;
                // True when the directory already has a computer with this name.
                retVal = (bool)ADFactory.Instance.RunAdAction(AdActionType.IsComputerWithTheSameNameExists, new AdIsComputerWithSameNameExistsParameters(CreateComputerAccountParameters.SessionId, domain, username, password, ComputerName)).ReturnValue;
                if (retVal)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_NAME_ALREADY_EXISTS.ToString());
                }
            }
            else
            {
                // retVal is still true on this path, so validation fails with the VM-not-found
                // messages.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ENTITY__VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_EXIST.ToString());
            }

            // For example, a free name gives retVal false, so validation passes.
            return !retVal;
        }

        protected override void ExecuteCommand()
        {
            string username, password, domain;
            GetActualCredentials(out username, out password, out domain);

            // Succeeded mirrors the directory action's result; no exception is caught here.
            Succeeded = ADFactory.Instance.RunAdAction(AdActionType.CreateComputerAccount, new AdCreateComputerAccountParameters(CreateComputerAccountParameters.SessionId, domain, username, password, CreateComputerAccountParameters.Path, ComputerName)).Succeeded;
        }

        /// <summary>
        /// Gets the actual credentials. If user specified credentials use them, else use credentials fron current user.
        /// </summary>
        /// <param name="user">The username - out parameter</param>
        /// <param name="password">The password - out parameter</param>
        /// <param name="domain">The domain - out parameter</param>
        private void GetActualCredentials(out string user, out string password, out string domain)
        {
            // Each field falls back on its own, so a given password can be paired with the current
            // user's name.
            user = String.IsNullOrEmpty(CreateComputerAccountParameters.UserName)
                ? CurrentUser.UserName
                : CreateComputerAccountParameters.UserName;
            password = String.IsNullOrEmpty(CreateComputerAccountParameters.UserPassword)
                ? CurrentUser.Password
                : CreateComputerAccountParameters.UserPassword;
            domain = String.IsNullOrEmpty(CreateComputerAccountParameters.Domain)
                ? CurrentUser.DomainControler
                : CreateComputerAccountParameters.Domain;
        }
    }
}
