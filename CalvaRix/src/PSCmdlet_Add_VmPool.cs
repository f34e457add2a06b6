/*
 * Creates a VM pool from a template and writes the new pool, read back from the backend, as a
 * CLIVmPool. QProcessRecord calls CreateNewVmPool, which first validates the description and
 * memory size. It then fills missing memory, domain and OS values from the template or the
 * configuration and builds the pool record, with lease settings for time-lease pools. Next it
 * builds the VmStatic that describes the pool's VMs and runs AddVmPoolWithVms. If any step fails,
 * null is written. Several private fields hold sentinels that mean "not given": an empty domain,
 * zero memory, -1 lease days and zero lease times. The helper methods replace these in place.
 */
using System;
using Microsoft.Win32;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;
using VdcCommon;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "VmPool", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_VmPool : CLIVmPoolCmdlet
    {
        private string _vmPoolName = string.Empty;
        private string _vmPoolDescription = string.Empty;
        private Guid _templateId = Guid.Empty;
        /// <summary>
        /// Number of VMs created with the pool. It is 1 when NumOfVms is not passed.
        /// </summary>
        private int _numOfVMs = 1;
        private string _domain = string.Empty;
        /// <summary>
        /// -1 means not given; SetTimeLeasePoolParams then takes the configured VmPoolLeaseDays
        /// instead.
        /// </summary>
        private int _LeaseDays = -1;
        private DisplayType? _DisplayType;

        /// <summary>
        /// 0 means not given; SetMemorySize fills it from the template or the configuration.
        /// </summary>
        private int _memSizeMb;
        /// <summary>
        /// Never set from a parameter; SetParamsFromTemplate copies it from the template's SizeGB.
        /// </summary>
        private int _vmDiskSize;

        private VmPoolType _PoolType;
        /// <summary>
        /// A zero TimeSpan for either lease time means not given, and SetTimeLeasePoolParams then
        /// reads the configured value.
        /// </summary>
        private TimeSpan _LeaseStartTime;
        private TimeSpan _LeaseEndTime;
        private Guid _storageDomainId = Guid.Empty;

        private int _hostClusterId;
        /// <summary>
        /// If this equals VmOsType.Unassigned when the template is read, the template's OS replaces
        /// it.
        /// </summary>
        private VmOsType _osType;

        [Parameter(Mandatory = true,ValueFromPipeline = true,ValueFromPipelineByPropertyName = true)]
        [ValidatePattern("^[a-zA-Z\\d.\\-_]*$")]
        [ValidateNotNullOrEmpty()]
        public string VmPoolName
        {
            get { return _vmPoolName; }
            set { _vmPoolName = value; }
        }

        [ValidateEnumMemeber(typeof(VmPoolType), "PoolType", "")]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string PoolType
        {
    	    get { return _PoolType.ToString(); }
    	    // Enum.Parse converts the text to the enum member with that name and throws for a name
    	    // it cannot match. The getter returns the member name.
    	    set { _PoolType = (VmPoolType)Enum.Parse(typeof(VmPoolType), value); }
        }

        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty()]
        public string VmPoolDescription
        {
            get { return _vmPoolDescription; }
            set { _vmPoolDescription = value; }
        }

        [ValidateOS()]
        [Parameter(ValueFromPipelineByPropertyName = true)]       
        public string OsType
        {
            get { return _osType.ToString(); }
            // Stored as the enum. The getter returns the member name, not the text the user typed.
            set { _osType = (VmOsType)Enum.Parse(typeof(VmOsType), value); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true,Mandatory = true)]
        [ValidateRange(0, Int32.MaxValue)]
        [ValidateClusterId()]
        public int HostClusterId
        {
            get { return _hostClusterId; }
            set { _hostClusterId = value; }
        }

       [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNumberOfVMsInPool()]
        [ValidateRange(1, Int32.MaxValue)]
        public int NumOfVms
        {
            get { return _numOfVMs; }
            set { _numOfVMs = value; }

        }
        /// <summary>
        /// Accepts dotted host names whose last label has 2 to 6 letters, such as "corp.local"; a
        /// single label without a dot does not match.
        /// </summary>
        [ValidatePattern(@"^([a-zA-Z0-9]([a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?\.)+[a-zA-Z]{2,6}$")]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        public int MemSizeMb
        {
            get { return _memSizeMb;}
            set { _memSizeMb = value;}
        }

        [Parameter(ValueFromPipelineByPropertyName = true, HelpMessage="Destination storge domain id")]
        public Guid StorageDomainId
        {
            get { return _storageDomainId; }
            set { _storageDomainId = value; }
        }

        // Lease parameters
        [Parameter(ParameterSetName="details", ValueFromPipelineByPropertyName = true)]
        [ValidateRange(0, Int32.MaxValue)]
        public int LeaseDays
        {
            get { return _LeaseDays; }
            set { _LeaseDays = value; }
        }

        [ValidateNotNullOrEmpty()]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string LeaseStartTime
        {
            get { return _LeaseStartTime.ToString(); }
            // TimeSpan.Parse turns "08:30" into 8 hours 30 minutes, which the getter returns as
            // "08:30:00".
            set { _LeaseStartTime = TimeSpan.Parse(value); }
        }

        [ValidateNotNullOrEmpty()]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string LeaseEndTime
        {
            get { return _LeaseEndTime.ToString(); }
            set { _LeaseEndTime = TimeSpan.Parse(value); }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public BootSequence? DefaultBootSequence { get; set; }

        [ValidateNotNullOrEmpty]
        [Parameter(ParameterSetName = "details",ValueFromRemainingArguments = true, Mandatory=false, ValueFromPipelineByPropertyName=true)]
        public string CdIsoPath { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Stateless { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string DisplayType
        {
            get { return _DisplayType.ToString(); }
            // The translated value is kept as a nullable enum. When it is unset the getter returns
            // an empty string, because a null Nullable formats as "".
            set { _DisplayType = EnumManipulationProvider.ValidateAndRevertTranslation<VdcDAL.DisplayType>(value, "DisplayType", ""); }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfSockets { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfCpusPerSocket { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, Mandatory=false, HelpMessage="Number of monitors in the vm")]
        [ValidateSet("1","2","4")]
        public int? NumOfMonitors { get; set; }

        protected override string getErrorType()
        {
            return "UnableToAddVmPool";
        }

        protected override void QProcessRecord()
        {
            // Writes null when any validation or backend step in CreateNewVmPool fails.
            WriteObject(CreateNewVmPool());
        }
        
        private CLIVmPool CreateNewVmPool()
        {
            CLIVmPool res = null;
            // Validation sees the values as passed. MemSizeMb may still be 0, and _osType is not
            // yet taken from the template, because both are filled in afterwards.
            if (Validator.ValidateDescription(
                    VmPoolDescription, 40, "VmPoolDescription"
                )
                &&
                 Validator.ValidateMemorySizeForOSType(MemSizeMb, (int)_osType,"MemSizeMb")
                )
            {
                SetMemorySize();
                    VmTemplate tmpl = PSTemplateCmdlet.GetTemplateById(_templateId, true);
                    if (Validator.ValidateTemplateId(_templateId,tmpl))
                    {
                        // Must run before the VmStatic is built so the template's domain, OS and
                        // disk size are already in the fields.
                        SetParamsFromTemplate(tmpl);

                        // Only time-lease pools go through SetTimeLeasePoolParams, which may query
                        // the configuration or stop with a lease-period error.
                        vm_pools p = ((_PoolType == VmPoolType.TimeLease) ? SetTimeLeasePoolParams() : (new vm_pools(_vmPoolDescription, -1, _vmPoolName, _PoolType, _hostClusterId)));

                        VmStatic vmStatic = new VmStatic() { 
                            vm_name = _vmPoolName, 
                            description = _vmPoolDescription, 
                            mem_size_mb = _memSizeMb, 
                            vmt_guid = _templateId, 
                            domain = _domain, 
                            vds_group_id = _hostClusterId, 
                            os = _osType,
                            is_stateless = (bool)Stateless,
                            default_boot_sequence = DefaultBootSequence.HasValue ? DefaultBootSequence.Value : BootSequence.CDN,
                            iso_path = CdIsoPath
                        };
                        // The optional display, CPU and monitor values overwrite the VmStatic
                        // defaults only when the user supplied them.
                        if (_DisplayType.HasValue)
                        {
                            vmStatic.default_display_type = _DisplayType.Value;
                        }
                        if (NumOfSockets != null)
                        {
                            vmStatic.num_of_sockets = (int)NumOfSockets;
                        }
                        if (NumOfCpusPerSocket != null)
                        {
                            vmStatic.cpu_per_socket = (int)NumOfCpusPerSocket;
                        }
                        if (NumOfMonitors != null)
                        {
                            vmStatic.num_of_monitors = (int)NumOfMonitors;
                        }

                        // This VM object is built only so isWindows can choose which naming rules
                        // ValidatePoolName applies.
                        VM tmplVm = new VM(vmStatic, (VmDynamic)null, (VmStatistics)null);

                        if (Validator.ValidatePoolName(VmPoolName, "Name", tmplVm.isWindows()))
                        {
                            // The disk size passed here comes from the template; StorageDomainId
                            // stays Guid.Empty unless given.
                            VdcReturnValueBase vrb = RunAction(VdcActionType.AddVmPoolWithVms, new AddVmPoolWithVmsParameters(p, vmStatic, NumOfVms, _vmDiskSize) 
                            { 
                                StorageDomainId = StorageDomainId
                            });

                            if (vrb != null && vrb.ActionReturnValue != null)
                            {
                                // ActionReturnValue is taken to be the new pool's integer id.
                                int poolId = (int)vrb.ActionReturnValue;

                                VdcQueryReturnValue rSelVmPool = Frontend.RunQuery(VdcQueryType.GetVmPoolById, new GetVmPoolByIdParameters(poolId));
                                if (rSelVmPool != null && rSelVmPool.ReturnValue != null)
                                {
                                    // Re-reading the pool makes the output reflect what the
                                    // backend stored rather than the locally built record.
                                    p = (vm_pools)rSelVmPool.ReturnValue;
                                    res = new CLIVmPool(p, true);
                                }
                            }
                        }
                    }
            }
            return res;
        }

        /// <summary>
        /// Copies the template's disk size every time. Domain and OS are taken from the template
        /// only while they still hold their not-given values.
        /// </summary>
        private void SetParamsFromTemplate(VmTemplate tmpl)
        {
            _vmDiskSize = (int)tmpl.SizeGB;

            if (_domain == string.Empty)
            {
                _domain = tmpl.domain;
            }
            if (_osType == VmOsType.Unassigned)
            {
                _osType = tmpl.os;
            }
        }

        /// <summary>
        /// Runs only when no memory size was given. With a template id it issues its own
        /// GetVmTemplate query, separate from the one in CreateNewVmPool. Without one it parses the
        /// configured SysPrepWindowsXpDefaultMem as an int. If either query returns nothing,
        /// _memSizeMb stays 0.
        /// </summary>
        private void SetMemorySize()
        {
            if( _memSizeMb == 0)
            {
                if (_templateId != Guid.Empty)
                {
                    VdcQueryReturnValue rt = Frontend.RunQuery(VdcQueryType.GetVmTemplate, 
                        new GetVmTemplateParameters(TemplateId));
                    if (rt != null && rt.ReturnValue != null)
                    {
                        VmTemplate t = (VmTemplate)rt.ReturnValue;
                        _memSizeMb = t.mem_size_mb;
                    }
                }
                else // No template was defined - using configuration value
                {
                    VdcQueryReturnValue rt = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                       new GetConfigurationValueParameters(ConfigurationValues.SysPrepWindowsXpDefaultMem));
                    
                    if (rt != null && rt.ReturnValue != null)
                    {
                        _memSizeMb = Int32.Parse(rt.ReturnValue.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Fills each unset lease value from the configuration, checks that the lease window is not
        /// empty, and builds a pool record that carries the lease settings.
        /// </summary>
        private vm_pools SetTimeLeasePoolParams()
        {
            VdcQueryReturnValue returnValue = null;
            if (_LeaseDays == -1)
            {
                returnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolLeaseDays));
                if (returnValue != null && returnValue.ReturnValue != null)
                {
                    // Lease days are cast straight from the query result, while the two times
                    // below are parsed from its string form.
                    _LeaseDays = (int)returnValue.ReturnValue;
                }
            }

            if (_LeaseEndTime == new TimeSpan())
            {
                returnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolLeaseEndTime));
                if (returnValue != null && returnValue.ReturnValue != null)
                {
                    _LeaseEndTime = TimeSpan.Parse(returnValue.ReturnValue.ToString());
                }
            }

            if (_LeaseStartTime == new TimeSpan())
            {
                returnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VmPoolLeaseStartTime));
                if (returnValue != null && returnValue.ReturnValue != null)
                {
                    _LeaseStartTime = TimeSpan.Parse(returnValue.ReturnValue.ToString());
                }
            }

            // Verify that lease period is greater than 0
            if (_LeaseDays == 0 && _LeaseStartTime - _LeaseEndTime >= TimeSpan.Zero)
            {
                ThrowErrorInvalidArgument("Lease period must be greater than 0. If not, start and end times must differ.", null);
            }

            return new vm_pools(_vmPoolDescription, -1, _vmPoolName, _PoolType, _hostClusterId, _LeaseDays, _LeaseStartTime, _LeaseEndTime);
        }

        }
}
