/*
 * Holds the two key values, an integer action id and a role Guid, that together name one
 * roles_actions row to delete; the constructor sets both and the properties read or replace them.
 */
using System;
namespace VdcDAL
{
    /// <summary>
    /// Identity class for roles_actions
    /// </summary>
    internal class Deleteroles_actionsIdentity
    {
        #region Private Members
        private int action_idField;
        private System.Guid role_idField;
        #endregion

        /// <summary>
        /// Both keys must be given at construction, though the setters below can still change them
        /// afterward.
        /// </summary>
        public Deleteroles_actionsIdentity(int action_id, Guid role_id)
        {
            action_idField = action_id;
            role_idField = role_id;
        }

        #region Public Attributes

        public int Action_id
        {
            get { return action_idField; }
            set { action_idField = value; }
        }

        public System.Guid Role_id
        {
            get { return role_idField; }
            set { role_idField = value; }
        }
        #endregion
    }
}
