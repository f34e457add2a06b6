/*
 * Returns a dictionary from each VdcActionType member name to its integer value, covering every
 * value Enum.GetValues returns.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class GetAllActionsQuery : QueriesCommandBase
    {
        internal GetAllActionsQuery(MultilevelAdministrationsQueriesParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            Dictionary<string, int> actions = new Dictionary<string, int>();
            string name;
            int id;
            foreach (VdcCommon.VdcAction.VdcActionType actionType in Enum.GetValues(typeof(VdcCommon.VdcAction.VdcActionType)))
            {
                name = actionType.ToString();
                // The name is parsed back to get its number; a member named X with value 5 becomes
                // the entry X → 5.
                id = (int)Enum.Parse(typeof(VdcCommon.VdcAction.VdcActionType), name);
                actions.Add(name, id);
            }
            QueryReturnValue.ReturnValue = actions;
        }
    }
}
