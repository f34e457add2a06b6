/*
 * Returns the user's action mappings from GetActionsWithoutAdTagByUserId, keeping only those whose
 * actionId lies in the fixed range 1200 to 1209.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// UI methods interface
    /// </summary>
    internal class GetUserTabsQuery : QueriesCommandBase
    {
        internal GetUserTabsQuery(MultilevelAdministrationByAdElementIdParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteQueryCommand()
        {
            Guid userId = ((MultilevelAdministrationByAdElementIdParameters)Parameters).AdElementId;
            List<user_action_map> actions = DbFacade.Instance.GetActionsWithoutAdTagByUserId(userId);
            List<user_action_map> newList = new List<user_action_map>();
            foreach (user_action_map action in actions)
            {
                // Both bounds are inclusive: 1200 and 1209 are kept, 1199 and 1210 are dropped.
                if (action.actionId >= 1200 && action.actionId <= 1209)
                {
                    newList.Add(action);
                }
            }
            QueryReturnValue.ReturnValue = newList;
        }
    }
}
