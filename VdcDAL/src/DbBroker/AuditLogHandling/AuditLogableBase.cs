/*
 * Gathers the user, VM, host, template, storage domain, storage pool and cluster that an audit log
 * entry refers to, then passes the object to AuditLogDirector to be written. Most properties are
 * lazy. Each returns a value that was set or cached, and otherwise derives it from a related
 * entity loaded through DbFacade. So setting a single id, such as a VM id, lets the host, cluster
 * and template be found on first read. Subclasses override AuditLogTypeValue to pick the log type,
 * which also becomes Key, and add lower-cased custom values for the message. log() then writes the
 * entry outside any ambient transaction.
 */
using System;
using System.Collections.Generic;
using VdcUtils;
using System.Data;
using System.Collections;
using VdcDAL;
using System.Transactions;

namespace VdcDAL.DbBroker.AuditLogHandling
{
    /// <summary>
    /// Base for loggable objects. Entities missing when read are fetched on demand and kept in the
    /// fields below, so later reads do not query the database again.
    /// </summary>
    [Serializable]
    public class AuditLogableBase : TimeoutBase
    {
        /// <summary>
        /// Starts as Guid.Empty rather than null, so it has a value from construction. Vm treats
        /// Guid.Empty as meaning no VM.
        /// </summary>
        private Nullable<Guid> mVmId = new Nullable<Guid>(Guid.Empty);
        private IVdcUser mVdcUser;
        private string mUserName;
        private string mVmName;
        private Nullable<Int32> mVdsId;
        private string mVdsName;
        private Nullable<Guid> mVmTemplateId;
        private string mVmTemplateName;
        private VDS mVds;
        private VM mVm;
        private VmTemplate mVmTemplate;
        private Nullable<Guid> _storageDomainId;
        private Nullable<Guid> _storagePoolId;
        private Guid mUserId = Guid.Empty;
        private Nullable<int> mVdsGroupId;
        private VDSGroup mVdsGroup;
        private storage_domains _storageDomain;
        private storage_pool _storagePool;

        // Will contain the values for the specific log type.
        // For example for template disk configuration:
        // Old-disk-alias = <value>
        // Note that dictionary keys are in LOWER CASE
        private Dictionary<string, string> customValues = new Dictionary<string, string>();

        public AuditLogableBase()
        { }
        /// <summary>
        /// Only the host id is set; everything else is resolved on demand from it.
        /// </summary>
        public AuditLogableBase(Nullable<Int32> vdsId)
        {
            mVdsId = vdsId;
        }
        /// <summary>
        /// Chains to the host constructor first, then records the VM id, which Vm uses to load the
        /// VM.
        /// </summary>
        public AuditLogableBase(Nullable<Int32> vdsId, Guid vmId)
            : this(vdsId)
        {
            mVmId = vmId;
        }

        public Nullable<Guid> UserId
        {
            get
            {
                // While the id is still Guid.Empty, every read tries the current session user
                // again. Setting Guid.Empty turns this fallback back on.
                if (mUserId == Guid.Empty && CurrentUser != null)
                {
                    mUserId = CurrentUser.UserId;
                }
                return mUserId;
            }
            set
            {
                // Reads value.Value, so assigning a null id throws instead of clearing the field.
                mUserId = value.Value;
            }
        }

        public virtual string UserName
        {
            get
            {
                // Null and empty are both treated as unset, so an empty name is replaced by the
                // session user's name whenever one exists.
                if (string.IsNullOrEmpty(mUserName) && CurrentUser != null)
                {
                    mUserName = CurrentUser.UserName;
                }
                return mUserName;
            }
            set
            {
                mUserName = value;
            }
        }

        public IVdcUser CurrentUser
        {
            get
            {
                if (mVdcUser == null)
                {
                    // The as cast yields null when the session entry is missing or not an
                    // IVdcUser. The lookup then repeats on the next read.
                    mVdcUser = SessionContainer.Instance.GetData("VdcUser") as IVdcUser;
                }
                return mVdcUser;
            }
            set
            {
               mVdcUser = value;
            }
        }

