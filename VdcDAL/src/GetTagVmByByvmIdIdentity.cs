/*
 * Carries the lookup key for tag-to-VM queries. The constructor sets only the VM Guid, while
 * Tag_id and the nullable DefaultDisplayType keep their defaults of 0 and null until a caller
 * assigns them through the setters.
 */
using System;

namespace VdcDAL
{
    internal class GetTagVmByByvmIdIdentity
    {    
         private int tag_idField;
    
         private Guid vm_idField;
    
         /// <summary>
         /// Nullable, so an unassigned display type can be told apart from any integer value.
         /// </summary>
         private System.Nullable<int> DefaultDisplayTypeField;
    
        public GetTagVmByByvmIdIdentity(Guid vm_id)
        {
            vm_idField = vm_id;    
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
    
        public Guid Vm_id
        {
            get
            {
                return vm_idField;
            }
            set
            {
                vm_idField = value;
            }
        }
    
        public System.Nullable<int> DefaultDisplayType
        {
            get
            {
                return DefaultDisplayTypeField;
            }
            set
            {
                DefaultDisplayTypeField = value;
            }
        }
    }
}
