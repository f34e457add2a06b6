using System;
using System.Collections.Generic;
using System.Text;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Syntax checker of the directory searches ("ADUSER: allnames=jo*", "ADGROUP: name=admins").
    /// The text is parsed by the common SyntaxChecker (the directory objects have their own
    /// condition fields there); only ADUSER(S) and ADGROUP(S) are accepted as search objects, and
    /// the query made is an LDAP filter for the directory broker, e.g.
    /// (&amp;(objectClass=user)(objectCategory=person)(givenname=jo*)).
    /// </summary>
    public class ADSyntaxChecker : ISyntaxChecker
    {
        private readonly SyntaxChecker mSyntaxChecker;

        public ADSyntaxChecker()
        {
            mSyntaxChecker = new SyntaxChecker(100, true);
        }

        private static bool isUserSearch(string searchObj)
        {
            return searchObj == SearchObjects.AD_USER_OBJ_NAME || searchObj == SearchObjects.AD_USER_PLU_OBJ_NAME;
        }

        private static bool isGroupSearch(string searchObj)
        {
            return searchObj == SearchObjects.AD_GROUP_OBJ_NAME || searchObj == SearchObjects.AD_GROUP_PLU_OBJ_NAME;
        }

        public SyntaxContainer analyzeSyntaxState(string searchText, bool final)
        {
            SyntaxContainer syntax = mSyntaxChecker.analyzeSyntaxState(searchText, final);
            // Only an error-free parse is checked further. The first syntax object is the search
            // object, and the error spans its text.
            if (syntax.Error == SyntaxError.NO_ERROR && syntax.First != null)
            {
                string searchObj = syntax.First.Value.Body;
                if (!isUserSearch(searchObj) && !isGroupSearch(searchObj))
                {
                    syntax.setErr(SyntaxError.INVALID_SEARCH_OBJECT, syntax.First.Value.Pos[0], syntax.First.Value.Pos[1]);
                }
            }
            return syntax;
        }

        public SyntaxContainer getCompletion(string searchText)
        {
            return mSyntaxChecker.getCompletion(searchText);
        }

        /// <summary>
        /// Value characters that have a meaning in an LDAP filter are escaped; '*' stays a wildcard.
        /// </summary>
        private static string escapeValue(string value)
        {
            // The backslash is replaced first, or the backslashes added by the later replacements
            // would be escaped again: "a(b" gives "a\28b", not "a\5c28b".
            return value.Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29");
        }

        public string generateQueryFromSyntaxContainer(SyntaxContainer syntax)
        {
            string query = string.Empty;
            // An invalid or empty search gives an empty query.
            if (!syntax.valid || syntax.First == null)
            {
                return query;
            }
            string searchObj = syntax.First.Value.Body;
            bool isUser = isUserSearch(searchObj);
            IConditionFieldAutoCompleter fieldAC = new SearchObjectAutoCompleter(true).getFieldAutoCompleter(searchObj);

            LinkedList<string> conditions = new LinkedList<string>();
            for (LinkedListNode<SyntaxObject> node = syntax.First; node != null; node = node.Next)
            {
                switch (node.Value.Type)
                {
                    case SyntaxObjectType.AND:
                    case SyntaxObjectType.OR:
                        conditions.AddLast(node.Value.Body);
                        break;
                    case SyntaxObjectType.CONDITION_VALUE:
                        // A bare value ("ADUSER: jo*") is matched with "=" on ALLNAMES for users
                        // and on NAME for groups.
                        string field = isUser ? "ALLNAMES" : "NAME";
                        string relation = "=";
                        if (node.Previous.Value.Type == SyntaxObjectType.CONDITION_RELATION)
                        {
                            relation = node.Previous.Value.Body;
                            // The field is taken only when it stands right before a relation.
                            if (node.Previous.Previous.Value.Type == SyntaxObjectType.CONDITION_FIELD)
                            {
                                field = node.Previous.Previous.Value.Body;
                            }
                        }
                        string value = escapeValue(node.Value.Body);
                        string condition;
                        if (field == "ALLNAMES")
                        {
                            // ALLNAMES matches when any of given name, surname or account name
                            // does.
                            condition = string.Format("(|(givenname={0})(sn={0})(samaccountname={0}))", value);
                        }
                        else
                        {
                            condition = string.Format("({0}={1})", fieldAC.getDbFieldName(field), value);
                        }
                        // Only "!=" changes the filter. It wraps the whole condition, so a negated
                        // ALLNAMES matches none of the three names.
                        if (relation == "!=")
                        {
                            condition = string.Format("(!{0})", condition);
                        }
                        conditions.AddLast(condition);
                        break;
                }
            }

            // AND binds before OR, as in the SQL search; what is left is and-ed
            foreach (string symbol in new string[] { "AND", "OR" })
            {
                // Each pass folds "x OP y" into one node: "a AND b OR c" becomes "(&ab)", OR, "c",
                // and then "(|(&ab)c)".
                LinkedListNode<string> node = conditions.First;
                while (node != null)
                {
                    if (node.Value == symbol && node.Previous != null && node.Next != null)
                    {
                        node.Previous.Value = string.Format("({0}{1}{2})", symbol == "AND" ? "&" : "|", node.Previous.Value, node.Next.Value);
                        conditions.Remove(node.Next);
                        LinkedListNode<string> previous = node.Previous;
                        conditions.Remove(node);
                        // Stepping back to the merged node lets the next connective use it as its
                        // left side: "a AND b AND c" gives "(&(&ab)c)".
                        node = previous;
                    }
                    node = node.Next;
                }
            }

            // Conditions left side by side are and-ed by this outer "&". With none, every user or
            // group matches.
            StringBuilder filter = new StringBuilder(isUser ? "(&(objectClass=user)(objectCategory=person)" : "(&(objectClass=group)");
            foreach (string condition in conditions)
            {
                filter.Append(condition);
            }
            filter.Append(")");
            query = filter.ToString();
            return query;
        }
    }
}
