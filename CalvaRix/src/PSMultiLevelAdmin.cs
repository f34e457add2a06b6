/*
 * Serves as the shared base for multi-level administration cmdlets, with helpers that turn backend
 * results about roles, permissions and actions into pipeline objects. The list writers take lists
 * that were already fetched. The single-item writers and the two validators run their own Frontend
 * queries by id. The validators write a non-terminating error and return false, leaving the
 * calling cmdlet to decide whether to go on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    public abstract class PSMultiLevelAdmin : PSCmdlet
    {
        protected void WriteActionMap(IEnumerable<KeyValuePair<string, int>> dictionary)
        {
            foreach (var action in dictionary)
            {
                WriteObject(new CLIAction(action.Key, action.Value));
            }
        }

        /// <summary>
        /// A max of zero or less writes every item, while a positive max writes only that many. For
        /// example, max 2 over five permissions writes two and stops on the third.
        /// </summary>
        protected void WritePermissionList(List<permissions> list, int max)
        {
            int count = 0;
            foreach (var item in list)
            {
                if(max <= 0)
                {
                    WriteObject(new CLIPermission(item));
                    continue;
                }

                if (max > 0 && count >= max)
                {
                    break;
                }
                WriteObject(new CLIPermission(item));
                ++count;
            }
        }

        /// <summary>
        /// Follows the same limit rule as WritePermissionList, so a max of 0 writes every role.
        /// </summary>
        protected void WriteRoleList(List<roles> list,int max)
        {
            int count = 0;
            foreach (var item in list)
            {
                if (max <= 0)
                {
                    WriteObject(new CLIRole(item));
                    continue;
                }

                if (max > 0 && count >= max)
                {
                    break;
                }
                WriteObject(new CLIRole(item));
                ++count;
            }
        }
        /// <summary>
        /// Looks up the role of the first entry and writes the actions only if that lookup returns
        /// a role; the role object itself is not used. An empty list writes nothing. Each action's
        /// name comes from its VdcActionType id.
        /// </summary>
        protected void WriteRoleActionList(List<roles_actions> list)
        {
            if (list.Count > 0)
            { 
                        VdcQueryReturnValue queryReturnValue= Frontend.RunQuery(VdcQueryType.GetRoleById,
                        new MultilevelAdministrationByRoleIdParameters(list[0].role_id));

                        if (queryReturnValue != null && queryReturnValue.ReturnValue != null)
                        {
                            string name;
                            foreach (var item in list)
                            {
                                name = Enum.GetName(typeof(VdcActionType), item.action_id);
                                WriteObject(new CLIAction(name, (int)item.action_id));
                            }
                        }
            }
        }

        /// <summary>
        /// Writes nothing when the query fails. Unlike the role-action writers, it checks Succeeded
        /// rather than a null return value.
        /// </summary>
        protected void WriteRole(Guid roleId)
        {
            VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetRoleById,
                        new MultilevelAdministrationByRoleIdParameters(roleId));
            if (qRetInfo != null && qRetInfo.Succeeded)
            {
                WriteObject(new CLIRole((roles)qRetInfo.ReturnValue));
            }
        }

        protected void WritePermission(Guid permissionId)
        {
            VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetPermissionById,
                        new MultilevelAdministrationByPermissionIdParameters(permissionId));
            if (qRetInfo != null && qRetInfo.Succeeded)
            {
                WriteObject(new CLIPermission((permissions)qRetInfo.ReturnValue));
            }
        }

        /// <summary>
        /// Fetches the role's actions, then fetches the role of the first action to get its name,
        /// which every CLIRoleAction carries. A role with no actions writes the boolean true
        /// instead of any object.
        /// </summary>
        protected void WriteRoleActions(Guid roleId)
        {
            VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetRoleActionsByRoleId,
                        new MultilevelAdministrationByRoleIdParameters(roleId));

            if (qRetInfo != null && qRetInfo.Succeeded)
            {
                List<roles_actions> roleAction = (List<roles_actions>)qRetInfo.ReturnValue;

                if (roleAction.Count > 0)
                {
                   qRetInfo= Frontend.RunQuery(VdcQueryType.GetRoleById,
                        new MultilevelAdministrationByRoleIdParameters(roleAction[0].role_id));

                   if (qRetInfo != null && qRetInfo.ReturnValue != null)
                   {
                       roles role = (roles)qRetInfo.ReturnValue;
                       foreach (roles_actions role_action in roleAction)
                       {
                           WriteObject(new CLIRoleAction(role.name, role_action));
                       }
                   }
                }
                else
                { 
                    WriteObject(true);
                }
            }
        }

        /// <summary>
        /// Returns true when the action is not yet on the role. The local flag is set when some
        /// role action has the given id; in that case an error is written and false is returned. A
        /// failed or empty query counts as not attached.
        /// </summary>
        protected bool ValidateActionNotAttachedToRole(Guid roleId,int actionId)
        {
            bool actionNotAttached = false;
            VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetRoleActionsByRoleId,
                        new MultilevelAdministrationByRoleIdParameters(roleId));

            if (qRetInfo != null && qRetInfo.Succeeded && qRetInfo.ReturnValue != null)
            {
                List<roles_actions> roleAction = (List<roles_actions>)qRetInfo.ReturnValue;
                actionNotAttached = roleAction.Where(a => (int)a.action_id == actionId).ToList().Count > 0;
                if (actionNotAttached)
                {
                    string err =  string.Format("Action with Id {0} already attached to Role with Id {1}."
                        , actionId, roleId);
                    WriteError(new ErrorRecord(new ArgumentException(err), getErrorType(), ErrorCategory.InvalidArgument, null));
                }
            }
            return !actionNotAttached;
        }

        /// <summary>
        /// Returns true only when the role is found and is not read-only. A read-only role and a
        /// missing role each write an invalid-argument error and return false.
        /// </summary>
        protected bool ValidateIfRoleActionsChangeable(Guid roleId)
        {
            bool isChangeable= false;
            VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetRoleById,
                        new MultilevelAdministrationByRoleIdParameters(roleId));

            if (qRetInfo != null && qRetInfo.ReturnValue != null)
            {
                isChangeable = !((roles)qRetInfo.ReturnValue).is_readonly;
                if (!isChangeable)
                {
                    string err = string.Format("Role with Id {0} is read only.",roleId);
                    WriteError(new ErrorRecord(new ArgumentException(err), getErrorType(), ErrorCategory.InvalidArgument, null));
                }
            }
            else
            {
                string err = string.Format("Failed locating role with Id {0}.", roleId);
                WriteError(new ErrorRecord(new ArgumentException(err), getErrorType(), ErrorCategory.InvalidArgument, null)); 
            }
            return isChangeable;
        }
    }
}
