// Stand-in for System.DirectoryServices.ActiveDirectory (see the csproj): a domain is a naming context
// (dc=...) that the directory server holds; the forest is every domain that server holds.
using System.Collections;
using System.Collections.Generic;
using Novell.Directory.Ldap;

namespace System.DirectoryServices.ActiveDirectory
{
    public enum DirectoryContextType
    {
        Domain = 0,
        Forest = 1,
        DirectoryServer = 2,
        ConfigurationSet = 3,
        ApplicationPartition = 4
    }

    public class DirectoryContext
    {
        public DirectoryContext(DirectoryContextType contextType, string name)
        {
            ContextType = contextType;
            Name = name;
        }

        public DirectoryContextType ContextType { get; private set; }
        public string Name { get; private set; }
    }

    public class ActiveDirectoryObjectNotFoundException : Exception
    {
        public ActiveDirectoryObjectNotFoundException(string message) : base(message) { }
    }

    public class Domain
    {
        private Domain(string name) { Name = name; }

        public string Name { get; private set; }

        /// <summary>
        /// The domain when the directory server holds its naming context; throws otherwise.
        /// </summary>
        public static Domain GetDomain(DirectoryContext context)
        {
            // Unlike the framework, which ignores nothing about the context type and locates a
            // domain controller for the name, this asks the DirectoryServer appSetting's server,
            // or the host named by the domain, whether it holds that naming context.
            foreach (string domain in Forest.ServedDomains(context.Name))
            {
                if (string.Equals(domain, context.Name, StringComparison.OrdinalIgnoreCase))
                    return new Domain(domain);
            }
            throw new ActiveDirectoryObjectNotFoundException("The specified domain does not exist or cannot be contacted: " + context.Name);
        }

        public override bool Equals(object obj)
        {
            Domain other = obj as Domain;
            return other != null && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() { return Name.ToLowerInvariant().GetHashCode(); }
    }

    public class DomainCollection : ReadOnlyCollectionBase
    {
        internal DomainCollection(IEnumerable<Domain> domains)
        {
            foreach (Domain domain in domains)
                InnerList.Add(domain);
        }

        public bool Contains(Domain domain) { return InnerList.Contains(domain); }

        public Domain this[int index] { get { return (Domain)InnerList[index]; } }
    }

    public class Forest
    {
        private readonly List<Domain> domains;

        private Forest(List<Domain> domains) { this.domains = domains; }

        public DomainCollection Domains { get { return new DomainCollection(domains); } }

        /// <summary>
        /// The domains held by the directory server (appSetting DirectoryServer).
        /// </summary>
        public static Forest GetCurrentForest()
        {
            List<Domain> domains = new List<Domain>();
            foreach (string name in ServedDomains("localhost"))
                domains.Add(Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, name)));
            return new Forest(domains);
        }

        internal static List<string> ServedDomains(string server)
        {
            LdapProvider.LdapPath path = LdapProvider.Parse("LDAP://" + server);
            LdapConnection connection = new LdapConnection();
            try
            {
                connection.Connect(path.Host, path.Port);
                List<string> result = new List<string>();
                foreach (string context in LdapProvider.NamingContexts(connection))
                    result.Add(LdapProvider.DnToDomain(context));
                return result;
            }
            catch (LdapException ex)
            {
                throw new ActiveDirectoryObjectNotFoundException(ex.Message);
            }
            finally
            {
                LdapProvider.Close(connection);
            }
        }
    }
}
