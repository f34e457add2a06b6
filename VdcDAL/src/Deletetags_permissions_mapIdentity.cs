/*
 * Holds the key of a tags_permissions_map row as one object: a permission GUID and an integer tag
 * id. Both values come from the constructor and stay changeable through their properties.
 */
using System;

namespace VdcDAL
{
    internal class Deletetags_permissions_mapIdentity
    {
        private System.Guid permission_idField;

        private int tag_idField;

        public Deletetags_permissions_mapIdentity(System.Guid permission_id, int tag_id)
        {
            this.permission_idField = permission_id;
            this.tag_idField = tag_id;
        }

        public System.Guid Permission_id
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

        public int Tag_id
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
