using System;
using VdcBLL;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcUtils;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>
    /// Sign-in of directory users (tests/VdcDAL/directory.ldif on the stand-in slapd) and sign-out.
    /// The licence stays in force: without a licence file the login command refuses every user
    /// before it asks the directory, so sign-out begins with a user put into the session.
    /// </summary>
    [Collection("BllJobs")]
    public class SignInTests
    {
        private readonly BackendStart _backend;

        public SignInTests(BackendStart backend)
        {
            _backend = backend;
        }

        [Theory]
        [InlineData("alice", "alice-pw-1")]
        [InlineData("alice", "wrong-password")]
        public void WithoutLicenceEveryDirectoryUserIsRefusedByTheLicenceFirst(string user, string password)
        {
            var login = Backend.Instance.Login(new LoginUserParameters(user, password, "vdc.local", "os", "browser", "client") { ActionType = VdcActionType.LoginUser });

            Assert.False(login.CanDoAction);
            Assert.False(login.Succeeded);
            Assert.Equal(new[] { VdcBllMessages.ERROR_LICENSE_NO_LICENSE.ToString() }, login.CanDoActionMessages);
            Assert.Equal(LoginResult.CantAuthenticate, Assert.IsType<VdcLoginReturnValueBase>(login).LoginResult);
            Assert.Null(SessionContainer.Instance.GetData("VdcUser"));
        }

        [Fact]
        public void LogoutClearsOnlyItsOwnSessionAndAnEmptySessionIsRefused()
        {
            string first = Guid.NewGuid().ToString();
            string second = Guid.NewGuid().ToString();
            SessionContainer.Instance.SetData(first, "VdcUser", new VdcUser(_backend.UserId, "admin", "vdc.local"));
            SessionContainer.Instance.SetData(second, "VdcUser", new VdcUser(_backend.UserId, "admin", "vdc.local"));
            try
            {
                VdcReturnValueBase logout = Backend.Instance.Logoff(new LogoutUserParameters(_backend.UserId) { SessionId = first });
                Assert.True(logout.Succeeded);
                Assert.Null(SessionContainer.Instance.GetData(first, "VdcUser"));
                Assert.NotNull(SessionContainer.Instance.GetData(second, "VdcUser"));

                // the session has no user now: the command refuses it
                VdcReturnValueBase again = Backend.Instance.Logoff(new LogoutUserParameters(_backend.UserId) { SessionId = first });
                Assert.False(again.CanDoAction);
                Assert.False(again.Succeeded);
            }
            finally
            {
                SessionContainer.Instance.SetData(second, "VdcUser", null);
            }
        }
    }
}
