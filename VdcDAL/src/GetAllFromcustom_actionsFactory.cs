/*
 * Turns the reader's current row into a new custom_actions object. It copies action_id,
 * action_name, path, tab and description, and skips NULL columns so those fields keep their
 * defaults. Each column is looked up by name before its value is read.
 */
namespace VdcDAL
{
    using System.Data;
    using System.Data.Common;

    internal class GetAllFromcustom_actionsFactory : IDomainObjectFactory<custom_actions>
    {
        #region IDomainObjectFactory<custom_actions> Members

        public custom_actions Construct(IDataReader reader)
        {
            custom_actions custom_actions = new custom_actions();

           
            // GetOrdinal fails if a column is missing, so the query must return all five columns,
            // even when they are NULL.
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

            // tab is stored as an integer and cast to TabType. A C# enum cast does not check its
            // range, so an integer with no matching TabType member is still assigned.
            if (!reader.IsDBNull(tab) && !reader.IsDBNull(tab))
            {
                custom_actions.tab = (TabType)reader.GetInt32(tab);
            }

            // description is read as text, so the column must hold a string type for GetString to
            // succeed.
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
