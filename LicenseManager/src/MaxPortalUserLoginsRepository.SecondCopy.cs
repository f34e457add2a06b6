/// <summary>
/// This class's name convention is resourceName + Repository. 
/// This class is loaded by LicenseManager class and it expectes all these classes to have a loadRepository method.
/// </summary>
namespace LicenseManager
{
    public class MaxPortalUserLoginsRepository : ILicenseRepository
    {
        //There are no loader for this resource
        public  EntityCollection LoadRepository()
        {
            return new EntityCollection();
        }
    }

}
