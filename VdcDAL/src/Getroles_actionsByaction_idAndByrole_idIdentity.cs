using System;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing Getroles_actionsByaction_idAndByrole_id stored procedure
    /// </summary>
    internal class Getroles_actionsByaction_idAndByrole_idIdentity
    {
        /// <summary>
        /// Holds the two keys that together select one roles_actions row, one Int32 and one Guid.
        /// </summary>
        private int action_idField;

        private System.Guid role_idField;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action_id">Corresponds to database parameter: @action_id, Data type: System.Int32</param>
        /// <param name="role_id">Corresponds to database parameter: @role_id, Data type: System.Guid</param>
        public Getroles_actionsByaction_idAndByrole_idIdentity(int action_id, System.Guid role_id)
        {
            this.action_idField = action_id;
            this.role_idField = role_id;
        }

        /// <summary>
        /// action id
        /// </summary>
        public int Action_id
        {
            get
            {
                return this.action_idField;
            }
            set
            {
                this.action_idField = value;
            }
        }

        /// <summary>
        /// role id
        /// </summary>
        public System.Guid Role_id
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
// END class Getroles_actionsByaction_idAndByrole_idIdentity
}
