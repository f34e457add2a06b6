using System;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    /// <summary>
    /// This class holds the Identity class of an object
    /// </summary>
    class Deletetags_user_group_mapIdentity
    {
        /// <summary>
        /// Group id and tag id together identify the tags_user_group_map row to delete.
        /// </summary>
        private Guid group_idField;
        private int tag_idField;
            /// <summary>
            /// Initializes a new Identity instance
            /// </summary>
            public Deletetags_user_group_mapIdentity(Guid group_id, int tag_id)
            {
                // Both key parts are set together, so the identity is complete from construction;
                // the setters still allow either part to be changed afterwards.
                this.group_idField = group_id;
                this.tag_idField = tag_id;
            }
            
            /// <summary>
            /// Gets or sets group_id
            /// </summary>
            public Guid Group_id
            {
                get { return this.group_idField; }
                set { this.group_idField = value; }
            }
            
            /// <summary>
            /// Gets or sets tag_id
            /// </summary>
            public int Tag_id
            {
                get { return this.tag_idField; }
                set { this.tag_idField = value; }
            }
        }
}
