/*
 * Always returns a new, empty collection, so its count is zero.
 */
namespace LicenseManager
{
    public class MaxPortalUserLoginsRepository : ILicenseRepository
    {
        public EntityCollection LoadRepository()
        {
            return new EntityCollection();
        }
    }
}
