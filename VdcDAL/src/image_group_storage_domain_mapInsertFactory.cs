namespace VdcDAL
{
    /// <summary>
    /// Insert factory; it inherits the insert command and its empty SetNewID.
    /// </summary>
    internal class image_group_storage_domain_mapInsertFactory : image_group_storage_domain_mapBaseFactory
    {
    }
}
