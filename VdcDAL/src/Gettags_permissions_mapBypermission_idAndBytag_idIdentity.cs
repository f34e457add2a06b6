/*
 * Holds a permission id (Guid) and a tag id (int) as one key object; the constructor sets both and
 * each property reads or replaces its private field with no validation.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Transactions;

namespace VdcDAL
{
    internal class Gettags_permissions_mapBypermission_idAndBytag_idIdentity
    {
        public Gettags_permissions_mapBypermission_idAndBytag_idIdentity(Guid permission_id, int tag_id)
        {
            permission_idField = permission_id;
            tag_idField = tag_id;
        }

        private Guid permission_idField;

        public Guid Permission_id
        {
            get { return permission_idField; }
            set { permission_idField = value; }
        }

        private int tag_idField;

        public int Tag_id
        {
            get { return tag_idField; }
            set { tag_idField = value; }
        }

    }

}
