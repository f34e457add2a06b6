/*
 * Always returns a new, empty collection, so its count is zero.
 */
namespace LicenseManager
{
    public class MaxCLIConnectionsRepository : ILicenseRepository
    {
        public EntityCollection LoadRepository()
        {
            return new EntityCollection();
        }
    }
}
