/*
 * Fetches one role by its Guid and writes it as a CLIRole.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;


namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "Role", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_role : PSMultiLevelAdmin
    {
        private Guid _roleId;
        /// <summary>
        /// The id can come from the pipeline directly or by property name, and ValidateRoleId is
        /// applied to it.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateRoleId]
        public Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetRole";
        }
        protected override void QProcessRecord()
        {
            string parameterSetName = ParameterSetName;
            switch (parameterSetName)
            {


                case "details":
                    {
                        var res = Frontend.RunQuery(VdcQueryType.GetRoleById,
                                                    new MultilevelAdministrationByRoleIdParameters(RoleId));
                        // Only Succeeded is checked before the cast; when the query fails or
                        // returns null, nothing is written and no error is raised here.
                        if (res != null && res.Succeeded)
                        {
                            WriteObject(new CLIRole((roles)res.ReturnValue));
                        }

                        break;
                    }
                // The cmdlet declares only the details set; any other name is reported through
                // ThrowErrorInvalidParameterSet.
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

    }
}
