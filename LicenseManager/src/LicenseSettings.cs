/*
 * Holds the merged resources of one or more license objects, keyed by resource name and type, with
 * each value kept as a string. Merge adds each resource of a license. When the name and type
 * already exist, the stored value is parsed to its type and combined with the new string through
 * the merge rules. The properties ending in Property expose customer details from the last merged
 * license and resources from the map, and LicenseManager reads them by reflection.
 */
using System;
using VdcUtils;
using System.Collections.Generic;
using LicenseCOMInstaller;

namespace LicenseManager
{
    [Serializable]
    public class LicenseSettings
    {
        /// <summary>
        /// Values stay strings whatever their declared type; addResource parses them only when
        /// merging.
        /// </summary>
        private readonly Dictionary<ResourceNameTypePair, string> _resources = new Dictionary<ResourceNameTypePair, string>();

        // Merge logic
        private readonly LicenseMergeRules _mergeRules = new LicenseMergeRules();

        private TELVATIXLicense _telvatixLicense;

        private bool _isInNoLicenseState;

        /// <summary>
        /// Static, so the map is logged only for the first missing key in the process, across all
        /// instances.
        /// </summary>
        private static bool _isResourcesLogged = false;

        private void logResources(ResourceNameTypePair key)
        {
            QLogger.Instance.Info("Found Empty Resource :" + key.Name);
            QLogger.Instance.Info("License Resources Map:");
            foreach (KeyValuePair<ResourceNameTypePair, string> Res in _resources)
            {
                QLogger.Instance.Info("\t" + Res.Key.Name + "\t:" + Res.Value);
            }
            QLogger.Instance.Info("End of License Resources Map");
        }

        public bool IsInNoLicenseState
        {
            get { return _isInNoLicenseState; }
            set { _isInNoLicenseState = value; }
        }

        /// <summary>
        /// Reads the license kept by the last successful Merge; until one succeeds, there is no
        /// license object here.
        /// </summary>
        public string CustomerIdProperty
        {
            get { return _telvatixLicense.Customer.id; }
        }

        public string EnterpriseProperty
        {
            get { return _telvatixLicense.Customer.enterprise; }
        }

        public string DescriptionProperty
        {
            get { return _telvatixLicense.License.description; }
        }

        public string VersionProperty
        {
            get { return _telvatixLicense.License.version; }
        }

        /// <summary>
        /// Prefers ProducedAt plus NumberOfDays over the TimeLimit resource: a ProducedAt date with
        /// NumberOfDays 30 yields the date 30 days later as a string. If either is missing or
        /// unparsable, or the count is zero or negative, it returns the TimeLimit resource, which
        /// may be empty.
        /// </summary>
        public string TimeLimitProperty
        {
            get
            {
                string retValue = GetResource("TimeLimit", "datetime");
                string producedAtStr = GetResource("ProducedAt", "datetime");
                string numberOfDaysStr = GetResource("NumberOfDays", "integer");

                if (producedAtStr != string.Empty && numberOfDaysStr != string.Empty)
                {
                    DateTime producedAt;
                    bool converted = DateTime.TryParse(producedAtStr, out producedAt);
                    if (converted)
                    {
                        int numberOfDays;
                        converted = Int32.TryParse(numberOfDaysStr, out numberOfDays);
                        if (converted && numberOfDays > 0)
                        {
                            retValue = producedAt.AddDays(numberOfDays).ToString();
                        }
                    }
                }

                return retValue;
            }
        }

        public string MACAddressProperty
        {
            get { return GetResource("MACAddress", "string"); }
        }

        public string IsProductProperty
        {
            get { return GetResource("IsProduct", "bool"); }
        }

        /// <summary>
        /// Read from the singleton manager, not from this object's resources.
        /// </summary>
        public string ProductTypeProperty
        {
            get
            {
                return Enum.GetName(typeof(ProductType), LicenseManager.Instance.ProductType);
            }
        }

        /// <summary>
        /// An empty time limit means no expiry and gives true; a limit in the past or one that does
        /// not parse gives false.
        /// </summary>
        public string IsSupportedProperty
        {
            get
            {
                string retValue = "false";
                string timeLimit = TimeLimitProperty;

                if (timeLimit == string.Empty)
                {
                    //No express time
                    retValue = "true";
                }
                else
                {
                    DateTime expireDate;
                    bool checkTime = DateTime.TryParse(timeLimit, out expireDate);
                    if (checkTime)
                    {
                        bool evalNotExpired = expireDate >= DateTime.Now;
                        retValue = evalNotExpired ? "true" : "false";
                    }
                }

                return retValue;
            }
        }

