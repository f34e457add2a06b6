/*
 * Wraps backend queries in static helpers that the UI layer calls to fill lists, pick defaults and
 * check names before sending commands. Most helpers run one query through Frontend.RunQuery, or
 * Frontend.RunPublicQuery for a few calls. They go on only when the result is non-null, succeeded
 * and carries a ReturnValue, then cast that value to the expected type. Otherwise they return an
 * empty collection, null, or a fixed fallback number or string. A few results are kept in static
 * fields after the first call so later calls skip the backend. Some helpers build on others, for
 * example storage-pool lookup by storage domain and the edit-network interface chain.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using Microsoft.Win32;
using VdcCommon;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;

using VdcFrontend;
using System.Reflection;
using System.Resources;
using VdcUtils;

namespace UI.Common
{

    public static class DataProvider
    {

        /// <summary>
        /// Maps a resource base name to the ResourceManager created for it, so each resource path
        /// is loaded once per process; writes to it are guarded by locking on the dictionary itself
        /// in GetValueFromResource.
        /// </summary>
        private static Dictionary<string, ResourceManager> _resourcesCache = new Dictionary<string, ResourceManager>();
        
        /// <summary>
        /// Null means "not fetched yet"; after the first GetDefaultTimeZone call it holds the zone
        /// key, or an empty string when the query failed, and the failure value is cached too.
        /// </summary>
        private static string cachedDefaultTimeZone = null;
        /// <summary>
        /// Null until GetTimeZoneList runs once; afterwards the same dictionary instance is handed
        /// to every caller, so a caller that changes it changes what later callers see.
        /// </summary>
        private static Dictionary<string, string> cachedTimeZones = null;

        /// <summary>
        /// Null until GetNumOfMonitorList runs; then holds the parsed list, or an empty list if the
        /// query failed, and is not refreshed afterwards.
        /// </summary>
        private static List<int> cachedNumOfMonitors = null;
        /// <summary>
        /// Per-version CPU lists filled lazily by GetCPUList; a version gets an entry only after a
        /// successful query, so a failed lookup is retried on the next call for that version.
        /// </summary>
        private static Dictionary<Version, List<ServerCpu>> cachedCPUs = null;
        
        /// <summary>
        /// Null until GetVdcVersion first runs; then holds the parsed product version, or Version
        /// 0.0 when the query failed.
        /// </summary>
        private static Version cachedVdcVersion = null;

        public static string GetLinuxMountPointRegex()
        {
            return "^((?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)|(([a-zA-Z0-9]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?\\.)+[a-zA-Z]{2,}))\\:/(.*?/|.*?\\\\)?([^\\./|^\\.\\\\]+)(?:\\.([^\\\\]*)|)$";  // based on http://www.regular-expressions.info/examplesprogrammer.html
        }

        /// <summary>
        /// Builds one row per permission held by the given user, with the role shown by name and
        /// the permission's tags shown by name. It returns null, not an empty list, when the
        /// permission query fails.
        /// </summary>
        public static List<UserPermissionModel> GetUserPermissionMatrix(Guid userId)
        {
            // The role list is fetched first and indexed by id so each permission's role_id can be
            // turned into a name. ToDictionary throws if two roles share an id, and the lookup
            // below throws KeyNotFoundException for a role_id absent from this map, including when
            // the role query failed and returned an empty list.
            Dictionary<Guid, roles> roles = GetRoleList().ToDictionary(a => a.id);

            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetPermissionsByAdElementId,
                new MultilevelAdministrationByAdElementIdParameters(userId));

            if (retVal == null || !retVal.Succeeded)
            {
                return null;
            }

            // No null check on ReturnValue here, so a succeeded result with no value leaves
            // permissions null and the query below throws.
            List<permissions> permissions = (List<permissions>)(object)retVal.ReturnValue;
            // Each permission's Tags collection is projected to TagModel entries carrying only the
            // tag name; the role is looked up in the dictionary built above.
            List<UserPermissionModel> permissionModels =
                    (from a in permissions
                     select new UserPermissionModel
                     {
                         Id = a.id,
                         Role = new ChooseFieldModel { Value = roles[a.role_id].name },
                         Tags = (from b in a.Tags
                                 select new TagModel
                                 {
                                     Name = new FieldModel { Value = b.tag_name },
                                 }).ToList()

                     }).ToList();

            return permissionModels;

        }

        /// <summary>
        /// Returns the event subscriptions of one subscriber; GetAttachedTagsBySubscriberId filters
        /// this list by event name.
        /// </summary>
        public static List<event_subscriber> GetEventNotificationList(Guid userId)
        {

            VdcQueryReturnValue qRetVal = Frontend.RunQuery(VdcQueryType.GetEventSubscribersBySubscriberId,
                new GetEventSubscribersBySubscriberIdParameters(userId));

            if (qRetVal == null || !qRetVal.Succeeded)
            {
                return new List<event_subscriber>();
            }

            // Unlike most helpers this path does not test ReturnValue for null, so a succeeded
            // result without a value yields null rather than an empty list.
            return (List<event_subscriber>)((object)qRetVal.ReturnValue);
        }

        /// <summary>
        /// Networks of a data center, by storage pool id; the int overload below asks by cluster id
        /// instead. Both return an empty list on any failure.
        /// </summary>
        public static List<network> GetNetworkList(Guid storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllNetworks, new GetAllNetworkQueryParamenters(storagePoolId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<network>)((object)retVal.ReturnValue);
            }

            return new List<network>();
        }

        public static List<network> GetNetworkList(int clusterId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllNetworksByClusterId, new VdsGroupQueryParamenters(clusterId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<network>)((object)retVal.ReturnValue);
            }

            return new List<network>();
        }

        /// <summary>
        /// Role list used by GetUserPermissionMatrix for id-to-name mapping; IsRoleNameUnique runs
        /// the same query itself and compares names.
        /// </summary>
        public static List<roles> GetRoleList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllRoles,
                new MultilevelAdministrationsQueriesParameters());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<roles>)((object)retVal.ReturnValue);
            }

            return new List<roles>();
        }

        /// <summary>
        /// Reads the user object kept in the session under the "VdcUser" key; the "as" cast gives
        /// null when nothing is stored there or the stored object is of another type.
        /// </summary>
        public static VdcUser GetLoggedInUser()
        {
            return SessionContainer.Instance.GetData("VdcUser") as VdcUser;
        }

        /// <summary>
        /// Fetches the default time zone once and caches its key. The backend returns a
        /// KeyValuePair, and only its Key is kept, so callers get the identifier and not the
        /// display text.
        /// </summary>
        public static string GetDefaultTimeZone()
        {
            if (cachedDefaultTimeZone == null)
            {
                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetDefualtTimeZone, new VdcQueryParametersBase());

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    // Unboxing to KeyValuePair<string,string> throws InvalidCastException if the
                    // backend returns any other type.
                    cachedDefaultTimeZone = ((KeyValuePair<string, string>)(object)retVal.ReturnValue).Key;
                }
                else
                {
                    // An empty string, not null, marks a failed fetch, so the null test above
                    // stops further queries for the life of the process.
                    cachedDefaultTimeZone = string.Empty;
                }
            }
            return cachedDefaultTimeZone;
        }

        /// <summary>
        /// Time zone map fetched once and cached; a failed fetch caches an empty dictionary, so the
        /// backend is not asked again.
        /// </summary>
        public static Dictionary<string, string> GetTimeZoneList()
        {
            if (cachedTimeZones == null)
            {
                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetTimeZones, new VdcQueryParametersBase());

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    cachedTimeZones = (Dictionary<string, string>)((object)retVal.ReturnValue);
                }
                else
                {
                    cachedTimeZones = new Dictionary<string, string>();
                }
            }

            return cachedTimeZones;
        }

        /// <summary>
        /// All clusters, sorted by name in the UI. The ReturnValue null check is done after the
        /// cast, so a succeeded but empty result falls through to the empty list.
        /// </summary>
        public static List<VDSGroup> GetClusterList()
        {


            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllVdsGroups, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded)
            {
                List<VDSGroup> vdsGroups = (List<VDSGroup>)(object)retVal.ReturnValue;

                if (vdsGroups != null)
                {
                    // Sorting with OrderBy uses the default string comparer, so the order follows
                    // the current culture.
                    return vdsGroups.OrderBy(a => a.name).ToList();
                }
            }

            return new List<VDSGroup>();
        }

        /// <summary>
        /// Clusters of one data center, sorted by name; GetClusterListByStorageDomain reaches this
        /// overload through the storage domain's first pool.
        /// </summary>
        public static List<VDSGroup> GetClusterList(Guid storagePoolID)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsGroupsByStoragePoolId, new StoragePoolQueryParametersBase(storagePoolID));

            if (retVal != null && retVal.Succeeded)
            {
                List<VDSGroup> vdsGroups = (List<VDSGroup>)(object)retVal.ReturnValue;

                if (vdsGroups != null)
                {
                    return vdsGroups.OrderBy(a => a.name).ToList();
                }
            }
            return new List<VDSGroup>();
        }

        public static List<string> GetDomainList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<string>)((object)retVal.ReturnValue);
            }

            return new List<string>();
        }

        /// <summary>
        /// Same domain-list query as GetDomainList but sent through the public query channel, so it
        /// can be called through that channel rather than RunQuery.
        /// </summary>
        public static List<string> GetDomainListViaPublic()
        {
            VdcQueryReturnValue retVal = Frontend.RunPublicQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<string>)((object)retVal.ReturnValue);
            }

            return new List<string>();
        }

        /// <summary>
        /// Uses the public domain-list query only as a reachability probe: any returned object,
        /// even a failed one, counts as available; only a null result means unavailable.
        /// </summary>
        public static bool IsBackendAvailable()
        {
            VdcQueryReturnValue retVal = Frontend.RunPublicQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());

            if (retVal == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Minimum VM memory in MB from configuration; 1 is returned when the value cannot be read.
        /// </summary>
        public static int GetMinimalVmMemSize()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.VMMinMemorySizeInMB));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }
            return 1;
        }

        /// <summary>
        /// Per-cluster-version memory ceiling for 32-bit guests; the version is sent as a string,
        /// so clusterVersion must not be null or ToString throws.
        /// </summary>
        public static int GetMaximalVmMemSize32OS(Version clusterVersion)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.VM32BitMaxMemorySizeInMB)
                                                           { Version = clusterVersion.ToString() });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }
            // The fallback is 4096 * 64 = 262144 MB; the same fallback is used for 64-bit guests.
            return (int)4096 * 64; // 256GB (presented in MB)
        }

        public static int GetMaximalVmMemSize64OS(Version clusterVersion)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.VM64BitMaxMemorySizeInMB)
                                                           { Version = clusterVersion.ToString() });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }
            return (int)4096 * 64; // 256GB (presented in MB)
        }

        /// <summary>
        /// Returns templates of a storage pool whose status is OK, sorted by name, with the
        /// template whose id is Guid.Empty moved to the front.
        /// </summary>
        public static List<VmTemplate> GetTemplateList(Guid storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplatesByStoragePoolId,
                                                           new GetVmTemplatesByStoragePoolIdParameters(storagePoolId));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                // Filtering to VmTemplateStatus.OK happens before the search for the empty-id
                // template, so that template must itself be in OK status to be found.
                List<VmTemplate> templates =
                                ((List<VmTemplate>)(object)retVal.ReturnValue).Where(a => a.status == VmTemplateStatus.OK)
                                .OrderBy(a => a.name).ToList();
                // move blank template to be the first in the list
                VmTemplate blank = templates.First(a => a.vmt_guid == Guid.Empty);
                // Remove then Insert(0) puts the empty-id template first. First above throws
                // InvalidOperationException when no template in the filtered list has an empty id.
                templates.Remove(blank);
                templates.Insert(0, blank);
                return templates;
            }
            return new List<VmTemplate>();
        }

        public static VmTemplate GetTemplateByID(Guid templateGUID)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplate,
                                                           new GetVmTemplateParameters(templateGUID));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (VmTemplate)((object)retVal.ReturnValue);
            }

            return null;
        }

        public static List<storage_domains> GetStorageDomainListByTemplate(Guid templateId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainsByVmTemplateId,
                                                           new GetStorageDomainsByVmTemplateIdQueryParameters(templateId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<storage_domains>)((object)retVal.ReturnValue);
            }

            return new List<storage_domains>();
        }

        /// <summary>
        /// ISO image names for a storage pool, sorted alphabetically. The optional host id and the
        /// best-effort flag are passed through to the query parameters unchanged.
        /// </summary>
        public static List<string> GetIrsImageList(Guid storagePoolId, int? run_on_vds_id, bool makeBestEffort)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllIsoImagesList,
                new GetAllIsoImagesListParameters(storagePoolId) { VdsId = run_on_vds_id, BestEffort = makeBestEffort });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (((List<string>)((object)retVal.ReturnValue)).OrderBy(a => a).ToList());
            }

            return new List<string>();
        }

        public static string GetDefaultExportPath()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.ExportVmDefaultPath));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)((object)retVal.ReturnValue);
            }

            return string.Empty;
        }

        public static string GetDefaultImportPath()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.ImportDefaultPath));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)((object)retVal.ReturnValue);
            }

            return string.Empty;
        }

        public static List<tags> GetAllTagsList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllTags, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<tags>)((object)retVal.ReturnValue);
            }

            return new List<tags>();
        }

        /// <summary>
        /// Returns the root tag with every level's Children reduced to general tags; returns null
        /// when the query fails.
        /// </summary>
        public static tags GetRootTag()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetRootTag, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                tags result = (tags)((object)retVal.ReturnValue);
                // Selector shared by both delegates below: it keeps only tags of type GeneralTag.
                Func<IEnumerable<tags>, IEnumerable<tags>> getChildren =
                        a => a.Where(b => b.type == TagsType.GeneralTag);
                // EachRecursive is given two delegates: one yields each node's filtered children,
                // the other replaces a node's Children with the filtered list of another node's
                // children.
                result.EachRecursive(a => getChildren(a.Children), (r, c) => r.Children = getChildren(c).ToList());
                return result;
            }

            return null;
        }

        /// <summary>
        /// Tags attached to a VM, limited to general tags; the id is sent as a string. The host and
        /// user variants below follow the same pattern.
        /// </summary>
        public static List<tags> GetAttachedTagsToVm(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetTagsByVmId,
                                                           new GetTagsByVmIdParameters(id.ToString()));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                List<tags> allTags = (List<tags>)((object)retVal.ReturnValue);

                return allTags.Where(a => a.type == TagsType.GeneralTag).ToList();
            }

            return new List<tags>();
        }


        public static List<tags> GetAttachedTagsToHost(int id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetTagsByVdsId,
                                                           new GetTagsByVdsIdParameters(id.ToString()));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                List<tags> allTags = (List<tags>)((object)retVal.ReturnValue);

                return allTags.Where(a => a.type == TagsType.GeneralTag).ToList();
            }

            return new List<tags>();
        }


        public static List<tags> GetAttachedTagsToUser(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetTagsByUserId,
                                                           new GetTagsByUserIdParameters(id.ToString()));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                List<tags> allTags = (List<tags>)((object)retVal.ReturnValue);

                return allTags.Where(a => a.type == TagsType.GeneralTag).ToList();
            }

            return new List<tags>();
        }

        /// <summary>
        /// Builds tag objects from the user's event subscriptions for one event name, keeping only
        /// subscriptions that carry a tag name. No tag query is made; the tags are built locally
        /// from subscription data.
        /// </summary>
        public static List<tags> GetAttachedTagsBySubscriberId(Guid id, string event_name)
        {

            // Captured by the Select lambda and incremented once per element, so the built tags
            // get 0, 1, 2, ... in subscription order. ToList forces the single enumeration that
            // assigns these values.
            int i = 0;
            return GetEventNotificationList(id).Where(a => a.event_up_name == event_name && !string.IsNullOrEmpty(a.tag_name))
                .Select(b => new tags(b.event_up_name, null, false, i++, b.tag_name)).ToList();
        }

        public static List<string> GetCustomActionFileNameList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllCustomActionFileNames, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<string>)((object)retVal.ReturnValue);
            }

            return new List<string>();
        }

        public static Translator GetCustomActionTabList()
        {
            return EnumTranslator.Create<TabType>();
        }

        /// <summary>
        /// Yields VDSType names lazily, so the enum is walked each time the result is enumerated.
        /// PowerClient is included only when showPowerclient is true.
        /// </summary>
        public static IEnumerable<string> GetHostTypeList(bool showPowerclient)
        {

            foreach (string type in Enum.GetNames(typeof(VDSType)))
            {
                // Compares names as strings because Enum.GetNames returns the member names, not
                // values.
                if (type == VDSType.PowerClient.ToString())
                {
                    if (!showPowerclient) continue;
                    yield return type;
                }
                else
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Lazily yields every EventNotificationEntity value except UNKNOWN, in enum declaration
        /// order.
        /// </summary>
        public static IEnumerable<EventNotificationEntity> GetEventNotificationTypeList()
        {
            foreach (EventNotificationEntity entity in Enum.GetValues(typeof(EventNotificationEntity)))
            {
                if (entity == EventNotificationEntity.UNKNOWN)
                {
                    continue;
                }

                yield return entity;
            }
        }

        public static IEnumerable<AuditLogType> GetEventsByEventNotificationType(EventNotificationEntity eventType)
        {
            // Takes the first value set from the dictionary returned for this type; an empty
            // dictionary makes First throw InvalidOperationException.
            return VdcEventNotificationUtils.GetNotificationEventsByType(eventType).Values.First();
        }

        public static IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetAvailableNotificationEvents()
        {
            return VdcEventNotificationUtils.GetNotificationEvents();
        }

        public static List<custom_actions> GetCustomActionList(TabType tab)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetCustomActionsByTab, new GetCustomActionsByTabParameters(tab));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<custom_actions>)((object)retVal.ReturnValue);
            }

            return new List<custom_actions>();
        }

        public static List<bookmarks> GetBookmarkList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<bookmarks>)((object)retVal.ReturnValue);
            }

            return new List<bookmarks>();
        }

        /// <summary>
        /// Copies every VmInterfaceType with its display text into a new dictionary, then removes
        /// entries by guest OS. For example WindowsXP loses e1000 if VM.IsWindows counts it as
        /// Windows, and a Linux type loses rtl8139_pv but keeps e1000.
        /// </summary>
        public static Dictionary<object, string> GetNicTypeList(VmOsType osType)
        {
            Translator type = EnumTranslator.Create<VmInterfaceType>();
            Dictionary<object, string> result = new Dictionary<object, string>();
            foreach (VmInterfaceType key in type.Keys)
            {
                result.Add(key, type[key]);
            }
            // Dictionary.Remove on a missing key returns false without throwing, so the two
            // removals are safe to apply in any order.
            if (osType != VmOsType.WindowsXP)
            {
                result.Remove(VmInterfaceType.rtl8139_pv);
            }
            if (VM.IsWindows(osType))
            {
                result.Remove(VmInterfaceType.e1000);
            }
            return result;
        }

        /// <summary>
        /// Returns pv for every OS type and NIC position; both parameters are ignored.
        /// </summary>
        public static VmInterfaceType GetDefaultNicType(VmOsType osType, bool isFirstNic)
        {
            return VmInterfaceType.pv;
        }

        /// <summary>
        /// Provides number of monitors according to configurable values, converting string to int
        /// </summary>
        public static List<int> GetNumOfMonitorList()
        {
            // The monitor counts come back as strings and are converted once, then kept; for
            // example "1","2","4" becomes 1, 2, 4. A non-numeric entry makes Convert.ToInt32 throw
            // FormatException, and nothing is cached then.
            if (cachedNumOfMonitors == null)
            {
                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                               new GetConfigurationValueParameters(ConfigurationValues.ValidNumOfMonitors));

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    cachedNumOfMonitors = ((List<string>)((object)retVal.ReturnValue)).Select(a => Convert.ToInt32(a)).ToList();
                }
                else
                {
                    cachedNumOfMonitors = new List<int>();
                }
            }

            return cachedNumOfMonitors;
        }

        /// <summary>
        /// Per-version maximum VM CPU count; the socket and cores-per-socket helpers below follow
        /// the same pattern, and all three fall back to 1.
        /// </summary>
        public static int GetMaxNumOfVmCpus(string version)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxNumOfVmCpus)
                                                           { Version = version });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)(retVal.ReturnValue);
            }
            return 1;
        }

        public static int GetNumOfVmSockets(string version)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxNumOfVmSockets)
                                                           { Version = version });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)(retVal.ReturnValue);
            }
            return 1;
        }

        public static int GetNumOfCPUsPerSocket(string version)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxNumOfCpuPerSocket)
                                                           { Version = version });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)(retVal.ReturnValue);
            }
            return 1;
        }


        /// <summary>
        /// Provides a list of server CPUs by cluster version.
        /// </summary>
        public static List<ServerCpu> GetCPUList(Version Version)
        {
            // A null version skips all lookups and returns an empty list.
            if (Version != null)
            {
                // InitCachedCPUsDict creates the dictionary and returns true, so the early return
                // here is reached only if that creation were to fail.
                if (cachedCPUs == null && !InitCachedCPUsDict())
                {
                    return new List<ServerCpu>();
                }

                // Queries only when the version has no entry or a null entry; a failed query
                // writes nothing, so the next call for that version asks again.
                if (!cachedCPUs.ContainsKey(Version) || (cachedCPUs.ContainsKey(Version) && cachedCPUs[Version] == null))
                {
                    VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllServerCpuList,
                                                                   new GetAllServerCpuListParameters(Version));
                    if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                    {
                        cachedCPUs[Version] = (List<ServerCpu>)((object)retVal.ReturnValue);
                    }
                }
            }

            // Returns the cached list itself, so callers share it with the cache; versions that
            // never loaded get a fresh empty list.
            return (Version != null && cachedCPUs.ContainsKey(Version)) ? (cachedCPUs[Version] ?? new List<ServerCpu>()) : new List<ServerCpu>();

        }

        /// <summary>
        /// Creates the per-version CPU cache; called once from GetCPUList when the field is still
        /// null.
        /// </summary>
        private static bool InitCachedCPUsDict()
        {
            cachedCPUs = new Dictionary<Version, List<ServerCpu>>();
            return cachedCPUs != null;
        }

        /// <summary>
        /// Sets whether the wipe-after-delete option can be changed and, for a new item, its
        /// initial value. NFS storage makes it fixed; any other storage type leaves it changeable.
        /// </summary>
        public static void GetWipeAfterDeleteDefaultsByStorageType(StorageType storageType, EntityModel WipeAfterDeleteEntityModel, bool IsThisNewCommand)
        {
            WipeAfterDeleteEntityModel.SetIsChangable(storageType == StorageType.NFS ? false : true);

            // For a new item the value mirrors changeability: NFS gives false, ISCSI gives true.
            // When editing, the current Entity value is kept.
            WipeAfterDeleteEntityModel.Entity = IsThisNewCommand ? WipeAfterDeleteEntityModel.GetIsChangable() : WipeAfterDeleteEntityModel.Entity;
        }

        /// <summary>
        /// The configured value is a single semicolon-separated string; "a;b" becomes two entries.
        /// Empty parts are kept, since Split is called without options.
        /// </summary>
        public static List<string> GetADPathList()
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.ADAttributeString));

            if (ret != null && ret.Succeeded && ret.ReturnValue != null)
            {
                return ((string)ret.ReturnValue).Split(';').ToList();
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Offers only NFS, ISCSI and FCP, in that order, as data center storage types.
        /// </summary>
        public static Translator GetStoragePoolTypeList()
        {
            return EnumTranslator.Create<StorageType>(new StorageType[] { StorageType.NFS, StorageType.ISCSI, StorageType.FCP });
        }

        /// <summary>
        /// Parses the configured product version once and caches it. new Version(string) throws on
        /// a malformed string, and then nothing is cached, so the next call queries again.
        /// </summary>
        public static Version GetVdcVersion()
        {
            if (cachedVdcVersion == null)
            {
                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                               new GetConfigurationValueParameters(ConfigurationValues.ProductRPMVersion));

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    cachedVdcVersion = new Version((string)retVal.ReturnValue);
                }
                else
                {
                    // The parameterless Version constructor gives 0.0, which stays cached as the
                    // failure result.
                    cachedVdcVersion = new Version();
                }
            }

            return cachedVdcVersion;
        }

        /// <summary>
        /// Same lookup as GetVdcVersion, sent through the public query channel and never cached.
        /// </summary>
        public static Version GetVdcVersionViaPublic()
        {
            VdcQueryReturnValue retVal = Frontend.RunPublicQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.ProductRPMVersion));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return new Version((string)retVal.ReturnValue);
            }

            return new Version();
        }

        public static List<Version> GetClusterVersions(int? vdsGroupId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAvailableClusterVersions,
                                                           new GetAvailableClusterVersionsParameters() { VdsGroupId = vdsGroupId });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<Version>)((object)retVal.ReturnValue);
            }

            return new List<Version>();
        }

        /// <summary>
        /// Available cluster versions for a data center, sorted newest first: y.CompareTo(x)
        /// reverses the natural order, so 2.1, 2.2 becomes 2.2, 2.1. The sort works in place on the
        /// list taken from ReturnValue.
        /// </summary>
        public static List<Version> GetClusterVersions(Guid? storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAvailableClusterVersionsByStoragePool,
                                                           new GetAvailableClusterVersionsByStoragePoolParameters() { StoragePoolId = storagePoolId });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                var versions = (List<Version>)((object)retVal.ReturnValue);
                versions.Sort((x, y) => y.CompareTo(x));
                return versions;
            }

            return new List<Version>();
        }

        /// <summary>
        /// Same descending in-place sort as the cluster version list, applied to data center
        /// versions.
        /// </summary>
        public static List<Version> GetDataCenterVersions(Guid? storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAvailableStoragePoolVersions,
                                                           new GetAvailableStoragePoolVersionsParameters() { StoragePoolId = storagePoolId });

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                var versions = (List<Version>)((object)retVal.ReturnValue);
                versions.Sort((x, y) => y.CompareTo(x));
                return versions;
            }

            return new List<Version>();
        }

        /// <summary>
        /// Builds the named memory over-commit choices for a cluster dialog. "None" (100) is always
        /// present, then "Desktop Load" and "Server Load" from configuration when they can be read,
        /// and finally the cluster's current value if no entry has it.
        /// </summary>
        public static Dictionary<string, int> GetClusterMemoryOverCommitValues(int existingValue)
        {
            Dictionary<string, int> results = new Dictionary<string, int>();

            // 100 matches GetClusterDefaultMemoryOverCommit, so the default is always one of the
            // named choices.
            results.Add("None", 100);
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxVdsMemOverCommit));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                results.Add("Desktop Load", (int)retVal.ReturnValue);
            }

            retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                       new GetConfigurationValueParameters(ConfigurationValues.MaxVdsMemOverCommitForServers));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                results.Add("Server Load", (int)retVal.ReturnValue);
            }

            // Matching is by value, not by name. With Desktop Load 150 and existingValue 150
            // nothing is added; with existingValue 120 an extra "120%" entry is added.
            if (!results.ContainsValue(existingValue))
            {
                results.Add(string.Format("{0}%", existingValue), existingValue);
            }

            return results;
        }

        public static int GetClusterDefaultMemoryOverCommit()
        {
            return 100;
        }

        /// <summary>
        /// Data centers from a text search sorted by name on the backend; search results come back
        /// as List&lt;IVdcQueryable&gt; and each item is cast to storage_pool.
        /// </summary>
        public static List<storage_pool> GetStoragePoolList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters("DataCenter: sortby name", SearchType.StoragePool));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<storage_pool>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<storage_pool>();
        }

        /// <summary>
        /// Provides a list of OSs for a select box on a template or server
        /// </summary>
        /// <returns>Translator object: list of OSs in proper order</returns>
        public static Translator GetOSList()
        {
            // Rebuilds the OS translator so the dropdown shows a fixed order. The full
            // enum-to-text map is copied aside, the translator is cleared, and only the listed
            // types are added back in the written order. Any VmOsType not listed is dropped.
            Translator _osList = EnumTranslator.Create<VmOsType>();
            // The copy is needed because Clear below empties the translator whose texts are
            // re-added.
            Dictionary<object, string> _temp = _osList.ToDictionary(a => a.Key, a => a.Value);
            _osList.Clear();
            _osList.Add(VmOsType.Unassigned, _temp[VmOsType.Unassigned]);
            _osList.Add(VmOsType.Windows7, _temp[VmOsType.Windows7]);
            _osList.Add(VmOsType.Windows7x64, _temp[VmOsType.Windows7x64]);
            _osList.Add(VmOsType.Windows8, _temp[VmOsType.Windows8]);
            _osList.Add(VmOsType.Windows8X64, _temp[VmOsType.Windows8X64]);
            _osList.Add(VmOsType.Windows2012x64, _temp[VmOsType.Windows2012x64]);
            _osList.Add(VmOsType.Windows2012X64_plus, _temp[VmOsType.Windows2012X64_plus]);
            _osList.Add(VmOsType.Windows2003, _temp[VmOsType.Windows2003]);
            _osList.Add(VmOsType.WindowsXP, _temp[VmOsType.WindowsXP]);
            _osList.Add(VmOsType.Windows2003x64, _temp[VmOsType.Windows2003x64]);
            _osList.Add(VmOsType.Windows10, _temp[VmOsType.Windows10]);
            _osList.Add(VmOsType.Windows10x64, _temp[VmOsType.Windows10x64]);
            _osList.Add(VmOsType.Windows2008, _temp[VmOsType.Windows2008]);
            _osList.Add(VmOsType.WindowsVista, _temp[VmOsType.WindowsVista]);
            _osList.Add(VmOsType.Windows2008x64, _temp[VmOsType.Windows2008x64]);
            _osList.Add(VmOsType.Windows2008R2x64, _temp[VmOsType.Windows2008R2x64]);
            _osList.Add(VmOsType.Windows2008R2x64_plus, _temp[VmOsType.Windows2008R2x64_plus]);

            return _osList;
        }

        public static IEnumerable GetUsbPolicyList()
        {
            return Enum.GetValues(typeof(UsbPolicy));
        }

        /// <summary>
        /// Hosts in status up via text search; each item is cast to VDS, and Enumerable.Cast throws
        /// InvalidCastException for any item of another type.
        /// </summary>
        public static List<VDS> GetUpHostList()
        {

            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters("Host: status=up", SearchType.VDS));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<VDS>();
        }

        /// <summary>
        /// Finds SPM hosts that are up in the data centers of a storage domain. Only active storage
        /// domain records are used. Their data center names are joined into one OR search, and the
        /// hosts found are filtered to those with SPM status.
        /// </summary>
        public static List<VDS> GetUpSpmsByStorage(Guid storageDomainId)
        {
            //get the storage domain data
            List<storage_domains> sdList = null;
            VdcQueryReturnValue tempRetVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainById,
                new StorageDomainQueryParametersBase(storageDomainId));
            if (tempRetVal != null && tempRetVal.Succeeded && tempRetVal.ReturnValue != null)
            {
                sdList = (List<storage_domains>)((object)tempRetVal.ReturnValue);
            }

            // Keeps only records whose status is Active; if none remain, no host search runs and
            // an empty list is returned.
            sdList = sdList == null ? null : sdList.Where(a => a.status == StorageDomainStatus.Active).ToList();

            if (sdList != null && sdList.Count > 0)
            {
                //build search string according to the data- use "OR" for all the data centers
                StringBuilder builder = new StringBuilder();
                // For pools A and B the query becomes "Host: status=up and datacenter=A or
                // datacenter=B"; names are inserted as is, with no quoting.
                builder.Append(string.Format("Host: status=up and datacenter={0}", sdList[0].storage_pool_name));
                for (int i = 1; i < sdList.Count; i++)
                {
                    builder.Append(string.Format(" or datacenter={0}", sdList[i].storage_pool_name));
                }

                //get the hosts
                tempRetVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters(builder.ToString(), SearchType.VDS));

                if (tempRetVal != null && tempRetVal.Succeeded && tempRetVal.ReturnValue != null)
                {
                    return Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)tempRetVal.ReturnValue)).Where(a => a.spm_status == VdsSpmStatus.SPM).ToList();
                }
            }

            return new List<VDS>();
        }

        /// <summary>
        /// Up hosts of a named cluster, leaving out the host whose id equals curVds when one is
        /// given, for example when choosing another host than the current one.
        /// </summary>
        public static List<VDS> GetUpHostListByCluster(string cluster, int? curVds)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters(string.Format("Host: cluster = {0} and status = up", cluster), SearchType.VDS));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return curVds.HasValue
                           ? Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)retVal.ReturnValue)).Where(a => a.vds_id != curVds.Value).ToList()
                           : Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<VDS>();
        }

        /// <summary>
        /// Hosts of a cluster sorted by name, with an extra first entry whose id is -1 and name
        /// "Auto Assign". That entry is added only when the query succeeds; a failure returns a
        /// list without it.
        /// </summary>
        public static List<VDS> GetHostListByCluster(string cluster)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters(string.Format("Host: cluster = {0} sortby name", cluster), SearchType.VDS));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                List<VDS> vdss = Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
                vdss.Insert(0, new VDS() { vds_id = -1, vds_name = "Auto Assign" });
                return vdss;
            }

            return new List<VDS>();
        }

        public static VDS GetHostById(int hostId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId,
                    new GetVdsByVdsIdParameters(hostId));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (VDS)((object)retVal.ReturnValue);
            }

            return null;
        }

        public static List<VDS> GetHostList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters(string.Format("Host:"), SearchType.VDS));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<VDS>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<VDS>();
        }

        public static List<VM> GetServerList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters("Vms: status=up sortby cpu_usage desc", SearchType.VM));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<VM>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<VM>();
        }

        public static List<storage_domains> GetStorageDomainList(Guid storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainsByStoragePoolId,
                                                           new StoragePoolQueryParametersBase(storagePoolId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<storage_domains>)((object)retVal.ReturnValue);
            }

            return new List<storage_domains>();
        }

        /// <summary>
        /// The Count &gt; 0 test means an empty but successful result and a failed query both
        /// return a new empty list.
        /// </summary>
        public static List<storage_pool> GetStoragePoolsByStorageDomain(Guid storageDomainId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStoragePoolsByStorageDomainId,
                                                           new StorageDomainQueryParametersBase(storageDomainId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null && ((List<storage_pool>)((object)retVal.ReturnValue)).Count > 0)
            {
                return (List<storage_pool>)((object)retVal.ReturnValue);
            }

            return new List<storage_pool>();
        }

        /// <summary>
        /// Picks the first pool linked to the storage domain; returns null when the domain belongs
        /// to none.
        /// </summary>
        public static storage_pool GetFirstStoragePoolByStorageDomain(Guid storageDomainId)
        {
            var res = GetStoragePoolsByStorageDomain(storageDomainId);
            return res.Count > 0 ? res[0] : null;
        }

        /// <summary>
        /// Lists the other storage domains in the same data center as the given domain. The given
        /// domain is removed by id, and a domain with no data center gives an empty list.
        /// </summary>
        public static List<storage_domains> GetDataDomainsListByDomain(Guid storageDomainId)
        {
            storage_pool storagePool = GetFirstStoragePoolByStorageDomain(storageDomainId);

            if (storagePool != null)
            {
                List<storage_domains> result = GetStorageDomainList(storagePool.id);
                return result.Where(a => a.id != storageDomainId).ToList();
            }

            return new List<storage_domains>();
        }

        /// <summary>
        /// Clusters in the first data center the storage domain belongs to, or an empty list.
        /// </summary>
        public static List<VDSGroup> GetClusterListByStorageDomain(Guid storage_domain_id)
        {
            storage_pool storagePool = GetFirstStoragePoolByStorageDomain(storage_domain_id);
            return storagePool != null ? GetClusterList(storagePool.id) : new List<VDSGroup>();
        }

        public static storage_domains GetStorageDomainById(Guid storageDomainId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainById,
                                                           new StorageDomainQueryParametersBase(storageDomainId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (storage_domains)((object)retVal.ReturnValue);
            }

            return null;
        }

        /// <summary>
        /// Looks up the storage domain of the first disk only; other disks are ignored. A null list
        /// or an empty one returns null, and a non-DiskImage item makes Cast throw.
        /// </summary>
        public static storage_domains GetStorageDomainByDiskList(IEnumerable disksList)
        {
            List<DiskImage> images = (disksList == null ? new List<DiskImage>() : Enumerable.Cast<DiskImage>(disksList)).ToList();

            if (images.Count() > 0)
            {
                return GetStorageDomainByDisk(images.First());
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null disk, a disk with no storage id or an empty id, or a failed
        /// lookup; otherwise the domain from GetStorageDomainById.
        /// </summary>
        public static storage_domains GetStorageDomainByDisk(DiskImage disk)
        {
            Guid storageDomainId = Guid.Empty;
            if (disk != null)
            {
                storageDomainId = disk.storage_id != null ? disk.storage_id.Value : Guid.Empty;
            }
            if (disk != null && storageDomainId != Guid.Empty)
            {
                storage_domains storageDomain = GetStorageDomainById(storageDomainId);
                if (storageDomain != null)
                {
                    return storageDomain;
                }
            }
            return null;
        }

        public static List<storage_domains> GetStorageDomainList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters("Storage:", SearchType.StorageDomain));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<storage_domains>((List<IVdcQueryable>)((object)retVal.ReturnValue)).ToList();
            }

            return new List<storage_domains>();
        }

        /// <summary>
        /// Runs the same query as GetStorageDomainList(Guid) and returns its list as it comes back.
        /// </summary>
        public static List<storage_domains> GetISOStorageDomainList(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainsByStoragePoolId,
                                                           new StoragePoolQueryParametersBase(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<storage_domains>)((object)retVal.ReturnValue);
            }

            return new List<storage_domains>();
        }

        /// <summary>
        /// True only when the setting is read and is true; any failure reads as false.
        /// </summary>
        public static bool IsSSLEnabled()
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.SSLEnabled));

            return ret != null && ret.Succeeded && ret.ReturnValue != null && (bool)ret.ReturnValue;
        }

        public static bool EnableSpiceRootCertificateValidation(Version clusterCompatibilityVersion)
        {
            // A null cluster version sends a null Version string instead of calling ToString on
            // null.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.EnableSpiceRootCertificateValidation) { Version = clusterCompatibilityVersion == null ? null : clusterCompatibilityVersion.ToString() });

            return ret != null && ret.Succeeded && ret.ReturnValue != null && (bool)ret.ReturnValue;
        }

        public static string GetHostCertSubjectByHostID(int hostID)
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetVdsCertificateSubjectByVdsId, new GetVdsByVdsIdParameters(hostID));

            if (ret != null && ret.Succeeded && ret.ReturnValue != null)
            {
                return (string)ret.ReturnValue;
            }
            return null;
        }

        public static string GetCACertificate()
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetCACertificate, new VdcQueryParametersBase());

            if (ret != null && ret.Succeeded && ret.ReturnValue != null)
            {
                return (string)ret.ReturnValue;
            }
            return null;
        }

        /// <summary>
        /// Provides a string representation of available secure chanel types
        /// </summary>
        /// <returns>a string representation of available secure chanel types</returns>
        public static string GetSpiceSecureChannelList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                                     new GetConfigurationValueParameters(ConfigurationValues.SpiceSecureChannels));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)((object)retVal.ReturnValue);
            }

            return string.Empty;
        }

        public static string GetCipherSuite()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.CipherSuite));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)((object)retVal.ReturnValue);
            }
            return string.Empty;
        }

        /// <summary>
        /// Whether usb is enabled by default flag
        /// </summary>
        public static bool IsUSBEnabledByDefault()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.SpiceUsbAutoShare));

            return retVal != null && retVal.Succeeded && retVal.ReturnValue != null && (bool)retVal.ReturnValue;
        }

        /// <summary>
        /// Toggle Spice Full Screen Keys value
        /// </summary>
        public static string GetSpiceToggleFullScreenKeys()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.SpiceToggleFullScreenKeys));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)(retVal.ReturnValue);
            }
            return "shift+f11";
        }

        /// <summary>
        /// Release Spice Cursor Keys value
        /// </summary>
        public static string GetSpiceReleaseCursorKeys()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.SpiceReleaseCursorKeys));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (string)(retVal.ReturnValue);
            }

            return "shift+f12";
        }

        public static List<VdcActionType> GetRoleActionList(Guid roleId)
        {

            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetRoleActionsByRoleId,
                new MultilevelAdministrationByRoleIdParameters(roleId));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (from a in (List<roles_actions>)((object)retVal.ReturnValue)
                        select (a.action_id)).ToList<VdcActionType>();
            }
            return new List<VdcActionType>();
        }

        /// <summary>
        /// Runs the public license query and reports validity; a result counts as valid only if it
        /// succeeded and carries no messages. On any other outcome, reasons holds the returned
        /// messages, or an empty list when nothing came back.
        /// </summary>
        public static bool IsLicenseValid(out IList<string> reasons)
        {
            LicenseReturnValue retVal = null;
            // The cast to LicenseReturnValue is inside the try, so a result of another type also
            // ends up as retVal null and a false return.
            try
            {
                retVal = (LicenseReturnValue)Frontend.RunPublicQuery(VdcQueryType.IsLicenseValid, new VdcQueryParametersBase());
            }
            catch
            {
                // swallow any exception from the UI.
                // UI should not crash or close because we call this method.
                // license check is not crucial to UI
            }

            if (retVal != null && retVal.Succeeded && retVal.Messages.Count == 0)
            {
                reasons = new List<string>();
                return true;
            }
            else
            {
                // The messages list is handed out as is, not copied.
                reasons = retVal != null ? retVal.Messages : new List<string>();
                return false;
            }
        }

        public static IDictionary<string, string> GetLicenseProperties()
        {
            VdcQueryReturnValue retVal = Frontend.RunPublicQuery(VdcQueryType.GetLicenseProperties, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (IDictionary<string, string>)retVal.ReturnValue;
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Reads the license properties and checks for the "ProductTypeProperty" key.
        /// String.Contains is ordinal and case-sensitive, so "Desktop" must appear with that exact
        /// casing.
        /// </summary>
        public static bool IsLicenseHasDesktops()
        {
            IDictionary<string, string> props = DataProvider.GetLicenseProperties();
            return props.ContainsKey("ProductTypeProperty") && props["ProductTypeProperty"].Contains("Desktop");
        }

        public static int GetClusterDefaultCpuOverCommit()
        {

            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.DefaultMaxVCpuPerCore));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }

        public static VdsSelectionAlgorithm GetDefaultVdsSelectionAlgorithm()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.VdsSelectionAlgorithm));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                // The configured string is parsed by enum member name; Enum.Parse is
                // case-sensitive here and throws ArgumentException for an unknown name.
                return (VdsSelectionAlgorithm)Enum.Parse(typeof(VdsSelectionAlgorithm), (string)retVal.ReturnValue);
            }
            return VdsSelectionAlgorithm.EvenlyDistribute;
        }

        public static int GetHighUtilizationForEvenDistribution()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.HighUtilizationForEvenlyDistribute));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }

        public static int GetHighUtilizationForPowerSave()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.HighUtilizationForPowerSave));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }

        public static int GetLowUtilizationForPowerSave()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.LowUtilizationForPowerSave));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }

        public static int GetVcpuConsumptionPercentage()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.VcpuConsumptionPercentage));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 10;
        }

        /// <summary>
        /// Fetches the disk presets, keeps only system and data types, and sets the first of each
        /// to its volume type and matching format. The list expects at least one preset of each
        /// type, since both are dereferenced below.
        /// </summary>
        public static List<DiskImageBase> GetDiskPresetList(VmType vmType, StorageType storageType)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetDiskConfigurationList, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                List<DiskImageBase> images = ((List<DiskImageBase>)((object)retVal.ReturnValue)).Where(a => a.disk_type == DiskType.Data || a.disk_type == DiskType.System).ToList();

                DiskImageBase bootableImage = images.FirstOrDefault(a => a.disk_type == DiskType.System);
                DiskImageBase dataImage = images.FirstOrDefault(a => a.disk_type == DiskType.Data);

                // The system disk is always preallocated; the data disk is preallocated for server
                // VMs and sparse otherwise.
                bootableImage.volume_type = VolumeType.Preallocated;
                dataImage.volume_type = (vmType == VmType.Server ? VolumeType.Preallocated : VolumeType.Sparse);

                // Formats are derived from the types just set, so these lines must come after the
                // two assignments above. For example, a desktop on ISCSI gives a RAW system disk
                // and a COW data disk.
                bootableImage.volume_format = GetDiskVolumeFormat(bootableImage.volume_type, storageType);
                dataImage.volume_format = GetDiskVolumeFormat(dataImage.volume_type, storageType);

                return images;
            }

            return new List<DiskImageBase>();
        }

        /// <summary>
        /// Maps volume type and storage type to a disk format. NFS is always RAW. FCP and ISCSI
        /// give COW for sparse and RAW for preallocated. Anything else gives Unassigned.
        /// </summary>
        public static VolumeFormat GetDiskVolumeFormat(VolumeType volumeType, StorageType storageType)
        {
            switch (storageType)
            {
                //file
                case StorageType.NFS:
                    return VolumeFormat.RAW;

                //block
                case StorageType.FCP:
                case StorageType.ISCSI:

                    switch (volumeType)
                    {
                        case VolumeType.Sparse: return VolumeFormat.COW;
                        case VolumeType.Preallocated: return VolumeFormat.RAW;
                        default: return VolumeFormat.Unassigned;
                    }

                default:
                    return VolumeFormat.Unassigned;
            }
        }

        public static Translator GetVolumeTypeList()
        {
            return EnumTranslator.Create<VolumeType>(new VolumeType[] { VolumeType.Preallocated, VolumeType.Sparse });
        }

        /// <summary>
        /// VirtIO is offered for every OS except WindowsXP. WindowsXP gets it only with a non-null
        /// cluster version of 2.2 or later, so XP with 2.1 or a null version gets IDE only.
        /// </summary>
        public static IEnumerable GetDiskInterfaceList(VmOsType osType, Version Version)
        {
            return osType != VmOsType.WindowsXP || (Version != null && Version >= new Version("2.2"))
                       ? new[] { DiskInterface.IDE, DiskInterface.VirtIO  }
                       : new[] { DiskInterface.IDE };
        }

        /// <summary>
        /// WindowsXP always defaults to IDE. Otherwise the interface of the first existing disk is
        /// reused, and VirtIO is used when there are no disks.
        /// </summary>
        public static DiskInterface GetDefaultDiskInterface(VmOsType osType, IList<DiskImage> disks)
        {
            return
                osType == VmOsType.WindowsXP
                    ? DiskInterface.IDE
                    : (disks == null || disks.Count <= 0) ? DiskInterface.VirtIO : disks[0].disk_interface;
        }

        public static IEnumerable GetVolumeFormatList()
        {
            //Network
            return new[] { VolumeFormat.COW, VolumeFormat.RAW };
        }

        public static List<Interface> GetFreeBondList(int hostId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsFreeBondsByVdsId,
                new GetVdsByVdsIdParameters(hostId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<Interface>)((object)retVal.ReturnValue);
            }

            return new List<Interface>();
        }

        public static List<string> GetoVirtISOsList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetoVirtISOs, new VdcQueryParametersBase());

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<string>)((object)retVal.ReturnValue);
            }

            return new List<string>();
        }

        /// <summary>
        /// Returns true when the backend says no cluster with this name exists. It also returns
        /// true when the query fails or has no value, so a failed check does not block the name.
        /// The host and VM checks below behave the same way.
        /// </summary>
        public static bool IsClusterNameUnique(string name)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.IsVdsGroupWithSameNameExist, new IsVdsGroupWithSameNameExistParameters(name));

            return retVal == null || !retVal.Succeeded || retVal.ReturnValue == null || !(bool)retVal.ReturnValue;

        }

        public static bool IsHostNameUnique(string name)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.IsVdsWithSameNameExist, new IsVdsWithSameNameExistParameters(name));

            return retVal == null || !retVal.Succeeded || retVal.ReturnValue == null || !(bool)retVal.ReturnValue;
        }

        public static bool IsVmNameUnique(string name)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.IsVmWithSameNameExist, new IsVmWithSameNameExistParameters(name));

            return retVal == null || !retVal.Succeeded || retVal.ReturnValue == null || !(bool)retVal.ReturnValue;
        }

        /// <summary>
        /// Unlike the cluster, host and VM checks, this one treats a failed or empty query as "not
        /// unique", so the name is accepted only when the backend confirms no template has it. The
        /// pool check below does the same.
        /// </summary>
        public static bool IsTemplateNameUnique(string name)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.IsVmTemlateWithSameNameExist, new IsVmTemlateWithSameNameExistParameters(name));

            return retVal != null && retVal.Succeeded && retVal.ReturnValue != null && !(bool)retVal.ReturnValue;
        }

        public static bool IsPoolNameUnique(string name)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.IsVmPoolWithSameNameExists, new IsVmPoolWithSameNameExistsParameters(name));

            return retVal != null && retVal.Succeeded && retVal.ReturnValue != null && !(bool)retVal.ReturnValue;
        }

        /// <summary>
        /// Checks the name against the full role list, ignoring case, so "Admin" clashes with an
        /// existing "admin". A failed query, or a value that is not a List&lt;roles&gt;, returns
        /// false.
        /// </summary>
        public static bool IsRoleNameUnique(string name)
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetAllRoles, new MultilevelAdministrationsQueriesParameters());

            if (ret != null && ret.Succeeded && ret.ReturnValue != null && ret.ReturnValue is List<roles>)
            {
                List<roles> roles = (List<roles>)ret.ReturnValue;
                roles role = roles.FirstOrDefault(a => string.Compare(a.name, name, true) == 0);

                return role == null;
            }
            return false;
        }

        /// <summary>
        /// Fence agent types for a cluster version come as one comma-separated string. Parts are
        /// not trimmed, so "a, b" yields "a" and " b".
        /// </summary>
        public static List<string> GetPmTypeList(Version ClusterVersion)
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VdsFenceType) { Version = ClusterVersion != null ? ClusterVersion.ToString() : null });

            if (ret != null && ret.Succeeded && ret.ReturnValue != null)
            {
                return ((string)ret.ReturnValue).Split(',').ToList();
            }
            else
            {
                return new List<string>();
            }
        }

        public static List<DiskImage> GetVmDiskList(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<DiskImage>)((object)retVal.ReturnValue);
            }

            return new List<DiskImage>();
        }

        public static List<DiskImage> GetTemplateDiskList(Guid templateId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplatesDisks,
                new GetVmTemplatesDisksParameters(templateId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<DiskImage>)((object)retVal.ReturnValue);
            }

            return new List<DiskImage>();
        }

        public static List<Interface> GetVmNicList(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmInterfacesByVmId, new GetVmByVmIdParameters(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (List<Interface>)((object)retVal.ReturnValue);
            }

            return new List<Interface>();
        }

        /// <summary>
        /// Snapshot images of one VM drive, plus the id of the image being previewed. Query
        /// exceptions, including a result of another return type failing the cast, are swallowed
        /// and give an empty list. The out value is set on every path.
        /// </summary>
        public static List<DiskImage> GetSnapshotList(Guid id, string drive, out Guid previewingImageId)
        {
            GetAllVmSnapshotsByDriveQueryReturnValue retVal = null;
            try
            {
                retVal = (GetAllVmSnapshotsByDriveQueryReturnValue)Frontend.RunQuery(VdcQueryType.GetAllVmSnapshotsByDrive, new GetAllVmSnapshotsByDriveParameters(id, drive));
            }
            catch
            {
            }
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                previewingImageId = retVal.TryingImage;
                return (List<DiskImage>)((object)retVal.ReturnValue);
            }

            // Guid.Empty marks "no preview" on the failure path.
            previewingImageId = Guid.Empty;
            return new List<DiskImage>();
        }

        public static List<string> GetFloppyImageList(Guid storagePoolId)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllFloppyImagesList,
                new GetAllIsoImagesListParameters(storagePoolId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (((List<string>)((object)retVal.ReturnValue)).OrderBy(a => a).ToList());
            }

            return new List<string>();
        }

        public static bool IsPowerClientGUI()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.PowerClientGUI));

            return retVal != null && retVal.Succeeded && retVal.ReturnValue != null && (bool)retVal.ReturnValue;
        }

        public static storage_server_connections GetStorageConnectionById(string id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageServerConnectionById,
                                                           new StorageServerConnectionQueryParametersBase(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (storage_server_connections)((object)retVal.ReturnValue);
            }

            return null;
        }

        public static int GetDefaultPoolLeasePeriod()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolDefaultMaximumLeasePeriod));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }

        /// <summary>
        /// Parses the configured lease start with DateTime.Parse, so the string is read in the
        /// current culture and a malformed value throws FormatException. If the setting cannot be
        /// read, the current local time is used; the end-time helper below does the same.
        /// </summary>
        public static DateTime GetDefaultPoolLeaseStartTime()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolLeaseStartTime));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return DateTime.Parse((string)retVal.ReturnValue);
            }

            return DateTime.Now;
        }

        public static DateTime GetDefaultPoolLeaseEndTime()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolLeaseEndTime));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return DateTime.Parse((string)retVal.ReturnValue);
            }

            return DateTime.Now;
        }

        public static List<DbUser> GetUserList()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters("User:", SearchType.DBUser));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<DbUser>((List<IVdcQueryable>)retVal.ReturnValue).ToList();
            }

            return new List<DbUser>();
        }

        public static VM GetVmById(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (VM)retVal.ReturnValue;
            }

            return null;
        }

        public static VDSGroup GetClusterById(int id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsGroupById,
                new GetVdsGroupByIdParameters(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (VDSGroup)(retVal.ReturnValue);
            }

            return null;
        }

        /// <summary>
        /// Retrieves data center by id.
        /// </summary>
        /// <param name="id">Identifier guid of required data center.</param>
        /// <returns>Data center by identifier.</returns>
        public static storage_pool GetDataCenterById(Guid id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStoragePoolById,
                                                           new StoragePoolQueryParametersBase(id));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (storage_pool)retVal.ReturnValue;
            }

            return null;
        }

        /// <summary>
        /// VMs of a pool by text search; the pool name is placed inside double quotes in the query
        /// so names with spaces stay one term.
        /// </summary>
        public static List<VM> GetVmList(string poolName)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.Search,
                new SearchParameters(string.Format("Vms: pool=\"{0}\"", poolName), SearchType.VM));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return Enumerable.Cast<VM>((List<IVdcQueryable>)retVal.ReturnValue).ToList();
            }

            return new List<VM>();
        }

        public static int GetSearchResultsLimit()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.SearchResultsLimit));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 0;
        }


        /// <summary>
        /// Fetching interface options for the Edit Network dialog
        /// </summary>
        /// <param name="originalInterface">The name of the network's itn/iface in its original place.</param>
        /// <param name="networkToEdit">The name of the network to be edited</param>
        /// <param name="vdsID">The id of the host in which the network's itn/iface is situated.</param>
        /// <param name="defaultInterfaceName">Return the name of the default itn/iface that should be initialized. 
        /// (Needed because the initialization happens in the view).</param>
        /// <returns>IEnumerable which contains all possible itn/ifaces interfaces with respect to the network's ifcfg.</returns>
        public static IEnumerable<Interface> GetInterfaceOptionsForEditNetwork(Interface originalInterface, network networkToEdit, int vdsID, out string defaultInterfaceName)
        {
            //Fetch host's interfaces
            IEnumerable<Interface> interfaces = GetAllHostInterfaces(vdsID);

            //Set the combo
            List<Interface> possibleParents = interfaces.Where(a => string.IsNullOrEmpty(a.network_name)).Where(a => string.IsNullOrEmpty(a.bond_name)).ToList();

            //If the network's ifcfg is not a vlan, it is offered together with the free interfaces.
            if (!originalInterface.vlan_id.HasValue)
            {
                //first, remove all interfaces that carry vlans from the list, since we do not consent to create vlan on a vlan 
                possibleParents.RemoveAll(i => InterfaceHasChildVlanInterfaces(vdsID, i));

                //second, if the network's ifcfg is a bond with slaves, add the entire bond to the list (will be removed if addition is undesirable)
                if (originalInterface.is_bond.HasValue && originalInterface.is_bond.Value)
                {
                    // A match here means the interface's bond_name equals the original interface's
                    // name, so these are the interfaces that are members of that bond.
                    possibleParents.AddRange(interfaces.Where(a => a.bond_name == originalInterface.name).ToList());
                }

                //third, add the current ifcfg to the list.
                possibleParents.Add(originalInterface);

                //And finally, set the itn/iface name to the original name
                defaultInterfaceName = originalInterface.name;
            }
            else
            {
                //If the network's ifcfg is a vlan, we want to check if we have to add the other ifcfgs, like bond, to the list.
                //More importantly, we want to deduce the selected itn/iface in the combo box.
                Interface vlanParent = GetVlanParentInterface(vdsID, originalInterface);
                // The parent may be null when the lookup fails; that case takes the else branch
                // and sets the default name to null.
                if (vlanParent != null && vlanParent.is_bond.HasValue && vlanParent.is_bond.Value)
                {
                    //If the vlan's parent is a bond, we want to determine which itn/iface was selected on the host.

                    //If this is an only child of the bond, add the bond to the list.
                    if (!InterfaceHasSiblingVlanInterfaces(vdsID, originalInterface))
                    {
                        // InterfaceHasSiblingVlanInterfaces returns false also when its query
                        // fails, so a failed check adds the bond's member interfaces.
                        possibleParents.AddRange(interfaces.Where(a => a.bond_name == vlanParent.name).ToList());
                    }

                    //The itn/iface name is the name of the bond (needed because the first iface in the combo does not have a vlannetwork, and it will also
                    //be the default one in the view).
                    defaultInterfaceName = vlanParent.name;
                }
                else
                {
                    //The itn/iface name is the name of the vlan's parent (none when no parent is found).
                    defaultInterfaceName = vlanParent != null ? vlanParent.name : null;
                }
            }

            // Candidates were first limited to interfaces with no network and no bond name, so the
            // original interface and bond members are added only by the branches above.
            return possibleParents;
        }

        /// <summary>
        /// Returns the host's interfaces, or an empty list when the query fails; a succeeded result
        /// with no value gives null.
        /// </summary>
        private static List<Interface> GetAllHostInterfaces(int vdsID)
        {
            List<Interface> interfaces = new List<Interface>();
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsInterfacesByVdsId, new GetVdsByVdsIdParameters(vdsID));
            if (retVal != null && retVal.Succeeded)
            {
                interfaces = (List<Interface>)retVal.ReturnValue;
            }
            return interfaces;
        }

        /// <summary>
        /// Asks the backend for the interface a VLAN interface sits on; null when none is found or
        /// the query fails.
        /// </summary>
        private static Interface GetVlanParentInterface(int vdsID, Interface iface)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVlanParanet, new GetAllChildVlanInterfacesQueryParameters(vdsID, iface));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (Interface)retVal.ReturnValue;
            }
            return null;
        }

        /// <summary>
        /// True only when the query returns at least one child VLAN; a failed query counts as no
        /// children. It runs one backend query per call, so RemoveAll in the edit-network helper
        /// queries once per candidate.
        /// </summary>
        private static bool InterfaceHasChildVlanInterfaces(int vdsID, Interface iface)
        {
            List<Interface> interfaces = new List<Interface>();
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllChildVlanInterfaces, new GetAllChildVlanInterfacesQueryParameters(vdsID, iface));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                interfaces = (List<Interface>)retVal.ReturnValue;
            }

            if (interfaces.Count > 0)
                return true;

            return false;
        }
        /// <summary>
        /// Same pattern as the child check but asks for sibling VLANs of the given interface, again
        /// reading a failed query as none.
        /// </summary>
        private static bool InterfaceHasSiblingVlanInterfaces(int vdsID, Interface iface)
        {
            List<Interface> interfaces = new List<Interface>();
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAllSiblingVlanInterfaces, new GetAllChildVlanInterfacesQueryParameters(vdsID, iface));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                interfaces = (List<Interface>)retVal.ReturnValue;
            }

            if (interfaces.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Provides system statistics, such as hosts/vms counters, accorrding to status.
        /// </summary>
        /// <returns>Dictionary for statistics: number of hosts/vms by state</returns>
        public static Dictionary<string, int> GetSystemStatistics()
        {
            // Passes -1 to the statistics query and returns the counters keyed by name, or an
            // empty dictionary on failure.
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetSystemStatistics,
                new GetSystemStatisticsQueryParameters(-1));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (Dictionary<string, int>)retVal.ReturnValue;
            }

            return new Dictionary<string, int>();
        }


        /// <summary>
        /// Provides the maximal disk size.
        /// </summary>
        /// <returns>Integer maximal disk size</returns>
        public static int GetDiskMaxSize()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxDiskSize));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 2047; // max image size considering known snapshot qemu bug.
        }


        /// <summary>
        /// Provides the total ammount of VMs does not exceed the defined limit.
        /// </summary>
        /// <returns>The maximum number of vms in a vm pool</returns>
        public static int GetMaxVmsInPool()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                                           new GetConfigurationValueParameters(ConfigurationValues.MaxVmsInPool));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 1000;
        }

        /// <summary>
        /// Generates a new nic name. Will return nic1 unless there is already a nic1 there. Then it will return nic2 and so on.
        /// The numbering doesnt take a lesser nic into account. If you had 
        ///   nic1 
        ///   nic3  
        /// nic4 will be returned and if you add another one, it will be assigned with nic5
        /// </summary>
        internal static string GetNewNicName(IEnumerable<Interface> existingInterfaces)
        {
            // Tracks the highest number found after the first three characters of any interface
            // name; a null list gives "nic1".
            int maxNic = 0;
            if (existingInterfaces != null)
            {
                foreach (Interface networkInterface in existingInterfaces)
                {
                    int nic;
                    // The first three characters are not checked, so any name longer than three
                    // whose tail parses as an integer counts; "nic1" and "nic3" give maxNic 3 and
                    // the result "nic4".
                    if (networkInterface.name.Length > 3 &&
                        int.TryParse(networkInterface.name.Substring(3), out nic) && nic > maxNic)
                    {
                        maxNic = nic;
                    }
                }
            }
            return String.Format("nic{0}", maxNic + 1);
        }

        /// <summary>
        /// Looks up a string in the named embedded resource of this assembly for the current UI
        /// culture. Empty inputs return an empty string, and a lookup exception returns the key
        /// itself.
        /// </summary>
        public static string GetValueFromResource(string resourcePath, string key)
        {
            if (string.IsNullOrEmpty(resourcePath) || string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            string retString;
            // The lock covers only the check-and-add, so one ResourceManager is created per path;
            // reads below take place outside the lock.
            lock (_resourcesCache)
            {
                if (!_resourcesCache.ContainsKey(resourcePath))
                    _resourcesCache.Add(resourcePath, new ResourceManager(resourcePath, Assembly.GetExecutingAssembly()));
            }

            if (_resourcesCache.ContainsKey(resourcePath))
            {
                try
                {
                    // A missing resource set throws here and is caught below. A missing key inside
                    // an existing set makes ResourceManager return null, which is passed through
                    // unchanged.
                    retString = _resourcesCache[resourcePath].GetString(key, System.Globalization.CultureInfo.CurrentCulture);
                }
                catch
                {
                    return key;
                }
                return retString;
            }
            return key;
        }

        public static string GetValueFromSpiceRedKeysResource(string key)
        {
            return GetValueFromResource("UI.Common.Resources.SpiceRedKeys.SpiceRedKeys", key);
        }

        /// <summary>
        /// Translates a "+"-joined key combination one part at a time and joins the results with
        /// "+" again. For example "ctrl+alt" becomes the resource text for "ctrl" and for "alt"
        /// joined by "+".
        /// </summary>
        public static string GetComplexValueFromSpiceRedKeysResource(string complexValue)
        {
            if (string.IsNullOrEmpty(complexValue))
            {
                return string.Empty;
            }
            else
            {

                string separator = "+";

                string[] valueArray = complexValue.Split('+');

                return string.Join(separator, valueArray.Select(a => GetValueFromSpiceRedKeysResource(a)).ToArray());
            }
        }

        /// <summary>
        /// Highest VM priority from configuration, 100 when it cannot be read; RoundPriority uses
        /// it as the top level.
        /// </summary>
        public static int GetMaxVmPriority()
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.VmPriorityMaxValue));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return (int)retVal.ReturnValue;
            }

            return 100;
        }

        /// <summary>
        /// Round VM's Priority
        /// </summary>
        /// <param name="priority">VM's Priority</param>
        /// <returns>Low, Medium or High VM's Priority</returns>
        public static int RoundPriority(int priority)
        {
            // Snaps a priority to the nearest of three levels: 1, half the maximum, and the
            // maximum. This calls the backend on every use through GetMaxVmPriority.
            int HighProi = GetMaxVmPriority();
            int MediumProi = HighProi / 2;
            int[] proi = { 1, MediumProi, HighProi };

            // Walks adjacent level pairs until the upper level is not below the priority, then
            // picks the closer level, with ties going up. With max 100 the levels are 1, 50, 100:
            // 20 gives 1, 30 gives 50, and 75 (25 from each side) gives 100.
            for (int i = 0; i < proi.Length - 1; i++)
            {
                int low = proi[i] - priority;
                int high = proi[i + 1] - priority;

                if (high >= 0)
                {
                    if (Math.Abs(low) < high)
                    {
                        return proi[i];
                    }
                    else
                    {
                        return proi[i + 1];
                    }
                }
            }
            // Reached only when the priority is above the maximum level; the result is then 0, not
            // the maximum.
            return 0;
        }

        /// <summary>
        /// Getting the dataCenter max name length.
        /// </summary>
        internal static int GetDataCenterMaxNameLength()
        {
            // -1 is the "not fetched" marker; the first call replaces it with the configured limit
            // or the fallback 1, and that value is kept.
            if (cacheDataCenterMaxNameLength == -1)
            {
                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                    new GetConfigurationValueParameters(ConfigurationValues.StoragePoolNameSizeLimit));

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    cacheDataCenterMaxNameLength = (int)retVal.ReturnValue;
                }
                else
                {
                    cacheDataCenterMaxNameLength = 1; // only 1 character is required
                }
            }

            return cacheDataCenterMaxNameLength;
        }

        /// <summary>
        /// Cache for GetDataCenterMaxNameLength; -1 until the first call.
        /// </summary>
        private static int cacheDataCenterMaxNameLength = -1;

        /// <summary>
        /// Getting the StorageDomains max name length.
        /// </summary>
        internal static int GetStorageDomainMaxNameLength()
        {
            // Same caching as the data center name limit: the first call stores the configured
            // value, or 1 on failure, and later calls return it without a query.
            if (cacheStorageDomainMaxNameLength == -1)
            {

                VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                    new GetConfigurationValueParameters(ConfigurationValues.StorageDomainNameSizeLimit));

                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                {
                    cacheStorageDomainMaxNameLength = (int)retVal.ReturnValue;
                }
                else
                {
                    cacheStorageDomainMaxNameLength = 1; // only 1 character is required
                }
            }
            return cacheStorageDomainMaxNameLength;
        }

        /// <summary>
        /// Cache for GetStorageDomainMaxNameLength; -1 until the first call.
        /// </summary>
        private static int cacheStorageDomainMaxNameLength = -1;
    }

}
