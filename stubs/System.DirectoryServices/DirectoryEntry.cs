// Stand-in for System.DirectoryServices (see the csproj): an entry named by an ADSI path, LDAP://... or WinNT://...
using System.Collections.Generic;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        private PropertyCollection properties;

        public DirectoryEntry(string path) : this(path, null, null) { }

        public DirectoryEntry(string path, string username, string password)
        {
            Path = path;
            Username = username;
            Password = password;
            Provider = DirectoryProvider.For(path);
        }

        public string Path { get; private set; }
        public string Username { get; set; }
        public string Password { get; set; }

        internal DirectoryProvider Provider { get; private set; }

        /// <summary>
        /// The entry's own name: the account name of a WinNT entry, the first RDN of an LDAP entry.
        /// </summary>
        public string Name { get; internal set; }

        public string SchemaClassName { get; internal set; }

        /// <summary>
        /// The entry's objectGUID (Guid.Empty when it has none).
        /// </summary>
        public Guid Guid
        {
            get
            {
                byte[] id = Properties["objectGUID"].Value as byte[];
                return id != null && id.Length == 16 ? new Guid(id) : Guid.Empty;
            }
        }

        /// <summary>
        /// Loaded from the directory on first use (an entry made by Children.Add starts empty).
        /// </summary>
        public PropertyCollection Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new PropertyCollection();
                    if (!IsNew)
                        Provider.Load(this);
                }
                return properties;
            }
        }

        internal PropertyCollection LoadedProperties
        {
            get
            {
                if (properties == null)
                    properties = new PropertyCollection();
                return properties;
            }
        }

        internal bool IsNew { get; set; }

        public DirectoryEntries Children { get { return new DirectoryEntries(this); } }

        /// <summary>
        /// Runs an ADSI method of the entry; ChangePassword(oldPassword, newPassword) is served.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            return Provider.Invoke(this, methodName, args);
        }

        /// <summary>
        /// Writes a new entry (made by Children.Add) or the changed properties to the directory.
        /// </summary>
        public void CommitChanges()
        {
            Provider.Commit(this);
            IsNew = false;
        }

        public void Close() { }

        public void Dispose() { Close(); }
    }

    /// <summary>
    /// Searches below an LDAP:// entry with an LDAP filter.
    /// </summary>
    public class DirectorySearcher : IDisposable
    {
        public DirectorySearcher() : this(null) { }

        public DirectorySearcher(DirectoryEntry searchRoot)
        {
            SearchRoot = searchRoot;
            Filter = "(objectClass=*)";
            SearchScope = SearchScope.Subtree;
        }

        public DirectoryEntry SearchRoot { get; set; }
        public string Filter { get; set; }
        public SearchScope SearchScope { get; set; }

        public SearchResult FindOne()
        {
            List<SearchResult> results = SearchRoot.Provider.Search(SearchRoot, Filter, SearchScope, 1);
            return results.Count == 0 ? null : results[0];
        }

        public SearchResultCollection FindAll()
        {
            return new SearchResultCollection(SearchRoot.Provider.Search(SearchRoot, Filter, SearchScope, 0));
        }

        public void Dispose() { }
    }

    internal abstract class DirectoryProvider
    {
        public static DirectoryProvider For(string path)
        {
            if (path != null && path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
                return LdapProvider.Instance;
            if (path != null && path.StartsWith("WinNT://", StringComparison.OrdinalIgnoreCase))
                return WinNTProvider.Instance;
            throw new DirectoryServicesCOMException("Unknown error (0x80005000): the path '" + path + "' names no provider.");
        }

        public abstract void Load(DirectoryEntry entry);
        public abstract List<DirectoryEntry> Children(DirectoryEntry entry);
        public abstract DirectoryEntry NewChild(DirectoryEntry parent, string name, string schemaClassName);
        public abstract void Commit(DirectoryEntry entry);
        public abstract object Invoke(DirectoryEntry entry, string methodName, object[] args);
        public abstract List<SearchResult> Search(DirectoryEntry root, string filter, SearchScope scope, int sizeLimit);
    }
}
