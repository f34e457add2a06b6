/*
 * Keeps one process-wide license state. LoadLicense reads the license files from the configured
 * directory, merges their product type and runs the time-limit verifier; if verification fails, it
 * falls back to a built-in no-license license. The loaded settings are read by reflection into a
 * map from property name to string, and countable limits are parsed from that map. Actual usage of
 * a resource is found by locating a class named after it plus Repository in this assembly and
 * counting its entities for the matching product type. The time-limit status left by verification
 * decides IsLicenseValid and IsLicenseSupported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcUtils;
using System.Xml.Serialization;
using VdcDAL;
using VdcCommon.Interfaces;
using System.Reflection;
using LicenseCOMInstaller;
using System.Timers;
using VdcDAL.DbBroker;

namespace LicenseManager
{
    public sealed class LicenseManager
    {
        /// <summary>
        /// Read from configuration when the singleton is created; the setter can point LoadLicense
        /// at another directory before a load.
        /// </summary>
        private string _licenseDirectoryPath = Config.GetValue<string>(ConfigValues.LicenseDirectoryPath);
        /// <summary>
        /// The first customer id passed to ValidateCustomerID is adopted here and later ids must
        /// equal it; Clean does not reset it.
        /// </summary>
        private string _customerId;
        private string _licenseId;
        private HashSet<string> _fileSet = new HashSet<string>();
        private LicenseFileManager _licenseFileManager = new LicenseFileManager();
        private LicenseTimeLimitVerifier _licenseTimeLimitVerifier = new LicenseTimeLimitVerifier();
        private LicenseRepositoryFactory _licenseRepositoryFactory = new LicenseRepositoryFactory();
        private LicenseSettings _licenseSettings;
        /// <summary>
        /// Starts as NO_LICENSE with a zero span, so the validity checks fail until a verification
        /// passes; the verifier replaces or updates it by ref.
        /// </summary>
        private TimeLimit _timeLimit = new TimeLimit(TimeLimitStatus.NO_LICENSE, new TimeSpan());
        /// <summary>
        /// Built during type initialization, so the private constructor runs once per process.
        /// </summary>
        private static readonly LicenseManager _instance = new LicenseManager();
        private IBackend _backend;
        private const string LICENSE_REPOSITORY_INTERFACE = "ILicenseRepository";
        private ProductType _productType = ProductType.Unknown;
        /// <summary>
        /// Set after the first load so that any later LoadLicense call runs Clean first.
        /// </summary>
        private bool isLicenseLoaded = false;
        private readonly Timer _timer;
        private const string DEFAULT_ENTERPRISE_NAME = "PririVia TELVATIX";
        private bool _isCalledFromInstaller;
        /// <summary>
        /// Each read runs a full verification for the file manager's current stage and updates
        /// _timeLimit by ref; for an evaluation license not run from the installer, it also creates
        /// the verifier's 24-hour timer.
        /// </summary>
        private bool PassTimeLimit
        {
            get
            {
                LicenseFileStage stage = _licenseFileManager.Stage;
                return _licenseTimeLimitVerifier.Verify(_licenseSettings, stage, ref _timeLimit);
            }
        }

        private LicenseManager()
        {
            QLogger.Instance.Info("License Manager Instance created at " + DateTime.Now);
            _timer = new Timer();
            // 3,600,000 ms is one hour.
            _timer.Interval = 3600000;
        }

        /// <summary>
        /// Pairs each licensed maximum with the counted usage for desktops and host sockets and
        /// stores them in one license_usage row. A missing or non-numeric maximum arrives as -1,
        /// and an unfound repository counts as 0. Any exception is logged and swallowed, so it does
        /// not leave the timer handler.
        /// </summary>
        private void RecordLicenseUsage(object source, ElapsedEventArgs args)
        {

            try
            {
                // These names lack the Property suffix; GetMaxOfCountableProperty adds it, while
                // GetResourceUsage looks for a class named with Repository appended.
                int maxApprovedDesktops = GetMaxOfCountableProperty("MaxConcurrentlyRunningDesktops");
                int actualDesktops = GetResourceUsage("MaxConcurrentlyRunningDesktops");
                int maxHostSockets = GetMaxOfCountableProperty("MaxHostSockets");
                int actualHostSockets = GetResourceUsage("MaxHostSockets");

                license_usage usageRecord = new license_usage
                    (DateTime.Now, maxApprovedDesktops,
                     actualDesktops, maxHostSockets,
                     actualHostSockets);


                DbFacade.Instance.AddLicenseUsage(usageRecord);

                QLogger.Instance.InfoFormat("Last License checked At {0}", (DateTime.Now));
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Failed to update license usage.\n{0}", ex.Message);
            }


        }

        /// <summary>
        /// Gets the actual amount of xxx resources by reflection.
        /// NOTE: There must be exists a class named: xxxRepository
        /// NOTE: The class xxxRepository must be implement the interface:ILicenseRepository
        /// </summary>
        /// <param name="resourceName">the xxx</param>
        /// <returns></returns>
        private int GetResourceUsageValueFromRespository(string resourceName)
        {
            // Stays 0 when no class matches, when its first interface is not ILicenseRepository,
            // or when the factory returns null.
            int retValue = 0;
            // For example, MaxHostSockets becomes MaxHostSocketsRepository.
            string xxxRepository = resourceName + "Repository";

            string typeName = string.Empty;
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            try
            {
                // Types are matched by simple name, and the loop stops at the first match whether
                // or not it can be used.
                foreach (Type type in myAssembly.GetTypes())
                {
                    typeName = type.Name;
                    if (typeName == xxxRepository)
                    {
                        Type[] interfaces = type.GetInterfaces();
                        // Only the first interface the type reports is checked, and only by name.
                        if (interfaces.Length <= 0 || interfaces[0].Name != LICENSE_REPOSITORY_INTERFACE)
                        {
                            // Class does not implement ILicenseRepository interface so we can't use it.
                            break;
                        }

                        // Get the repository
                        ILicenseRepository repository = _licenseRepositoryFactory.GetRepository(typeName);
                        if (null == repository)
                        {
                            break;
                        }

                        EntityCollection items = repository.LoadRepository();
                        // MaxHostSockets counts Server entities; every other resource counts
                        // Desktop entities.
                        retValue = items.Count(GetProductTypeFromResourceName(resourceName));                        
                        break;
                    }
                }
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                // GetTypes throws this when some types cannot be loaded; the failure is logged and
                // the method returns 0.
                string message = LicenseManagerMessages.GetMessage("LIC_REFLECTION_TYPE_LOAD_EXCEPTION");
                message = string.Format(message, typeName);
                QLogger.Instance.Error(message, ex);
            }

            return retValue;
        }
        private static ProductType GetProductTypeFromResourceName(string resourceName)
        {
            switch (resourceName)
            {
                case "MaxHostSockets":
                    return ProductType.Server;
                default:
                    return ProductType.Desktop;
            }
        }          



        public static LicenseManager Instance
        {
            get { return _instance; }
        }

        // Declare an object to be used for locking.
        private static readonly object locker = new object();

        /// <summary>
        /// Resets per-load state before a reload; _customerId, _licenseId, _productType and
        /// _licenseSettings keep their values.
        /// </summary>
        public void Clean()
        {
            _fileSet = new HashSet<string>();
            _licenseFileManager = new LicenseFileManager();
            _licenseTimeLimitVerifier = new LicenseTimeLimitVerifier();
            _licenseRepositoryFactory = new LicenseRepositoryFactory();
            _timeLimit = new TimeLimit(TimeLimitStatus.NO_LICENSE, new TimeSpan());
            
        }

        public LicenseSettings LicenseSettings
        {
            get { return _licenseSettings; }
        }

        public string LicenseDirectoryPath
        {
            get { return _licenseDirectoryPath; }
            set { _licenseDirectoryPath = value; }
        }

        public IBackend Backend
        {
            get { return _backend; }
        }

        public bool IsCalledFromInstaller
        {
            get { return _isCalledFromInstaller; }
            set { _isCalledFromInstaller = value; }
        }

        /// <summary>
        /// Setting only widens the stored type. Desktop after Server, Server after Desktop, or
        /// ServerAndDesktop at any time gives ServerAndDesktop, and nothing moves it back. Values
        /// outside these three cases, such as Unknown, are ignored.
        /// </summary>
        public ProductType ProductType
        {
            get
            {
                return _productType;
            }
            set
            {
                switch (value)
                {
                    case ProductType.ServerAndDesktop:
                        {
                            _productType = value;
                            break;
                        }
                    case ProductType.Desktop:
                        {
                            if (_productType == ProductType.Server || _productType == ProductType.ServerAndDesktop)
                            {
                                _productType = ProductType.ServerAndDesktop;//Move to BOTH
                            }
                            else
                            {
                                _productType = value;
                            }
                            break;
                        }
                    case ProductType.Server:
                        {
                            if (_productType == ProductType.Desktop || _productType == ProductType.ServerAndDesktop)
                            {
                                _productType = ProductType.ServerAndDesktop;
                            }
                            else
                            {
                                _productType = value;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Load the file to memory from the license xml files.
        /// </summary>
        /// <param name="backend"></param>
        public void LoadLicense(IBackend backend)
        {
            _backend = backend;

            if (isLicenseLoaded)
            {
                Clean();
            }

            QLogger.Instance.Info("Loading license file from " + _licenseDirectoryPath);
            ProductType productType;
            // The file manager reports the loaded files' product type through the out parameter;
            // assigning it to ProductType merges it with any type kept from an earlier load.
            _licenseSettings = _licenseFileManager.Load(_licenseDirectoryPath, out productType);
            ProductType = productType;
            isLicenseLoaded = true;
            // A no-license result skips verification, which leaves _timeLimit at NO_LICENSE.
            if (!_licenseSettings.IsInNoLicenseState)
            {
                if (PassTimeLimit)
                {
                    // Usage recording is hooked up only when the license defines resources and the
                    // installer is not the caller.
                    if (_licenseSettings.HasResources() && !IsCalledFromInstaller)
                    {
                        _timer.Elapsed += new ElapsedEventHandler(RecordLicenseUsage);
                    }
                }
                else
                {
                    // Replaces the loaded settings with the built-in no-license settings; the
                    // status written by the failed verification stays in _timeLimit.
                    SetNoLicenseState();
                }            
            }
        }

        /// <summary>
        /// The first id passed is accepted and remembered, and any later id passes only if equal:
        /// A, then A, then B returns true, true, false.
        /// </summary>
        public bool ValidateCustomerID(string id)
        {
            if (_customerId == null)
            {
                _customerId = id;
                return true;
            }

            return (id == _customerId);
        }

        public bool ValidateLicenseID(string id)
        {
            if (_licenseId == null)
            {
                _licenseId = id;
                return true;
            }

            return (id == _licenseId);
        }

        /// <summary>
        /// Accepts each id once per load; the lock makes the check and the add one step across
        /// threads, so a repeated file id returns false.
        /// </summary>
        public bool ValidateFileID(string id)
        {
            lock (locker)
            {
                if (_fileSet.Contains(id))
                {
                    return false;
                }

                _fileSet.Add(id);
                return true;
            }
        }

        /// <summary>
        /// Builds fresh settings from the license NoLicenseLoader returns for the default
        /// enterprise name and flags them as no-license. It is called after a failed verification,
        /// and also by the verifier's timer when the clock check fails.
        /// </summary>
        public void SetNoLicenseState()
        {
            QLogger.Instance.Info(LicenseManagerMessages.GetMessage("LIC_NO_LICENSE_STATE"));
            _licenseSettings = new LicenseSettings();
            ProductType productType;
            NoLicenseLoader loader = new NoLicenseLoader();
            TELVATIXLicense license = loader.Load(DEFAULT_ENTERPRISE_NAME, out productType);
            _licenseSettings.Merge(license);
            _licenseSettings.IsInNoLicenseState = true;            
        }

        public TimeLimit GetTimeLimit()
        {
            return _timeLimit;
        }

        /// <summary>
        /// Adds the Property suffix if missing, so MaxHostSockets reads MaxHostSocketsProperty.
        /// Returns -1 when the property is absent or its value is not an int, as with an empty
        /// resource string.
        /// </summary>
        public int GetMaxOfCountableProperty(string resourceName)
        {
            int retValue = -1;
            if (!resourceName.EndsWith("Property")) resourceName += "Property";
            Dictionary<string, string> dict = GetLicenseProperties();
            if (dict.ContainsKey(resourceName))
            {
                var value = dict[resourceName];
                int max;
                bool result = Int32.TryParse(value, out max);
                retValue = result ? max : -1;
            }         
            return retValue;
        }

        /// <summary>
        /// Returns -1 for a null or empty name; otherwise it returns the repository count.
        /// </summary>
        public int GetResourceUsage(string resourceName)
        {
            int retValue = -1;
            if (!string.IsNullOrEmpty(resourceName))
            {
                retValue = GetResourceUsageValueFromRespository(resourceName);
            }          
            return retValue;
        }

        /// <summary>
        /// Collects every readable public property whose name ends in Property, keyed by that name,
        /// and skips null values. Computed getters such as TimeLimitProperty run here. If a getter
        /// throws, the loop stops and the entries collected so far are returned.
        /// </summary>
        public Dictionary<string, string> GetLicenseProperties()
        {
            Type type = _licenseSettings.GetType();
            Dictionary<string, string> dict = new Dictionary<string, string>();

            try
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    if (property.CanRead && property.Name.EndsWith("Property"))
                    {
                        object res = property.GetValue(_licenseSettings, null);
                        if (null != res)
                        {
                            dict.Add(property.Name, res.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = LicenseManagerMessages.GetMessage("LIC_REFLECTION_TYPE_LOAD_EXCEPTION");
                message = string.Format(message, type.Name);
                // Reflection wraps a getter's exception, so the inner exception is the one logged.
                QLogger.Instance.Error(message, ex.InnerException);
            }

            return dict;
        }


        /// <summary>
        /// PRODUCT and END_OF_SUPPORT are valid with no messages. IN_EVALUATION is valid and adds
        /// the days-left message key followed by a $DaysLeft entry. The other listed statuses
        /// return false with one error key.
        /// </summary>
        public bool IsLicenseValid(out List<string> messages)
        {
            bool result = false;
            messages = new List<string>();

            switch (_timeLimit.Status)
            {
                case TimeLimitStatus.PRODUCT:
                case TimeLimitStatus.END_OF_SUPPORT:
                    {
                        result = true;
                        break;
                    }
                case TimeLimitStatus.IN_EVALUATION:
                    {
                        result = true;

                        messages.Add(VdcBllMessages.MESSAGE_LICENSE_EVALUATION__PARAM_DAYS_LEFT.ToString());
                        messages.Add("$DaysLeft " + _timeLimit.RemainingDays);

                        break;
                    }
                case TimeLimitStatus.NO_LICENSE:
                    {
                        messages.Add(VdcBllMessages.ERROR_LICENSE_NO_LICENSE.ToString());
                        break;
                    }
                case TimeLimitStatus.EVALUATION_ENDED:
                    {
                        messages.Add(VdcBllMessages.ERROR_LICENSE_EXPIRED.ToString());
                        break;
                    }
                case TimeLimitStatus.SYSTEM_CLOCK_MODIFIED:
                    {
                        messages.Add(VdcBllMessages.ERROR_LICENSE_SYSTEM_CLOCK_MODIFIED.ToString());
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Only PRODUCT counts as supported; END_OF_SUPPORT and every other status return false.
        /// </summary>
        public bool IsLicenseSupported()
        {
            bool result;

            switch (_timeLimit.Status)
            {
                case TimeLimitStatus.PRODUCT:
                    {
                        result = true;
                        break;
                    }
                case TimeLimitStatus.END_OF_SUPPORT:
                    {
                        result = false;
                        break;
                    }
                default:
                    {
                        result = false;
                        break;
                    }
            }
            return result;
        }
    }

    public interface ICountable
    {
        int Count(ProductType type);

    }


}
