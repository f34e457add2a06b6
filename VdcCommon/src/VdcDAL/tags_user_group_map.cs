/*
 * Plain data holder that links a group id to a tag id through two read-write properties.
 */
namespace VdcDAL
{
    
    /// <remarks/>
    [System.Serializable()]
    public class tags_user_group_map {
        
        private System.Guid group_idField;
        
        private int tag_idField;
        
        /// <remarks/>
        public tags_user_group_map() {
        }
        
        /// <remarks/>
        public tags_user_group_map(System.Guid group_id, int tag_id) {
            // Stores both values as given. The parameterless constructor leaves group_id as
            // Guid.Empty and tag_id as 0.
            this.group_idField = group_id;
            this.tag_idField = tag_id;
        }
        
        /// <remarks/>
        public System.Guid group_id {
            get {
                return this.group_idField;
            }
            set {
                this.group_idField = value;
            }
        }
        
        /// <remarks/>
        public int tag_id {
            get {
                return this.tag_idField;
            }
            set {
                this.tag_idField = value;
            }
        }
    }
}
