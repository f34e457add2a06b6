// Stand-in for the Windows local account database: the accounts configured for this machine are read from
// /etc/passwd, /etc/shadow and /etc/group, passwords are checked with the system's crypt(3).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Advapi32
{
    /// <summary>
    /// One local account (or group) of this machine.
    /// </summary>
    public class LocalAccount
    {
        public string Name { get; internal set; }
        public int Id { get; internal set; }
        public string FullName { get; internal set; }
        public bool IsGroup { get; internal set; }
        public bool Disabled { get; internal set; }
        public bool PasswordExpired { get; internal set; }

        /// <summary>
        /// A Windows-style SID (S-1-5-21-a-b-c-rid) made from this machine's id and the account's
        /// uid or gid, so the same account always gets the same SID.
        /// </summary>
        public byte[] Sid
        {
            get
            {
                byte[] sid = new byte[28];
                sid[0] = 1;
                sid[1] = 5;
                sid[7] = 5;
                BitConverter.GetBytes(21u).CopyTo(sid, 8);
                uint[] machine = LocalAccounts.MachineSubAuthorities();
                for (int i = 0; i < 3; i++)
                    BitConverter.GetBytes(machine[i]).CopyTo(sid, 12 + 4 * i);
                uint rid = IsGroup ? 0x10000u + (uint)Id : (uint)Id;
                BitConverter.GetBytes(rid).CopyTo(sid, 24);
                return sid;
            }
        }
    }

    /// <summary>
    /// The local users and groups of this machine: regular accounts (uid/gid 1000 to 59999).
    /// </summary>
    public static class LocalAccounts
    {
        private const int FirstRegularId = 1000;
        private const int LastRegularId = 59999;

        public static string PasswdFile = "/etc/passwd";
        public static string ShadowFile = "/etc/shadow";
        public static string GroupFile = "/etc/group";

        [DllImport("libcrypt.so.1", EntryPoint = "crypt")]
        private static extern IntPtr crypt(string key, string setting);

        public static bool IsThisMachine(string machine)
        {
            return string.IsNullOrEmpty(machine) || machine == "." ||
                   string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(machine, "localhost", StringComparison.OrdinalIgnoreCase);
        }

        public static List<LocalAccount> Users()
        {
            Dictionary<string, string[]> shadow = ReadShadow();
            List<LocalAccount> users = new List<LocalAccount>();
            foreach (string[] f in ReadColonFile(PasswdFile, 7))
            {
                int uid;
                if (!int.TryParse(f[2], out uid) || uid < FirstRegularId || uid > LastRegularId)
                    continue;
                LocalAccount user = new LocalAccount { Name = f[0], Id = uid, FullName = f[4].Split(',')[0] };
                string[] s;
                if (shadow.TryGetValue(f[0], out s))
                {
                    user.Disabled = s[1].StartsWith("!") || s[1].StartsWith("*");
                    user.PasswordExpired = s[2] == "0";
                }
                users.Add(user);
            }
            return users;
        }

        public static List<LocalAccount> Groups()
        {
            List<LocalAccount> groups = new List<LocalAccount>();
            foreach (string[] f in ReadColonFile(GroupFile, 4))
            {
                int gid;
                if (int.TryParse(f[2], out gid) && gid >= FirstRegularId && gid <= LastRegularId)
                    groups.Add(new LocalAccount { Name = f[0], Id = gid, FullName = f[0], IsGroup = true });
            }
            return groups;
        }

        public static LocalAccount FindUser(string name)
        {
            return Users().Find(u => u.Name == name);
        }

        /// <summary>
        /// True when the user is a regular, enabled local account and password matches its
        /// shadow entry.
        /// </summary>
        public static bool CheckPassword(string name, string password)
        {
            LocalAccount user = FindUser(name);
            string[] s;
            if (user == null || user.Disabled || password == null || !ReadShadow().TryGetValue(name, out s))
                return false;
            string hash = s[1];
            if (hash.Length == 0 || hash.StartsWith("!") || hash.StartsWith("*"))
                return false;
            IntPtr result = crypt(password, hash);
            return result != IntPtr.Zero && Marshal.PtrToStringAnsi(result) == hash;
        }

        /// <summary>
        /// Sets a new password after checking the old one (chpasswd).
        /// </summary>
        public static bool ChangePassword(string name, string oldPassword, string newPassword)
        {
            if (!CheckPassword(name, oldPassword) || string.IsNullOrEmpty(newPassword) ||
                name.IndexOfAny(new[] { ':', '\n' }) >= 0 || newPassword.IndexOf('\n') >= 0)
                return false;
            ProcessStartInfo info = new ProcessStartInfo("chpasswd")
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(name + ":" + newPassword + "\n");
                process.StandardInput.Close();
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        internal static uint[] MachineSubAuthorities()
        {
            string id = "";
            if (File.Exists("/etc/machine-id"))
                id = File.ReadAllText("/etc/machine-id").Trim();
            if (id.Length < 24)
                id = (id + Environment.MachineName.GetHashCode().ToString("x8")).PadRight(24, '0');
            uint[] result = new uint[3];
            for (int i = 0; i < 3; i++)
                result[i] = Convert.ToUInt32(id.Substring(8 * i, 8), 16);
            return result;
        }

        private static Dictionary<string, string[]> ReadShadow()
        {
            Dictionary<string, string[]> shadow = new Dictionary<string, string[]>();
            foreach (string[] f in ReadColonFile(ShadowFile, 3))
                shadow[f[0]] = f;
            return shadow;
        }

        private static IEnumerable<string[]> ReadColonFile(string path, int minFields)
        {
            if (!File.Exists(path))
                yield break;
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (UnauthorizedAccessException)
            {
                yield break;
            }
            foreach (string line in lines)
            {
                string[] f = line.Split(':');
                if (f.Length >= minFields)
                    yield return f;
            }
        }
    }
}
