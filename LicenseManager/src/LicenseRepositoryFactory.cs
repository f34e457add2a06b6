/*
 * Maps a repository resource name to a new instance of the matching ILicenseRepository. Each call
 * builds a fresh object, and names must match exactly, including case.
 */
namespace LicenseManager
{
    public class LicenseRepositoryFactory
    {
        /// <summary>
        /// Gets the repository.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns></returns>
        public ILicenseRepository GetRepository(string resourceName)
        {
            ILicenseRepository repository = null;
            switch (resourceName)
            {
                case "MaxConcurrentlyRunningDesktopsRepository":
                    repository = new MaxConcurrentlyRunningDesktopsRepository();
                    break;
                case "MaxGUIClientConnectionsRepository":
                    repository = new MaxGUIClientConnectionsrepository();
                    break;
                case "MaxCLIConnectionsRepository":
                    repository = new MaxCLIConnectionsRepository();
                    break;
                case "MaxPortalUserLoginsRepository":
                    repository = new MaxPortalUserLoginsRepository();
                    break;
                case "MaxBranchOfficesRepository":
                    repository = new MaxBranchOfficesRepository();
                    break;
                case "MaxHostSocketsRepository":
                    repository = new MaxHostSocketsRepository();
                    break;            
            }
            // An unrecognized name leaves repository null, so callers receive null rather than an
            // exception.
            return repository;
        }
    }
}
