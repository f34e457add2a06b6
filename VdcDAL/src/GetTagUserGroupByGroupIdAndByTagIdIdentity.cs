/*
 * Holds the two-part key, a group Guid and an integer tag id, that
 * GetTagUserGroupByGroupIdAndByTagIdSelectionFactory turns into command parameters. The
 * constructor sets both values, and each stays writable through its property.
 */
using System;

namespace VdcDAL
{
    internal class GetTagUserGroupByGroupIdAndByTagIdIdentity
    {    
         private Guid group_idField;
    
         private int tag_idField;
    
    
        public GetTagUserGroupByGroupIdAndByTagIdIdentity(Guid group_id, int tag_id)
        {
            group_idField = group_id;    
            tag_idField = tag_id;    
        }
    
        public Guid Group_id
        {
            get
            {
                return group_idField;
            }
            set
            {
                group_idField = value;
            }
        }
    
        public int Tag_id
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
    }
}
