/*
 * Carries a permission for an action, optionally together with the user or the directory group it
 * concerns. The two wider constructors chain to the first one, so Permission is always set, while
 * Tags is filled only through its setter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.Users;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class PermissionsOperationsParametes : VdcActionParametersBase
    {
        public PermissionsOperationsParametes(permissions permission)
        {
            Permission = permission;
        }

        public PermissionsOperationsParametes(permissions permission, VdcUser vdcUser)
            : this(permission)
        {
            VdcUser = vdcUser;
        }

        public PermissionsOperationsParametes(permissions permission, ad_groups adGroup)
            : this(permission)
        {
            AdGroup = adGroup;
        }

        [DataMember]
        public VdcUser VdcUser { get; set; }
        [DataMember]
        public ad_groups AdGroup { get; set; }
        /// <summary>
        /// The setter is private, so after construction only the constructors or deserialization
        /// can change Permission.
        /// </summary>
        [DataMember]
        public permissions Permission { get; private set; }
        [DataMember]
        public List<int> Tags { get; set; }
    }
}
