/*
 * Holds an Int32 tag id and a Guid user id; the constructor sets both, and each can be changed
 * later through its property.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;

namespace VdcDAL
{
    /// <summary>
    /// The type of the data object that identifies the step
    /// </summary>
    internal class Deletetags_user_mapIdentity
    {
        private Int32 tag_idField;
        // get/set availability defined by class method visibility - usually public/public
        public Deletetags_user_mapIdentity(Int32 tag_id, System.Guid user_id)
        {
            // Both values are stored as given, with no range check on the tag id and no empty
            // check on the user id.
            this.tag_idField = tag_id;
            this.user_idField = user_id;
        }
        public Int32 Tag_id
        {
            get
            {
                return tag_idField;
            }
            set
            {
                tag_idField = value;
            }
        }

        /// <summary>
        /// Backing field for User_id; the constructor above fills it even though it is declared
        /// after the constructor.
        /// </summary>
        private System.Guid user_idField;
        public System.Guid User_id
        {
            get
            {
                return user_idField;
            }
            set
            {
                user_idField = value;
            }
        }        
    }
}
