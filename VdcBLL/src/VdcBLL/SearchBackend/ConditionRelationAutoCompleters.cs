namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Relations of text fields (and of a cross-reference object's free text): equal, not equal.
    /// A value holding '*' turns them into LIKE / NOT LIKE when the SQL is made.
    /// </summary>
    public class StringConditionRelationAutoCompleter : BaseAutoCompleter
    {
        public StringConditionRelationAutoCompleter()
            : base(new string[] { "=", "!=" })
        {
        }
    }

    /// <summary>
    /// Relations of numeric and enumerated fields (an enum field compares by its number, e.g.
    /// "severity > warning").
    /// </summary>
    public class NumericConditionRelationAutoCompleter : BaseAutoCompleter
    {
        public NumericConditionRelationAutoCompleter()
            : base(new string[] { "=", "!=", "<", ">", "<=", ">=" })
        {
        }
    }

    /// <summary>
    /// Relations of date fields: "=" means that whole day (BaseConditionFieldAutoCompleter.formatValue
    /// makes it a BETWEEN), "&lt;" before, "&gt;" after.
    /// </summary>
    public class TimeConditionRelationAutoCompleter : BaseAutoCompleter
    {
        public TimeConditionRelationAutoCompleter()
            : base(new string[] { "=", "!=", "<", ">" })
        {
        }
    }

    /// <summary>
    /// The tag field only takes "=": formatValue turns it into IN (the tag and its children).
    /// </summary>
    public class TagConditionRelationAutoCompleter : BaseAutoCompleter
    {
        public TagConditionRelationAutoCompleter()
            : base("=")
        {
        }
    }
}
