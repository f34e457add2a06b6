using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Tests.VdcFrontend;
using VdcCommon.Users;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace Tests.CalvaRix
{
    /// <summary>
    /// The backend service started in-process on 127.0.0.1:297xx (ServiceDomain), the CLI's settings moved there,
    /// and a way behind the licence: the service refuses every sign-in (no licence file), so the test puts the
    /// directory administrator (option AdUserId, a user in the database) into the backend's session itself, in
    /// the service's domain, as the login command would: into the WCF session whose sign-in the licence refused.
    /// </summary>
    public class SignedInService : IDisposable
    {
        public const string Ports = "297";
        readonly ServiceDomain service;
        public readonly string Settings = Path.Combine(Path.GetTempPath(), "calvarix-" + Guid.NewGuid().ToString("N") + ".config");

        public SignedInService()
        {
            File.WriteAllText(Settings, ServiceDomain.Ports(File.ReadAllText(PwshModuleTests.ModulePath() + ".config"), Ports));
            service = new ServiceDomain(Ports);
            service.Run(RefusedSignIns.Watch);
        }

        /// <summary>
        /// Runs the script in pwsh after a sign-in the licence refuses: a cmdlet's own sign-in (auto login) first,
        /// then a sign-in on the frontend's auto backend channel, which stays open; the test puts the user into
        /// that channel's session in the service and the same user into the CLI's session (as Login-User does),
        /// and the script goes on behind the licence. Returns the script's output.
        /// </summary>
        public string Run(string script, CrossAppDomainDelegate pause = null)
        {
            string prelude =
                "$id = [guid]::NewGuid(); $n = $id.ToString('N').Substring(0, 8)\n" +
                "$cv = New-Object CalvaRix.CLICompatibilityVersion ([version]'2.2')\n" +
                "function Pause { [Console]::Out.WriteLine('PAUSE'); [Console]::Out.Flush(); [Console]::In.ReadLine() | Out-Null }\n" +
                "Get-Tags 2>$null | Out-Null\n" +
                "$p = New-Object VdcCommon.VdcAction.LoginUserParameters('admin', '', 'vdc.local', '', '', '')\n" +
                "$p.ActionType = [VdcCommon.VdcAction.VdcActionType]::AutoLogin\n" +
                "$r = [VdcFrontend.Frontend]::AutoBackend.Login($p)\n" +
                "[Console]::Out.WriteLine('REFUSED ' + ($r.CanDoActionMessages -join ',')); [Console]::Out.Flush()\n" +
                "$u = [Console]::In.ReadLine().Split(' ')\n" +
                "[VdcUtils.SessionContainer]::Instance.SetData('VdcUser', (New-Object VdcCommon.Users.VdcUser([guid]$u[0], $u[1], $u[2])))\n";
            string pwsh = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".dotnet", "tools", "pwsh");
            string file = Path.Combine(Path.GetTempPath(), "calvarix-" + Guid.NewGuid().ToString("N") + ".ps1");
            File.WriteAllText(file, "[AppDomain]::CurrentDomain.SetData('APP_CONFIG_FILE', '" + Settings + "')\n" +
                "Import-Module '" + PwshModuleTests.ModulePath() + "' -WarningAction SilentlyContinue\n" + prelude + script);
            try
            {
                var psi = new ProcessStartInfo(File.Exists(pwsh) ? pwsh : "pwsh", "-NoProfile -NonInteractive -File \"" + file + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process p = Process.Start(psi))
                {
                    p.ErrorDataReceived += (s, e) => { };
                    p.BeginErrorReadLine();
                    StringBuilder output = new StringBuilder();
                    string line;
                    while ((line = p.StandardOutput.ReadLine()) != null)
                    {
                        output.AppendLine(line);
                        if (line.StartsWith("REFUSED "))
                        {
                            service.Run(RefusedSignIns.SignIn);
                            p.StandardInput.WriteLine((string)service.GetData(RefusedSignIns.User));
                            p.StandardInput.Flush();
                        }
                        else if (line == "PAUSE")
                        {
                            // the script waits while the test runs its step in the service
                            service.Run(pause);
                            p.StandardInput.WriteLine();
                            p.StandardInput.Flush();
                        }
                    }
                    p.WaitForExit();
                    return output.ToString();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            File.Delete(Settings);
            try { service.Run(RefusedSignIns.RemoveAddedUser); }
            finally { service.Dispose(); }
        }
    }

    /// <summary>In the service's domain: notes the WCF session of each sign-in the licence refuses (from the
    /// service's log, on the call's own thread) and puts the database user into the last one.</summary>
    public class RefusedSignIns : AppenderSkeleton
    {
        public const string Session = "RefusedSignInSession", User = "SignedInUser", Added = "SignedInUserAdded";

        public static void RemoveAddedUser()
        {
            if (AppDomain.CurrentDomain.GetData(Added) != null)
            {
                DbFacade.Instance.RemoveDbUser(new Guid(Config.GetValue<string>(ConfigValues.AdUserId)));
            }
        }

        public static void Watch()
        {
            Hierarchy log = (Hierarchy)log4net.LogManager.GetRepository();
            log.Root.AddAppender(new RefusedSignIns());
            log.Configured = true;
        }

        protected override void Append(LoggingEvent e)
        {
            if (OperationContext.Current != null && e.RenderedMessage.Contains("'No-License' state"))
            {
                AppDomain.CurrentDomain.SetData(Session, OperationContext.Current.SessionId);
            }
        }

        public static void SignIn()
        {
            string session = (string)AppDomain.CurrentDomain.GetData(Session);
            Guid id = new Guid(Config.GetValue<string>(ConfigValues.AdUserId));
            DbUser user = DbFacade.Instance.GetUserByUserId(id);
            if (user == null)
            {
                // as the login command adds a directory user at the first sign-in (tests/BllHosts/BackendSession.cs)
                user = new DbUser { user_id = id, username = "admin", name = "admin", domain = "vdc.local", groups = "", role = "" };
                DbFacade.Instance.AddDbUser(user);
                AppDomain.CurrentDomain.SetData(Added, true);
            }
            SessionContainer.Instance.SetData(session, "VdcUser", new VdcUser(user.user_id, user.username, user.domain));
            AppDomain.CurrentDomain.SetData(User, user.user_id + " " + user.username + " " + user.domain);
        }
    }
}
