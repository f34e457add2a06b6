namespace VdcDAL
{
    /// <summary>
    /// Names of the stored procedures that some factories take from here instead of writing them
    /// out; each is the procedure of the same name in schema dbo.
    /// </summary>
    internal static class StoredProceduresConstants
    {
        public const string SpGetAllFromVdcOption = "dbo.GetAllFromVdcOption";
        public const string SpGetUserVmByUserIdAndByVmGuid = "dbo.GetUserVmByUserIdAndByVmGuid";
        public const string SpGetVdcOptionById = "dbo.GetVdcOptionById";
        public const string SpGetVdcOptionByName = "dbo.GetVdcOptionByName";
        public const string SpGetVmStaticWithFailbackByVdsId = "dbo.GetVmStaticWithFailbackByVdsId";
        public const string SpGetroles_actionsByaction_idAndByrole_id = "dbo.Getroles_actionsByaction_idAndByrole_id";
        public const string SpGettagsByAdElementAndTagType = "dbo.GettagsByAdElementAndTagType";
        public const string SpDeleteinterface_statistics = "dbo.Deleteinterface_statistics";
        public const string SpDeletenetwork = "dbo.Deletenetwork";
        public const string SpUpdatePermission = "dbo.UpdatePermission";
        public const string SpDeletetags = "dbo.Deletetags";
        public const string SpInsertstorage_domain_static = "dbo.Insertstorage_domain_static";
        public const string SpUpdatestorage_server_connections = "dbo.Updatestorage_server_connections";
        public const string SpInsertstorage_pool_iso_map = "dbo.Insertstorage_pool_iso_map";
        public const string SpUpdatestorage_pool_iso_map = "dbo.Updatestorage_pool_iso_map";
    }
}
