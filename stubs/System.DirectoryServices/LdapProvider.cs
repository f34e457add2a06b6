// Stand-in for System.DirectoryServices (see the csproj): LDAP://host[:port][/dn] entries live on an LDAP
// server reached through Novell.Directory.Ldap. The appSetting "DirectoryServer" (host:port) names the
// server for every domain (e.g. 127.0.0.1:389); without it the path's host is the server. A bind name that
// is not a DN (user@domain, DOMAIN\user, user) is looked up by userPrincipalName/sAMAccountName first, as a
// domain controller does. Values come back typed as ADSI gives them for the AD schema: objectGUID and
// objectSid as byte[], userAccountControl as int, pwdLastSet as long, everything else as string.
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    internal class LdapProvider : DirectoryProvider
    {
        public static readonly LdapProvider Instance = new LdapProvider();

        private static readonly string[] BinaryAttributes = { "objectguid", "objectsid" };
        private static readonly string[] IntAttributes = { "useraccountcontrol" };
        private static readonly string[] LongAttributes = { "pwdlastset" };
        private static readonly string[] DnAttributes = { "memberof", "member", "distinguishedname" };

        internal class LdapPath
        {
            public string Host;
            public int Port = LdapConnection.DEFAULT_PORT;
            public string Dn;
            public string Server;

            public string ToPath(string dn)
            {
                return "LDAP://" + Server + "/" + dn;
            }
        }

        internal static LdapPath Parse(string path)
        {
            string rest = path.Substring("LDAP://".Length);
            int slash = rest.IndexOf('/');
            LdapPath result = new LdapPath();
            string server = slash < 0 ? rest : rest.Substring(0, slash);
            result.Dn = slash < 0 ? null : Uri.UnescapeDataString(rest.Substring(slash + 1));
            result.Server = server;
            string configured = ConfigurationManager.AppSettings["DirectoryServer"];
            string hostPort = string.IsNullOrEmpty(configured) ? server : configured;
            int colon = hostPort.LastIndexOf(':');
            result.Host = colon < 0 ? hostPort : hostPort.Substring(0, colon);
            if (colon >= 0)
                result.Port = int.Parse(hostPort.Substring(colon + 1));
            if (string.IsNullOrEmpty(result.Dn))
                result.Dn = DomainToDn(server);
            return result;
        }

        /// <summary>
        /// vdc.example -> dc=vdc,dc=example (the naming context of a domain); a host given as an
        /// address or with a port names no domain and gives null.
        /// </summary>
        internal static string DomainToDn(string domain)
        {
            int colon = domain.IndexOf(':');
            if (colon >= 0 || Uri.CheckHostName(domain) == UriHostNameType.IPv4 || Uri.CheckHostName(domain) == UriHostNameType.IPv6)
                return null;
            StringBuilder dn = new StringBuilder();
            foreach (string label in domain.Split('.'))
            {
                if (dn.Length > 0)
                    dn.Append(',');
                dn.Append("dc=").Append(label);
            }
            return dn.ToString();
        }

        internal static string DnToDomain(string dn)
        {
            StringBuilder domain = new StringBuilder();
            foreach (string rdn in dn.Split(','))
            {
                string[] parts = rdn.Trim().Split('=');
                if (parts.Length == 2 && parts[0].Trim().Equals("dc", StringComparison.OrdinalIgnoreCase))
                {
                    if (domain.Length > 0)
                        domain.Append('.');
                    domain.Append(parts[1].Trim());
                }
            }
            return domain.ToString();
        }

        /// <summary>
        /// The naming contexts the server holds (rootDSE).
        /// </summary>
        internal static string[] NamingContexts(LdapConnection connection)
        {
            LdapEntry root = connection.Read("", new[] { "namingContexts" });
            LdapAttribute contexts = root.getAttribute("namingContexts");
            return contexts == null ? new string[0] : contexts.StringValueArray;
        }

        /// <summary>
        /// Ends a connection. Mono's Novell reader thread dies with an unhandled ObjectDisposedException,
        /// ending the process, when Disconnect disposes the stream it is reading: the socket is shut down
        /// first, so that the reader meets the end of the stream and stops, then the connection is closed.
        /// </summary>
        internal static void Close(LdapConnection connection)
        {
            const System.Reflection.BindingFlags Field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            object conn = typeof(LdapConnection).GetField("conn", Field).GetValue(connection);
            if (conn != null)
            {
                System.Net.Sockets.TcpClient socket = conn.GetType().GetField("socket", Field).GetValue(conn) as System.Net.Sockets.TcpClient;
                System.Threading.Thread reader = conn.GetType().GetField("reader", Field).GetValue(conn) as System.Threading.Thread;
                try
                {
                    if (socket != null && socket.Client != null)
                        socket.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                }
                catch (Exception) { }
                if (reader != null && reader != System.Threading.Thread.CurrentThread)
                    reader.Join(2000);
            }
            try
            {
                connection.Disconnect();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// A connection bound as username (anonymous when it is empty). A failed bind throws as
        /// ADSI does: "Logon failure".
        /// </summary>
        internal static LdapConnection Open(LdapPath path, string username, string password)
        {
            LdapConnection connection = new LdapConnection();
            try
            {
                connection.Connect(path.Host, path.Port);
                if (path.Dn == null)
                {
                    string[] contexts = NamingContexts(connection);
                    if (contexts.Length > 0)
                        path.Dn = contexts[0];
                }
                if (!string.IsNullOrEmpty(username))
                {
                    string bindDn = username.IndexOf('=') >= 0 ? username : FindAccountDn(connection, path.Dn, username);
                    if (bindDn == null || string.IsNullOrEmpty(password))
                        throw new DirectoryServicesCOMException("Logon failure: unknown user name or bad password.");
                    connection.Bind(LdapConnection.Ldap_V3, bindDn, password);
                }
                return connection;
            }
            catch (LdapException ex)
            {
                Close(connection);
                if (ex.ResultCode == LdapException.INVALID_CREDENTIALS)
                    throw new DirectoryServicesCOMException("Logon failure: unknown user name or bad password.", ex);
                throw new DirectoryServicesCOMException(ex.Message, ex);
            }
            catch
            {
                Close(connection);
                throw;
            }
        }

        private static string FindAccountDn(LdapConnection connection, string baseDn, string username)
        {
            string account = username;
            int backslash = account.IndexOf('\\');
            if (backslash >= 0)
                account = account.Substring(backslash + 1);
            string value = Escape(account);
            string filter = account.IndexOf('@') >= 0
                ? "(userPrincipalName=" + value + ")"
                : "(sAMAccountName=" + value + ")";
            LdapSearchResults results = connection.Search(baseDn, LdapConnection.SCOPE_SUB, filter, new[] { "1.1" }, false);
            string dn = null;
            while (results.hasMore())
            {
                LdapEntry entry = results.next();
                if (dn != null)
                    return null;
                dn = entry.DN;
            }
            return dn;
        }

        /// <summary>
        /// A domain controller takes blanks between the parts of a filter, "(&(a=1) (b=2))";
        /// the LDAP client does not, so they are dropped.
        /// </summary>
        private static string NormalizeFilter(string filter)
        {
            return System.Text.RegularExpressions.Regex.Replace(filter.Trim(), @"(?<=[)&|!(])\s+(?=\()", "");
        }

        private static string Escape(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0')
                    sb.Append('\\').Append(((int)c).ToString("x2"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private static object Convert(string name, sbyte[] raw)
        {
            byte[] bytes = new byte[raw.Length];
            Buffer.BlockCopy(raw, 0, bytes, 0, raw.Length);
            string lower = name.ToLowerInvariant();
            if (Array.IndexOf(BinaryAttributes, lower) >= 0)
                return bytes;
            string text = Encoding.UTF8.GetString(bytes);
            if (Array.IndexOf(IntAttributes, lower) >= 0)
                return int.Parse(text);
            // pwdLastSet is a long here both in search results and on a loaded entry. The
            // framework gives a long only in search results, and a COM large-integer object on a
            // loaded DirectoryEntry.
            if (Array.IndexOf(LongAttributes, lower) >= 0)
                return long.Parse(text);
            if (Array.IndexOf(DnAttributes, lower) >= 0)
                return AdDn(text);
            return text;
        }

        /// <summary>
        /// A DN as a domain controller writes it: attribute types in capitals (CN=x,DC=y).
        /// </summary>
        private static string AdDn(string dn)
        {
            return System.Text.RegularExpressions.Regex.Replace(dn, @"(^|,)\s*([A-Za-z]+)=", m => m.Groups[1].Value + m.Groups[2].Value.ToUpperInvariant() + "=");
        }

        private static IEnumerable<KeyValuePair<string, object>> Values(LdapEntry entry)
        {
            foreach (LdapAttribute attribute in entry.getAttributeSet())
            {
                foreach (sbyte[] raw in attribute.ByteValueArray)
                    yield return new KeyValuePair<string, object>(attribute.Name, Convert(attribute.Name, raw));
            }
        }

        public override List<SearchResult> Search(DirectoryEntry root, string filter, SearchScope scope, int sizeLimit)
        {
            LdapPath path = Parse(root.Path);
            LdapConnection connection = Open(path, root.Username, root.Password);
            try
            {
                LdapSearchConstraints constraints = connection.SearchConstraints;
                constraints.MaxResults = sizeLimit;
                int ldapScope = scope == SearchScope.Base ? LdapConnection.SCOPE_BASE
                              : scope == SearchScope.OneLevel ? LdapConnection.SCOPE_ONE : LdapConnection.SCOPE_SUB;
                LdapSearchResults found = connection.Search(path.Dn, ldapScope, NormalizeFilter(filter), null, false, constraints);
                List<SearchResult> results = new List<SearchResult>();
                while (found.hasMore())
                {
                    LdapEntry entry;
                    try
                    {
                        entry = found.next();
                    }
                    catch (LdapReferralException)
                    {
                        continue;
                    }
                    catch (LdapException ex)
                    {
                        if (ex.ResultCode == LdapException.SIZE_LIMIT_EXCEEDED)
                            break;
                        throw;
                    }
                    SearchResult result = new SearchResult(root, path.ToPath(entry.DN));
                    foreach (KeyValuePair<string, object> value in Values(entry))
                        result.Properties.Add(value.Key, value.Value);
                    if (!result.Properties.Contains("distinguishedname"))
                        result.Properties.Add("distinguishedname", AdDn(entry.DN));
                    result.Properties.Add("adspath", result.Path);
                    results.Add(result);
                    if (sizeLimit > 0 && results.Count >= sizeLimit)
                        break;
                }
                return results;
            }
            catch (LdapException ex)
            {
                throw new DirectoryServicesCOMException(ex.Message, ex);
            }
            finally
            {
                Close(connection);
            }
        }

        public override void Load(DirectoryEntry entry)
        {
            LdapPath path = Parse(entry.Path);
            LdapConnection connection = Open(path, entry.Username, entry.Password);
            try
            {
                LdapEntry found = connection.Read(path.Dn);
                string[] classes = null;
                foreach (KeyValuePair<string, object> value in Values(found))
                {
                    entry.LoadedProperties[value.Key].values.Add(value.Value);
                }
                LdapAttribute objectClass = found.getAttribute("objectClass");
                classes = objectClass == null ? new string[0] : objectClass.StringValueArray;
                entry.SchemaClassName = classes.Length == 0 ? null : classes[classes.Length - 1];
                entry.Name = found.DN.Split(',')[0];
            }
            catch (LdapException ex)
            {
                throw new DirectoryServicesCOMException(ex.Message, ex);
            }
            finally
            {
                Close(connection);
            }
        }

        public override List<DirectoryEntry> Children(DirectoryEntry entry)
        {
            List<DirectoryEntry> children = new List<DirectoryEntry>();
            foreach (SearchResult result in Search(entry, "(objectClass=*)", SearchScope.OneLevel, 0))
                children.Add(result.GetDirectoryEntry());
            return children;
        }

        public override DirectoryEntry NewChild(DirectoryEntry parent, string name, string schemaClassName)
        {
            LdapPath path = Parse(parent.Path);
            DirectoryEntry child = new DirectoryEntry(path.ToPath(name + "," + path.Dn), parent.Username, parent.Password);
            child.IsNew = true;
            child.Name = name;
            child.SchemaClassName = schemaClassName;
            child.LoadedProperties["objectClass"].Value = schemaClassName;
            string[] rdn = name.Split('=');
            child.LoadedProperties[rdn[0]].Value = rdn[1];
            return child;
        }

        private static LdapAttribute ToAttribute(PropertyValueCollection values)
        {
            LdapAttribute attribute = new LdapAttribute(values.PropertyName);
            foreach (object value in values)
            {
                if (value is byte[])
                {
                    byte[] bytes = (byte[])value;
                    sbyte[] raw = new sbyte[bytes.Length];
                    Buffer.BlockCopy(bytes, 0, raw, 0, bytes.Length);
                    attribute.addValue(raw);
                }
                else
                    attribute.addValue(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            return attribute;
        }

        public override void Commit(DirectoryEntry entry)
        {
            LdapPath path = Parse(entry.Path);
            LdapConnection connection = Open(path, entry.Username, entry.Password);
            try
            {
                if (entry.IsNew)
                {
                    LdapAttributeSet attributes = new LdapAttributeSet();
                    foreach (PropertyValueCollection values in entry.LoadedProperties)
                        attributes.Add(ToAttribute(values));
                    connection.Add(new LdapEntry(path.Dn, attributes));
                }
                else
                {
                    // Unlike ADSI, which writes only the properties changed since loading, every
                    // collection in LoadedProperties is replaced here. A property that was only
                    // read, and so is empty, goes as a replace with no values, which removes that
                    // attribute.
                    List<LdapModification> changes = new List<LdapModification>();
                    foreach (PropertyValueCollection values in entry.LoadedProperties)
                        changes.Add(new LdapModification(LdapModification.REPLACE, ToAttribute(values)));
                    if (changes.Count > 0)
                        connection.Modify(path.Dn, changes.ToArray());
                }
            }
            catch (LdapException ex)
            {
                throw new DirectoryServicesCOMException(ex.Message, ex);
            }
            finally
            {
                Close(connection);
            }
        }

        /// <summary>
        /// ChangePassword(old, new): binds as the entry with the old password and sets the new one.
        /// </summary>
        public override object Invoke(DirectoryEntry entry, string methodName, object[] args)
        {
            // Only ChangePassword with two arguments is carried out. The framework passes any
            // method name, such as SetPassword, on to the ADSI object.
            if (methodName != "ChangePassword" || args.Length != 2)
                throw new NotSupportedException("LDAP method " + methodName);
            LdapPath path = Parse(entry.Path);
            LdapConnection connection = Open(path, path.Dn, (string)args[0]);
            try
            {
                connection.Modify(path.Dn, new LdapModification(LdapModification.REPLACE, new LdapAttribute("userPassword", (string)args[1])));
                return null;
            }
            catch (LdapException ex)
            {
                throw new DirectoryServicesCOMException(ex.Message, ex);
            }
            finally
            {
                Close(connection);
            }
        }
    }
}
