/*
 * Represents a role by its description, id text and name, and fetches related data on demand.
 * GetRoleActions and GetAttachedPermissions each query the backend with the role id, parsed back
 * into a Guid, and wrap the raw rows in CLIRoleAction and CLIPermission objects. Nothing is
 * cached, so each call runs its queries again.
 */
using VdcCommon.VdcQueries;
using System.Collections.Generic;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcAction;
using System;

namespace CalvaRix
{
    public class CLIRole : CLIObject
    {
        private string _description;
        private string _id;
        private string _name;

        public CLIRole(string description, Guid id, string name)
        {
            _description = description;
            _id = id.ToString();
            _name = name;
        }
        public CLIRole(roles role)
        {
            _description = role.description;
            _id = role.id.ToString();
            _name = role.name;
        }

        /// <summary>
        /// Id has no setter, so the Guid that both query methods use is fixed at construction.
        /// </summary>
        public string Id
        {
            get { return this._id; }
        }

        public string Description
        {
            get { return this._description; }
            set { _description = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { _name = value; }
        }

        /// <summary>
        /// Runs two queries: first the actions for this role, then the role itself to get its name.
        /// The name is looked up once, from the first row's role_id, and set on every action. An
        /// empty action list, or a null result at either step, gives an empty list.
        /// </summary>
        public List<CLIRoleAction> GetRoleActions()
        {
            List<CLIRoleAction> roleActions = new List<CLIRoleAction>();
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetRoleActionsByRoleId, new MultilevelAdministrationByRoleIdParameters(new Guid(Id)));
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                List<roles_actions> list = (List<roles_actions>)queryRetVal.ReturnValue;
                if (list.Count > 0)
                {
                    queryRetVal = Frontend.RunQuery(VdcQueryType.GetRoleById, new MultilevelAdministrationByRoleIdParameters(list[0].role_id));
                    if (queryRetVal != null && queryRetVal.ReturnValue != null)
                    {
                        roles role = (roles)queryRetVal.ReturnValue;
                        foreach (roles_actions rAction in list)
                        {
                            roleActions.Add(new CLIRoleAction(role.name, rAction));
                        }
                    }
                }
            }
            return roleActions;
        }

        /// <summary>
        /// Returns an empty list when the query gives null or no value; otherwise it returns one
        /// CLIPermission per permission row, in query order.
        /// </summary>
        public List<CLIPermission> GetAttachedPermissions()
        {
            List<CLIPermission> Permissions = new List<CLIPermission>();
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetPermissionByRoleId, new MultilevelAdministrationByRoleIdParameters(new Guid(Id)));
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                List<permissions> list = (List<permissions>)queryRetVal.ReturnValue;
                foreach (permissions permission in list)
                {
                    Permissions.Add(new CLIPermission(permission));
                }
            }
            return Permissions;
        }
    }
}
