/*
 * Holds two integer keys, a tag id and a vm pool id, as one value with get/set properties so both
 * can travel as a single argument; the constructor fills both, and nothing checks their values.
 */
namespace VdcDAL
{
    internal class Deletetags_vm_pool_mapIdentity
    {
        private int tag_idField;
        private int vm_pool_idField;
        public Deletetags_vm_pool_mapIdentity(int tag_id, int vm_pool_id)
        {
            this.tag_idField = tag_id;
            this.vm_pool_idField = vm_pool_id;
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
        public int Vm_pool_id
        {
            get
            {
                return this.vm_pool_idField;
            }
            set
            {
                this.vm_pool_idField = value;
            }
        }
    }
}
