/*
 * Logs a user in through the frontend in one of three ways: with a PSCredential, with an explicit
 * user name, password and domain, or through the frontend's own login call that takes no
 * arguments. It goes ahead only when the manager service check passes, and it refuses a second
 * login while a session is active. When an explicit login returns a user, that user is stored in
 * two places: the broker singleton's CurrentVdcUser and the session container under the key
 * "VdcUser". The logout cmdlet reads that key back and clears both places.
 */
using System;
using System.Management.Automation;
using System.Runtime.InteropServices;
using VdcCommon.Users;
using static CalvaRix.Infrastructure.Factory;
using System.ServiceProcess;

namespace CalvaRix
{
    /// <summary>
    /// The default "auto" set has no parameters, so a bare call takes the argument-free login path.
    /// </summary>
    [Cmdlet("Login", NounList.User, DefaultParameterSetName = "auto")]
    public class PSCmdlet_Login_User : PSUserCmdlet
    {
        string _userName;
        string _password;
        string _domain;
        PSCredential _credential;

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Details, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        [Parameter(Position = 1, ParameterSetName = ParameterSetList.Details, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        [Parameter(Position = 2, ParameterSetName = ParameterSetList.Details, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Object, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public PSCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToLoginUser";
        }

        protected override void QProcessRecord()
        {
            // Login is tried only while the manager service runs; otherwise nothing happens beyond
            // the check's own message.
            if (IsServiceRunning("RHEV Manager", "Please retry to login after service is running."))
            {
                // This check comes before any credential handling, so no password is converted
                // when a session already exists.
                if (VdcFrontend.Frontend.IsUserLoggedIn)
                {
                    WriteWarning("User is already logged in.");
                    return;
                }

                VdcUser vdcUser = null;
                switch (ParameterSetName)
                {
                    case ParameterSetList.Object:
                        {
                            // The credential's user name is used as typed except for a leading
                            // backslash; for example "corp\admin" does not start with a backslash
                            // and is sent whole, prefix included.
                            string userName = _credential.UserName;
                            string password;
                            // Credentials carry no domain here; the configured default
                            // authentication domain is always used.
                            string domain = VdcUtils.Config.GetValue<string>(VdcUtils.ConfigValues.DomainName);
                            // A leading backslash, as in "\admin", is removed so the bare name is
                            // sent.
                            if (userName.StartsWith("\\"))
                            {
                                userName = userName.Substring(1);
                            }

                            // Starts as a zero pointer so that the variable is definitely assigned
                            // when the finally block reads it.
                            IntPtr credentialBSTR = new IntPtr();

                            try
                            {
                                credentialBSTR = Marshal.SecureStringToBSTR(_credential.Password);
                                password = Marshal.PtrToStringBSTR(credentialBSTR);
                            }
                            finally
                            {
                                // The unmanaged copy of the password is zeroed and freed even if
                                // the conversion throws.
                                Marshal.ZeroFreeBSTR(credentialBSTR);
                            }

                            // If Login returns null, vdcUser stays null, so nothing is stored and
                            // no success message is printed.
                            vdcUser = VdcFrontend.Frontend.Login(userName, password, domain);
                        } break;
                    case ParameterSetList.Details:
                            // Here the domain is whatever the caller passed, unlike the credential
                            // path, which always takes the configured one.
                            vdcUser = VdcFrontend.Frontend.Login(_userName, _password, _domain);
                        break;
                    case "auto":
                            // Here vdcUser stays null, so the broker and console message below are
                            // skipped for this set.
                            VdcFrontend.Frontend.Login();//user info automatically propagated to SessionContainer
                        break;
                }
                // Preserve user information in local cmdlet broker
                if (vdcUser != null)
                {
                    // The broker and the session container both hold the user; logout clears both,
                    // so any change here must keep the two in step.
                    BasePSCmdletBroker.GetInstance().CurrentVdcUser = vdcUser;
                    VdcUtils.SessionContainer.Instance.SetData("VdcUser", vdcUser);
                    WriteToConsole(string.Format("User \"{0}\" has logged in successfully.", vdcUser.UserName), System.ConsoleColor.White);
                }
            }

        }
    }
}
