using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete domain object factory, for the
    /// 'Getad_groupsByidFactory' stored procedure, being wrapped by the
    /// 'ad_groups' Repository. It enables strong-type single row
    /// construction. Please use it for constructing a single object.
    /// Use Getad_groupsByidSelectionFactory.ConstructSelectCommand, for getting
    /// a list of objects.
    /// </summary>
    internal class Getad_groupsByidFactory : IDomainObjectFactory<ad_groups>
    {
        /// <summary>
        /// Constructs the ad_groups business entity from IDataReader
        /// </summary>
        /// <returns>
        /// The ad_groups business entity instance
        /// </returns>
        public ad_groups Construct(IDataReader reader)
        {
            // Columns are read by name; a row missing id, name, status or domain makes GetOrdinal
            // throw.
            ad_groups result = new ad_groups();
            int ordinalId = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinalId))
            {
                // id must be a uniqueidentifier column for GetGuid to succeed.
                result.id = reader.GetGuid(ordinalId);
            }
            int ordinalName = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinalName))
            {
                result.name = reader.GetString(ordinalName);
            }
            int ordinal_status = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal_status))
            {
                // The integer is cast to AdRefStatus without validation, so unknown values pass
                // through unchanged.
                result.status = (AdRefStatus)reader.GetInt32(ordinal_status);
            }
            int ordinalDomain = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(ordinalDomain))
            {
                result.domain = reader.GetString(ordinalDomain);
            }
            return result;
        }
    }
}
