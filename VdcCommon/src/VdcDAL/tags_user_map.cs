/*
 * Plain data holder that links a tag id to a user id through two read-write properties.
 */
namespace VdcDAL
{
    
    /// <remarks/>
    [System.Serializable()]
    public class tags_user_map {
        
        private int tag_idField;
        
        private System.Guid user_idField;
        
        /// <remarks/>
        public tags_user_map() {
        }
        
        /// <remarks/>
        public tags_user_map(int tag_id, System.Guid user_id) {
            // Stores both values as given, with no checks. The parameterless constructor leaves
            // tag_id at 0 and user_id as Guid.Empty.
            this.tag_idField = tag_id;
            this.user_idField = user_id;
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
        
        /// <remarks/>
        public System.Guid user_id {
            get {
                return this.user_idField;
            }
            set {
                this.user_idField = value;
            }
        }
    }
}
