/*
 * Turns the current row of a data reader into a roles_actions object by reading the action_id and
 * role_id columns by name. A NULL column leaves that property at its default value.
 */
using System;
using System.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using VdcCommon;

namespace VdcDAL
{
    internal class GetAllFromroles_actionsFactory : IDomainObjectFactory<roles_actions>
    {
        public roles_actions Construct(IDataReader reader)
        {
            roles_actions roles_actions = new roles_actions();

            int action_idIndex = reader.GetOrdinal("action_id");
            if (!reader.IsDBNull(action_idIndex))
            {
                // The stored integer is cast straight to VdcActionType, so a number with no
                // defined member still passes through as an unnamed enum value.
                roles_actions.action_id = (VdcCommon.VdcAction.VdcActionType)reader.GetInt32(action_idIndex);
            }
                    
            int role_idIndex = reader.GetOrdinal("role_id");
            if (!reader.IsDBNull(role_idIndex))
            {
                roles_actions.role_id = (System.Guid)reader.GetGuid(role_idIndex);
            }
                    
            return roles_actions;

        }
    }
}
