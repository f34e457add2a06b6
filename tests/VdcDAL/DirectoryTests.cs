using System;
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
        public void LocalUserSignsIn()
        {
            AdReturnValueBase result = Authenticate(ADFactory.Instance, Environment.MachineName, "vdcdal", "vdcdal-pw-1");

            Assert.True(result.Succeeded);
            Assert.Equal("vdcdal", ((AdUser)result.ReturnValue).UserName);
        }

        [Fact]
        public void LocalUserWrongPasswordIsRefused()
        {
            AdReturnValueBase result = Authenticate(ADFactory.Instance, Environment.MachineName, "vdcdal", "wrong");

            Assert.False(result.Succeeded);
        }
    }
}
