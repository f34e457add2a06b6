/*
 * A serializable pairing of one action type with one role Guid, stored in private fields marked as
 * data members. It raises no change notifications.
 */
using System;
using VdcCommon;

using System.Runtime.Serialization;



namespace VdcDAL
{
    [DataContractAttribute()]
    public class roles_actions
    {
        [DataMemberAttribute()]
        private VdcCommon.VdcAction.VdcActionType action_idField;

        [DataMemberAttribute()]
        private System.Guid role_idField;

        /// <summary>
        /// Leaves both fields at their type defaults, for a serializer or later property assignment
        /// to fill.
        /// </summary>
        public roles_actions() { }

        public roles_actions(VdcCommon.VdcAction.VdcActionType action_id, Guid role_id)
        {
            action_idField = action_id;
            role_idField = role_id;
        }


        public VdcCommon.VdcAction.VdcActionType action_id
        {
            get { return action_idField; }
            set { action_idField = value; }
        }

        public System.Guid role_id
        {
            get
            {
                return this.role_idField;
            }
            set
            {
                this.role_idField = value;
            }
        }
    }
}
