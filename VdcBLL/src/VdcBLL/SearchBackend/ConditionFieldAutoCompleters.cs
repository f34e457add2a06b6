using System;
using System.Collections.Generic;
using VdcDAL;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// A condition field completer built from a table of fields: each field has its search name
    /// (upper case), its type and the column of the search object's table (or view) it compares.
    /// Text fields take "=" and "!="; numbers, enums and dates take the other relations as well.
    /// An enum field's type is the enum itself, so it is checked by its value completer only and is
    /// no part of a free-text search.
    /// </summary>
    public abstract class SearchConditionFieldAutoCompleter : BaseConditionFieldAutoCompleter
    {
        /// <summary>
        /// These relation completers are shared by all fields of one completer.
        /// </summary>
        private readonly IAutoCompleter mStringRelationAC = new StringConditionRelationAutoCompleter();
        private readonly IAutoCompleter mNumericRelationAC = new NumericConditionRelationAutoCompleter();
        private readonly IAutoCompleter mTimeRelationAC = new TimeConditionRelationAutoCompleter();
        private readonly IAutoCompleter mTagRelationAC = new TagConditionRelationAutoCompleter();
        private readonly Dictionary<string, IConditionValueAutoCompleter> mValueACs = new Dictionary<string, IConditionValueAutoCompleter>();

        /// <summary>
        /// The name is upper case like the other search names and is added once per completer.
        /// mValueACs.Add throws ArgumentException when an enum or date name comes twice.
        /// </summary>
        protected void addField(string name, Type type, string columnName)
        {
            mVerbs.Add(name, name);
            TypeDictionary.Add(name, type);
            mColumnNameDict.Add(name, columnName);
            // Only enum and date fields get a value completer. Any other field takes a free value,
            // and getFieldValueAutoCompleter returns null for it.
            if (type.IsEnum)
            {
                mValueACs.Add(name, new EnumValueAutoCompleter(type));
            }
            else if (type == typeof(DateTime))
            {
                mValueACs.Add(name, new DateEnumValueAutoCompleter(typeof(DateEnumForSearch)));
            }
        }

        /// <summary>
        /// The tag field: its value is a tag name that formatValue turns into the ids of the tag
        /// and its children, compared with the tag_id column of the *_with_tags view.
        /// </summary>
        protected void addTagField()
        {
            // TAG is typed string, so addField gives it no value completer and the tag name is
            // free text.
            addField("TAG", typeof(string), "tag_id");
            mNotFreeTextSearchableFieldsList.Add("TAG");
        }

        /// <summary>
        /// Called by each completer once its fields are added.
        /// </summary>
        protected void buildTables()
        {
            buildCompletions();
            buildBasicValidationTable();
        }

        public override IAutoCompleter getFieldRelationshipAutoCompleter(String fieldName)
        {
            // A name this completer does not have gets no relations.
            Type type = getDbFieldType(fieldName);
            if (type == null)
            {
                return null;
            }
            // TAG is checked before the type, because its string type would otherwise give it the
            // string relations.
            if (fieldName == "TAG")
            {
                return mTagRelationAC;
            }
            if (type == typeof(DateTime))
            {
                return mTimeRelationAC;
            }
            if (type == typeof(string))
            {
                return mStringRelationAC;
            }
            // int, decimal and enum fields all fall through to the numeric relations.
            return mNumericRelationAC;
        }

        public override IConditionValueAutoCompleter getFieldValueAutoCompleter(string fieldName)
        {
            IConditionValueAutoCompleter ac = null;
            // Dictionary.TryGetValue throws ArgumentNullException on a null key, hence the check.
            // A null name gives no completer.
            if (fieldName != null)
            {
                mValueACs.TryGetValue(fieldName, out ac);
            }
            return ac;
        }
    }

    /// <summary>VMS: view vms_with_tags.</summary>
    public class VmConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        /// <summary>
        /// Each column must exist in vms_with_tags. UPTIME, CPU_USAGE and MEMORY take numeric
        /// relations, while CREATIONDATE takes time relations and date values.
        /// </summary>
        public VmConditionFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "vm_name");
            addField("STATUS", typeof(VMStatus), "status");
            addField("IP", typeof(string), "vm_ip");
            addField("UPTIME", typeof(decimal), "elapsed_time");
            addField("DOMAIN", typeof(string), "vm_domain");
            addField("OS", typeof(VmOsType), "vm_os");
            addField("CREATIONDATE", typeof(DateTime), "vm_creation_date");
            addField("ADDRESS", typeof(string), "vm_host");
            addField("CPU_USAGE", typeof(int), "usage_cpu_percent");
            addField("MEM_USAGE", typeof(int), "usage_mem_percent");
            addField("NETWORK_USAGE", typeof(int), "usage_network_percent");
            addField("MEMORY", typeof(int), "vm_mem_size_mb");
            addField("APPS", typeof(string), "app_list");
            addField("CLUSTER", typeof(string), "vds_group_name");
            addField("POOL", typeof(string), "vm_pool_name");
            addField("LOGGEDINUSER", typeof(string), "guest_cur_user_name");
            addField("DATACENTER", typeof(string), "storage_pool_name");
            addField("TYPE", typeof(VmType), "vm_type");
            addTagField();
            buildTables();
        }
    }

    /// <summary>HOSTS: view vds_with_tags.</summary>
    public class VdsConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public VdsConditionFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "vds_name");
            addField("STATUS", typeof(VDSStatus), "status");
            addField("CLUSTER", typeof(string), "vds_group_name");
            addField("ADDRESS", typeof(string), "host_name");
            addField("CPU_USAGE", typeof(int), "usage_cpu_percent");
            addField("MEM_USAGE", typeof(int), "usage_mem_percent");
            addField("NETWORK_USAGE", typeof(int), "usage_network_percent");
            addField("LOAD", typeof(decimal), "cpu_load");
            addField("VERSION", typeof(string), "software_version");
            addField("CPUS", typeof(int), "cpu_cores");
            addField("MEMORY", typeof(int), "physical_mem_mb");
            addField("CPU_SPEED", typeof(decimal), "cpu_speed_mh");
            addField("CPU_MODEL", typeof(string), "cpu_model");
            addField("ACTIVE_VMS", typeof(int), "vm_active");
            addField("MIGRATING_VMS", typeof(int), "vm_migrating");
            addField("COMMITTED_MEM", typeof(int), "mem_commited");
            addField("TYPE", typeof(VDSType), "vds_type");
            addField("DATACENTER", typeof(string), "storage_pool_name");
            addTagField();
            buildTables();
        }
    }

    /// <summary>EVENTS: table audit_log.</summary>
    public class AuditLogConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public AuditLogConditionFieldAutoCompleter()
        {
            // TYPE is the numeric log_type column, not an enum, so it takes numeric relations and
            // has no value completer. audit_log is no tags view, so there is no TAG field.
            addField("TYPE", typeof(int), "log_type");
            addField("SEVERITY", typeof(AuditLogSeverity), "severity");
            addField("MESSAGE", typeof(string), "message");
            addField("TIME", typeof(DateTime), "log_time");
            addField("USRNAME", typeof(string), "user_name");
            addField("EVENT_HOST", typeof(string), "vds_name");
            addField("EVENT_VM", typeof(string), "vm_name");
            addField("EVENT_TEMPLATE", typeof(string), "vm_template_name");
            addField("EVENT_STORAGE", typeof(string), "storage_domain_name");
            addField("EVENT_DATACENTER", typeof(string), "storage_pool_name");
            buildTables();
        }
    }

    /// <summary>TEMPLATES: view vm_templates_view.</summary>
    public class VmTemplateConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public VmTemplateConditionFieldAutoCompleter()
        {
            // vm_templates_view is no tags view, so templates have no TAG field.
            addField("NAME", typeof(string), "name");
            addField("DOMAIN", typeof(string), "domain");
            addField("OS", typeof(VmOsType), "os");
            addField("CREATIONDATE", typeof(DateTime), "creation_date");
            addField("CHILDCOUNT", typeof(int), "child_count");
            addField("MEM", typeof(int), "mem_size_mb");
            addField("DESCRIPTION", typeof(string), "description");
            addField("STATUS", typeof(VmTemplateStatus), "status");
            addField("CLUSTER", typeof(string), "vds_group_name");
            addField("DATACENTER", typeof(string), "storage_pool_name");
            buildTables();
        }
    }

    /// <summary>USERS: view vdc_users_with_tags.</summary>
    public class UserConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public UserConditionFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "name");
            addField("LASTNAME", typeof(string), "surname");
            addField("USRNAME", typeof(string), "username");
            addField("DEPARTMENT", typeof(string), "department");
            addField("GROUP", typeof(string), "groups");
            addField("TITLE", typeof(string), "role");
            addField("STATUS", typeof(AdRefStatus), "status");
            addField("POOL", typeof(string), "vm_pool_name");
            addTagField();
            buildTables();
        }
    }

    /// <summary>POOLS: view vm_pools_with_tags.</summary>
    public class PoolConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public PoolConditionFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "vm_pool_name");
            addField("DESCRIPTION", typeof(string), "vm_pool_description");
            addField("TYPE", typeof(VmPoolType), "vm_pool_type");
            addField("CLUSTER", typeof(string), "vds_group_name");
            addTagField();
            buildTables();
        }
    }

    /// <summary>CLUSTERS: view vds_groups_view.</summary>
    public class ClusterConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public ClusterConditionFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "name");
            addField("DESCRIPTION", typeof(string), "description");
            buildTables();
        }
    }

    /// <summary>DATACENTER: table storage_pool.</summary>
    public class StoragePoolFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public StoragePoolFieldAutoCompleter()
        {
            // Data centers are searched in the storage_pool table itself. TYPE and STATUS are
            // enums and get value completers.
            addField("NAME", typeof(string), "name");
            addField("DESCRIPTION", typeof(string), "description");
            addField("TYPE", typeof(StorageType), "storage_pool_type");
            addField("STATUS", typeof(StoragePoolStatus), "status");
            buildTables();
        }
    }

    /// <summary>STORAGE: view storage_domains.</summary>
    public class StorageDomainFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public StorageDomainFieldAutoCompleter()
        {
            addField("NAME", typeof(string), "storage_name");
            addField("STATUS", typeof(StorageDomainStatus), "status");
            addField("DATACENTER", typeof(string), "storage_pool_name");
            addField("TYPE", typeof(StorageType), "storage_type");
            addField("SIZE", typeof(int), "available_disk_size");
            addField("USED", typeof(int), "used_disk_size");
            addField("COMMITTED", typeof(int), "commited_disk_size");
            buildTables();
        }
    }

    /// <summary>
    /// ADUSER: the directory's user attributes (the "column" is the attribute name an LDAP filter
    /// names). ALLNAMES stands for the name, last name and account name at once.
    /// </summary>
    public class AdUserConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public AdUserConditionFieldAutoCompleter()
        {
            // The "allnames" column names no directory attribute. ADSyntaxChecker expands ALLNAMES
            // into givenname, sn and samaccountname itself and never asks for its column.
            addField("ALLNAMES", typeof(string), "allnames");
            // The other columns are the LDAP attribute names ADSyntaxChecker writes into the
            // filter; for example, LASTNAME=x gives (sn=x).
            addField("NAME", typeof(string), "givenname");
            addField("LASTNAME", typeof(string), "sn");
            addField("USRNAME", typeof(string), "samaccountname");
            addField("DEPARTMENT", typeof(string), "department");
            addField("TITLE", typeof(string), "title");
            buildTables();
        }
    }

    /// <summary>ADGROUP: the directory's group name.</summary>
    public class AdGroupConditionFieldAutoCompleter : SearchConditionFieldAutoCompleter
    {
        public AdGroupConditionFieldAutoCompleter()
        {
            // A group value with no field is matched on this NAME.
            addField("NAME", typeof(string), "name");
            buildTables();
        }
    }
}
