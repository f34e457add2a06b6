/*
 * Carries two Guid keys, a user id and a VM id, each readable and writable through its own
 * property.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;

namespace VdcDAL
{
    /// <summary>
    /// The type of the data object that identifies the step
    /// </summary>
    internal class DeleteUserVmIdentity
    {
        private System.Guid user_idField;
        // get/set availability defined by class method visibility - usually public/public
        public DeleteUserVmIdentity(System.Guid user_id, System.Guid vm_guid)
        {
            // This constructor stores both keys exactly as given, with no checks.
            this.user_idField = user_id;
            this.vm_guidField = vm_guid;
        }
        public System.Guid User_id
        {
            get
            {
                return user_idField;
            }
            set
            {
                user_idField = value;
            }
        }

        private System.Guid vm_guidField;

        public System.Guid Vm_guid
        {
            get
            {
                return vm_guidField;
            }
            set
            {
                vm_guidField = value;
            }
        }

        /// <summary>
        /// Sets only one key: with userId true, id is stored as User_id, and with false, as
        /// Vm_guid; the other field keeps its default Guid value. For example, (g, false) gives
        /// Vm_guid = g and leaves User_id at its default.
        /// </summary>
        public DeleteUserVmIdentity(Guid id, bool userId)
        {
            if (userId)
            {
                user_idField = id;
            }
            else
            {
                vm_guidField = id;
            }
        }
    }
}
