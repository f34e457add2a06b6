// Stand-in for System.DirectoryServices (see the csproj): WinNT://MACHINE[/name] entries are this machine's
// local accounts (stubs/Advapi32 LocalAccounts): users (class "User") and groups (class "Group").
using System.Collections.Generic;
using Advapi32;

namespace System.DirectoryServices
{
    internal class WinNTProvider : DirectoryProvider
    {
        public static readonly WinNTProvider Instance = new WinNTProvider();

        private static void Split(string path, out string machine, out string name)
        {
            string rest = path.Substring("WinNT://".Length).TrimEnd('/');
            int slash = rest.IndexOf('/');
            machine = slash < 0 ? rest : rest.Substring(0, slash);
            name = slash < 0 ? null : rest.Substring(slash + 1);
            if (!LocalAccounts.IsThisMachine(machine))
                throw new DirectoryServicesCOMException("The network path was not found: " + machine);
        }

        private static DirectoryEntry ToEntry(string machine, LocalAccount account)
        {
            DirectoryEntry entry = new DirectoryEntry("WinNT://" + machine + "/" + account.Name);
            entry.Name = account.Name;
            entry.SchemaClassName = account.IsGroup ? "Group" : "User";
            PropertyCollection p = entry.LoadedProperties;
            p["ObjectSid"].Value = account.Sid;
            p["Name"].Value = account.Name;
            if (!account.IsGroup)
            {
                p["FullName"].Value = account.FullName;
                p["PasswordExpired"].Value = account.PasswordExpired ? 1 : 0;
                p["AccountDisabled"].Value = account.Disabled ? 1 : 0;
            }
            return entry;
        }

        public override void Load(DirectoryEntry entry)
        {
            string machine, name;
            Split(entry.Path, out machine, out name);
            if (name == null)
            {
                entry.Name = machine;
                entry.SchemaClassName = "Computer";
                return;
            }
            // Names match case-sensitively here. The framework's WinNT provider matches account
            // names regardless of case.
            LocalAccount account = LocalAccounts.Users().Find(u => u.Name == name) ?? LocalAccounts.Groups().Find(g => g.Name == name);
            if (account == null)
                throw new DirectoryServicesCOMException("The user name could not be found: " + name);
            DirectoryEntry loaded = ToEntry(machine, account);
            entry.Name = loaded.Name;
            entry.SchemaClassName = loaded.SchemaClassName;
            foreach (PropertyValueCollection values in loaded.LoadedProperties)
                entry.LoadedProperties[values.PropertyName].Value = values.Value;
        }

        public override List<DirectoryEntry> Children(DirectoryEntry entry)
        {
            string machine, name;
            Split(entry.Path, out machine, out name);
            List<DirectoryEntry> children = new List<DirectoryEntry>();
            if (name != null)
                return children;
            foreach (LocalAccount user in LocalAccounts.Users())
                children.Add(ToEntry(machine, user));
            foreach (LocalAccount group in LocalAccounts.Groups())
                children.Add(ToEntry(machine, group));
            return children;
        }

        public override DirectoryEntry NewChild(DirectoryEntry parent, string name, string schemaClassName)
        {
            throw new NotSupportedException("Local accounts are added by the machine's administrator (useradd).");
        }

        /// <summary>
        /// Changed properties are dropped here. The framework's WinNT provider writes them to the
        /// local account.
        /// </summary>
        public override void Commit(DirectoryEntry entry) { }

        public override object Invoke(DirectoryEntry entry, string methodName, object[] args)
        {
            string machine, name;
            Split(entry.Path, out machine, out name);
            if (methodName == "ChangePassword" && name != null && args.Length == 2)
            {
                if (!LocalAccounts.ChangePassword(name, (string)args[0], (string)args[1]))
                    throw new DirectoryServicesCOMException("The specified network password is not correct.");
                return null;
            }
            throw new NotSupportedException("WinNT method " + methodName);
        }

        public override List<SearchResult> Search(DirectoryEntry root, string filter, SearchScope scope, int sizeLimit)
        {
            throw new NotSupportedException("The WinNT provider does not search.");
        }
    }
}
