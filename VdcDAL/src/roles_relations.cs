namespace VdcDAL
{
    /// <summary>
    /// Records that one role contains another.
    /// </summary>
    [System.Serializable()]
    public class roles_relations
    {
        private System.Guid role_idField;
        private System.Guid role_container_idField;

        public roles_relations()
        {
        }

        /// <summary>
        /// Both arguments are Guids, so swapping role_id and role_container_id compiles and
        /// silently reverses the relation.
        /// </summary>
        public roles_relations(System.Guid role_id, System.Guid role_container_id)
        {
            this.role_idField = role_id;
            this.role_container_idField = role_container_id;
        }

        public System.Guid role_id
        {
            get { return this.role_idField; }
            set { this.role_idField = value; }
        }

        public System.Guid role_container_id
        {
            get { return this.role_container_idField; }
            set { this.role_container_idField = value; }
        }
    }
}
