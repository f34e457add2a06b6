/*
 * Parameter types for role actions. All of them derive from RolesParameterBase, so each carries a
 * RoleId. The derived constructors take that id from role.id or from roleActionMap.role_id, so the
 * id and the object they carry start out matching.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class RolesParameterBase : VdcActionParametersBase
    {
        public RolesParameterBase(Guid roleId)
        {
            RoleId = roleId;
        }

        [DataMember]
        public Guid RoleId { get; private set; }
    }

    [DataContract]
    public class RolesOperationsParameters : RolesParameterBase
    {
        [DataMember]
        public roles Role { get; private set; }

        /// <summary>
        /// role.id is read before this body runs, so a null role throws before Role is assigned.
        /// </summary>
        public RolesOperationsParameters(roles role)
            : base (role.id)
        {
            Role = role;
        }
    }

    [DataContract]
    public class RoleWithMultipleActionsParameters : RolesOperationsParameters
    {
        [DataMember]
        public List<VdcActionType> Actions { get; private set; }

        /// <summary>
        /// The list reference is stored as given, so later changes the caller makes to that list
        /// show through Actions.
        /// </summary>
        public RoleWithMultipleActionsParameters(roles role, List<VdcActionType> actions)
            : base(role)
        {
            Actions = actions;
        }
    }

    [DataContract]
    public class RolesActionMapParameters : RolesParameterBase
    {
        [DataMember]
        public roles_actions RoleActionMap { get; private set; }

        /// <summary>
        /// Reads role_id in the base call, so a null map throws as it does for a null role.
        /// </summary>
        public RolesActionMapParameters(roles_actions roleActionMap)
            : base(roleActionMap.role_id)
        {
            RoleActionMap = roleActionMap;
        }
    }
}
