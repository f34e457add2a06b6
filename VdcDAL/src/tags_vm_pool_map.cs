namespace VdcDAL
{
    /// <summary>
    /// Records that one tag is applied to one VM pool.
    /// </summary>
    [System.Serializable()]
    public class tags_vm_pool_map
    {
        private int tag_idField;
        private int vm_pool_idField;

        public tags_vm_pool_map()
        {
        }

        /// <summary>
        /// Both arguments are int, tag first then pool, so the compiler cannot catch swapped ids.
        /// </summary>
        public tags_vm_pool_map(int tag_id, int vm_pool_id)
        {
            this.tag_idField = tag_id;
            this.vm_pool_idField = vm_pool_id;
        }

        public int tag_id
        {
            get { return this.tag_idField; }
            set { this.tag_idField = value; }
        }

        public int vm_pool_id
        {
            get { return this.vm_pool_idField; }
            set { this.vm_pool_idField = value; }
        }
    }
}
