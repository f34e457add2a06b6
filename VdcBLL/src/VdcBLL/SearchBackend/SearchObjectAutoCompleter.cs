using System;
using System.Collections.Generic;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// The search objects ("Vms", "Hosts", "Events" ...) and what the syntax checker needs to know
    /// of each: its condition fields, the objects it may cross-reference, and the tables of the
    /// database schema (VdcDAL/db/create_views.sql) the SQL is made from: the table searched
    /// (the *_with_tags view where the object has tags), the table rows are returned from, its
    /// primary key, its default sort and the joins to the cross-referenced objects.
    /// Every method takes an object name in singular or plural form, in any case.
    /// </summary>
    public class SearchObjectAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        /// <summary>
        /// All four maps are keyed by the singular, upper case object name that getSingularName
        /// returns. mJoins is keyed by two such names joined with ".".
        /// </summary>
        private readonly Dictionary<string, IConditionFieldAutoCompleter> mFieldACs = new Dictionary<string, IConditionFieldAutoCompleter>();
        private readonly Dictionary<string, IAutoCompleter> mCrossRefACs = new Dictionary<string, IAutoCompleter>();
        private readonly Dictionary<string, string[]> mTables = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string> mJoins = new Dictionary<string, string>();
        private readonly IAutoCompleter mObjectRelationshipAC = new StringConditionRelationAutoCompleter();

        /// <param name="hasDesktop">the licence has desktops: pools are searched too</param>
        public SearchObjectAutoCompleter(bool hasDesktop)
        {
            // Only names added before buildCompletions are offered as completions.
            mVerbs.Add(SearchObjects.VM_PLU_OBJ_NAME, SearchObjects.VM_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_PLU_OBJ_NAME, SearchObjects.TEMPLATE_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_PLU_OBJ_NAME, SearchObjects.AUDIT_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_PLU_OBJ_NAME, SearchObjects.VDC_USER_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME, SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_STORAGE_POOL_OBJ_NAME, SearchObjects.VDC_STORAGE_POOL_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            // Pools are a search object only with desktops. Their field completer and tables are
            // registered either way, so lookups by name still find them.
            if (hasDesktop)
            {
                mVerbs.Add(SearchObjects.VDC_POOL_PLU_OBJ_NAME, SearchObjects.VDC_POOL_PLU_OBJ_NAME);
            }
            // directory objects (searched by the ADSyntaxChecker)
            mVerbs.Add(SearchObjects.AD_USER_OBJ_NAME, SearchObjects.AD_USER_OBJ_NAME);
            mVerbs.Add(SearchObjects.AD_GROUP_OBJ_NAME, SearchObjects.AD_GROUP_OBJ_NAME);
            // This is built between the two groups; moving the call below the singular names would
            // offer both forms.
            buildCompletions();
            // singular forms are valid, but not offered
            mVerbs.Add(SearchObjects.VM_OBJ_NAME, SearchObjects.VM_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_OBJ_NAME, SearchObjects.TEMPLATE_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_OBJ_NAME, SearchObjects.AUDIT_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_OBJ_NAME, SearchObjects.VDC_USER_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, SearchObjects.VDC_CLUSTER_OBJ_NAME);
            if (hasDesktop)
            {
                mVerbs.Add(SearchObjects.VDC_POOL_OBJ_NAME, SearchObjects.VDC_POOL_OBJ_NAME);
            }

            // mFieldACs decides what counts as singular: getSingularName strips a plural S only
            // when the rest is a key here. An object missing here is therefore not found in the
            // other maps by its plural either.
            mFieldACs.Add(SearchObjects.VM_OBJ_NAME, new VmConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDS_OBJ_NAME, new VdsConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.AUDIT_OBJ_NAME, new AuditLogConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.TEMPLATE_OBJ_NAME, new VmTemplateConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDC_USER_OBJ_NAME, new UserConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDC_POOL_OBJ_NAME, new PoolConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, new ClusterConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDC_STORAGE_POOL_OBJ_NAME, new StoragePoolFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, new StorageDomainFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.AD_USER_OBJ_NAME, new AdUserConditionFieldAutoCompleter());
            mFieldACs.Add(SearchObjects.AD_GROUP_OBJ_NAME, new AdGroupConditionFieldAutoCompleter());

            // Pools and the directory objects have no cross-reference completer, so
            // isCrossReferece is false for them.
            mCrossRefACs.Add(SearchObjects.VM_OBJ_NAME, new VmCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.VDS_OBJ_NAME, new VdsCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.AUDIT_OBJ_NAME, new AuditCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.TEMPLATE_OBJ_NAME, new TemplateCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.VDC_USER_OBJ_NAME, new UserCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, new ClusterCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.VDC_STORAGE_POOL_OBJ_NAME, new StoragePoolCrossRefAutoCompleter());
            mCrossRefACs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, new StorageDomainCrossRefAutoCompleter());

            // object: table searched, table returned, primary key, default sort
            mTables.Add(SearchObjects.VM_OBJ_NAME, new string[] { "vms_with_tags", "vms", "vm_guid", "vm_name ASC" });
            mTables.Add(SearchObjects.VDS_OBJ_NAME, new string[] { "vds_with_tags", "vds", "vds_id", "vds_name ASC" });
            mTables.Add(SearchObjects.AUDIT_OBJ_NAME, new string[] { "audit_log", "audit_log", "audit_log_id", "audit_log_id DESC" });
            mTables.Add(SearchObjects.TEMPLATE_OBJ_NAME, new string[] { "vm_templates_view", "vm_templates_view", "vmt_guid", "name ASC" });
            mTables.Add(SearchObjects.VDC_USER_OBJ_NAME, new string[] { "vdc_users_with_tags", "vdc_users", "user_id", "name ASC" });
            mTables.Add(SearchObjects.VDC_POOL_OBJ_NAME, new string[] { "vm_pools_with_tags", "vm_pools_view", "vm_pool_id", "vm_pool_name ASC" });
            mTables.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, new string[] { "vds_groups_view", "vds_groups_view", "vds_group_id", "name ASC" });
            mTables.Add(SearchObjects.VDC_STORAGE_POOL_OBJ_NAME, new string[] { "storage_pool", "storage_pool", "id", "name ASC" });
            mTables.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, new string[] { "storage_domains", "storage_domains", "id", "storage_name ASC" });

            // The literal names must equal the singular names getSingularName returns, or
            // getInnerJoin never finds the join. A join is one way, so VM.HOST and HOST.VM are
            // separate entries. The left side is always the searched table of the first object.
            // LEFT OUTER keeps a searched row that has no related row, and a searched row comes
            // back once for each related row that matches.
            addJoin("VM", "HOST", "LEFT OUTER JOIN vds_with_tags ON vms_with_tags.run_on_vds = vds_with_tags.vds_id");
            addJoin("VM", "TEMPLATE", "LEFT OUTER JOIN vm_templates_view ON vms_with_tags.vmt_guid = vm_templates_view.vmt_guid");
            addJoin("VM", "EVENT", "LEFT OUTER JOIN audit_log ON vms_with_tags.vm_guid = audit_log.vm_id");
            addJoin("VM", "USER", "LEFT OUTER JOIN vdc_users_with_tags ON vms_with_tags.vm_guid = vdc_users_with_tags.vm_guid");
            // STORAGE is reached from VM in two steps, through the images of the VM.
            addJoin("VM", "STORAGE", "LEFT OUTER JOIN images_view ON vms_with_tags.vm_guid = images_view.vm_guid LEFT OUTER JOIN storage_domains ON images_view.storage_id = storage_domains.id");
            addJoin("HOST", "VM", "LEFT OUTER JOIN vms_with_tags ON vds_with_tags.vds_id = vms_with_tags.run_on_vds");
            addJoin("HOST", "EVENT", "LEFT OUTER JOIN audit_log ON vds_with_tags.vds_id = audit_log.vds_id");
            addJoin("HOST", "STORAGE", "LEFT OUTER JOIN storage_domains ON vds_with_tags.storage_pool_id = storage_domains.storage_pool_id");
            addJoin("TEMPLATE", "VM", "LEFT OUTER JOIN vms_with_tags ON vm_templates_view.vmt_guid = vms_with_tags.vmt_guid");
            addJoin("TEMPLATE", "STORAGE", "LEFT OUTER JOIN vm_templates_storage_domain ON vm_templates_view.vmt_guid = vm_templates_storage_domain.vmt_guid LEFT OUTER JOIN storage_domains ON vm_templates_storage_domain.storage_id = storage_domains.id");
            addJoin("EVENT", "VM", "LEFT OUTER JOIN vms_with_tags ON audit_log.vm_id = vms_with_tags.vm_guid");
            addJoin("EVENT", "HOST", "LEFT OUTER JOIN vds_with_tags ON audit_log.vds_id = vds_with_tags.vds_id");
            addJoin("EVENT", "USER", "LEFT OUTER JOIN vdc_users_with_tags ON audit_log.user_id = vdc_users_with_tags.user_id");
            addJoin("EVENT", "CLUSTER", "LEFT OUTER JOIN vds_static ON audit_log.vds_id = vds_static.vds_id LEFT OUTER JOIN vds_groups_view ON vds_static.vds_group_id = vds_groups_view.vds_group_id");
            addJoin("USER", "VM", "LEFT OUTER JOIN vms_with_tags ON vdc_users_with_tags.vm_guid = vms_with_tags.vm_guid");
            addJoin("USER", "EVENT", "LEFT OUTER JOIN audit_log ON vdc_users_with_tags.user_id = audit_log.user_id");
            addJoin("CLUSTER", "DATACENTER", "LEFT OUTER JOIN storage_pool ON vds_groups_view.storage_pool_id = storage_pool.id");
            addJoin("CLUSTER", "STORAGE", "LEFT OUTER JOIN storage_domains ON vds_groups_view.storage_pool_id = storage_domains.storage_pool_id");
            addJoin("DATACENTER", "CLUSTER", "LEFT OUTER JOIN vds_groups_view ON storage_pool.id = vds_groups_view.storage_pool_id");
            addJoin("DATACENTER", "STORAGE", "LEFT OUTER JOIN storage_domains ON storage_pool.id = storage_domains.storage_pool_id");
            addJoin("STORAGE", "HOST", "LEFT OUTER JOIN vds_with_tags ON storage_domains.storage_pool_id = vds_with_tags.storage_pool_id");
            addJoin("STORAGE", "CLUSTER", "LEFT OUTER JOIN vds_groups_view ON storage_domains.storage_pool_id = vds_groups_view.storage_pool_id");
        }

        private void addJoin(string searchObj, string crossRefObj, string join)
        {
            // Dictionary.Add throws ArgumentException when the same pair is added twice.
            mJoins.Add(searchObj + "." + crossRefObj, join);
        }

        /// <summary>
        /// The singular, upper case name of a search object ("vms" gives "VM"); an unknown name
        /// comes back upper case.
        /// </summary>
        private string getSingularName(string obj)
        {
            if (obj == null)
            {
                return null;
            }
            string name = obj.Trim().ToUpper();
            // One trailing S is dropped only when the whole name is no key and the rest is, so a
            // name that is itself a key stays whole.
            if (!mFieldACs.ContainsKey(name) && name.EndsWith("S") && mFieldACs.ContainsKey(name.Substring(0, name.Length - 1)))
            {
                name = name.Substring(0, name.Length - 1);
            }
            return name;
        }

        private string getTableEntry(string obj, int index)
        {
            string[] tables;
            string name = getSingularName(obj);
            if (name != null && mTables.TryGetValue(name, out tables))
            {
                // The index is only ever 0 to 3, coming from the four getters below.
                return tables[index];
            }
            return null;
        }

        public IConditionFieldAutoCompleter getFieldAutoCompleter(string obj)
        {
            IConditionFieldAutoCompleter ac = null;
            string name = getSingularName(obj);
            if (name != null)
            {
                mFieldACs.TryGetValue(name, out ac);
            }
            return ac;
        }

        public IAutoCompleter getCrossRefAutoCompleter(string obj)
        {
            IAutoCompleter ac = null;
            string name = getSingularName(obj);
            if (name != null)
            {
                mCrossRefACs.TryGetValue(name, out ac);
            }
            return ac;
        }

        /// <summary>
        /// True when text names an object that searchObj may cross-reference.
        /// </summary>
        public bool isCrossReferece(string text, string searchObj)
        {
            IAutoCompleter ac = getCrossRefAutoCompleter(searchObj);
            return ac != null && ac.validate(text);
        }

        /// <summary>
        /// The relations a free text on a cross-referenced object takes ("Vms: hosts = x").
        /// </summary>
        public IAutoCompleter getObjectRelationshipAutoCompleter(string obj)
        {
            // Any object with condition fields takes the string relations on a cross-reference.
            return getFieldAutoCompleter(obj) != null ? mObjectRelationshipAC : null;
        }

        public IAutoCompleter getFieldRelationshipAutoCompleter(string obj, string fieldName)
        {
            IConditionFieldAutoCompleter ac = getFieldAutoCompleter(obj);
            return ac != null ? ac.getFieldRelationshipAutoCompleter(fieldName) : null;
        }

        public IConditionValueAutoCompleter getFieldValueAutoCompleter(string obj, string fieldName)
        {
            IConditionFieldAutoCompleter ac = getFieldAutoCompleter(obj);
            return ac != null ? ac.getFieldValueAutoCompleter(fieldName) : null;
        }

        public string getRelatedTableName(string obj)
        {
            return getTableEntry(obj, 0);
        }

        public string getRelatedTableNameWithOutTags(string obj)
        {
            return getTableEntry(obj, 1);
        }

        public string getPrimeryKeyName(string obj)
        {
            return getTableEntry(obj, 2);
        }

        public string getDefaultSort(string obj)
        {
            return getTableEntry(obj, 3);
        }

        /// <summary>
        /// The join that brings crossRefObj's table into a search of searchObj; empty when the
        /// two are not joined.
        /// </summary>
        public string getInnerJoin(string searchObj, string crossRefObj)
        {
            string join;
            // A null name adds nothing to the key, which then matches no join, so an empty string
            // comes back.
            if (!mJoins.TryGetValue(getSingularName(searchObj) + "." + getSingularName(crossRefObj), out join))
            {
                join = string.Empty;
            }
            return join;
        }
    }
}
