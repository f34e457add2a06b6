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
    internal class Getad_user_group_mapByuser_idIdentity
    {
        /// <summary>
        /// The only key is a user id; a value of Guid.Empty is accepted as is.
        /// </summary>
        private System.Guid user_idField;
        // get/set availability defined by class method visibility - usually public/public
        public Getad_user_group_mapByuser_idIdentity(System.Guid user_id)
        {
            this.user_idField = user_id;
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
    }
}
