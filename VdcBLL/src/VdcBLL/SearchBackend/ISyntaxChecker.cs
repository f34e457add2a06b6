namespace VdcBLL.SearchBackend{
    
    public interface ISyntaxChecker
    {
        /// <summary>
        /// analyzes the searchText and returns a list of legal components that
        /// may be added to the end - if the final flag is set to true, ends the
        /// search and returns its current state syntax state - i.e with a button pressed this
        /// is the SEARCH element (signifies the user wants to search) can be used to return a full 
        /// syntax that is then converted to a search query (len should be 0)
        /// if end is not set , use getCompletion function
        /// </summary>
        SyntaxContainer analyzeSyntaxState(string searchText, bool final);

        /// <summary>
        /// gets the list of completable elements to try to decode the partization situation
        /// usually this function will be called during typing
        /// </summary>
        SyntaxContainer getCompletion(string searchText);


        /// <summary>
        /// Creates a query from a syntax
        /// </summary>
        string generateQueryFromSyntaxContainer(SyntaxContainer syntax);
    }

#if false // one copy is built: PagingType, SearchObjects, SyntaxObjectType and valueValidationFunction stand in src/Enums.cs and src/IConditionValueAutoCompleter.cs
    /// <summary>
    /// Range and Offset are the two paging modes a generated query may use.
    /// </summary>
    public enum PagingType
    {
        Range,
        Offset
    }
    public static class SearchObjects
    {
        /// <summary>
        /// Each kind has a singular and a plural name; data centers and storage have only a
        /// singular one.
        /// </summary>
        public const string VDS_OBJ_NAME = "HOST";
        public const string VDS_PLU_OBJ_NAME = "HOSTS";
        public const string VM_OBJ_NAME = "VM";
        public const string VM_PLU_OBJ_NAME = "VMS";
        public const string AUDIT_OBJ_NAME = "EVENT";
        public const string AUDIT_PLU_OBJ_NAME = "EVENTS";
        public const string AD_USER_OBJ_NAME = "ADUSER";
        public const string AD_USER_PLU_OBJ_NAME = "ADUSERS";
        public const string AD_GROUP_OBJ_NAME = "ADGROUP";
        public const string AD_GROUP_PLU_OBJ_NAME = "ADGROUPS";
        public const string TEMPLATE_OBJ_NAME = "TEMPLATE";
        public const string TEMPLATE_PLU_OBJ_NAME = "TEMPLATES";
        public const string VDC_USER_OBJ_NAME = "USER";
        public const string VDC_USER_PLU_OBJ_NAME = "USERS";
        public const string VDC_POOL_OBJ_NAME = "POOL";
        public const string VDC_POOL_PLU_OBJ_NAME = "POOLS";
        public const string VDC_CLUSTER_OBJ_NAME = "CLUSTER";
        public const string VDC_CLUSTER_PLU_OBJ_NAME = "CLUSTERS";
        public const string VDC_STORAGE_POOL_OBJ_NAME = "DATACENTER";
        public const string VDC_STORAGE_DOMAIN_OBJ_NAME = "STORAGE";
    }

    /// <summary>
    /// Token kinds in the order a search string is parsed, from BEGIN to END; the order is the
    /// grammar.
    /// </summary>
    public enum SyntaxObjectType
    {
        /// <summary>
        /// BEGIN and END only bracket a parse; they match no typed text.
        /// </summary>
        BEGIN,
        SEARCH_OBJECT,
        COLON,
        CROSS_REF_OBJ,
        DOT,
        CONDITION_FIELD,
        CONDITION_RELATION,
        CONDITION_VALUE,
        OR,
        AND,
        SORTBY,
        SORT_FIELD,
        SORT_DIRECTION,
        /// <summary>
        /// PAGE is the keyword and PAGE_VALUE the number after it.
        /// </summary>
        PAGE,
        PAGE_VALUE,
        END
    };

    /// <summary>
    /// Returns true when value is acceptable for the named field; a false result rejects the
    /// condition value.
    /// </summary>
    public delegate bool valueValidationFunction(string field,string  value);

#endif
}
