/*
 * Inherits all row mapping from image_group_storage_domain_mapBaseFactory unchanged.
 */
namespace VdcDAL
{
    internal class GetAllFromimage_group_storage_domain_mapFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
