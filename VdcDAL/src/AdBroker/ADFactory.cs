/*
 * Picks, once per application domain in the static constructor, the one IAdBroker shared through
 * Instance: an AdBroker for LDAP authentication, otherwise a LocalUserBroker.
 */
using VdcUtils;

namespace VdcDAL.AdBroker
{
    public static class ADFactory
    {
        private static readonly IAdBroker _instance;

        static ADFactory()
        {
            // ToUpper makes the match ignore case, so "ldap" also selects AdBroker.
            if (Config.GetValue<string>(ConfigValues.AuthenticationMethod).ToUpper() == "LDAP")
                _instance = new AdBroker();
            else
            {
                _instance = new LocalUserBroker();
            }
        }

        public static IAdBroker Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
