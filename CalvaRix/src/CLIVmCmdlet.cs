/*
 * Provides PowerShell cmdlets that add, update, remove and detach virtual machines. Each one turns
 * its bound parameters into backend queries through Frontend and into actions through RunAction. A
 * shared abstract base holds lookup helpers for VMs, templates and storage domains, plus WriteVm,
 * which re-reads a VM by id and writes it to the pipeline. Each cmdlet's QProcessRecord picks its
 * target from the active parameter set, runs Validator checks that end the record on the first
 * failure, issues one action, and writes a VM or object when the action reports success. Add-Vm
 * builds a CLIVm from an existing VM, a passed object, or a template with overrides, then adds it
 * either plainly or as a copy of the template, depending on CopyTemplate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Factory;
using static CalvaRix.Infrastructure.Providers;
using UI.Common;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{

    /// <summary>
    /// Abstract base for the VM cmdlets that declares no parameters of its own. It supplies the
    /// shared noun constant and the static and instance lookup helpers used by the cmdlets below.
    /// </summary>
    public abstract class CLIVmCmdlet : PSCmdlet
    {
        protected const string CMDLET_NOUN = "Vm";
        /// <summary>
        /// Re-reads the VM from the backend by id instead of echoing an input object, so output
        /// reflects the server's state after an action. GetCliVmById is called with its default
        /// flag of true, so a failed lookup raises an error.
        /// </summary>
        protected void WriteVm(Guid vmId)
        {
            CLIVm vm = GetCliVmById(vmId);

            if (vm != null)
                WriteObject(vm);
        }

        /// <summary>
        /// Wraps GetVmById's result in a CLIVm. The flag is passed through, so with the default
        /// true a failed query raises the exception thrown inside GetVmById, and with false this
        /// returns null. The defaults differ: true here, false on GetVmById.
        /// </summary>
        internal static CLIVm GetCliVmById(Guid VmId, bool ThrowErrorOnFailure = true)
        {
            VM vm = GetVmById(VmId, ThrowErrorOnFailure);
            if (vm != null)
            {
                return new CLIVm(vm);
            }
            else if (ThrowErrorOnFailure)
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                 "Failed locating Vm with id " + VmId,
                 ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        /// <summary>
        /// A null result, an unsuccessful result and a null payload are all treated as not found.
        /// In that case the method returns null by default, and throws a plain Exception naming the
        /// id only when the flag is true.
        /// </summary>
        internal static VM GetVmById(Guid VmId, bool ThrowErrorOnFailure = false)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(VmId));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                return (VM)retVal.ReturnValue;
            else if (ThrowErrorOnFailure)
                throw new Exception(String.Format("Failed locating Vm with id {0}.", VmId));
            return null;
        }

        /// <summary>
        /// Uses the same three-way failure check as GetVmById but never throws. A null result means
        /// the template query failed or found nothing.
        /// </summary>
        internal static VmTemplate GetTemplateByVmtGuid(Guid VmtGuid)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplate, new GetVmTemplateParameters(VmtGuid));
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
                return (VmTemplate)retVal.ReturnValue;
            return null;
        }

        /// <summary>
        /// For the blank template, recognised by an empty vmt_guid, lists every domain in the
        /// template's storage pool and keeps only Data and Master types; storage_pool_id must then
        /// have a value, since .Value is read. For any other template it asks for the domains that
        /// hold that template. Both branches build a List, which
        /// GetVmMasterStorageDomainByItsTemplate relies on when it casts.
        /// </summary>
        protected IList<storage_domain_static> GetStaorageDomainByTemplate(VmTemplate template)
        {
            if (template.vmt_guid == Guid.Empty)//BlankTemplate
            {
                return DataProvider.GetStorageDomainList(template.storage_pool_id.Value).Select(a => a.StorageStaticData).Where(a => a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master).ToList();//get all domains of type data and master
            }
            return DataProvider.GetStorageDomainListByTemplate(template.vmt_guid).Select(a => a.StorageStaticData).ToList();
        }

        /// <summary>
        /// ReturnValue is cast directly to a list of storage_domains, and each entry is reduced to
        /// its StorageStaticData.
        /// </summary>
        protected List<storage_domain_static> GetStorageDomainsByVmStoragePoolId(Guid storage_pool_id)
        {
            List<storage_domains> returnValue = (List<storage_domains>)Frontend.RunQuery(VdcQueryType.GetStorageDomainsByStoragePoolId, new StoragePoolQueryParametersBase(storage_pool_id)).ReturnValue;

            return returnValue.Select(a => a.StorageStaticData).ToList();
        }

        /// <summary>
        /// Looks up the VM's template and returns the first Master-type domain among that
        /// template's domains, or null if none is Master.
        /// </summary>
        protected storage_domain_static GetVmMasterStorageDomainByItsTemplate(VM vm)
        {
            List<storage_domain_static> storages = (List<storage_domain_static>)GetStaorageDomainByTemplate(GetTemplateByVmtGuid(vm.vmt_guid));
            return storages.FirstOrDefault(a => a.storage_domain_type == StorageDomainType.Master);
        }

        /// <summary>
        /// Returns null on any query failure instead of throwing, so callers must check the result.
        /// </summary>
        protected storage_domain_static GetStorageDomainById(Guid storage_domain_id)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStorageDomainById, new StorageDomainQueryParametersBase(storage_domain_id));
            if (retVal == null || !retVal.Succeeded || retVal.ReturnValue == null)
                return null;

            return ((storage_domains)retVal.ReturnValue).StorageStaticData;
        }
    }

    /// <summary>
    /// Three parameter sets: "id" copies an existing VM found by id, "object" copies a passed
    /// CLIVm, and "details" starts from a template and applies overrides. "id" is the default, and
    /// Name is mandatory in every set.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "Vm", DefaultParameterSetName = "id")]
    public class PSCmdlet_Add_Vm : CLIVmCmdlet
    {
        private int _clusterId;
        private string _name;
        private string _description;
        /// <summary>
        /// Holds the enum name of Unassigned; QProcessRecord compares Os with the literal
        /// "Unassigned" to decide whether the template's OS is overridden.
        /// </summary>
        private string _os = VmOsType.Unassigned.ToString();
        /// <summary>
        /// -1 marks that no memory size was given; QProcessRecord copies MemorySize only when it is
        /// above zero.
        /// </summary>
        private int _memorySize = -1;
        /// <summary>
        /// Starts empty, so AddVmFromScratch receives an empty disk list unless DiskInfoList is
        /// bound.
        /// </summary>
        private List<CLIImage> _diskInfoList = new List<CLIImage>();
        private int _numOfMonitors = 1;
        private int _numOfCpus = 1;
        private Guid _storageDomainId = Guid.Empty;
        /// <summary>
        /// Defaults to Desktop, so in the details set the template's type is replaced by Desktop
        /// unless VmType is bound or HighlyAvailable switches it to Server.
        /// </summary>
        private VmType? _vmType = VdcDAL.VmType.Desktop;
        private Guid _vmId = Guid.Empty;
        private CLIVm _vmObject = null;
        private CLITemplate _templateObject;
        private bool _highlyAvailable;
        private bool _copyTemplate;
        /// <summary>
        /// Set whenever the VmType setter runs, including the call made from HighlyAvailable, and
        /// stops HighlyAvailable from overriding an explicit type.
        /// </summary>
        private bool _typeExcplicitlySet;
        /// <summary>
        /// Set by both the VmObject and VmId setters; because the details branch also assigns
        /// VmObject, it is true on every path that reaches the id validation.
        /// </summary>
        private bool _isVmObjectPassed;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITemplate TemplateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateRange(0, int.MaxValue)]
        public int HostClusterId
        {
            get { return _clusterId; }
            set
            {
                _clusterId = value;
            }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            // Stores a clone, so the later changes to VmId and Name in QProcessRecord do not alter
            // the caller's object. Every assignment, including those inside QProcessRecord, marks
            // a VM as passed.
            set { _isVmObjectPassed = true; _vmObject = value.Clone(); }
        }

        [Parameter(Position = 0, ParameterSetName = "id", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set
            {
                // Marks a VM as passed as well, which together with a non-empty id enables the id
                // validation in QProcessRecord.
                _vmId = value;
                _isVmObjectPassed = true;
            }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateLength(0, 255)]
        [ValidatePattern(@"^[a-zA-Z\d. /+()&\-_]*$")]  //dot and space are allowed
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
            }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, HelpMessage = "Vm memory size in MB")]
        public int MemorySize { get { return _memorySize; } set { _memorySize = value; } }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, HelpMessage = "List of Vm disks info")]
        public List<CLIImage> DiskInfoList { get { return _diskInfoList; } set { _diskInfoList = value; } }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, HelpMessage = "Vm's destination storge domain id")]
        public Guid StorageDomainId { get { return _storageDomainId; } set { _storageDomainId = value; } }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateOS]
        public string Os { get { return _os; } set { _os = value; } }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, HelpMessage = "Number of monitors in the vm")]
        [ValidateSet("1", "2", "4")]
        public int NumOfMonitors { get { return _numOfMonitors; } set { _numOfMonitors = value; } }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? DefaultHostId { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateRange(-19, 20)]
        public int? NiceLevel { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter FailBack { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public BootSequence? DefaultBootSequence { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public VmType? VmType
        {
            get { return _vmType; }
            set
            {
                _vmType = value;
                _typeExcplicitlySet = true;
            }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public OperationMode? OperationMode { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter HighlyAvailable
        {
            get { return _highlyAvailable; }
            // Any assignment, even -HighlyAvailable:$false, switches the type to Server when
            // VmType has not been set. That switch goes through the VmType setter, so it also
            // marks the type explicit. An explicit VmType wins whichever order binding takes:
            // bound first, the flag blocks this switch; bound later, it overwrites Server.
            set
            {
                _highlyAvailable = value;
                if (!_typeExcplicitlySet)
                {
                    VmType = VdcDAL.VmType.Server;
                }
            }
        }

        /// <summary>
        /// CopyTemplate, CopyTemplateImages, Domain and TimeZoneObject name no parameter set, so
        /// they are accepted with all three sets.
        /// </summary>
        [Parameter(ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter CopyTemplate
        {
            get { return _copyTemplate; }
            set { _copyTemplate = value; }
        }

        ///<summary>
        ///List of Images that relevant using only in case of VM from template and Copy=True
        ///</summary>
        [Parameter(ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public List<CLIImage> CopyTemplateImages { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public int? Priority { get; set; }

        [Parameter(ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidatePattern(@"^([a-zA-Z0-9]([a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?\.)+[a-zA-Z]{2,6}$")]
        public string Domain { get; set; }

        [Parameter(ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public CLITimeZone TimeZoneObject { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Stateless { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string DisplayType
        {
            // Returns the nullable backing field's text, which is empty while unset;
            // QProcessRecord therefore tests the backing field rather than this string.
            get { return _DisplayType.ToString(); }
            // Converts the given text into a DisplayType through EnumManipulationProvider before
            // storing it.
            set { _DisplayType = EnumManipulationProvider.ValidateAndRevertTranslation<DisplayType>(value, "DisplayType", ""); }
        }
        private DisplayType? _DisplayType = null;

        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string CdIsoPath { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfSockets { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfCpusPerSocket { get; set; }

        /// <summary>
        /// Name reported as this cmdlet's error type.
        /// </summary>
        protected override string getErrorType()
        {
            return "UnableToAddVm";
        }

        /// <summary>
        /// Builds VmObject from the active set, validates it, applies Domain and TimeZoneObject for
        /// every set, then adds the VM by copy or by plain add, writing the resulting VM only if an
        /// id came back.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "id":
                    // If the query fails, an error is reported and processing stops.
                    VdcQueryReturnValue value = Frontend.RunQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(VmId));
                    if (value != null && value.Succeeded && value.ReturnValue != null)
                    {
                        VM vm = (VM)value.ReturnValue;
                        VmObject = new CLIVm(vm);
                        // The id copied from the source VM is cleared to the empty Guid and the
                        // Name parameter replaces the source name, so the request describes a new
                        // VM.
                        VmObject.VmId = Guid.Empty.ToString();
                        VmObject.Name = Name;
                    }
                    else
                    {
                        ThrowErrorInvalidArgument(String.Format("Failed locating Vm with id {0}.", VmId), null);
                        return;
                    }
                    break;

                case "object":
                    // Applies the same id reset and rename to the clone of the passed object.
                    VmObject.VmId = Guid.Empty.ToString();
                    VmObject.Name = Name;
                    break;

                case "details":
                    // Starts from the template's settings. Each following check copies a parameter
                    // only when it was given or differs from its default, otherwise leaving the
                    // template's value.
                    VmObject = CLIVm.create(TemplateObject);

                    // ValidateRange keeps HostClusterId at zero or above, so this test always
                    // passes and the cluster is always set.
                    if (HostClusterId > -1)
                        VmObject.HostClusterId = HostClusterId;

                    if (!string.IsNullOrEmpty(Name))
                        VmObject.Name = Name;

                    if (!string.IsNullOrEmpty(Description))
                        VmObject.Description = Description;

                    if (Os != "Unassigned")
                        VmObject.OperatingSystem = Os;

                    if (MemorySize > 0)
                        VmObject.MemorySize = MemorySize;

                    if (NumOfMonitors > 0)
                        VmObject.NumOfMonitors = NumOfMonitors;

                    if (DefaultHostId != null)
                        VmObject.DefaultHostId = DefaultHostId;

                    if (NiceLevel != null)
                        VmObject.NiceLevel = NiceLevel.Value;
                    
                    if (FailBack.IsPresent)
                        VmObject.FailBack = FailBack;

                    if (DefaultBootSequence != null)
                        VmObject.DefaultBootSequence = DefaultBootSequence.Value;

                    // Because _vmType defaults to Desktop, this is non-null unless null is bound
                    // explicitly.
                    if (VmType != null)
                        VmObject.VmType = VmType.Value;

                    if (OperationMode != null)
                        VmObject.OperationMode = OperationMode.Value;

                    if (HighlyAvailable.IsPresent)
                        VmObject.HighlyAvailable = HighlyAvailable;

                    if (Priority != null)
                        VmObject.Priority = Priority.Value;

                    if (Stateless.IsPresent)
                        VmObject.Stateless = Stateless;

                    if (_DisplayType != null)
                        VmObject.DisplayType = DisplayType;

                    if (!string.IsNullOrEmpty(CdIsoPath))
                        VmObject.CdIsoPath = CdIsoPath;

                    if (NumOfSockets != null)
                        VmObject.NumOfSockets = NumOfSockets.Value;

                    if (NumOfCpusPerSocket != null)
                        VmObject.NumOfCpusPerSocket = NumOfCpusPerSocket.Value;

                    break;

                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // VmId is non-empty only when bound in the "id" set, so this id check in practice runs
            // only there.
            if (VmId != Guid.Empty && _isVmObjectPassed && !Validator.ValidateVmId(VmId))//internal validation for vm guid
                return;

            if (!Validator.ValidateNumberOfMonitors(VmObject.NumOfMonitors))
                return;

            // Validates the Name parameter against the OS family of the built object. Every branch
            // copied Name onto VmObject, since ValidateNotNullOrEmpty rules out the empty case
            // skipped in the details branch.
            if ((!Validator.ValidateVmName(Name, "Name", VmObject.IsWindows)))
                return;

            if (!string.IsNullOrEmpty(Domain))
                VmObject.Domain = Domain;

            if (TimeZoneObject != null)
                VmObject.TimeZone = TimeZoneObject.Name;

            // An empty id from either path means the action returned no id, and nothing is
            // written.
            if (CopyTemplate)
            {
                Guid id = CopyVmFromTemplate(VmObject, CopyTemplateImages);
                if (id != Guid.Empty)
                    WriteVm(id);
            }
            else
            {
                Guid id = addVm(VmObject);
                if (id != Guid.Empty)
                    WriteVm(id);
            }
        }

        /// <summary>
        /// An empty vmt_guid selects AddVmFromScratch with DiskInfoList's disk images and the
        /// target domain. Otherwise AddVm gets only the static data and the domain. StorageDomainId
        /// stays Guid.Empty unless given. The new id is read from ActionReturnValue, and a null
        /// return value or payload yields Guid.Empty.
        /// </summary>
        private Guid addVm(CLIVm vm)
        {
            Guid vmId = Guid.Empty;
            VdcReturnValueBase returnValue;

            if (vm.mVmStatic.vmt_guid == Guid.Empty)
            {
                returnValue = RunAction(VdcActionType.AddVmFromScratch,
                    new AddVmFromScratchParameters(vm.mVmStatic, System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(DiskInfoList, a => (DiskImageBase)a.DiskImage)), StorageDomainId));
            }
            else
            {
                //addvm                                        
                returnValue = RunAction(VdcActionType.AddVm, new VmManagementParametersBase(vm.mVmStatic) { StorageDomainId = StorageDomainId });
            }

            if (returnValue != null && returnValue.ActionReturnValue != null)
                vmId = (Guid)returnValue.ActionReturnValue;
            return vmId;
        }

        /// <summary>
        /// Clears vm_guid, loads the template and uses the first domain from
        /// GetStaorageDomainByTemplate as the target; for the blank template that is the first Data
        /// or Master domain of its pool. A missing template or an empty domain list reports an
        /// invalid-argument error and returns Guid.Empty without running the action.
        /// </summary>
        private Guid CopyVmFromTemplate(CLIVm vm, List<CLIImage> disks)
        {
            Guid vmId = Guid.Empty;
            vm.mVmStatic.vm_guid = vmId;

            VmTemplate template = GetTemplateByVmtGuid(vm.mVmStatic.vmt_guid);
            if (template == null)
            {
                ThrowErrorInvalidArgument(String.Format("Failed loacting VM id {0} template.", vm.VmId), null);
                return vmId;
            }
            IList<storage_domain_static> storageDomainStatic = GetStaorageDomainByTemplate(template);
            if (storageDomainStatic == null || storageDomainStatic.Count <= 0)
            {
                ThrowErrorInvalidArgument(String.Format("Failed loacting Template \"{0}\" storage domain.", template.name), null);
                return vmId;
            }

            VdcReturnValueBase returnValue = RunAction(VdcActionType.AddVmFromTemplate,
                new AddVmFromTemplateParameters(vm.mVmStatic, GetDisksToClone(disks), storageDomainStatic[0].id));

            if (returnValue != null && returnValue.ActionReturnValue != null)
                vmId = (Guid)returnValue.ActionReturnValue;

            return vmId;
        }

        //Clone list of CLiImages to a KeyValue Collections
        private Dictionary<string, DiskImageBase> GetDisksToClone(List<CLIImage> disks)
        {
            // Keys are 1-based positions as strings: two images give {"1": first, "2": second}. A
            // null list gives an empty dictionary, which is passed on as it is.
            Dictionary<string, DiskImageBase> disksToClone = new Dictionary<string, DiskImageBase>();
            if (disks != null)
            {
                for (int i = 0; i < disks.Count; i++)
                {
                    disksToClone.Add((i + 1).ToString(), disks[i].DiskImage);
                }
            }
            return disksToClone;
        }
    }

    [Cmdlet(VerbsData.Update, "Vm")]
    public class PSCmdlet_Update_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;

        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToUpdateVm";
        }

        /// <summary>
        /// Checks name, description, monitor count and time zone of the passed object, stopping at
        /// the first failure. The string VmId is parsed with new Guid, which throws FormatException
        /// for text that is not a Guid. The whole static data is sent as UpdateVm, and on success
        /// WriteVm re-reads the VM so the output shows the server's copy.
        /// </summary>
        protected override void QProcessRecord()
        {
            if (!Validator.ValidateVmName(VmObject.Name, "Name", VmObject.IsWindows))
                return;

            // Descriptions are limited to 255 characters on update, as Add-Vm allows.
            if (!Validator.ValidateDescription(VmObject.Description, 255, "Description"))
                return;

            if (!Validator.ValidateNumberOfMonitors(VmObject.NumOfMonitors))
                return;

            if (!Validator.ValidateTimeZone(VmObject.TimeZone))
                return;

            Guid vmId = new Guid(VmObject.VmId);
            VdcReturnValueBase returnValue = RunAction(VdcActionType.UpdateVm, new VmManagementParametersBase(VmObject.mVmStatic));

            if (returnValue != null && returnValue.Succeeded)
                WriteVm(vmId);
        }
    }

    /// <summary>
    /// Remove-Vm defaults to the id-based "details" set.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Vm : CLIVmCmdlet
    {

        private CLIVm _vmObject;
        private Guid _vmId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }

        [Parameter(HelpMessage = "If specified, forces removal of VM from database ")]
        public SwitchParameter Force { get; set; }

        protected override string getErrorType()
        {
            return "UnableToRemoveVm";
        }

        /// <summary>
        /// In "details" the VM is fetched with GetCliVmById, whose default flag raises on a failed
        /// lookup; in "object" the passed object is used as is. The id checked and removed comes
        /// from mVmStatic.vm_guid, not from the string VmId.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    VmObject = GetCliVmById(VmId);
                    break;

                case "object":
                    break;

                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            if (VmObject == null || !Validator.ValidateVmId(VmObject.mVmStatic.vm_guid))
                return;

            // Force is sent along with the id. On success the object held before removal is
            // written instead of querying the backend again.
            VdcReturnValueBase returnValue = RunAction(VdcActionType.RemoveVm, new RemoveVmParameters(VmObject.mVmStatic.vm_guid, Force));

            if (returnValue != null && returnValue.Succeeded)
                WriteObject(VmObject);
        }
    }

    /// <summary>
    /// Detach-Vm defaults to the object set, while Remove-Vm defaults to the id set.
    /// </summary>
    [Cmdlet("Detach", "Vm", DefaultParameterSetName = "object")]
    public class PSCmdlet_Detach_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToDetachVmFromPool";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    break;

                case "object":
                    // Copies the id from the passed VM's static data; turning it into text and
                    // parsing it back yields the same Guid value. The "details" branch uses VmId
                    // exactly as bound.
                    VmId = new Guid(VmObject.mVmStatic.vm_guid.ToString());
                    break;

                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            if (!Validator.ValidateVmId(VmId))//internal validation for vm guid
                return;

            // RemoveVmFromPool takes only the id. On success WriteVm re-reads the VM, so the
            // output shows its state after detaching, and a failed re-read raises an error.
            VdcReturnValueBase returnValue = RunAction(VdcActionType.RemoveVmFromPool, new RemoveVmFromPoolParameters(VmId));

            if (returnValue != null && returnValue.Succeeded)
                WriteVm(VmId);
        }
    }
}
