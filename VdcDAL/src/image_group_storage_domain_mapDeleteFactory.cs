namespace VdcDAL
{
    /// <summary>
    /// Delete factory; it inherits the delete command keyed on both ids.
    /// </summary>
    internal class image_group_storage_domain_mapDeleteFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
