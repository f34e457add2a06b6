/*
 * Holds one link between a permission id and a numeric tag id as a plain mutable pair. One
 * constructor sets both values, and a parameterless one leaves them at their defaults.
 */
using System;

namespace VdcDAL
{

    public class tags_permissions_map
    {
        private Guid permission_idField;

        private int tag_idField;

        /// <summary>
        /// Leaves permission_id as Guid.Empty and tag_id as 0.
        /// </summary>
        public tags_permissions_map()
        {
        }

        public tags_permissions_map(Guid permission_id, int tag_id)
        {
            this.permission_idField = permission_id;
            this.tag_idField = tag_id;
        }

        public Guid permission_id
        {
            get
            {
                return this.permission_idField;
            }
            set
            {
                this.permission_idField = value;
            }
        }

        public int tag_id
        {
            get
            {
                return this.tag_idField;
            }
            set
            {
                this.tag_idField = value;
            }
        }
    }
}
