/*
 * Wraps a permission as strings: the element, permission and role ids are converted from Guid to
 * text at construction, with an optional list of tags. RoleName is not stored. Each read runs a
 * GetRoleById query with the role id text, so that text must still parse as a Guid.
 */
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using System.Collections.Generic;
using System;

namespace CalvaRix
{
    public class CLIPermission : CLIObject
    {
        private string _adElementId;
        private string _id;
        private bool _isReadOnly;
        private string _roleId;
        /// <summary>
        /// Only the five-argument constructor sets tags; the other two leave Tags null.
        /// </summary>
        private List<CLITag> _tags;

        public CLIPermission(Guid adElementId, Guid id, bool isReadOnly, Guid roleId)
        {
            _adElementId = adElementId.ToString();
            _id = id.ToString();
            _isReadOnly = isReadOnly;
            _roleId = roleId.ToString();
        }

        public CLIPermission(Guid adElementId, Guid id, bool isReadOnly, Guid roleId, List<CLITag> tags)
        {
            _adElementId = adElementId.ToString();
            _id = id.ToString();
            _isReadOnly = isReadOnly;
            _roleId = roleId.ToString();
            _tags = tags;
        }

        public CLIPermission(permissions permission)
        {
            _adElementId = permission.ad_element_id.ToString();
            _id = permission.id.ToString();
            _isReadOnly = permission.is_readonly;
            _roleId = permission.role_id.ToString();
        }

        public string AdElementId
        {
            get { return this._adElementId; }
            set { _adElementId = value; }
        }

        public string Id
        {
            get { return this._id; }
            set { _id = value; }
        }

        public bool IsReadOnly
        {
            get { return this._isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// The setter accepts any string, but RoleName later parses it with new Guid, which throws
        /// FormatException if it is not Guid text.
        /// </summary>
        public string roleId
        {
            get { return this._roleId; }
            set { _roleId = value; }
        }

        public string RoleName
        {
            get
            {
                // The name stays empty when the query returns null, fails or has no value, so
                // callers cannot tell a missing role from an empty name.
                string name = string.Empty;
                VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetRoleById, new MultilevelAdministrationByRoleIdParameters(new Guid(roleId)));
                if (queryRetVal != null && queryRetVal.ReturnValue != null &&
                    queryRetVal.Succeeded)
                {
                    roles role = (roles)queryRetVal.ReturnValue;
                    name = role.name;
                }
                return name;
            }
        }

        public List<CLITag> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }
    }
}
