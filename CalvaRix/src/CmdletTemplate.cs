/*
 * Implements the template cmdlets: adding a template from a VM object, updating, removing,
 * selecting by search text, getting, and copying to another storage domain. Each cmdlet does its
 * per-record work in QProcessRecord and names the error it reports in getErrorType. The cmdlets
 * rely on inherited helpers such as RunAction, GetTemplateById and
 * GetVmTemplatesByStorageDomainId. Remove and Copy accept either an id or a template object and
 * derive the other before acting. After the backend action, Add and Copy read the template back by
 * name and Update writes it by id; Remove writes the object it resolved before deleting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

using VdcDAL;

using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;

using VdcFrontend;

using CalvaRix.Extentions.Validation.General;
using UI.Common;
using VdcCommon;
using CalvaRix.Infrastructure;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    /// <summary>
    /// Builds a template from a piped VM. Each supplied parameter overwrites the matching field on
    /// MasterVmObject, and the VM's static data is then submitted as a new template. Parameters
    /// that were not given are recognized by sentinel values, so the VM keeps its own value for
    /// anything omitted.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Template : PSTemplateCmdlet
    {
        /// <summary>
        /// Sentinel meaning "not given". Only values above zero are copied onto the VM, so 0 and
        /// negative ids also leave the VM's cluster as it was.
        /// </summary>
        private int _clusterId = -1;
        /// <summary>
        /// Sentinel for memory, checked the same way as the cluster: only a size above zero
        /// replaces the VM's memory size.
        /// </summary>
        private int _memory = -1;
        /// <summary>
        /// Sentinel compared by exact string in QProcessRecord. Passing this same text as -Os is
        /// indistinguishable from omitting it and leaves the VM's OS unchanged.
        /// </summary>
        private string _os = "Unassigned";

        /// <summary>
        /// The piped VM is changed in place by QProcessRecord, and its mVmStatic is what the add
        /// action receives.
        /// </summary>
        private CLIVm _masterVmObject;
        /// <summary>
        /// mandatory parameter for cmdlet Add-Template
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm MasterVmObject
        {
            get { return _masterVmObject; }
            set { _masterVmObject = value; }
        }

        /// <summary>
        /// Null means -DisplayType was not supplied. QProcessRecord tests this field rather than
        /// the string property, because the property's getter reads _DisplayType.Value and throws
        /// while it is null.
        /// </summary>
        private DisplayType? _DisplayType;
        private CLITemplate _templateObject;

        /// <summary>
        /// Accepts 1 to 40 letters, digits, dots, hyphens and underscores. The same name drives
        /// both the duplicate check and the lookup of the created template.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [ValidatePattern("^[a-zA-Z\\d.\\-_]*$")]
        [ValidateLength(1, 40)]
        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ValidatePattern("^[a-zA-Z\\d. /+()&\\-_]*$")]
        [ValidateLength(0, 255)]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [ValidateLength(0, 40)]
        [ValidatePattern("^[a-zA-Z\\d.\\-_]*$")]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        private string _name;
        private string _description;
        private string _domain;

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, HelpMessage = "Memory size in MB")]
        public int Memory
        {
            get { return _memory; }
            set { _memory = value; }
        }

        [ValidateOS]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string Os
        {
            get { return _os; }
            set { _os = value; }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int ClusterId
        {
            get { return _clusterId; }
            set { _clusterId = value; }
        }

        /// <summary>
        /// Not a cmdlet parameter, since it has no Parameter attribute. QProcessRecord stores here
        /// the template it found and wrote after creation.
        /// </summary>
        public CLITemplate templateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        /// <summary>
        /// Null leaves the VM's nice level untouched; any value from -19 to 20 replaces it.
        /// </summary>
        [ValidateRange(-19, 20)]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NiceLevel { get; set; }

        /// <summary>
        /// Switches are copied only when IsPresent is true, so -FailBack:$false acts like omission
        /// and cannot clear a value that is already set on the VM.
        /// </summary>
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter FailBack { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public BootSequence? DefaultBootSequence { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public VmType? VmType { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public OperationMode? OperationMode { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter AutoStartup { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Stateless { get; set; }

        /// <summary>
        /// Exposes the enum as translated text. The setter converts the incoming string back to a
        /// DisplayType through EnumManipulationProvider, and the getter translates the stored enum
        /// for output.
        /// </summary>
        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string DisplayType {
            get { return EnumTranslatoinProvider.Translate<DisplayType>(_DisplayType.Value); }
            set { _DisplayType = EnumManipulationProvider.ValidateAndRevertTranslation<DisplayType>(value, "DisplayType", ""); }
        }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter HighlyAvailable { get; set; }

        [ValidateNotNullOrEmpty]
        [Parameter(ParameterSetName = "details", ValueFromRemainingArguments = true, Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string CdIsoPath { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfSockets { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? NumOfCpusPerSocket { get; set; }
        protected override string getErrorType()
        {
            return "UnableToCreateTemplate";
        }

        /// <summary>
        /// Copies the given values onto MasterVmObject, then acts only if cluster validation
        /// passed. In that case it refuses a duplicate name, submits AddVmTemplate and writes the
        /// created template found by name. The VM object is modified even when validation fails,
        /// because the copying comes before the check is consulted.
        /// </summary>
        protected override void QProcessRecord()
        {
            bool ShouldContinue = true;
            
            if (! string.IsNullOrEmpty(Name))
            {
                MasterVmObject.Name = this.Name;
            }

            if (! string.IsNullOrEmpty(Description))
            {
                MasterVmObject.Description = this.Description;
            }

            if (! string.IsNullOrEmpty(Description))
            {
                MasterVmObject.Description = this.Description;
            }

            if (! string.IsNullOrEmpty(Domain))
            {
                MasterVmObject.Domain = this.Domain;
            }

            // The cluster id is assigned whatever the validation result. That result only decides,
            // further down, whether the template is created at all.
            if (ClusterId > 0)
            {
                ShouldContinue = Validator.ValidateClusterId(ClusterId);

                MasterVmObject.HostClusterId = ClusterId;
            }
            if (Memory > 0)
            {
                MasterVmObject.MemorySize = Memory;
            }

            if (Os != "Unassigned")
            {
                MasterVmObject.OperatingSystem = this.Os;
            }

            if (NiceLevel != null)
            {
                MasterVmObject.NiceLevel = (int)NiceLevel;
            }
            
            if (this.FailBack.IsPresent)
            {
                MasterVmObject.FailBack = this.FailBack;
            }
            if (this.AutoStartup.IsPresent)
            {
                MasterVmObject.AutoStartup = this.AutoStartup;
            }
            if (this.Stateless.IsPresent)
            {
                MasterVmObject.Stateless = this.Stateless;
            }
            if (DefaultBootSequence != null)
            {
                MasterVmObject.DefaultBootSequence = DefaultBootSequence.Value;
            }
            if (VmType != null)
            {
                MasterVmObject.VmType = VmType.Value;
            }
            if (OperationMode != null)
            {
                MasterVmObject.OperationMode = OperationMode.Value;
            }
            if (_DisplayType != null)
            {
                MasterVmObject.DisplayType = this.DisplayType;
            }
            if (this.HighlyAvailable.IsPresent)
            {
                MasterVmObject.HighlyAvailable = this.HighlyAvailable;
            }
            if (! string.IsNullOrEmpty(CdIsoPath))
            {
                MasterVmObject.CdIsoPath = this.CdIsoPath;
            }
            if (NumOfSockets != null)
            {
                MasterVmObject.NumOfSockets = NumOfSockets.Value;
            }
            if (NumOfCpusPerSocket != null)
            {
                MasterVmObject.NumOfCpusPerSocket = NumOfCpusPerSocket.Value;
            }
            if (ShouldContinue)
            {
                // The check uses MasterVmObject.Name, which holds the -Name value: Name is
                // mandatory and validated as non-empty, so it was always copied above.
                bool VmIsAlreadyExist = (bool)Frontend.RunQuery(VdcQueryType.IsVmTemlateWithSameNameExist,
                    new IsVmTemlateWithSameNameExistParameters(MasterVmObject.Name)).ReturnValue;
                if (VmIsAlreadyExist)
                {
                    ThrowErrorInvalidInput("A template with the same name already exists.", MasterVmObject.Name);
                    return;
                }
                // The action's return value is not inspected here. Success shows only in the later
                // lookup finding a template with this name.
                RunAction(VdcActionType.AddVmTemplate,
                    new AddVmTemplateParameters(MasterVmObject.mVmStatic, MasterVmObject.mVmStatic.vm_name, MasterVmObject.mVmStatic.description));
                // Fetches every template and keeps the first exact, case-sensitive name match. If
                // the query fails, returns null, or nothing matches, no object is written and no
                // error is raised.
                VdcQueryReturnValue vqv = Frontend.RunQuery(VdcQueryType.GetAllVmTemplates, new VdcQueryParametersBase());
                List <VmTemplate> retValue = null;
                if (vqv != null && vqv.ReturnValue != null)
                {
                    retValue = (List<VmTemplate>)vqv.ReturnValue;
                }
                if (retValue != null)
                {
                    foreach (VmTemplate aT in retValue)
                    {
                        if (aT.name == MasterVmObject.Name)
                        {
                            templateObject = new CLITemplate(aT);
                            WriteObject(templateObject);
                            break;
                        }
                    }
                }
            } 
        }
    }
    /// <summary>
    /// Validates the piped template's OS, name, description and monitor count. It then submits the
    /// whole vmTemplate as an update and writes the stored result.
    /// </summary>
    [Cmdlet(VerbsData.Update, "Template", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_Template : PSTemplateCmdlet
    {
        private CLITemplate _templateObject;

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITemplate TemplateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToUpdateTemplate";
        }
        protected override void QProcessRecord()
        {
            // All four checks must pass before the update runs; the description is held to 255
            // characters here, as Add-Template accepts.
            if (Validator.ValidateOS(TemplateObject.OperatingSystem, false, false) &&
                Validator.ValidateName(TemplateObject.Name, 40, "Name", NAME_REGEX_VALIDATOR) &&
                Validator.ValidateDescription(TemplateObject.Description, 255, "Description") &&
                Validator.ValidateNumberOfMonitors(TemplateObject.NumOfMonitors)
               )
            {
                // The template is written only after a successful action, looked up again by its
                // id, which is parsed from the object's string TemplateId.
                VdcReturnValueBase retVal = RunAction(VdcActionType.UpdateVmTemplate, new UpdateVmTemplateParameters(TemplateObject.vmTemplate));
                if (retVal != null && retVal.Succeeded)
                {
                    WriteTemplateById(new Guid(TemplateObject.TemplateId));
                }
            }
        }
    }
    /// <summary>
    /// Deletes a template given by id in the "details" set or by object in the "object" set. Both
    /// sets take position 0 and pipeline input, so PowerShell binding decides which one applies.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Template : PSTemplateCmdlet
    {
        private CLITemplate _templateObject;

        private Guid _templateId;
        

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITemplate TemplateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        /// <summary>
        /// Belongs to no parameter set, so both sets accept it, and it is forwarded unchanged to
        /// the remove action.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter CheckDisksExists { get; set; }

        protected override string getErrorType()
        {
            return "UnableToRemoveTemplate";
        }
        protected override void QProcessRecord()
        {
            // Fills in whichever of the id and the object was not supplied: the id is parsed from
            // the object's TemplateId, or the object is built from a lookup by id. The object is
            // needed afterwards because it is what gets written once removal succeeds.
            switch (ParameterSetName)
            {
                case "object":
                    TemplateId = new Guid(TemplateObject.TemplateId);
                    break;
                case "details":
                    TemplateObject = new CLITemplate(GetTemplateById(TemplateId, true));
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            VmTemplateParametersBase vmParameters = new VmTemplateParametersBase(TemplateId) { CheckDisksExists = this.CheckDisksExists };
            VdcReturnValueBase retVal = RunAction(VdcActionType.RemoveVmTemplate, vmParameters);
            if (retVal != null && retVal.Succeeded)
            {
                this.WriteObject(TemplateObject);
            }
        }
    }
    /// <summary>
    /// Runs a free-text search restricted to templates and writes each hit as a CLITemplate.
    /// </summary>
    [Cmdlet(VerbsCommon.Select, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_template : PSCmdletWithSearch
    {
        protected override string getErrorType()
        {
            return "UnableToSelectTemplate";
        }

        protected override void QProcessRecord()
        {
            // The scope word is the first token before a colon or space, lowercased. "Templates:
            // name=x" yields "templates" and is left as is, while "name=x" yields "name=x" and
            // becomes "templates: name=x".
            string firstword = this.SearchText.Trim().Split(new char[] { ':', ' ' })[0].ToLower();

            if (!(firstword == "template" || firstword == "templates"))
                this.SearchText = "templates: " + this.SearchText;

            Search(SearchType.VmTemplate);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            VmTemplate t = (VmTemplate)res;
            if (String.IsNullOrEmpty(t.domain) == true) // Fix the template object to hold the domain string
                PSCmdlet.SetDomain(t);
            WriteObject(new CLITemplate(t));
        }
    }

    /// <summary>
    /// Returns templates filtered by id, by storage domain or by both, or every template when
    /// neither is given.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Template : PSTemplateCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public Guid? TemplateId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public Guid? StorageDomainId { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetTemplate";
        }
        protected override void QProcessRecord()
        {
            // With both filters, the storage-domain list is narrowed by id. Either filter alone
            // uses its own lookup, and with neither, all templates are listed.
            if (TemplateId != null &&  StorageDomainId != null)
            {
                WriteTemplateByIdAndStorageDoamin((Guid)StorageDomainId, (Guid)TemplateId);
            }
            else if (StorageDomainId != null)
            {
                WriteTemplateByStorageDoamin((Guid)StorageDomainId);
            }
            else if (TemplateId != null)
            {
                WriteTemplateById((Guid)TemplateId);
            }
            else
            {
                WriteGetAllTemplates();
            }
        }

       
        private void WriteGetAllTemplates()
        {
            // The search text "templates:" has no condition and so asks for all templates. A
            // failed or empty result is reported as ObjectNotFound rather than producing empty
            // output.
            VdcQueryReturnValue queryValue = PSCmdlet.RunSearch(SearchType.VmTemplate, "templates:");
            if (queryValue != null && queryValue.Succeeded && 
                queryValue.ReturnValue !=null && ((List<IVdcQueryable>)queryValue.ReturnValue).Count > 0)
            {
                ((List<IVdcQueryable>)queryValue.ReturnValue).ForEach(a => WriteObject(new CLITemplate((VmTemplate)a)));
            }
            else
            {
                ThrowError(String.Format("There is no templates."), ErrorCategory.ObjectNotFound);
            }
        }

        private void WriteTemplateByStorageDoamin(Guid StorageDomainId)
        {
            List<VmTemplate> templates = GetVmTemplatesByStorageDomainId(StorageDomainId, true);
            foreach (VmTemplate t in templates)
            {
                // Templates from a storage domain are built together with their DiskImageMap,
                // unlike those from the search and id paths.
                WriteObject(new CLITemplate(t,t.DiskImageMap));
            }
        }

        private void WriteTemplateByIdAndStorageDoamin(Guid StorageDomainId, Guid TemplateId)
        {
            List<VmTemplate> templates = GetVmTemplatesByStorageDomainId(StorageDomainId, true);
           
            // A template id with no match in that domain writes nothing and reports no error.
            VmTemplate template = templates.Where(erg => erg.vmt_guid == TemplateId).FirstOrDefault();
            if (template != null)
            {
                WriteObject(new CLITemplate(template, template.DiskImageMap));
            }
        }
    }

    /// <summary>
    /// Copies a template to StorageDomainId, taking it by id or by object as Remove-Template does.
    /// It then writes the copy as found in the target domain.
    /// </summary>
    [Cmdlet(VerbsCommon.Copy, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Copy_Template : PSTemplateCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITemplate TemplateObject
        {
            get { return _templateObject; }
            set { _templateObject = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }
        
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid StorageDomainId
        {
            get { return _storageDomainId; }
            set { _storageDomainId = value; }
        }

        private Guid _templateId;
        private CLITemplate _templateObject;
        private Guid _storageDomainId;
        
        protected override string getErrorType()
        {
            return "Unable To Copy Template";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    TemplateId = new Guid(TemplateObject.TemplateId);
                    break;
                case "details":
                    TemplateObject = new CLITemplate(GetTemplateById(TemplateId, true));
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The action receives only the id and the target domain. The copy is then found in the
            // target domain by the source template's name, taking the first match; this is why the
            // object is resolved even for the "details" set.
            VdcReturnValueBase retVal = RunAction(VdcActionType.MoveOrCopyTemplate, new MoveOrCopyParameters(TemplateId, StorageDomainId));
            if (retVal != null && retVal.Succeeded)
            {
                List<VmTemplate> templates = GetVmTemplatesByStorageDomainId(StorageDomainId, true);
                VmTemplate template = templates.Where(erg => erg.name == TemplateObject.Name).FirstOrDefault();
                if (template != null)
                {
                    WriteObject(new CLITemplate(template));
                }
            }
        }
    }
}