        public string MaxConcurrentlyRunningDesktopsProperty
        {
            get { return GetResource("MaxConcurrentlyRunningDesktops", "integer"); }
        }

        public string MaxHostSocketsProperty
        {
            get { return GetResource("MaxHostSockets", "integer"); }
        }

        public string MaxGUIClientConnectionsProperty
        {
            get { return GetResource("MaxGUIClientConnections", "integer"); }
        }

        public string MaxCLIConnectionsProperty
        {
            get { return GetResource("MaxCLIConnections", "integer"); }
        }

        public string MaxPortalUserLoginsProperty
        {
            get { return GetResource("MaxPortalUserLogins", "integer"); }
        }

        public string MaxBranchOfficesProperty
        {
            get { return GetResource("MaxBranchOffices", "integer"); }
        }

        public string EnableDesktopPoolsProperty
        {
            get { return GetResource("EnableDesktopPools", "bool"); }
        }



        /// <summary>
        /// A new name and type pair is stored as given. For an existing bool, integer or datetime
        /// pair, the old string is parsed, where a failed parse yields false, 0 or
        /// DateTime.MinValue. That value is combined with the raw new string by the merge rules and
        /// stored back via ToString. Strings merge directly, and any other type keeps the first
        /// value.
        /// </summary>
        private void addResource(ResourceNameTypePair pair, string value)
        {
            if (!_resources.ContainsKey(pair))
            {
                _resources[pair] = value;
            }
            else
            {
                // Exists already -> try to merge.
                string oldValueStr = _resources[pair];
                // Lowercased so that, for example, Integer and integer select the same case.
                string type = pair.Type.ToLower();

                switch (type)
                {
                    case "bool":
                        {
                            bool oldValue;
                            bool.TryParse(oldValueStr, out oldValue);
                            bool newValue = _mergeRules.GetBoolValue(oldValue, value);
                            _resources[pair] = newValue.ToString();
                            break;
                        }
                    case "integer":
                        {
                            int oldValue;
                            Int32.TryParse(oldValueStr, out oldValue);
                            int newValue = _mergeRules.GetIntValue(oldValue, value);
                            _resources[pair] = newValue.ToString();
                            break;
                        }
                    case "datetime":
                        {
                            DateTime oldValue;
                            DateTime.TryParse(oldValueStr, out oldValue);
                            DateTime newValue = _mergeRules.GetDatetimeValue(oldValue, value);
                            _resources[pair] = newValue.ToString();
                            break;
                        }
                    case "string":
                        {
                            string newValue = _mergeRules.GetStringValue(oldValueStr, value);
                            _resources[pair] = newValue;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        private string GetResource(string name, string type)
        {
            ResourceNameTypePair key = new ResourceNameTypePair(name, type);
            return GetResource(key);
        }


        /// <summary>
        /// Returns false and changes nothing when the resource list is null or empty. Otherwise it
        /// merges each resource and makes this license the source of the customer and license
        /// properties.
        /// </summary>
        public bool Merge(TELVATIXLicense license)
        {
            bool succeeded = false;
            if (null == license.Resources)
            {
                return (false);
            }
            foreach (TELVATIXLicenseResource res in license.Resources)
            {
                ResourceNameTypePair key = new ResourceNameTypePair(res.name, res.type);
                addResource(key, res.value);
                succeeded = true;
            }

            if (succeeded)
            {   // Replace license object with a new one.
                _telvatixLicense = license;
            }

            return succeeded;

        }

        /// <summary>
        /// A missing key returns an empty string; the first miss in the process also logs the whole
        /// map.
        /// </summary>
        public string GetResource(ResourceNameTypePair key)
        {
            if (_resources.ContainsKey(key))
            {
                return _resources[key];
            }

            if (_isResourcesLogged == false)
            {
                logResources(key);
                _isResourcesLogged = true;
            }

            return string.Empty;
        }


        /// <summary>
        /// LicenseManager uses this to decide whether to hook up usage recording.
        /// </summary>
        public bool HasResources()
        {
            return _resources.Count > 0;
        }


    }
}
