/*
 * Runs a parsed text search against the database or the directory service and returns the matching
 * objects as a list of IVdcQueryable. ExecuteQueryCommand picks one search method by the requested
 * SearchType. Each method calls InitQueryData, which parses the search pattern with a syntax
 * checker into a SQL query, or an AD query plus a domain, and stores successful parses in a static
 * cache shared by all instances. Database searches run the generated SQL inside a read-uncommitted
 * transaction scope and fill in extra data on some rows before returning them. Directory searches
 * pass the query to the AD broker. A parse failure yields an empty list and marks the search
 * invalid on the return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcQueries;
using VdcUtils;
using VdcDAL.AdBroker;
using SearchBackend;
using VdcBLL.SearchBackend;
using System.Transactions;
using LicenseManager;
using VdsBroker;

namespace VdcBLL {
    internal class SearchQuery : QueriesCommandBase {
        /// <summary>
        /// Holds parsed queries keyed by "pattern,maxCount": for example, pattern "Vms: status=up"
        /// with MaxCount 100 gives the key "Vms: status=up,100". The field is static, so every
        /// SearchQuery instance and thread shares it. All access in InitQueryData is made under a
        /// lock on the dictionary itself.
        /// </summary>
        static Dictionary<string, queryData> mQueriesCache = new Dictionary<string, queryData>();

        static readonly ISyntaxChecker _defaultSyntaxChecker;
        /// <summary>
        /// Runs once, before the class is first used. If the license properties contain a
        /// ProductTypeProperty whose value includes "Desktop", the full backend syntax checker is
        /// chosen; otherwise the servers-only checker is chosen. The choice applies to every non-AD
        /// search for the life of the process.
        /// </summary>
        static SearchQuery() {
            Dictionary<string, string> licenseProperties = LicenseManager.LicenseManager.Instance.GetLicenseProperties();
            if (licenseProperties.ContainsKey("ProductTypeProperty") && licenseProperties["ProductTypeProperty"].Contains("Desktop") ) {
                _defaultSyntaxChecker = global::SearchBackend.SyntaxCheckerFactory.CreateBackendSyntaxChecker();
            } else {
                _defaultSyntaxChecker = global::SearchBackend.SyntaxCheckerFactory.CreateBackendSyntaxCheckerServersOnly();
            }
        }

        internal SearchQuery(SearchParameters parameters)
            : base(parameters) {
        }

        /// <summary>
        /// The cast uses as, so it yields null rather than throwing when the base return value is
        /// of another type.
        /// </summary>
        private SearchReturnValue SearchReturnValue {
            get { return this.QueryReturnValue as SearchReturnValue; }
        }

        private SearchParameters SearchParameters {
            get
            {
                return this.Parameters as SearchParameters;
            }
        }

        /// <summary>
        /// Overrides the base failure hook so that a failed query is reported to the caller as an
        /// invalid search.
        /// </summary>
        protected override void ProceedOnFail() {
            SearchReturnValue.IsSearchValid = false;
        }

        protected override void ExecuteQueryCommand() {
            // Starts empty, so a SearchType with no case below returns an empty list rather than
            // null.
            List<IVdcQueryable> returnValue = new List<IVdcQueryable>();

            switch (this.SearchParameters.SearchTypeValue) {
                case SearchType.VM:
                    returnValue = searchVmsFromDb();
                    break;
                case SearchType.AdGroup:
                    // The AD searches return concrete entity lists. Select with as converts each
                    // element to IVdcQueryable so every branch produces the same result type.
                    returnValue = searchAdGroups().Select(p=>p as IVdcQueryable).ToList();
                    break;
                case SearchType.AdUser:
                    returnValue = searchAdUsers().Select(p=>p as IVdcQueryable).ToList();
                    break;
                case SearchType.AuditLog:
                    returnValue = searchAuditLogEvents();
                    break;
                case SearchType.DBUser:
                    returnValue = searchDbUsers();
                    break;
                case SearchType.VDS:
                    returnValue = searchVDSsByDb();
                    break;
                case SearchType.VmTemplate:
                    returnValue = searchVMTemplates();
                    break;
                case SearchType.VmPools:
                    returnValue = searchVmPools();
                    break;
                case SearchType.Cluster:
                    returnValue = searchClusters();
                    break;
                case SearchType.StoragePool:
                    returnValue = searchStoragePool();
                    break;
                case SearchType.StorageDomain:
                    returnValue = searchStorageDomain();
                    break;
            }

            // The result is always a list, possibly empty. Whether the pattern was usable is
            // reported separately through IsSearchValid.
            this.SearchReturnValue.ReturnValue = returnValue;
        }

        protected List<IVdcQueryable> searchVmsFromDb()
        {
            List<IVdcQueryable> list = null;
            // Required joins an ambient transaction if one exists and otherwise starts one.
            // ReadUncommitted lets the search read rows that other transactions have not yet
            // committed, so results may include uncommitted changes. Each database search below
            // repeats this scope pattern.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                // InitQueryData returns null on a syntax error, an invalid pattern or any
                // exception. The search then yields an empty list, and IsSearchValid has already
                // been set to false.
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                    this.QueryReturnValue.ExceptionString = ((VdcQueryReturnValue)SearchReturnValue).ExceptionString;
                }
                else
                {
                    List<VM> vmsBySql = DbFacade.Instance.GetVmsBySql(data.Query);
                    foreach (var vm in vmsBySql)
                    {
                        // Each VM returned by the SQL is updated in place by VmHandler before the
                        // list is built, so callers see the updated objects rather than the raw
                        // rows.
                        VmHandler.UpdateVmGuestAgentVersion(vm);
                    }
                    list = vmsBySql.Select(p => p as IVdcQueryable).ToList();
                }
                // Complete is reached on both the empty and the populated paths. An exception
                // thrown before it disposes the scope without completing it, which rolls the
                // transaction back.
                scope.Complete();
            }
            return list;
        }

        protected List<IVdcQueryable> searchVDSsByDb()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<VDS> vdssBySql = DbFacade.Instance.GetVdssBySql(data.Query);
                    foreach (VDS vds in vdssBySql)
                    {
                        // The CPU name is not read with the host row. It is derived from the
                        // host's CPU flags and its cluster's compatibility version. A null result
                        // is only logged at debug level, and the host is still returned.
                        vds.CpuName = CpuFlagsManagerHandler.FindMaxServerCpuByFlags(vds.cpu_flags, vds.vds_group_compatibility_version);
                        if (vds.CpuName == null)
                            QLogger.Instance.DebugFormat("Could not find server cpu for server {0}:{1}, flags: {2}", vds.vds_id, vds.vds_name, vds.cpu_flags);
                    }
                    list = vdssBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<AdUser> searchAdUsers() {
            // Called outside any transaction scope, unlike the database searches, because the
            // query goes to the directory service.
            queryData data = InitQueryData();

            if (data == null) {
                return new List<AdUser>();
            }

            // Passes data.Domain, which was parsed from the pattern or taken from configuration,
            // together with the AD form of the query. A null ReturnValue from the broker becomes
            // an empty list.
            var retval = ADFactory.Instance.RunAdAction(AdActionType.SearchUserByQuery, new AdSearchByQueryParameters(string.Empty, data.Domain, data.QueryForAdBroker));
            return (List<AdUser>)retval.ReturnValue ?? new List<AdUser>();
        }

        protected List<IVdcQueryable> searchDbUsers()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<DbUser> usersBySql = DbFacade.Instance.GetUsersBySql(data.Query);
                    list = usersBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<ad_groups> searchAdGroups() {
            queryData data = InitQueryData();

            if (data == null) {
                return new List<ad_groups>();
            }

            var retval = ADFactory.Instance.RunAdAction(AdActionType.SearchGroupsByQuery, new AdSearchByQueryParameters(string.Empty, data.Domain, data.QueryForAdBroker));

            return (List<ad_groups>)retval.ReturnValue ?? new List<ad_groups>();
        }

        protected List<IVdcQueryable> searchVMTemplates()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<VmTemplate> templatesBySql = DbFacade.Instance.getVmTemplatesBySql(data.Query);
                    foreach (VmTemplate template in templatesBySql)
                    {
                        // Each template's disks are loaded from the database separately and
                        // attached to it before the template is returned.
                        VmTemplateHandler.UpdateDisksFromDb(template);
                    }
                    list = templatesBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<IVdcQueryable> searchAuditLogEvents()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<AuditLog> auditLogsBySql = DbFacade.Instance.GetAuditLogsBySql(data.Query);
                    list = auditLogsBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }
        protected List<IVdcQueryable> searchVmPools()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<vm_pools> poolsBySql = DbFacade.Instance.GetPoolsBySql(data.Query);
                    list = poolsBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<IVdcQueryable> searchClusters()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<VDSGroup> ClusterBySql = DbFacade.Instance.GetClusterBySql(data.Query);
                    list = ClusterBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<IVdcQueryable> searchStoragePool()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<storage_pool> dataStorageCenterBySql = DbFacade.Instance.GetStoragePoolsBySql(data.Query);
                    list = dataStorageCenterBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        protected List<IVdcQueryable> searchStorageDomain()
        {
            List<IVdcQueryable> list = null;
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }))
            {
                queryData data = InitQueryData();
                if (data == null)
                {
                    list = new List<IVdcQueryable>();
                }
                else
                {
                    List<storage_domains> dataStorageCenterBySql = DbFacade.Instance.GetStorageDomainsBySql(data.Query);
                    list = dataStorageCenterBySql.Select(p => p as IVdcQueryable).ToList();
                }
                scope.Complete();
            }
            return list;
        }

        /// <summary>
        /// Returns the parsed query for the current SearchParameters, or null when the pattern
        /// cannot be used. It looks up the cache by pattern and MaxCount and reuses an entry
        /// younger than one day. Otherwise it parses with the AD checker or the default checker,
        /// caches a success and returns it. IsSearchValid is set to true first and turned false on
        /// each failure path, so callers read it after this returns.
        /// </summary>
        private queryData InitQueryData() {
            queryData data = null;
            try {
                string searchPattern = SearchParameters.SearchPattern;

                SearchReturnValue.IsSearchValid = true;

                // MaxCount is part of the key, so the same pattern requested with different limits
                // is parsed and cached separately.
                string sKey = string.Format("{0},{1}", searchPattern, SearchParameters.MaxCount);

                bool keyExists;
                lock (mQueriesCache) {
                    keyExists = mQueriesCache.TryGetValue(sKey, out data);
                }

                bool isExpired = false;
                if (keyExists) {
                    // Invalidate all elements older the 1 day.
                    TimeSpan currentElementLifetime = DateTime.Now.Subtract(data.Date);
                    // TimeSpan.Days counts whole days, so an entry is reused for just under 24
                    // hours. For example, an age of 23h59m gives Days 0 and a cache hit, while 24h
                    // gives Days 1 and a reparse.
                    if (currentElementLifetime.Days >= 1) {
                        isExpired = true;
                    }
                }

                if ((!keyExists) || (isExpired == true)) {
                    QLogger.Instance.DebugFormat("ResourceManager::searchBusinessObjects('{0}') - entered", searchPattern);
                    data = new queryData();

                    // Splitting on ':', '@' and space makes the first token the object type. For
                    // example, "AdUser@mydom: name=joe" gives the tokens "AdUser", "mydom", "" and
                    // "name=joe".
                    string[] adDomainArr = searchPattern.Split(new char[] { ':', '@', ' ' });

                    ISyntaxChecker localSyntaxChecker;
                    // The type token is compared case-insensitively. Only these four AD type words
                    // take the directory path, and each such parse gets a new AD syntax checker.
                    if (adDomainArr[0].ToUpper() == "ADUSER" ||
                        adDomainArr[0].ToUpper() == "ADUSERS" ||
                        adDomainArr[0].ToUpper() == "ADGROUP" ||
                        adDomainArr[0].ToUpper() == "ADGROUPS") {
                        // With "AdUser@mydom: name=joe", the domain becomes "mydom" and "@mydom"
                        // is cut out, leaving "AdUser: name=joe" for the parser. If the pattern
                        // has '@' but no ':', IndexOf(':') returns -1, Substring throws, and the
                        // catch below returns null. The cache key still holds the original
                        // pattern, so the domain is cached with it.
                        if (searchPattern.IndexOf('@') > 0 && adDomainArr.Length > 1) {
                            data.Domain = adDomainArr[1];
                            searchPattern = searchPattern.Substring(0, searchPattern.IndexOf('@')) + searchPattern.Substring(searchPattern.IndexOf(':'));
                        } else {
                            // Without an explicit domain, the first entry of the comma-separated
                            // DomainName setting is used, trimmed: for example, "a.local, b.local"
                            // gives "a.local".
                            data.Domain = Config.GetValue<string>(ConfigValues.DomainName).Split(new char[] { ',' })[0].Trim();
                        }
                        localSyntaxChecker = SyntaxCheckerFactory.CreateADSyntaxChecker();
                    } else {
                        localSyntaxChecker = _defaultSyntaxChecker;
                    }

                    SyntaxContainer sc = localSyntaxChecker.analyzeSyntaxState(searchPattern, true);
                    // A MaxCount of -1 is replaced by the SearchResultsLimit setting. Any other
                    // value, including 0, is used as given.
                    sc.MaxCount = (SearchParameters.MaxCount == -1) ? (int)Config.GetValue<int>(ConfigValues.SearchResultsLimit) : SearchParameters.MaxCount;
                    // On a syntax error, the pattern is rebuilt for the caller: the character at
                    // ErrorStartPos is replaced by '$', and a '$' is inserted after ErrorEndPos.
                    // The result is stored as the exception string.
                    if (sc.Error != SyntaxError.NO_ERROR) {
                        SearchReturnValue.IsSearchValid = false;
                        QLogger.Instance.WarnFormat("ResourceManager::searchBusinessObjects - erroneous search text - '{0}'", searchPattern);
                        int start = sc.ErrorStartPos;
                        int end = sc.ErrorEndPos;
                        int len = end - start;
                        string exceptionMsg = searchPattern.Substring(0, start) + "$" + searchPattern.Substring(start + 1, len) + "$" + searchPattern.Substring(end + 1);
                        ((VdcQueryReturnValue)SearchReturnValue).ExceptionString = exceptionMsg;
                        return null;
                    }

                    // A container with no syntax error that is still not marked valid is also
                    // rejected, but no exception string is set.
                    if (!sc.valid) {
                        SearchReturnValue.IsSearchValid = false;
                        QLogger.Instance.WarnFormat("ResourceManager::searchBusinessObjects - Invalid search text - '{0}'", searchPattern);
                        return null;
                    }

                    data.QType = sc.getSearchObjectStr();
                    data.Query = localSyntaxChecker.generateQueryFromSyntaxContainer(sc);
                    // This timestamp drives the one-day expiry check above.
                    data.Date = DateTime.Now;

                    // Only successful parses are cached. Failed ones are reparsed on every call.
                    // The dictionary is static, so reads and writes are made under a lock on it.
                    lock (mQueriesCache) {
                        mQueriesCache[sKey] = data;
                    }
                }
            } catch (Exception ex) {
                // Any exception during parsing is logged and turned into a null result with the
                // search marked invalid, so no exception reaches the caller. This includes the
                // Substring calls above when given out-of-range positions.
                QLogger.Instance.WarnFormat("Illegal search: {0}. Exception: {1}", SearchParameters.SearchPattern, ex);
                data = null;
                SearchReturnValue.IsSearchValid = false;
            }
            return data;
        }
    }
}
