/*
 * Builds one completer per search object for the cross-reference names a query on it may add, by
 * filling the inherited mVerbs with SearchObjects constants, each used as both key and value.
 * Every constructor runs base() first, adds a set of names, calls the inherited buildCompletions()
 * once, and in all but the Cluster completer adds more names afterwards. The names added
 * afterwards are all singular forms, so they are not in mVerbs while buildCompletions() runs. No
 * completer lists its own object; the Vds completer, for example, offers VMS but not HOSTS.
 */
namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Cross-reference objects a query on this object may name. Plural forms go into mVerbs before
    /// buildCompletions() and singular forms after it.
    /// </summary>
    class VdsCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public VdsCrossRefAutoCompleter() : base()
        {
            mVerbs.Add(SearchObjects.VM_PLU_OBJ_NAME, SearchObjects.VM_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_PLU_OBJ_NAME, SearchObjects.TEMPLATE_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_PLU_OBJ_NAME , SearchObjects.AUDIT_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_PLU_OBJ_NAME, SearchObjects.VDC_USER_PLU_OBJ_NAME);
            // STORAGE has no plural constant, so it is added once, before buildCompletions().
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            // Entries added after this call are not in mVerbs while it runs, so moving them above
            // it changes what the call sees.
            buildCompletions();
            // These four singulars mirror the plurals above, and getObjSingularName folds either
            // form to the same string, so "VMS" and "VM" typed as cross-references end up as one
            // "VM" entry in getCrossRefObjList.
            mVerbs.Add(SearchObjects.VM_OBJ_NAME, SearchObjects.VM_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_OBJ_NAME, SearchObjects.TEMPLATE_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_OBJ_NAME, SearchObjects.AUDIT_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_OBJ_NAME, SearchObjects.VDC_USER_OBJ_NAME);
        }
    }

    /// <summary>
    /// Same split as the Vds completer: plurals before buildCompletions() and singulars after.
    /// </summary>
    class VmCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public VmCrossRefAutoCompleter() : base()
        {
            // HOSTS takes the place VMS holds in the Vds completer, so a query here is never
            // offered VMS or VM.
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_PLU_OBJ_NAME, SearchObjects.TEMPLATE_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_PLU_OBJ_NAME, SearchObjects.AUDIT_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_PLU_OBJ_NAME, SearchObjects.VDC_USER_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            buildCompletions();
            // HOST replaces VM among the singulars, matching the HOSTS swap above.
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_OBJ_NAME, SearchObjects.TEMPLATE_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_OBJ_NAME, SearchObjects.AUDIT_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_OBJ_NAME, SearchObjects.VDC_USER_OBJ_NAME);
        }
    }

    /// <summary>
    /// Offers VMs, hosts, events, users and storage, but no TEMPLATE or TEMPLATES entry.
    /// </summary>
    class TemplateCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public TemplateCrossRefAutoCompleter() : base()
        {
            // Same five pre-call entries as the Vm completer, with VMS in place of TEMPLATES.
            mVerbs.Add(SearchObjects.VM_PLU_OBJ_NAME, SearchObjects.VM_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_PLU_OBJ_NAME, SearchObjects.AUDIT_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_PLU_OBJ_NAME, SearchObjects.VDC_USER_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            buildCompletions();
            mVerbs.Add(SearchObjects.VM_OBJ_NAME, SearchObjects.VM_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_OBJ_NAME, SearchObjects.AUDIT_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_OBJ_NAME, SearchObjects.VDC_USER_OBJ_NAME);
        }
    }

    /// <summary>
    /// Unlike the other completers, this one names clusters but not storage.
    /// </summary>
    class AuditCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public AuditCrossRefAutoCompleter() : base()
        {
            mVerbs.Add(SearchObjects.VM_PLU_OBJ_NAME, SearchObjects.VM_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_PLU_OBJ_NAME, SearchObjects.TEMPLATE_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_PLU_OBJ_NAME, SearchObjects.VDC_USER_PLU_OBJ_NAME);
            // CLUSTERS fills the fifth pre-call slot that STORAGE takes in the Vds, Vm and
            // Template completers.
            mVerbs.Add(SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME, SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME);
            buildCompletions();
            mVerbs.Add(SearchObjects.VM_OBJ_NAME, SearchObjects.VM_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_OBJ_NAME, SearchObjects.TEMPLATE_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_USER_OBJ_NAME, SearchObjects.VDC_USER_OBJ_NAME);
            // CLUSTER comes after buildCompletions() like the other singulars, so while that call
            // runs the only cluster form in mVerbs is CLUSTERS.
            mVerbs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, SearchObjects.VDC_CLUSTER_OBJ_NAME);
        }
    }

    /// <summary>
    /// No storage or cluster entries: four plurals, then their singulars.
    /// </summary>
    class UserCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public UserCrossRefAutoCompleter() : base()
        {
            // No USERS or USER entry here, and no storage or cluster entry either.
            mVerbs.Add(SearchObjects.VM_PLU_OBJ_NAME, SearchObjects.VM_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_PLU_OBJ_NAME, SearchObjects.TEMPLATE_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_PLU_OBJ_NAME, SearchObjects.AUDIT_PLU_OBJ_NAME);
            // Only four entries are in mVerbs when this runs, one fewer than in the Vds, Vm,
            // Template and Audit completers.
            buildCompletions();
            mVerbs.Add(SearchObjects.VM_OBJ_NAME, SearchObjects.VM_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            mVerbs.Add(SearchObjects.TEMPLATE_OBJ_NAME, SearchObjects.TEMPLATE_OBJ_NAME);
            mVerbs.Add(SearchObjects.AUDIT_OBJ_NAME, SearchObjects.AUDIT_OBJ_NAME);
        }
    }

    /// <summary>
    /// STORAGE has a single form, so only CLUSTER is added after buildCompletions().
    /// </summary>
    class StoragePoolCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public StoragePoolCrossRefAutoCompleter()
            : base()
        {
            mVerbs.Add(SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME, SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME);
            // STORAGE goes in before the call, like CLUSTERS, because it has no plural constant.
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            buildCompletions();
            // The only entry added after buildCompletions() in this class.
            mVerbs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, SearchObjects.VDC_CLUSTER_OBJ_NAME);
        }
    }

    class ClusterCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public ClusterCrossRefAutoCompleter()
            : base()
        {
            // Neither name has a plural constant, so nothing is added after buildCompletions().
            mVerbs.Add(SearchObjects.VDC_STORAGE_POOL_OBJ_NAME, SearchObjects.VDC_STORAGE_POOL_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME, SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME);
            // mVerbs holds the same two entries before and after this call, so buildCompletions()
            // sees the full set here, unlike in the other completers.
            buildCompletions();
        }
    }

    /// <summary>
    /// Hosts and clusters, plural before buildCompletions() and singular after.
    /// </summary>
    class StorageDomainCrossRefAutoCompleter : SearchObjectsBaseAutoCompleter
    {
        public StorageDomainCrossRefAutoCompleter()
            : base()
        {
            // No STORAGE entry, so a query on this object is never offered its own name.
            mVerbs.Add(SearchObjects.VDS_PLU_OBJ_NAME, SearchObjects.VDS_PLU_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME, SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME);
            buildCompletions();
            // The singulars come in the reverse order of the plurals above: CLUSTER before HOST.
            mVerbs.Add(SearchObjects.VDC_CLUSTER_OBJ_NAME, SearchObjects.VDC_CLUSTER_OBJ_NAME);
            mVerbs.Add(SearchObjects.VDS_OBJ_NAME, SearchObjects.VDS_OBJ_NAME);
            
        }
    }
}
