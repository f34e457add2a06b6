/*
 * Uses the base factory's row mapping for lookups by both ids.
 */
namespace VdcDAL
{
    internal class Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_idFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
