/*
 * Plain data holder that links a tag id to a VM id and also carries an optional display type
 * value.
 */
namespace VdcDAL
{
    
    /// <remarks/>
    [System.Serializable()]
    public class tags_vm_map {
        
        private int tag_idField;
        
        private System.Guid vm_idField;
        
        /// <summary>
        /// Nullable and set only through its property, so it stays null after either constructor
        /// until assigned.
        /// </summary>
        private System.Nullable<int> DefaultDisplayTypeField;

        /// <remarks/>
        public tags_vm_map() {
        }
        
        /// <remarks/>
        public tags_vm_map(int tag_id, System.Guid vm_id) {
            // Sets only the tag and VM ids. The parameterless constructor leaves tag_id at 0 and
            // vm_id as Guid.Empty.
            this.tag_idField = tag_id;
            this.vm_idField = vm_id;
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
        public System.Guid vm_id {
            get {
                return this.vm_idField;
            }
            set {
                this.vm_idField = value;
            }
        }

        /// <remarks/>
        public System.Nullable<int> DefaultDisplayType {
            get {
                return this.DefaultDisplayTypeField;
            }
            set {
                this.DefaultDisplayTypeField = value;
            }
        }
    }
}
