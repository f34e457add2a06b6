/*
 * Authenticate wraps RunAdAction with the AuthenticateUser action and a null first parameter. The
 * directory tests call it on a new AdBroker and check the success flag, the user's id and its
 * group names. The local-user tests run it in a second AppDomain built from a copy of this
 * domain's configuration file, passing the login and password in through SetData and reading the
 * user name back through GetData. That domain is unloaded and its temporary file deleted whether
 * or not the sign-in succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VdcDAL;
using VdcDAL.AdBroker;
using Xunit;

namespace Tests.VdcDAL
{
    /// <summary>
    /// The LDAP path against the stand-in directory vdc.local (slapd on 127.0.0.1, entries in
    /// directory.ldif) and the local-user path against this machine's account vdcdal (both set up
    /// by .ci/run).
    /// </summary>
    public class DirectoryTests
    {
        private static AdReturnValueBase Authenticate(IAdBroker broker, string domain, string login, string password)
        {
            return broker.RunAdAction(AdActionType.AuthenticateUser, new AdUserPasswordBaseParameters(null, domain, login, password));
        }

        [Fact]
        public void DirectoryUserSignsInWithGroupsAndId()
        {
            AdReturnValueBase result = Authenticate(new AdBroker(), "vdc.local", "alice@vdc.local", "alice-pw-1");

            Assert.True(result.Succeeded);
            AdUser user = (AdUser)result.ReturnValue;
            Assert.Equal(new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), user.UserId);
            // Groups are keyed by name with the domain suffix, and the check looks at the keys
            // only.
            Assert.True(user.Groups.ContainsKey("vdcadmins@vdc.local"));
        }

        [Fact]
        public void DirectoryRefusesWrongPassword()
        {
            AdReturnValueBase result = Authenticate(new AdBroker(), "vdc.local", "alice@vdc.local", "wrong");

            Assert.False(result.Succeeded);
            Assert.Null(result.ReturnValue);
        }

        [Fact]
        public void UserListCarriesGroupsNestedSeveralLevelsUp()
        {
            AdReturnValueBase result = new AdBroker().RunAdAction(AdActionType.GetAdUserByUserIdList,
                new AdSearchByIdListParameters(null, "vdc.local", new List<Guid> { new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3302") }));

            // The search by an id list returns a List<AdUser>. Single fails unless exactly one
            // user matches the one id.
            AdUser user = ((List<AdUser>)result.ReturnValue).Single();
            Assert.True(user.Groups.ContainsKey("vdcall@vdc.local"));
        }

        /// <summary>
        /// ADFactory takes its broker once per process from AuthenticationMethod, which is LDAP for the
        /// other tests: the local-user sign-in runs in a domain of its own configured for local users.
        /// Gives the signed-in user's name, or null when refused.
        /// </summary>
        private static string AuthenticateLocalUser(string login, string password)
        {
            string config = Path.Combine(Path.GetTempPath(), "localuser-" + Guid.NewGuid().ToString("N") + ".config");
            // The copy differs only where the exact text of the LDAP AuthenticationMethod setting
            // appears. If that text is absent, Replace changes nothing and the new domain still
            // uses LDAP.
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("\"AuthenticationMethod\" value=\"LDAP\"", "\"AuthenticationMethod\" value=\"LocalUser\""));
            // Same base directory as this domain, so it loads the same assemblies.
            AppDomain domain = AppDomain.CreateDomain("LocalUser", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.SetData("login", login);
                domain.SetData("password", password);
                // The callback is a static method with no captured state. Only the strings set
                // with SetData cross into the domain, and the result comes back the same way.
                domain.DoCallBack(AuthenticateLocalUserInDomain);
                return (string)domain.GetData("user");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        private static void AuthenticateLocalUserInDomain()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            AdReturnValueBase result = Authenticate(ADFactory.Instance, Environment.MachineName, (string)domain.GetData("login"), (string)domain.GetData("password"));
            // Null stands for a refused sign-in, which is what the wrong-password test expects.
            domain.SetData("user", result.Succeeded ? ((AdUser)result.ReturnValue).UserName : null);
        }

        [Fact]
        public void LocalUserSignsIn()
        {
            Assert.Equal("vdcdal", AuthenticateLocalUser("vdcdal", "vdcdal-pw-1"));
        }

        [Fact]
        public void LocalUserWrongPasswordIsRefused()
        {
            Assert.Null(AuthenticateLocalUser("vdcdal", "wrong"));
        }
    }
}
