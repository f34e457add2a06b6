/*
 * Logs out the current user. It reads the user stored under "VdcUser" in the session container,
 * calls the frontend logoff with that user's id, then clears both the broker's CurrentVdcUser and
 * the stored entry.
 */
using VdcCommon.Users;
using System.Management.Automation;
using VdcAction = VdcCommon.VdcAction;
using static CalvaRix.Infrastructure.Factory;

namespace CalvaRix
{
    [Cmdlet("Logout", NounList.User, DefaultParameterSetName = ParameterSetList.Details)]
    public class PSCmdlet_Logout_User : PSUserCmdlet
    {
        protected override string getErrorType()
        {
            return "UnableToLogoutUser";
        }

        protected override void QProcessRecord()
        {
            // Logging out when not logged in gives only a warning, not an error.
            if (VdcFrontend.Frontend.IsUserLoggedIn)
            {
                VdcUser vdcUser = (VdcUser)VdcUtils.SessionContainer.Instance.GetData("VdcUser");
                // If the frontend reports a session but nothing is stored under the key, the
                // method ends without logging off and without printing anything.
                if (vdcUser != null)
                {
                    // Remove user information from Base cmdlet broker
                    BasePSCmdletBroker.GetInstance().CurrentVdcUser = null;
                    VdcFrontend.Frontend.Logoff(new VdcAction.LogoutUserParameters(vdcUser.UserId));
                    VdcUtils.SessionContainer.Instance.SetData("VdcUser", null);
                    WriteToConsole(string.Format("user {0} has logged out successfully.", vdcUser.UserName), System.ConsoleColor.White);
                }
            }
            else //not logged in
            {
                WriteWarning("User is not logged in.");
            }
        }
    }
}
