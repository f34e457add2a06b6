namespace VdcDAL
{
    /// <summary>
    /// Creates vds_spm_id_map domain objects.
    /// </summary>
    internal class GetAllFromvds_spm_id_mapFactory : vds_spm_id_mapBaseFactory
    {
    }
    
    /// <summary>
    /// Creates vds_spm_id_map domain objects.
    /// </summary>
    internal class Getvds_spm_id_mapByvds_idFactory : vds_spm_id_mapBaseFactory
    {
    }
    
    /// <summary>
    /// Creates vds_spm_id_map domain objects.
    /// </summary>
    internal class Getvds_spm_id_mapBystorage_pool_idFactory : vds_spm_id_mapBaseFactory
    {
    }

    /// <summary>
    /// Creates vds_spm_id_map domain objects.
    /// </summary>
    internal class Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_idFactory : vds_spm_id_mapBaseFactory
    {
    }
    
}
