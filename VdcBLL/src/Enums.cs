/*
 * Holds the searchable object names and the codes that the search-text parser reports.
 * SearchObjects keeps upper-case singular and plural names. SyntaxError lists error kinds.
 * SyntaxObjectType lists the kinds of word a query is split into, which SyntaxContainer records
 * per word and reads back to decide what may follow.
 */
using System;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// SyntaxContainer.getObjSingularName folds each plural into its singular, so "VMS" and "VM"
    /// count as one object in cross-reference lists.
    /// </summary>
    public static class SearchObjects
    {
        public const string  VDS_OBJ_NAME = "HOST";
        public const string  VDS_PLU_OBJ_NAME  = "HOSTS";

        public const string  VM_OBJ_NAME  = "VM";
        public const string  VM_PLU_OBJ_NAME  = "VMS";

        public const string  AUDIT_OBJ_NAME  = "EVENT";
        public const string  AUDIT_PLU_OBJ_NAME  = "EVENTS";

        public const string  AD_USER_OBJ_NAME  = "ADUSER";
        public const string  AD_USER_PLU_OBJ_NAME  = "ADUSERS";

        public const string AD_GROUP_OBJ_NAME = "ADGROUP";
        public const string AD_GROUP_PLU_OBJ_NAME = "ADGROUPS";

        public const string  TEMPLATE_OBJ_NAME  = "TEMPLATE";
        public const string  TEMPLATE_PLU_OBJ_NAME  = "TEMPLATES";

        public const string  VDC_USER_OBJ_NAME  = "USER";
        public const string  VDC_USER_PLU_OBJ_NAME  = "USERS";

        public const string VDC_POOL_OBJ_NAME = "POOL";
        public const string VDC_POOL_PLU_OBJ_NAME = "POOLS";

        public const string VDC_CLUSTER_OBJ_NAME = "CLUSTER";
        public const string VDC_CLUSTER_PLU_OBJ_NAME = "CLUSTERS";

        /// <summary>
        /// These two have no plural, and getObjSingularName returns them unchanged.
        /// </summary>
        public const string VDC_STORAGE_POOL_OBJ_NAME = "DATACENTER";
        public const string VDC_STORAGE_DOMAIN_OBJ_NAME = "STORAGE";
    }

	/// <summary>
	/// SyntaxContainer.setErr stores one of these with start and end positions and marks the
	/// container invalid.
	/// </summary>
	public enum SyntaxError {
		NO_ERROR,INVALID_SEARCH_OBJECT, COLON_BEFORE_SEARCH_OBJECT,
		COLON_NOT_NEXT_TO_SEARCH_OBJECT,INVALID_CONDITION_FILED_OR_SORTBY,
		INVALID_CONDITION_RELATION, INVALID_CONDITION_VALUE, INVALID_SORT_FIELD,
		INVALID_SORT_DIRECTION, NOTHING_COMES_AFTER_PAGE_VALUE, CONDITION_CANT_CREATE_RRELATIONS_AC,
		DOT_NOT_NEXT_TO_CROSS_REF_OBJ, INVALID_POST_COLON_PHRASE, INVALID_POST_CONDITION_VALUE_PHRASE,
		CANT_GET_CONDITION_FIELD_AC ,CANT_GET_CONDITION_RELATIONS_AC,INVALID_CONDITION_FILED 
        ,UNIDENTIFIED_STATE, INVALID_POST_OR_AND_PHRASE ,INVALID_POST_CROSS_REF_OBJ ,
        FREE_TEXT_ALLOWED_ONCE_PER_OBJ,INVALID_CHARECTER, INVALID_PAGE_FEILD
    };

    /// <summary>
    /// sort direction, a search object and ordering column - aka syntax objects.
    /// Each a syntax object has grammar rules and types.
    /// Ex of a types we probes are 'cross reference object' and 'post condition value phrase'.
    /// </summary>
    public enum SyntaxObjectType {
        /// <summary>
        /// getState reports BEGIN while no word is recorded, and getPreviousSyntaxObjectType
        /// returns END when asked to step back past the first word.
        /// </summary>
        BEGIN, 
        SEARCH_OBJECT,COLON, CROSS_REF_OBJ, DOT,
        CONDITION_FIELD, CONDITION_RELATION, CONDITION_VALUE, OR, AND,
        SORTBY, SORT_FIELD, SORT_DIRECTION, 
        PAGE, PAGE_VALUE,
        END
    };

    public enum PagingType { Range, Offset };
}
