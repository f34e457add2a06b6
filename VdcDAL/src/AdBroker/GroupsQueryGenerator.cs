/*
 * Builds an LDAP filter that matches groups by any name in a list. It also provides the
 * filter-value escaping that the broker commands apply to user-supplied names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VdcDAL.AdBroker
{
    public class GroupsQueryGenerator
    {
        private const string _startText = "(&(objectCategory=group)(|";

        private readonly List<string> _groupNames = new List<string>();

        internal GroupsQueryGenerator()
        {
            
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, and does not remove duplicates as
        /// AddGroup does.
        /// </summary>
        internal GroupsQueryGenerator(List<string> groupNames)
        {
            _groupNames = groupNames;
        }

        internal void AddGroup(string groupName)
        {
            if (!_groupNames.Contains(groupName))
            {
                _groupNames.Add(groupName);
            }
        }

        internal string Query
        {
            get
            {
                var builder = new StringBuilder(_startText);
                foreach (string groupName in _groupNames)
                {
                    // Only the part before '@' is used, then escaped: names "g1@dom" and "a(b"
                    // give (&(objectCategory=group)(|(name=g1)(name=a\28b))).
                    builder.AppendFormat("(name={0})", EscapeFilterValue(groupName.Split('@')[0]));
                }
                builder.Append("))");

                return builder.ToString();
            }
        }

        internal bool HasValues
        {
            // Callers check this before querying, since an empty list yields a filter with an
            // empty OR.
            get { return _groupNames.Count != 0; }
        }

        /// <summary>
        ///  Escapes the characters that have a special meaning inside an LDAP filter value.
        /// </summary>
        internal static string EscapeFilterValue(string value)
        {
            // Null stays null. Otherwise backslash, '*', '(', ')' and NUL become \5c, \2a, \28,
            // \29 and \00, so "a*b" becomes "a\2ab" and is matched literally.
            if (value == null)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }
            return builder.ToString();
        }
    }
}
