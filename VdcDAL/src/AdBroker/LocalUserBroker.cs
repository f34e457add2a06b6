/*
 * Local-user broker: its "LU" BrokerType makes AdBrokerBase resolve actions to classes named
 * LU…Command. The two static helpers ask Active Directory about domains.
 */
namespace VdcDAL.AdBroker
{
    using System.DirectoryServices;
    using System.DirectoryServices.ActiveDirectory;
    using VdcUtils;

    public class LocalUserBroker : AdBrokerBase
    {
        protected override string BrokerType
        {
            get { return "LU"; }
        }

        /// <summary>
        /// checks if a given domain is member of the Forest.
        /// </summary>
        public static bool IsValidDomain(string domain)
        {
            DirectoryContext domainContext = new DirectoryContext(DirectoryContextType.Domain, domain);
            // Domain.GetDomain throws if the domain cannot be found or reached, and that exception
            // is not caught here.
            Domain searchDomain = Domain.GetDomain(domainContext);
            Forest currentForest =  Forest.GetCurrentForest();
            bool contains = currentForest.Domains.Contains(searchDomain);
            return contains;
        }

        public static string FriendlyDomainToLdapDomain(string friendlyDomainName)
        {
            string ldapDomainName = null;
            DirectoryContext domainContext;
            Domain domain;
            try
            {
                domainContext = new DirectoryContext(DirectoryContextType.Domain, friendlyDomainName);
                domain = Domain.GetDomain(domainContext);
                // Returns the name the directory reports for the domain. Only
                // DirectoryServicesCOMException becomes null; any other failure propagates.
                ldapDomainName = domain.Name;
            }
            catch (DirectoryServicesCOMException)
            {
                ldapDomainName = null;
            }

            return ldapDomainName;
        }
    }
}
