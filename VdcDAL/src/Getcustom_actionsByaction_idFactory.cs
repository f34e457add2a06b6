/*
 * Turns the reader's current row into a new custom_actions object, in the same way as
 * GetAllFromcustom_actionsFactory. It copies action_id, action_name, path, tab and description,
 * and skips NULL columns so those fields keep their defaults.
 */
namespace VdcDAL
{
    using System.Data;

    internal class Getcustom_actionsByaction_idFactory : IDomainObjectFactory<custom_actions>
    {
        #region IDomainObjectFactory<custom_actions> Members

        public custom_actions Construct(IDataReader reader)
        {
            custom_actions custom_actions = new custom_actions();

           
            // GetOrdinal fails if a column is missing, so the result set must contain all five
            // columns, even when they are NULL.
            int action_id = reader.GetOrdinal("action_id");

            if (!reader.IsDBNull(action_id))
            {
                custom_actions.action_id = reader.GetInt32(action_id);

            }
         
            int action_name = reader.GetOrdinal("action_name");

            if (!reader.IsDBNull(action_name))
            {
                custom_actions.action_name = reader.GetString(action_name);

            }
         
            int path = reader.GetOrdinal("path");

            if (!reader.IsDBNull(path))
            {
                custom_actions.path = reader.GetString(path);

            }
         
            int tab = reader.GetOrdinal("tab");

            // The integer in tab is cast to TabType. An enum cast does not validate its value, so
            // a number with no matching member is still stored.
            if (!reader.IsDBNull(tab) && !reader.IsDBNull(tab))
            {
                custom_actions.tab = (TabType)reader.GetInt32(tab);
            }

            // description must be a string column for GetString to succeed.
            int description = reader.GetOrdinal("description");

            if (!reader.IsDBNull(description))
            {
                custom_actions.description = reader.GetString(description);

            }
         


            return custom_actions;
        }

        #endregion
    }
}
