/*
 * Loads the entities that a license resource's usage is counted from.
 */
namespace LicenseManager
{
    public interface ILicenseRepository
    {
        EntityCollection LoadRepository();
    }
}
