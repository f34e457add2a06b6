/*
 * Exposes an Add-User cmdlet that grants a user a role by running the AddPermission action. In the
 * "object" parameter set the user and role arrive as piped CLIUser and CLIRole objects and their
 * ids are parsed from them. In the "deitals" set the ids arrive directly, and the user and role
 * objects are looked up through the PSUserCmdlet helpers, with Domain selecting where the user is
 * searched. Either way, both the ids and the objects are filled before the action runs.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.Users;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcUtils;

using static CalvaRix.Infrastructure.Factory;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    /// <summary>
    /// When PowerShell cannot tell the two sets apart, it binds "deitals", so ids are the default
    /// input form.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "User",DefaultParameterSetName="deitals")]
    public class PSCmdlet_Add_User : PSUserCmdlet
    {

        private CLIUser _userObject;

        [Parameter(Position = 0, Mandatory = true, ParameterSetName = "object", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLIUser UserObject
        {
            get { return _userObject; }
            set { _userObject = value; }
        }

        /// <summary>
        /// In the "object" set this is required together with UserObject, and its Id string
        /// supplies UserRoleId.
        /// </summary>
        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLIRole UserRoleObject { get; set; }

        private Guid _userId;

        /// <summary>
        /// Any Guid binds here, including Guid.Empty, which is passed to the user search unchanged.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "deitals", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        private Guid _userRoleId;

        [Parameter(Position = 1, ParameterSetName = "deitals", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserRoleId
        {
            get { return _userRoleId; }
            set { _userRoleId = value; }
        }

        private string _domain;

        [Parameter(ParameterSetName = "deitals", ValueFromPipelineByPropertyName = true)]
        public string Domain
        {
            get
            {
                // The default domain is looked up lazily and cached on first read.
                if (string.IsNullOrEmpty(_domain))
                    _domain = GetDeafultDomain();
                return _domain;
            }
            set { _domain = value; }
        }

        /// <summary>
        /// Overrides the base cmdlet's error type with this cmdlet's own identifier.
        /// </summary>
        protected override string getErrorType()
        {
            return "UnableToAddUser";
        }

        /// <summary>
        /// Runs once per piped record. The permission needs the ids, and the VdcUser needs the
        /// user's name and domain, so each branch must leave both the ids and the objects set.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    // Ids taken from the piped objects are parsed as Guids; a malformed string
                    // throws FormatException here.
                    UserId = new Guid(UserObject.UserId);
                    UserRoleId = new Guid(UserRoleObject.Id);
                    break;
                case "deitals":
                    // Both lookups throw when nothing is found, so the permission action below
                    // always receives resolved objects.
                    UserObject = SearchAdUserById(Domain, UserId.ToString(), true);
                    UserRoleObject = SearchRole(UserRoleId, true);
                    break;
                // Returning after the error keeps the action from running with unset ids or
                // objects.
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The VdcUser takes its domain from UserObject, so in the "object" set the piped
            // user's domain is used, not the Domain parameter.
            VdcReturnValueBase returnValue = RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(
                new permissions() { ad_element_id = UserId, role_id = UserRoleId }, 
                new VdcUser(UserId, UserObject.UserName, UserObject.Domain)));

            // The user object is written to the pipeline only when the permission was actually
            // added.
            if (returnValue != null && returnValue.Succeeded)
            {
                WriteObject(UserObject);
            }
        }

        private static Guid GetUserRole()
        {
            Guid user_role_id = Guid.Empty;
            // Returns Guid.Empty when the role named "VdcUser" cannot be found.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetRoleByName, new MultilevelAdministrationByRoleNameParameters("VdcUser"));
            if (ret != null && ret.ReturnValue != null)
            {
                user_role_id = ((roles)ret.ReturnValue).id;
            }
            return user_role_id;
        }
    }
}
