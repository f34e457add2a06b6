/*
 * Holds the two GUIDs, a role container id and a role id, that together identify the
 * roles_relations row to delete. Both are set by the constructor and can be changed later through
 * the properties, which roles_relationsDeleteFactory reads when it binds the delete command.
 */
using System;

namespace VdcDAL
{
    internal class Deleteroles_relationsIdentity
    {
        
        private System.Guid role_container_idField;

        private System.Guid role_idField;

        public Deleteroles_relationsIdentity(System.Guid role_container_id, System.Guid role_id)
        {
            this.role_container_idField = role_container_id;
            this.role_idField = role_id;
        }

        public System.Guid Role_container_id
        {
            get
            {
                return this.role_container_idField;
            }
            set
            {
                this.role_container_idField = value;
            }
        }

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
}