        public virtual Guid VmTemplateId
        {
            // Falls back to Guid.Empty when neither an explicit id nor a loadable template is
            // available.
            get { return VmTemplateIdRef.HasValue ? VmTemplateIdRef.Value : Guid.Empty; }
            set { mVmTemplateId = value; }
        }

        public virtual Nullable<Guid> VmTemplateIdRef
        {
            get
            {
                // Only reached when no id was set; it derives the id from the template, which
                // VmTemplate may in turn find through the VM.
                if (!mVmTemplateId.HasValue && VmTemplate != null)
                {
                    mVmTemplateId = VmTemplate.vmt_guid;
                }
                return mVmTemplateId;
            }
        }

        public virtual string VmTemplateName
        {
            get
            {
                if (mVmTemplateName == null && VmTemplate != null)
                {
                    mVmTemplateName = VmTemplate.name;
                }
                return mVmTemplateName;
            }
            protected set { mVmTemplateName = value; }
        }

        public virtual Guid VmId
        {
            // Returns Guid.Empty when no VM id is known.
            get { return VmIdRef.HasValue ? VmIdRef.Value : Guid.Empty; }
            set { mVmId = value; }
        }

        public virtual string SnapshotName
        {
            get;
            set;
        }
        public virtual Nullable<Guid> VmIdRef
        {
            get
            {
                if (!mVmId.HasValue && Vm != null)
                {
                    mVmId = Vm.vm_guid;
                }
                return mVmId;
            }
        }

        public virtual string VmName
        {
            get
            {
                if (mVmName == null && Vm != null)
                {
                    mVmName = Vm.vm_name;
                }
                return mVmName;
            }
            protected set { mVmName = value; }
        }

        public virtual Nullable<int> VdsIdRef
        {
            get
            {
                // Derives the host id from the loaded host. Vds itself may fill mVdsId from the
                // VM's run_on_vds first.
                if (!mVdsId.HasValue && Vds != null)
                {
                    mVdsId = Vds.vds_id;
                }
                return mVdsId;
            }
            protected set { mVdsId = value; }
        }
        public int VdsId
        {
            // -1 stands for no host. Assigning through this setter always gives mVdsId a value.
            get { return mVdsId.HasValue ? mVdsId.Value : -1; }
            set
            {
                mVdsId = value;
            }
        }

        public virtual string VdsName
        {
            get
            {
                if (mVdsName == null && Vds != null)
                {
                    mVdsName = Vds.vds_name;
                }
                return mVdsName;
            }
            protected set { mVdsName = value; }
        }

