/*
 * Maps the reader's current row into one custom_actions object. action_id, action_name, path, tab
 * and description are each looked up by column name and copied only when not NULL, so NULL columns
 * leave the new object's values in place. The reader must already be positioned on a row.
 */
using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for Getcustom_actionsByNameAndTab.
    /// </summary>
    internal class Getcustom_actionsByNameAndTabFactory : IDomainObjectFactory<custom_actions>
    {
        /// <summary>
        /// Constructs an instance of <see cref="custom_actions" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of custom_actions.</returns>
        public custom_actions Construct(IDataReader reader)
        {
            custom_actions getcustom_actionsByNameAndTab = new custom_actions();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("action_id");
            if (!reader.IsDBNull(ordinal))
            {
                getcustom_actionsByNameAndTab.action_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("action_name");
            if (!reader.IsDBNull(ordinal))
            {
                getcustom_actionsByNameAndTab.action_name = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("path");
            if (!reader.IsDBNull(ordinal))
            {
                getcustom_actionsByNameAndTab.path = reader.GetString(ordinal);
            }
            // tab is stored as an integer and cast straight to TabType. The cast does no range
            // check, so a stored 9 becomes (TabType)9 even if TabType has no such member.
            ordinal = reader.GetOrdinal("tab");
            if (!reader.IsDBNull(ordinal))
            {
                if (!reader.IsDBNull(ordinal))
                {
                    getcustom_actionsByNameAndTab.tab = (TabType)reader.GetInt32(ordinal);
                }
            }
            // The description column must exist in the result set even when its value is NULL, or
            // GetOrdinal throws.
            ordinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinal))
            {
                getcustom_actionsByNameAndTab.description = reader.GetString(ordinal);
            }
            return getcustom_actionsByNameAndTab;
        }
    }
}
