using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// Records that one image belongs to one VM, and whether it is the VM's active image of its
    /// drive.
    /// </summary>
    [Serializable, DataContract]
    public class image_vm_map
    {
        public image_vm_map()
        {
        }

        public image_vm_map(Nullable<bool> active, Guid image_id, Guid vm_id)
        {
            this.active = active;
            this.image_id = image_id;
            this.vm_id = vm_id;
        }

        [DataMember]
        public Nullable<bool> active { get; set; }

        [DataMember]
        public Guid image_id { get; set; }

        [DataMember]
        public Guid vm_id { get; set; }
    }
}