        public virtual storage_domains StorageDomain
        {
            get
            {
                // Loads the domain only once a domain id is known. If nothing is found, the field
                // stays null and the lookup runs again on the next read.
                if (_storageDomain == null)
                {
                    // if we have both storageDomainId and storagePoolId then get the storage domain assocoiated with them
                    if (StorageDomainId.HasValue)
                    {
                        // Checks the pool id field, not StoragePoolId. StoragePoolId would call
                        // back into this getter when no pool id is set, so the field check keeps
                        // the pool lookup from recursing here.
                        if (_storagePoolId.HasValue && StoragePool != null)
                        {
                            _storageDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(StorageDomainId.Value,
                                                                                                     StoragePool.id);
                        }
                        
                        // if we don't have a storage pool, use only the storage domain id
                        if (_storageDomain == null)
                        {
                            List<storage_domains> storageDomains =
                                DbFacade.Instance.GetStorageDomainsListByStorageDomainId(StorageDomainId.Value);
                            // Takes the first row by default but prefers the first Active one. For
                            // rows [Inactive, Active, Active] the second is chosen. With no rows
                            // the domain remains null.
                            if (storageDomains.Count != 0)
                            {
                                _storageDomain = storageDomains[0];

                                foreach (var sd in storageDomains)
                                {
                                    if (sd.status == StorageDomainStatus.Active && sd.status.HasValue)
                                    {
                                        _storageDomain = sd;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return _storageDomain;
            }
            set
            {
                _storageDomain = value;
            }
        }

        public virtual Nullable<Guid> StorageDomainId
        {
            get
            {
                // A loaded domain's id takes precedence over the stored id, so setting
                // StorageDomainId has no visible effect once a domain is loaded.
                if (_storageDomain != null)
                {
                    return _storageDomain.id;
                }
                return _storageDomainId;
            }
            set
            {
                _storageDomainId = value;
            }
        }
        public string StorageDomainName
        {
            // Empty string rather than null when no domain can be resolved.
            get { return StorageDomain != null ? this.StorageDomain.storage_name : string.Empty; }
        }

        public virtual storage_pool StoragePool
        {
            get
            {
                if (_storagePool == null)
                {
                    // Resolves the pool id first, which may load StorageDomain. That path never
                    // calls back into StoragePool, because it only reads the pool when an explicit
                    // pool id is present.
                    if (StoragePoolId != null)
                        {
                            _storagePool = DbFacade.Instance.GetStoragePoolById(StoragePoolId.Value);
                        }
                }
                return _storagePool;
            }
            set
            {
                _storagePool = value;
            }
        }

        public Nullable<Guid> StoragePoolId
        {
            get
            {
                // Precedence: an explicit id, then the id of an already loaded pool, then the
                // resolved domain's storage_pool_id. The first value found is cached.
                if (!_storagePoolId.HasValue)
                {
                    if (_storagePool != null)
                {
                        _storagePoolId = _storagePool.id;
                }
                    else if (StorageDomain != null)
                {
                        _storagePoolId = StorageDomain.storage_pool_id;
                    }
                }
                return _storagePoolId;
            }
            set
            {
                _storagePoolId = value;
            }
        }

        public virtual string StoragePoolName
        {
            get { return StoragePool != null ? StoragePool.name : string.Empty; }
        }

        public virtual AuditLogType AuditLogTypeValue
        {
            // The base reports UNASSIGNED. Subclasses override it to select their log type, and
            // Key is built from it.
            get { return AuditLogType.UNASSIGNED; }
        }

        protected VDS Vds
        {
            get
            {
                // Loads only when a host id is known, or when the VM is running on a host. In the
                // second case the VM's run_on_vds becomes the host id first, so VdsId is not -1 at
                // the lookup.
                if (mVds == null && ((mVdsId != null) || (Vm != null && Vm.run_on_vds != null)))
                {
                    if (mVdsId == null)
                        mVdsId = Vm.run_on_vds;

                    try
                    {
                        mVds = DbFacade.Instance.GetVdsByVdsId(VdsId);
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged at info level and swallowed, so the getter returns
                        // null and retries on the next read.
                        VdcUtils.QLogger.Instance.InfoFormat("Failed to get vds {0}\n{1}", mVdsId, ex.Message);
                    }
                }
                return mVds;
            }
            set
            {
                mVds = value;
                // Clears the cached name so VdsName is re-derived from the new host. mVdsId is
                // left unchanged.
                mVdsName = null;
            }
        }

        protected VM Vm
        {
            get
            {
                // Guid.Empty counts as no VM, so the default field value never triggers a query.
                if (mVm == null && mVmId != null && mVmId != Guid.Empty)
                {
                    try
                    {
                        mVm = DbFacade.Instance.GetvmsBy_vm_guid(mVmId.Value);
                    }
                    catch
                    {
                        // Errors are logged without the exception and return null, so callers see
                        // an unresolved VM rather than a failure.
                        VdcUtils.QLogger.Instance.InfoFormat("Failed to get vm {0}", mVmId);
                    }
                }
                return mVm;
            }
            set
            {
                mVm = value;
            }
        }

        protected VmTemplate VmTemplate
        {
            get
            {
                if (mVmTemplate == null && (mVmTemplateId != null || Vm != null))
                {
                    // Uses the explicit template id when set, otherwise the VM's template guid.
                    // Exceptions from this lookup are not caught here.
                    mVmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(mVmTemplateId.HasValue ? VmTemplateId : Vm.vmt_guid);
                }
                return mVmTemplate;
            }
            set
            {
                mVmTemplate = value;
            }
        }

        public int VdsGroupId
        {
            // -1 stands for no cluster id.
            get { return mVdsGroupId.HasValue ? mVdsGroupId.Value : -1; }
            set
            {
                mVdsGroupId = value;
            }
        }

        protected VDSGroup VdsGroup
        {
            get
            {
                // Precedence for the cluster: an explicit id, then the host's cluster, then the
                // VM's cluster. Reading Vds can itself load the VM.
                if (mVdsGroup == null)
                {
                    if (mVdsGroupId != null)
                    {
                        mVdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(mVdsGroupId.Value);
                    }
                    else if (Vds != null)
                    {
                        mVdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(Vds.vds_group_id);
                    }
                    else if (Vm != null)
                    {
                        mVdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(Vm.vds_group_id);
                    }
                }
                return mVdsGroup;
            }
            set
            {
                mVdsGroup = value;
            }
        }

        protected void log()
        {
            // Suppress runs the audit write outside any transaction the caller holds, so it is
            // neither part of the caller's commit nor rolled back with it.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress, new TransactionOptions { IsolationLevel = System.Transactions.IsolationLevel.ReadUncommitted }))
            {
                try
                {
                    AuditLogDirector.log(this);
                }
                catch (Exception e)
                {
                    // Any logging error is recorded and swallowed, so a failed audit write never
                    // fails the operation being logged.
                    QLogger.Instance.ErrorFormat("Error during log command: {0}. Exception {1}", this.GetType().Name, e);
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Invoked after command is executed.  Audit logs entry will be added with the default log type values for the command
        /// </summary>
        public virtual void DefaultLog()
        { }

        /// <summary>
        /// Since the command execution is asynchronous, allows to pre-save command execution states and values abd then
        /// modify the log description by adding these custom values.
        /// </summary>
        /// <param name="name">Value name</param>
        /// <param name="value">Value</param>
        public void AddCustomValue(string name, string value)
        {
            // Keys are lower-cased and a repeated name overwrites the earlier value.
            customValues[name.ToLower()] = value;
        }

        public void AppendCustomValue(string name, string value, string separator)
        {
            string key = name.ToLower();
            string newValue = value;
            // Joins to an existing value with the separator. Appending "disk2" with ", " to
            // "disk1" gives "disk1, disk2". A new key just stores the value.
            if (customValues.ContainsKey(key))
            {
                newValue = string.Format("{0}{1}{2}", customValues[key], separator, value);
            }
            customValues[name.ToLower()] = newValue;
        }

        /// <summary>
        /// Returns the values for custom log message.
        /// </summary>
        public IDictionary<string, string> CustomValues
        {
            // Exposes the live dictionary, so callers' changes alter the values used for the
            // message.
            get { return customValues; }
        }

        protected override string Key
        {
            // The enum name of the log type; for the base class this is "UNASSIGNED".
            get { return AuditLogTypeValue.ToString(); }
        }

        /// <summary>
        /// Gets the value from custom values by name. Return empty string of the value does not exist.
        /// </summary>
        /// <param name="name">Value name</param>
        /// <returns>Value or empty string</returns>
        public string GetCustomValue(string name)
        {
            // The name is not lower-cased here, so lookups must use the lower-case form. A value
            // added as "DiskAlias" is found as "diskalias", while "DiskAlias" returns the empty
            // string.
            if (customValues != null && customValues.ContainsKey(name))
            {
                return customValues[name];
            }
            return string.Empty;
        }
    }
}
