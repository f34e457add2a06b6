/*
 * Queries the backend for the actions attached to the role named by RoleId and passes the returned
 * list to WriteRoleActionList for output. Only the "details" set is declared, and it is also the
 * default, so the default branch runs only for an unexpected set name.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    /// <summary>
    /// Lists the actions attached to one role. The role id is validated by the attribute before the
    /// query runs.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "RoleActions", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_role_actions : PSMultiLevelAdmin
    {
        /// <summary>
        /// Starts as Guid.Empty, but RoleId is mandatory, so binding always overwrites it before
        /// QProcessRecord runs.
        /// </summary>
        private Guid _roleId = Guid.Empty;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Active Directory role Id")]
        [CalvaRix.Extentions.Validation.General.ValidateRoleId]
        public Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetRoleActions";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetRoleActionsByRoleId,
                        new MultilevelAdministrationByRoleIdParameters(RoleId));

                    // A failed query or a null result writes nothing and raises no error.
                    if (qRetInfo != null && qRetInfo.ReturnValue != null)
                    {
                        // The cast assumes the query returns a List<roles_actions>. Any other type
                        // would throw an InvalidCastException here.
                        List<roles_actions> rolesActions = (List<roles_actions>)qRetInfo.ReturnValue;
                        WriteRoleActionList(rolesActions);
                    }
                    break;
                default:
                    // Returns instead of breaking, so nothing else runs for an unknown set.
                    ThrowErrorInvalidParameterSet();
                    return;
            }
        }
    }
}
