/*
 * Uses the base factory's row mapping for lookups by image_group_id.
 */
namespace VdcDAL
{
    internal class Getimage_group_storage_domain_mapByimage_group_idFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
