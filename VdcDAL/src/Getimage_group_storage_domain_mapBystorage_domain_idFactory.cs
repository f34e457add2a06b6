/*
 * Uses the base factory's row mapping for lookups by storage_domain_id.
 */
namespace VdcDAL
{
    internal class Getimage_group_storage_domain_mapBystorage_domain_idFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
