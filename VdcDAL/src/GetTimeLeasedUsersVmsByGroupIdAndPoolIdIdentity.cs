/*
 * Holds the group Guid and the integer VM pool id that together key time-leased user VM queries.
 * The constructor takes both values, and each stays writable through its property.
 */
using System;

namespace VdcDAL
{
    internal class GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity
    {    
         private Guid groupIdField;
    
         private int vm_pool_idField;
    
    
        public GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity(Guid groupId, int vm_pool_id)
        {
            groupIdField = groupId;    
            vm_pool_idField = vm_pool_id;    
        }
    
        public Guid GroupId
        {
            get
            {
                return groupIdField;
            }
            set
            {
                groupIdField = value;
            }
        }
    
        public int Vm_pool_id
        {
            get
            {
                return vm_pool_idField;
            }
            set
            {
                vm_pool_idField = value;
            }
        }
    }
}
