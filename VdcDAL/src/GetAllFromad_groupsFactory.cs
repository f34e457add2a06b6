using System.Data;
using System.Text;

namespace VdcDAL
{
    /// <summary>
    /// Template code provides simple factory for creating concrete domain data objects.
    /// Move data from the open reader into the properties of the constructed 
    /// data object.
    /// </summary>
    internal class GetAllFromad_groupsFactory : IDomainObjectFactory<ad_groups>
    {
        /// <summary>
        /// Instantiates a object of type ad_groups and populates it with data from the current row of IDataReader.
        /// This assumes that an open reader has already been opened by the caller.  
        /// This factory simply constructs a domain object of type ad_groups using the current data on the reader and returns it.
        /// </summary>
        /// <param name="reader">Open reader object.</param>
        /// <returns>object of type ad_groups constructed with the open reader data.</returns>
        public ad_groups Construct(IDataReader reader)
        {
            // Columns are read by name, so the result set must contain id, name, status and
            // domain.
            ad_groups ad_groupsObj = new ad_groups();

            //Indexed property - default
            int ad_groupsOrdinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ad_groupsOrdinal))
            {
                //Set the ad_groups object's property to the value in the DB.
                ad_groupsObj.id = reader.GetGuid(ad_groupsOrdinal);
            }
            
            //Indexed property - default
            ad_groupsOrdinal = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ad_groupsOrdinal))
            {
                //Set the ad_groups object's property to the value in the DB.
                ad_groupsObj.name = reader.GetString(ad_groupsOrdinal);
            }
                        		
            //Indexed property - default
            ad_groupsOrdinal = reader.GetOrdinal("status");
            // The integer is cast straight to AdRefStatus with no range check, so a value with no
            // named member still becomes an AdRefStatus.
            if (!reader.IsDBNull(ad_groupsOrdinal))
            {
                //Set the ad_groups object's property to the value in the DB.
                ad_groupsObj.status = (AdRefStatus)(reader.GetInt32(ad_groupsOrdinal));
            }
                        		
            //Indexed property - default
            ad_groupsOrdinal = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(ad_groupsOrdinal))
            {
                //Set the ad_groups object's property to the value in the DB.
                ad_groupsObj.domain = reader.GetString(ad_groupsOrdinal);
            }
                        
        	
            // The reader is left open for the caller.
            return ad_groupsObj;
        }
    }
}
