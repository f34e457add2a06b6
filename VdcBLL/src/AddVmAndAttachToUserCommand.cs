/*
 * Creates a new VM and then attaches it to a user. Depending on the FromScratch flag it runs
 * either the AddVmFromScratch or the AddVm child action, and takes the new VM's id from that
 * action's return value. It then runs AttachVmToUser with that id and with the user's name, which
 * AdUserName looks up in the database. The attach step depends on VmId, so it must come after the
 * create step.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.Users;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VdcQueries;
using System;
using VdcCommon;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// The string passed to the attribute matches the name of the AdUserName property below, so a
    /// rename of either must be made in both places.
    /// </summary>
    [CustomLogField("AdUserName")]
    internal class AddVmAndAttachToUserCommand : VmCommand
    {
        internal AddVmAndAttachToUserCommand(AddVmAndAttachToUserParameters parameters)
            : base(parameters)
        {
        }

        private AddVmAndAttachToUserParameters AddVmAndAttachToUserParameters { get { return (Parameters as AddVmAndAttachToUserParameters); } }

        public string AdUserName
        {
            get
            {
                // Queries the database on every read, and yields null when no user exists for the
                // id. The same value feeds both the log field and the VdcUser built for the attach
                // action.
                DbUser user = DbFacade.Instance.GetUserByUserId(AddVmAndAttachToUserParameters.UserId);
                return user == null ? null : user.username;
            }
        }

        protected override void ExecuteVmCommand()
        {
            // FromScratch selects the AddVmFromScratch action with the given disks and storage;
            // otherwise the blank template is used. Child actions are not logged, so this command
            // writes the only audit entry.
            if (AddVmAndAttachToUserParameters.FromScratch)
            {
                ActionReturnValue = Backend.Instance.RunAction(VdcActionType.AddVmFromScratch,
                                                 new AddVmFromScratchParameters(AddVmAndAttachToUserParameters.VmStaticData, 
                                                                                AddVmAndAttachToUserParameters.DiskInfoList,
                                                                                AddVmAndAttachToUserParameters.StorageDomainId)
                                                 {
                                                     ShouldBeLogged = false
                                                 }).ActionReturnValue;

            }
            else
            {
                ActionReturnValue = Backend.Instance.RunAction(VdcActionType.AddVm,
                                                 new VmManagementParametersBase(AddVmAndAttachToUserParameters.VmStaticData)
                                                 {
                                                     ShouldBeLogged = false
                                                 }).ActionReturnValue;
            }
            // The unboxing cast needs the child action to have returned a Guid; if it returned
            // null or another type, the cast throws and the attach step never runs.
            VmId = (Guid)ActionReturnValue;
            // The VdcUser is built from the parameters' user id, the looked-up name, which may be
            // null, and an empty string for the last field.
            Backend.Instance.RunAction(VdcActionType.AttachVmToUser, new VmToUserParameters(new VdcUser(AddVmAndAttachToUserParameters.UserId, AdUserName, string.Empty), VmId)
                                                                 {
                                                                     ShouldBeLogged = false
                                                                 });
            // This is set without reading the result of the attach action.
            Succeeded = true;
        }
    }
}
