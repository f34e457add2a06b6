/*
 * Reads the reader's current row into a new DiskImageDynamic. It copies write_rate, read_rate,
 * image_id and actual_size only when each column is not NULL. Because
 * DiskImageDynamicInsertFactory treats the rates as nullable, a NULL rate read here stays null,
 * and that insert then omits it.
 */
namespace VdcDAL
{
    using System.Data;

    internal class GetAllFromdisk_image_dynamicFactory : IDomainObjectFactory<DiskImageDynamic>
    {
        #region IDomainObjectFactory<DiskImageDynamic> Members

        public DiskImageDynamic Construct(IDataReader reader)
        {
            DiskImageDynamic disk_image_dynamic = new DiskImageDynamic();

           
            // GetOrdinal fails if a column is absent, so the query must return all four columns.
            int write_rate = reader.GetOrdinal("write_rate");

            if (!reader.IsDBNull(write_rate))
            {
                disk_image_dynamic.write_rate = reader.GetInt32(write_rate);

            }
         
            int read_rate = reader.GetOrdinal("read_rate");

            if (!reader.IsDBNull(read_rate))
            {
                disk_image_dynamic.read_rate = reader.GetInt32(read_rate);

            }
         
            int image_id = reader.GetOrdinal("image_id");

            if (!reader.IsDBNull(image_id))
            {
                disk_image_dynamic.image_id = reader.GetGuid(image_id);

            }
         
            int actual_size = reader.GetOrdinal("actual_size");

            if (!reader.IsDBNull(actual_size))
            {
                // actual_size is read with GetInt64, which matches the Int64 parameter used on
                // insert. The column must be a 64-bit integer.
                disk_image_dynamic.actual_size = reader.GetInt64(actual_size);

            }
         


            return disk_image_dynamic;
        }

        #endregion
    }
}
