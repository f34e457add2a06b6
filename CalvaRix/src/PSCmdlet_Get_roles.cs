/*
 * Implements Get-Roles, which writes roles as CLIRole objects. With no ElementId it queries all
 * roles; otherwise it queries the roles tied to that directory element. The resulting list goes
 * through WriteRoleList, which caps the output at Max.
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
    [Cmdlet(VerbsCommon.Get, "Roles", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_roles : PSMultiLevelAdmin
    {
        private Guid _elementId = Guid.Empty;
        /// <summary>
        /// Zero or a negative value means no limit. For example, Max 3 on ten roles writes the
        /// first three.
        /// </summary>
        private int _max;

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Active Directory element Id")]
        public Guid ElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }

        [Parameter(ParameterSetName = "details", Mandatory = false,ValueFromPipelineByPropertyName = true, HelpMessage = "Number of roles to select")]
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetRoles";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    // Guid.Empty, the default, selects the all-roles query.
                    VdcQueryReturnValue qRetInfo = ((ElementId == Guid.Empty) ? Frontend.RunQuery(VdcQueryType.GetAllRoles,
                        new MultilevelAdministrationsQueriesParameters()) :
                        Frontend.RunQuery(VdcQueryType.GetRolesByAdElementId,
                        new MultilevelAdministrationByAdElementIdParameters(ElementId)));

                    // A null result or a null return value writes nothing and raises no error
                    // here.
                    if (qRetInfo != null && qRetInfo.ReturnValue != null)
                    {
                        List<roles> roles = (List<roles>)qRetInfo.ReturnValue;
                        WriteRoleList(roles, Max);
                    }
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
        }
    }
}
