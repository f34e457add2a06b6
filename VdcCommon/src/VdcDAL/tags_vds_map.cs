/*
 * Plain data holder that links a tag id to an integer VDS id through two read-write properties.
 */
namespace VdcDAL
{
    
    /// <remarks/>
    [System.Serializable()]
    public class tags_vds_map {
        
        private int tag_idField;
        
        private int vds_idField;
        
        /// <remarks/>
        public tags_vds_map() {
        }
        
        /// <remarks/>
        public tags_vds_map(int tag_id, int vds_id) {
            // Both ids are stored unchecked. The parameterless constructor leaves each of them at
            // 0.
            this.tag_idField = tag_id;
            this.vds_idField = vds_id;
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
        public int vds_id {
            get {
                return this.vds_idField;
            }
            set {
                this.vds_idField = value;
            }
        }
    }
}
