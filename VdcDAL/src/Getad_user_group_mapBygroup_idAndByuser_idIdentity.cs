/*
 * Holds a group id and a user id as Guid values; the constructor sets both, and each can be
 * changed later through its property.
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
    internal class Getad_user_group_mapBygroup_idAndByuser_idIdentity
    {
        private System.Guid group_idField;
        // get/set availability defined by class method visibility - usually public/public
        public Getad_user_group_mapBygroup_idAndByuser_idIdentity(System.Guid group_id, System.Guid user_id)
        {
            // Both values are stored as given, with no checks, so the default Guid is accepted for
            // either one.
            this.group_idField = group_id;
            this.user_idField = user_id;
        }
        public System.Guid Group_id
        {
            get
            {
                return group_idField;
            }
            set
            {
                group_idField = value;
            }
        }

        /// <summary>
        /// Backing field for User_id; the constructor above fills it even though it is declared
        /// after the constructor.
        /// </summary>
        private System.Guid user_idField;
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
    }
}
