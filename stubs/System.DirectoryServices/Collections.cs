// Stand-in for System.DirectoryServices (see the csproj): the property and result collections.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices
{
    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }

    public class DirectoryServicesCOMException : System.Runtime.InteropServices.COMException
    {
        public DirectoryServicesCOMException(string message) : base(message) { }
        public DirectoryServicesCOMException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// The values of one property of a directory entry; Value is the single value (or null).
    /// </summary>
    public class PropertyValueCollection : IEnumerable
    {
        internal readonly List<object> values = new List<object>();

        public string PropertyName { get; private set; }

        internal PropertyValueCollection(string name) { PropertyName = name; }

        public object Value
        {
            get { return values.Count == 0 ? null : values.Count == 1 ? values[0] : values.ToArray(); }
            set
            {
                values.Clear();
                if (value != null)
                    values.Add(value);
            }
        }

        public int Count { get { return values.Count; } }

        public object this[int index] { get { return values[index]; } }

        public IEnumerator GetEnumerator() { return values.GetEnumerator(); }
    }

    /// <summary>
    /// An entry's properties by name (case-insensitive).
    /// </summary>
    public class PropertyCollection : IEnumerable
    {
        internal readonly Dictionary<string, PropertyValueCollection> properties =
            new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                PropertyValueCollection values;
                if (!properties.TryGetValue(propertyName, out values))
                {
                    values = new PropertyValueCollection(propertyName);
                    properties.Add(propertyName, values);
                }
                return values;
            }
        }

        public bool Contains(string propertyName)
        {
            PropertyValueCollection values;
            return properties.TryGetValue(propertyName, out values) && values.Count > 0;
        }

        public ICollection PropertyNames { get { return properties.Keys; } }

        public IEnumerator GetEnumerator() { return properties.Values.GetEnumerator(); }
    }

    /// <summary>
    /// The values of one property of a search result.
    /// </summary>
    public class ResultPropertyValueCollection : IEnumerable
    {
        private readonly List<object> values;

        internal ResultPropertyValueCollection(List<object> values) { this.values = values; }

        public object this[int index] { get { return values[index]; } }

        public int Count { get { return values.Count; } }

        public bool Contains(object value) { return values.Contains(value); }

        public IEnumerator GetEnumerator() { return values.GetEnumerator(); }
    }

    /// <summary>
    /// A search result's properties by lower-case name; a property the entry lacks gives an empty
    /// collection.
    /// </summary>
    public class ResultPropertyCollection : IEnumerable
    {
        internal readonly Dictionary<string, List<object>> properties =
            new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

        public ResultPropertyValueCollection this[string name]
        {
            get
            {
                List<object> values;
                return new ResultPropertyValueCollection(properties.TryGetValue(name, out values) ? values : new List<object>());
            }
        }

        public bool Contains(string propertyName) { return properties.ContainsKey(propertyName); }

        public ICollection PropertyNames { get { return properties.Keys; } }

        public int Count { get { return properties.Count; } }

        internal void Add(string name, object value)
        {
            List<object> values;
            if (!properties.TryGetValue(name, out values))
            {
                values = new List<object>();
                properties.Add(name.ToLowerInvariant(), values);
            }
            values.Add(value);
        }

        public IEnumerator GetEnumerator() { return properties.Values.GetEnumerator(); }
    }

    public class SearchResult
    {
        private readonly DirectoryEntry searchRoot;

        internal SearchResult(DirectoryEntry searchRoot, string path)
        {
            this.searchRoot = searchRoot;
            Path = path;
            Properties = new ResultPropertyCollection();
        }

        public string Path { get; private set; }

        public ResultPropertyCollection Properties { get; private set; }

        /// <summary>
        /// The entry of this result, opened with the credentials of the search.
        /// </summary>
        public DirectoryEntry GetDirectoryEntry()
        {
            return new DirectoryEntry(Path, searchRoot.Username, searchRoot.Password);
        }
    }

    public class SearchResultCollection : IEnumerable, IDisposable
    {
        private readonly List<SearchResult> results;

        internal SearchResultCollection(List<SearchResult> results) { this.results = results; }

        public int Count { get { return results.Count; } }

        public SearchResult this[int index] { get { return results[index]; } }

        public IEnumerator GetEnumerator() { return results.GetEnumerator(); }

        /// <summary>
        /// Empty here, since the results are already in memory. The framework's collection frees
        /// its native search handle.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>
    /// The children of an entry: the local accounts of a WinNT:// machine entry, or the entries
    /// one level below an LDAP:// entry.
    /// </summary>
    public class DirectoryEntries : IEnumerable
    {
        private readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent) { this.parent = parent; }

        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return parent.Provider.NewChild(parent, name, schemaClassName);
        }

        public IEnumerator GetEnumerator()
        {
            return parent.Provider.Children(parent).GetEnumerator();
        }
    }
}
