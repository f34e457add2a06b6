/*
 * Grants a role to an Active Directory element, either a group or a user, by adding a permission
 * that links the element id to the role id, optionally with tags. QProcessRecord first resolves
 * the element through GetVdcUserOrAdGroup. It then builds a permissions object and runs
 * AddPermission with parameters for whichever of user or group was found. On success the new
 * permission's Guid is passed to WritePermission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;


namespace CalvaRix
{
    [Cmdlet("Attach", "Role", DefaultParameterSetName = "details")]
    public class PSCmdlet_Attach_Role : PSMultiLevelAdmin
    {
        private System.Guid _roleId = Guid.Empty;
        private Guid _elementId = Guid.Empty;
        /// <summary>
        /// Null means no tags were given and selects the untagged branch.
        /// </summary>
        private List<CLITag> _tags = null;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Id")]
        [ValidateRoleId]
        public System.Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Active Directory element Id")]
        public Guid ElementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "List of Associated Tags")]
        public List<CLITag> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAttachRole";
        }

        protected override void QProcessRecord()
        {
            string parameterSetName = ParameterSetName;


            switch (parameterSetName)
            {


                case "details":
                    {
                        VdcUser vdcUser;
                        ad_groups adGroup;
                        // Exactly one of vdcUser and adGroup comes back non-null, so the ternaries
                        // below choose between them by testing vdcUser alone.
                        GetVdcUserOrAdGroup(ElementId, out vdcUser, out adGroup);
                        if (Tags == null)
                        {
                            var p = new permissions(ElementId, System.Guid.Empty, false, RoleId);
                            var result = vdcUser != null
                                             ? RunAction(VdcActionType.AddPermission,
                                                         new PermissionsOperationsParametes(p, vdcUser))
                                             : RunAction(VdcActionType.AddPermission,
                                                         new PermissionsOperationsParametes(p, adGroup));
                            if (result != null && result.Succeeded)
                                WritePermission((Guid)result.ActionReturnValue);
                        }
                        else
                        {
                            // Each CLITag is rebuilt as a tags object from its description, parent
                            // id, read-only flag, id and name.
                            List<tags> tagsObjList = new List<tags>();
                            foreach (var tag in Tags)
                            {
                                tags tagObj = new tags(tag.Description, tag.ParentId, tag.ReadOnly, tag.TagID, tag.Name);
                                tagsObjList.Add(tagObj);
                            }

                            var p = new permissions(ElementId, System.Guid.Empty, false, RoleId);
                            p.Tags = tagsObjList;

                            // Tags reach the action twice: as tags objects on the permission and
                            // as a list of their tag_id values on the parameters.
                            var result = vdcUser != null
                                             ? RunAction(VdcActionType.AddPermission,
                                                         new PermissionsOperationsParametes(p, vdcUser) { Tags = p.Tags.Select<tags, int>(t => t.tag_id).ToList() })
                                             : RunAction(VdcActionType.AddPermission,
                                                         new PermissionsOperationsParametes(p, adGroup) { Tags = p.Tags.Select<tags, int>(t => t.tag_id).ToList() });
                            if (result != null && result.Succeeded)
                                WritePermission((Guid)result.ActionReturnValue);
                        }

                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        /// <summary>
        /// Looks the id up as an AD group first and as a database user second. If neither is found
        /// it still returns a VdcUser holding the id with empty username and domain, so adGroup is
        /// null exactly when vdcUser is not.
        /// </summary>
        private static void GetVdcUserOrAdGroup(Guid elementId, out VdcUser vdcUser, out ad_groups adGroup)
        {
            // Get ad_group for the user
            var qAdGroupRetVal = Frontend.RunQuery(VdcQueryType.GetAdGroupById, new GetAdGroupByIdParameters(elementId));

            if (qAdGroupRetVal != null && qAdGroupRetVal.ReturnValue != null)
            {
                adGroup = (ad_groups)qAdGroupRetVal.ReturnValue;
                vdcUser = null;
            }
            else
            {
                adGroup = null;

                // Get DbUser for the user
                qAdGroupRetVal = Frontend.RunQuery(VdcQueryType.GetDbUserByUserId, new GetDbUserByUserIdParameters(elementId));

                if (qAdGroupRetVal != null && qAdGroupRetVal.ReturnValue != null)
                {
                    DbUser dbUser = (DbUser)qAdGroupRetVal.ReturnValue;
                    // A found DbUser is turned into a VdcUser from its user id, username and
                    // domain.
                    vdcUser = new VdcUser(dbUser.user_id, dbUser.username, dbUser.domain);
                }
                else
                    vdcUser = new VdcUser(elementId, string.Empty, string.Empty);
            }
        }
    }
}
