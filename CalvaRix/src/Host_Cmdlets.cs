/*
 * Defines PowerShell cmdlets that add, update, remove, resume, suspend, select, get and approve
 * hosts. Each cmdlet runs its work in QProcessRecord, which it overrides from a shared base class.
 * That method first resolves the active parameter set into a host id or a CLIHost object. It then
 * runs one backend action or query through RunAction or Frontend.RunQuery, and writes a refreshed
 * CLIHost to the pipeline only when the action reports success or the query returns a host. The
 * Add and Approve cmdlets also build fencing options from the Management* parameters, and check
 * the fence agent type against the cluster's compatibility version.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcFrontend;
using VdcDAL;
using VdcCommon.VdcAction;
using UI.Common;
using VdcCommon;
using System.ServiceProcess;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcCommon.Interfaces;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    /// <summary>
    /// Creates a new host, either from separate detail parameters or from a CLIHost object piped in
    /// under the "object" parameter set.
    /// </summary>
    [Cmdlet("Add", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Host : PSHostCmdlet
    {
        // default value
        int _port = 54321;


        /// <summary>
        /// Starts as an empty string, and RootPassword belongs only to the "details" set, so a host
        /// added through the "object" set is sent to AddVds with an empty root password.
        /// </summary>
        string _rootPassword = string.Empty;
        /// <summary>
        /// Backing field for HostClusterId. Under the "object" set it stays 0.
        /// </summary>
        int _clusterId;
        string _name;
        string _address;

        string _managementHostName;
        string _managementOptions = string.Empty;

        private CLIHost hostObject;
        /// <summary>
        /// Holds the enum value that the HostType setter produced from the user's text. This field,
        /// not the translated string, is passed to CLIHost.create.
        /// </summary>
        private HostType _hostType;
        private string _managementType;

        /// <summary>
        /// The pattern allows only letters, digits, dots, hyphens and underscores. For example
        /// "node-01.lab" passes and "node 01" fails.
        /// </summary>
        [ValidatePattern(@"^[a-zA-Z\d.\-_]*$")]
        [Parameter(Position = 0, Mandatory = true, ParameterSetName = "details", ValueFromPipelineByPropertyName = true), ValidateNotNullOrEmpty]
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// ValidateHostAddress is a custom attribute, and it runs in addition to the
        /// not-null-or-empty check.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [ValidateHostAddress]
        [Parameter(Position = 1, Mandatory = true, ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string Address { get { return _address; } set { _address = value; } }

        [Parameter(Position = 2, ParameterSetName = "details",Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateLength(1,255)]
        [ValidateNotNullOrEmpty]
        public string RootPassword { get { return _rootPassword; } set { _rootPassword = value; } }


        /// <summary>
        /// This is the only parameter in the "object" set. It is also overwritten with a freshly
        /// built host when the "details" set is used.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get { return hostObject; }
            set
            {
                hostObject = value;
            }
        }

        /// <summary>
        /// The getter turns the stored enum back into its display text through
        /// EnumTranslatoinProvider.
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public string HostType { get { return EnumTranslatoinProvider.Translate<HostType>(_hostType); }
            // ValidateAndRevertTranslation maps the user's text back to a HostType value. It
            // receives the parameter name and ENUM_EXCEPTIONS_HOST_TYPE.
            set { _hostType = EnumManipulationProvider.ValidateAndRevertTranslation<HostType>(value, "HostType", ENUM_EXCEPTIONS_HOST_TYPE); }
        }

        /// <summary>
        /// This value is also the address that addHost checks for duplicates through
        /// host.PowerManagement.Address, which CLIHost.create is given.
        /// </summary>
        [ValidateHostAddress]
        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string ManagementHostName
        {
            get { return _managementHostName; }
            set
            {
                _managementHostName = value;
            }
        }
        // default value
        [ValidateRange(0, 65535)]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int Port { get { return _port; } set { _port = value; } }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string ManagementType
        {
            get { return _managementType; }
            set { _managementType = value; }
        }

        /// <summary>
        /// ManagementUser and ManagementPassword are limited to 1–50 characters. When
        /// AllowManagement is set, ValidateManagementParameters also requires both of them.
        /// </summary>
        [ValidateLength(1, 50)]
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string ManagementUser { get; set; }

        [ValidateLength(1, 50)]
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string ManagementPassword { get; set; }

        /// <summary>
        /// Both this and ManagementSlot are nullable, so leaving them out adds no "port" or "slot"
        /// entry to the fencing options.
        /// </summary>
        [ValidateRange(0, 65535)]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? ManagementPort { get; set; }

        [ValidateRange(0, 65535)]
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int? ManagementSlot { get; set; }

        /// <summary>
        /// When present, this switch adds "secure"="true" to the fencing options string.
        /// </summary>
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter ManagementSecure { get; set; }

        /// <summary>
        /// The getter does not return the stored text unchanged. It starts from the stored
        /// _managementOptions, adds port, slot and secure entries from the other Management*
        /// parameters, and writes the rebuilt string back into the field before returning it.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string ManagementOptions
        {
            get
            {
                // The options object comes from FencingOptionsWrapper. The agent is set from
                // ManagementType before the raw option string is loaded into it.
                VdsFencingOptions options = FencingOptionsWrapper.GetFencingOptionsObject();
                options.Agent = ManagementType;
                options.FencingOptions = _managementOptions;
                if (ManagementPort != null)
                {
                    options.Add("port", ManagementPort.ToString());
                }
                if (ManagementSlot != null)
                {
                    options.Add("slot", ManagementSlot.ToString());
                }
                // SwitchParameter.IsPresent is true only when the switch was given on the command
                // line.
                if (ManagementSecure.IsPresent)
                {
                    options.Add("secure", "true");
                }
                // The rebuilt string replaces the field, so the next read starts from this result
                // rather than from the value the user supplied.
                _managementOptions = options.ToString();
                return _managementOptions;
            }
            set
            {
                _managementOptions = value;
            }
        }

        /// <summary>
        /// When set, this makes QProcessRecord require the user, password, host name and type for
        /// power management before the host is added.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter AllowManagement { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public int HostClusterId { get { return _clusterId; } set { _clusterId = value; } }

        /// <summary>
        /// Accepts values from 0 to 100 and is passed to CLIHost.create unchanged.
        /// </summary>
        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateRange(0, 100)]
        public int Strength { get; set; }

        /// <summary>
        /// The length is limited to 1–36 characters. The value goes to CLIHost.create unchanged.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateLength(1, 36)]
        public string UniqueId { get; set; }

        /// <summary>
        /// Supplies the error category text that the base class uses for errors raised by this
        /// cmdlet.
        /// </summary>
        protected override string getErrorType()
        {
            return "Unable To Add Host";
        }

        /// <summary>
        /// First produces HostObject, either piped in or built by CLIHost.create. It then validates
        /// the fence type and the management parameters, and adds the host.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (this.ParameterSetName)
            {
                // The piped object is used as it is. No field from the "details" set is merged
                // into it.
                case "object":
                    break;
                case "details":
                    // Reading ManagementOptions in this call rebuilds the options string from the
                    // port, slot and secure parameters, as described on that property.
                    HostObject = CLIHost.create(HostClusterId,
                                                Name,
                                                _hostType,
                                                ManagementHostName,
                                                Address,
                                                Port,
                                                Strength,
                                                ManagementType,
                                                ManagementUser,
                                                ManagementPassword,
                                                ManagementPort,
                                                ManagementSlot,
                                                ManagementSecure,
                                                ManagementOptions,
                                                AllowManagement,
                                                UniqueId);
                    break;
                // Any other parameter set is reported as an error, and nothing is added.
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The fence type is checked only when ManagementType is given. In the "object" set it
            // is always null, so the cluster lookup is skipped. Otherwise the check uses the
            // compatibility version of the cluster named by HostClusterId.
            if (String.IsNullOrEmpty(ManagementType) || ValidateVdsFenceType(ManagementType,
                                                                            GetCliClusterById(HostClusterId, true).CompatibilityVersion.ToVersion(),
                                                                             true))
            {
                // Allowing power management requires all four management fields. The check runs
                // after the fence type has passed.
                if (AllowManagement)
                {
                    this.ValidateManagementParameters();
                }
                this.addHost(HostObject, RootPassword);
            }
        }

        /// <summary>
        /// Reports an invalid-operation error through ThrowErrorInvalidOperation if the user,
        /// password, host name or type is null or empty.
        /// </summary>
        private void ValidateManagementParameters()
        {
            if (string.IsNullOrEmpty(ManagementUser) ||
                string.IsNullOrEmpty(ManagementPassword) ||
               string.IsNullOrEmpty(ManagementHostName) ||
                string.IsNullOrEmpty(ManagementType))
            {
                ThrowErrorInvalidOperation("One or more of the following parameters is missing:\nManagmentHostName,ManagementUser,ManagementPassword,ManagementType", null);
            }
        }

        /// <summary>
        /// Runs three lookups for duplicates before AddVds: by the cmdlet's Name, by the host
        /// address, and by the power-management address. A null host skips everything.
        /// </summary>
        private void addHost(CLIHost host, string rootPasswd)
        {
            if (host != null)
            {
                // The query result is cast straight to bool. The later lookups check for null
                // first.
                bool hostWithTheSameName = (bool)VdcFrontend.Frontend.RunQuery(VdcQueryType.IsVdsWithSameNameExist,
                                                                               new IsVdsWithSameNameExistParameters(Name)).ReturnValue;

                if (hostWithTheSameName)
                {
                    ThrowErrorInvalidInput("Host with the same name already exist.", host);
                }

                // This lookup uses host.Address from the built or piped object, while the name
                // lookup above uses the Name parameter.
                VdcQueryReturnValue retVal = VdcFrontend.Frontend.RunQuery(VdcQueryType.IsVdsWithSameHostExist,
                    new IsVdsWithSameHostExistParameters(host.Address));

                if (retVal != null && retVal.ReturnValue != null && (bool)retVal.ReturnValue)
                {
                    ThrowErrorInvalidInput("Host with the same host name already exist.", host);
                    return;
                }

                // This checks whether another host already uses the power-management address as
                // its IP.
                retVal = VdcFrontend.Frontend.RunQuery(VdcQueryType.IsVdsWithSameIpExists,
                                                       new IsVdsWithSameIpExistsParameters(host.PowerManagement.Address));
                if (retVal != null && retVal.ReturnValue != null && (bool)retVal.ReturnValue)
                {
                    ThrowErrorInvalidInput("Host with the same managment host name already exist.", host);
                    return;
                }

                // The fencing options object is built from ManagementType and a fresh read of
                // ManagementOptions, and it travels with the static host data and the root
                // password.
                VdcReturnValueBase result = RunAction(VdcActionType.AddVds,
                                                      new AddVdsActionParameters(host._vdsStatic, RootPassword,FencingOptionsWrapper.GetFencingOptionsObject(ManagementType,ManagementOptions)));

                // On success, ActionReturnValue holds the new host's id as an int. WriteHostById
                // then outputs that host.
                if (result != null && result.Succeeded && result.ActionReturnValue != null)
                {
                    WriteHostById((int)result.ActionReturnValue, true);
                }
            }
        }
    }

    /// <summary>
    /// Updates an existing host from a piped CLIHost. It can optionally reinstall it, using a root
    /// password and an ISO file for oVirt nodes.
    /// </summary>
    [Cmdlet("Update", "Host", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_Host : PSHostCmdlet
    {
        /// <summary>
        /// Starts as an empty string, so when OVirtIsoFile is not given the update parameters carry
        /// an empty file name.
        /// </summary>
        string _oVirtIsoFile = string.Empty;

        CLIHost hostObject;
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get { return hostObject; }
            set
            {
                hostObject = value;
            }
        }

        [Parameter(ParameterSetName = "object", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string RootPassword { get; set; }

        /// <summary>
        /// Backing field for the InstallHost switch, and passed directly as the install flag of
        /// UpdateVdsActionParameters.
        /// </summary>
        bool _installHost = false;
        [Parameter(HelpMessage="If specified, the host shall install tools ")]
        public SwitchParameter InstallHost { get { return _installHost; } set { _installHost = value; } }

        [Parameter(HelpMessage = "The oVirt ISO file, if VDS is Ovirt ")]
        public string OVirtIsoFile { get { return _oVirtIsoFile; } set { _oVirtIsoFile = value; } }

        protected override string getErrorType()
        {
            return "UnableToUpdateHost";
        }

        /// <summary>
        /// The update runs only if both the address and the power-management settings of the piped
        /// host pass Validator.
        /// </summary>
        protected override void QProcessRecord()
        {
            if (Validator.ValidateHostAddress(HostObject.Address) && Validator.ValidatePowerManagement(HostObject.PowerManagement))
            {
                    UpdateHost(HostObject);
            }
        }

        /// <summary>
        /// Builds fencing options from the host's stored pm_type and pm_options, and sends them
        /// with the static data to UpdateVds.
        /// </summary>
        private void UpdateHost(CLIHost host)
        {
            VdsFencingOptions fencingOption = FencingOptionsWrapper.GetFencingOptionsObject(host._vdsStatic.pm_type, host._vdsStatic.pm_options);

            VdcReturnValueBase queryRetVal;
            // For VDSType.oVirtNode, the parameters are also marked as a reinstall or upgrade and
            // carry the ISO file name. Every other type gets the plain parameters.
            if (HostObject._vdsStatic.vds_type == VDSType.oVirtNode)
            {
                queryRetVal = RunAction(VdcActionType.UpdateVds,
                                              new UpdateVdsActionParameters(host._vdsStatic,RootPassword,_installHost,fencingOption)
                                              {IsReinstallOrUpgrade=true,oVirtIsoFile=OVirtIsoFile});

            }
            else
            {
                queryRetVal = RunAction(VdcActionType.UpdateVds,
                                              new UpdateVdsActionParameters(host._vdsStatic, RootPassword, _installHost, fencingOption));
            }

            // On success, the host is read again by id, so the output reflects the state on the
            // server and not the piped object.
            if (queryRetVal != null && queryRetVal.Succeeded)
            {
                WriteObject(GetCliHostById(HostObject.HostId, true));
            }
        }
    }

    /// <summary>
    /// Removes a host given either by id or by CLIHost object, and outputs the removed host's
    /// object.
    /// </summary>
    [Cmdlet("Remove", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Host : PSHostCmdlet
    {
        CLIHost hostObject;
        int _hostId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int HostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get { return hostObject; }
            set
            {
                hostObject = value;
            }
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveHost";
        }


        /// <summary>
        /// Each parameter set fills in the other value. An id yields a host object, and an object
        /// yields its id, so that both are available afterward.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                // The id is taken from the static data of the piped object.
                case "object":
                    this.HostId = HostObject._vdsStatic.vds_id;
                    break;
                // If the lookup finds no host, HostObject stays null and nothing is removed.
                case "details":
                    this.HostObject = this.GetCliHostById(this.HostId,true);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The removal runs only with a resolved host object and an id that passes
            // Validator.ValidateHostId.
            if (HostObject != null && Validator.ValidateHostId(HostId))
            {
                    // The host object captured before the removal is written out only when the
                    // action succeeds.
                    removeHost();
            }
        }

        /// <summary>
        /// Runs RemoveVds for HostId, and writes the earlier HostObject only if the action
        /// succeeded.
        /// </summary>
        private void removeHost()
        {
            VdcReturnValueBase retVal = RunAction(VdcActionType.RemoveVds,
                                       new VdsActionParameters(HostId));
            if (retVal != null && retVal.Succeeded)
            {
                WriteObject(HostObject);
            }
        }
    }

    /// <summary>
    /// Activates a host given by id or object, then reads the host again and outputs it.
    /// </summary>
    [Cmdlet("Resume", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Resume_Host : PSHostCmdlet
    {
        CLIHost hostObject;
        int _hostId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int HostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get
            {
                return hostObject;
            }
            set
            {
                hostObject = value;
            }
        }

        protected override string getErrorType()
        {
            return "UnableToResumeHost";
        }

        /// <summary>
        /// Unlike the other cmdlets, the "details" set does not look the host up before the action
        /// runs. It relies on HostId alone.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    break;
                case "object":
                    // This writes the backing field directly, which gives the same result as
                    // setting HostId.
                    this._hostId = HostObject._vdsStatic.vds_id;
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
            // The activation result is not checked. The query below runs, and its host is written
            // whether or not activation succeeded.
            resumeHost();
            // The fresh host from GetVdsByVdsId replaces HostObject before being written out.
            VdcQueryReturnValue vdcQueryRetVal = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId,
                                                       new GetVdsByVdsIdParameters(HostId));

            if (vdcQueryRetVal != null && vdcQueryRetVal.ReturnValue != null)
            {
                VDS vds = (VDS)vdcQueryRetVal.ReturnValue;
                HostObject = new CLIHost(vds);
                WriteObject(HostObject);
            }
        }

        /// <summary>
        /// Sends ActivateVds for HostId and discards the returned value.
        /// </summary>
        private void resumeHost()
        {
            RunAction(VdcActionType.ActivateVds,
                                       new VdsActionParameters(HostId));
        }
    }

    /// <summary>
    /// Puts a host into maintenance through the "Suspend" verb, given either its id or its object.
    /// </summary>
    [Cmdlet("Suspend", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Maintenance_Host : PSHostCmdlet
    {
        CLIHost hostObject;
        int _hostId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int HostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIHost HostObject
        {
            get { return hostObject; }
            set
            {
                hostObject = value;
            }
        }

        protected override string getErrorType()
        {
            return "UnableToSuspendHost";
        }

        /// <summary>
        /// Resolves both the id and the object as Remove-Host does, but only the id check gates the
        /// action.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    this.HostId = HostObject._vdsStatic.vds_id;
                    break;
                case "details":
                    this.HostObject = this.GetCliHostById(this.HostId,true);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            if (Validator.ValidateHostId(HostId))
            {
                // The backend action takes a list of host ids. Here the list holds exactly one id,
                // and the flag is false.
                VdcReturnValueBase retVal = RunAction(VdcActionType.MaintananceNumberOfVdss,
                                                      new MaintananceNumberOfVdssParameters(new List<int>() { HostId }, false));
                if (retVal != null && retVal.Succeeded)
                {
                    // Outputs the host read again after the action, not the object that was
                    // resolved before it.
                    WriteObject(GetCliHostById(HostId,true));
                }
            }
        }
    }

    /// <summary>
    /// Runs a text search that is limited to hosts, and outputs each result as a CLIHost.
    /// </summary>
    [Cmdlet("Select", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_Host : PSCmdletWithSearch
    {
        protected override string getErrorType()
        {
            return "UnableToSelectHost";
        }
        /// <summary>
        /// Makes sure the search text names the host entity before the search runs.
        /// </summary>
        protected override void QProcessRecord()
        {
            // The first token before a colon or space, in lower case, decides the prefix. For
            // example, "  Hosts: name=a" gives "hosts", while "name=a" gives "name".
            string soughtType = SearchText.Trim().Split(new char[] { ':', ' ' })[0].ToLower();
            // Text that does not start with "host" or "hosts" gets "Hosts: " in front, so "name=a"
            // becomes "Hosts: name=a". Empty text also gets the prefix.
            if (soughtType != "host" && soughtType != "hosts")
            {
                SearchText = "Hosts: " + SearchText;
            }
            Search(SearchType.VDS);
        }

        /// <summary>
        /// Called by the search base class for each result. Each result is cast to VDS, so it must
        /// be a host.
        /// </summary>
        protected override void WriteConcreteObject(VdcCommon.Interfaces.SearchType searchType, VdcDAL.IVdcQueryable res)
        {
            WriteObject(new CLIHost((VDS)res));
        }
    }

    /// <summary>
    /// Reads one host by id and outputs it. "details" is the only parameter set it accepts.
    /// </summary>
    [Cmdlet("Get", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Host : PSHostCmdlet
    {
        int _hostId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int HostId
        {
            get { return _hostId; }
            set { _hostId = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetHost";
        }
        protected override void QProcessRecord()
        {
            switch (base.ParameterSetName)
            {
                case "details":
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
            // Nothing is written when the query returns null or a null value.
            VdcQueryReturnValue vdcQueryRetVal = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId,
                                                                   new GetVdsByVdsIdParameters(HostId));


            if (vdcQueryRetVal != null && vdcQueryRetVal.ReturnValue != null)
            {
                VDS vds = (VDS)vdcQueryRetVal.ReturnValue;
                CLIHost myHost = new CLIHost(vds);
                WriteObject(myHost);
            }
        }
    }

    /// <summary>
    /// Approves a pending host. Before approval it can move the host to a cluster and apply
    /// power-management settings.
    /// </summary>
    [Cmdlet("Approve", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Approve_Host : PSHostCmdlet
    {
        string _managementOptions = string.Empty;
        /// <summary>
        /// -1 marks an id that was not given. A ClusterId of -1 keeps the host's current cluster,
        /// both in the fence type check and in UpdateHostParams.
        /// </summary>
        int _hostId = -1;
        int _clusterId = -1;
        private CLIHost _HostObject;
        private CLICluster _CLICluster;

        /// <summary>
        /// Same check as in Add-Host: all four management fields must be non-empty when
        /// AllowManagement is set.
        /// </summary>
        private void ValidateManagementParameters()
        {
            if (string.IsNullOrEmpty(ManagementUser) ||
               string.IsNullOrEmpty(ManagementPassword) ||
                string.IsNullOrEmpty(ManagementHostName) ||
                string.IsNullOrEmpty(ManagementType))
            {
                ThrowErrorInvalidOperation("One or more of the following parameters is missing:\nManagmentHostName,ManagementUser,ManagementPassword,ManagementType", null);
            }
        }

        /// <summary>
        /// Two checks apply: a custom host-id attribute and a range from 0 upward, so negative ids
        /// are rejected during binding.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateHostId]
        [ValidateRange(0, Int32.MaxValue)]
        public int HostId { get { return _hostId; } set { _hostId = value; } }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public CLIHost HostObject
        {
            get { return _HostObject; }
            // The setter stores the object only when its HostId passes Validator. Otherwise the
            // previous value, null by default, stays in place.
            set { if (Validator.ValidateHostId(value.HostId)) { _HostObject = value; } }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true, Position = 1, ValueFromPipeline = true)]
        [ValidateRange(0, Int32.MaxValue)]
        [ValidateClusterId]
        public int ClusterId { get { return _clusterId; } set { _clusterId = value; } }

        /// <summary>
        /// The cluster object is stored only when its ClusterID passes Validator, the same way as
        /// for HostObject.
        /// </summary>
        [Parameter(ParameterSetName = "object", ValueFromPipelineByPropertyName = true, Position = 1, ValueFromPipeline = true)]
        [ValidateNotNull]
        public CLICluster ClusterObject
        {
            get { return _CLICluster; }
            set { if(Validator.ValidateClusterId(value.ClusterID)) { _CLICluster = value; } }
        }

        [Parameter(Mandatory = false, ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateHostAddress]
        [ValidateNotNullOrEmpty]
        public string ManagementHostName { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string ManagementType { get; set; }

        [ValidateLength(1, 50)]
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string ManagementUser { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateLength(1, 50)]
        public string ManagementPassword { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateRange(0, 65535)]
        public int? ManagementPort { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        [ValidateRange(0, 65535)]
        public int? ManagementSlot { get; set; }

        [Parameter(ParameterSetName = "details", ValueFromPipelineByPropertyName = true)]
        public SwitchParameter ManagementSecure { get; set; }

        /// <summary>
        /// This works like the getter in Add-Host. Each read rebuilds the string from port, slot
        /// and secure, and stores the result back in _managementOptions.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string ManagementOptions
        {
            get
            {
                VdsFencingOptions options = FencingOptionsWrapper.GetFencingOptionsObject();
                options.Agent = ManagementType;
                options.FencingOptions = _managementOptions;
                if (ManagementPort != null)
                {
                    options.Add("port", ManagementPort.ToString());
                }
                if (ManagementSlot != null)
                {
                    options.Add("slot", ManagementSlot.ToString());
                }
                if (ManagementSecure.IsPresent)
                {
                    options.Add("secure", "true");
                }
                _managementOptions = options.ToString();
                return _managementOptions;
            }
            set
            {
                _managementOptions = value;
            }
        }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter AllowManagement { get; set; }
        protected override string getErrorType()
        {
            return "UnableToApproveHost";
        }
        /// <summary>
        /// Resolves the ids, checks the fence type, updates the host's stored settings, and then
        /// runs ApproveVds.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    break;
                case "object":
                    // The cluster object is optional. Without it, ClusterId stays -1 and the host
                    // keeps its current cluster.
                    HostId = HostObject.HostId;
                    if (ClusterObject != null)
                    {
                        ClusterId = ClusterObject.ClusterID;
                    }
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // The compatibility version comes from the requested cluster, or, when ClusterId is
            // -1, from the cluster that the host's static data currently names.
            if (String.IsNullOrEmpty(ManagementType) || ValidateVdsFenceType(ManagementType,
                                                                            GetCliClusterById(ClusterId != -1 ? ClusterId : GetVdsById(HostId,true).StaticData.vds_group_id,true).CompatibilityVersion.ToVersion(),
                                                                            true))
            {
                VdcReturnValueBase result;

                if (AllowManagement)
                {
                    this.ValidateManagementParameters();
                }

                // A failed update of the settings only produces a warning. Approval still runs
                // afterward.
                if (!UpdateHostParams())
                {
                    WriteWarning(string.Format("Failed updating Host id {0} parameters.", HostId));
                }

                // The refreshed host is written only if approval itself succeeded.
                result = ApproveHost(HostId);

                if (result != null && result.Succeeded)
                {
                    WriteObject(GetCliHostById(HostId, true));
                }
            }
        }

        /// <summary>
        /// Reads the host and applies each parameter that was given over its stored value, then
        /// sends the static data to UpdateHost.
        /// </summary>
        private bool UpdateHostParams()
        {
            VdcDAL.VDS vds = GetVdsById(HostId, true);

            // Each assignment keeps the stored value when the parameter is empty, null or -1. For
            // example, ManagementUser "admin" replaces pm_user, while an empty value leaves it as
            // it is.
            vds.vds_group_id = ClusterId != -1 ? ClusterId : vds.vds_group_id;
            vds.ManagmentIp = !string.IsNullOrEmpty(ManagementHostName) ? ManagementHostName : vds.StaticData.ManagmentIp;
            vds.pm_type = !string.IsNullOrEmpty(ManagementType) ? ManagementType : vds.pm_type;
            vds.pm_user = !string.IsNullOrEmpty(ManagementUser) ? ManagementUser : vds.pm_user;
            vds.pm_password = !string.IsNullOrEmpty(ManagementPassword) ? ManagementPassword : vds.pm_password;
            vds.pm_port = ManagementPort != null ? ManagementPort.Value : vds.pm_port;
            vds.pm_options = !string.IsNullOrEmpty(ManagementOptions) ? ManagementOptions : vds.pm_options;
            // Combining with OR means AllowManagement can turn power management on but never turn
            // it off.
            vds.pm_enabled = AllowManagement || vds.pm_enabled;

            return UpdateHost(vds.StaticData);
        }

        /// <summary>
        /// Runs ApproveVds for the given id and returns its result unchanged, which may be null.
        /// </summary>
        private VdcReturnValueBase ApproveHost(int hostId)
        {
            VdcReturnValueBase retVal = RunAction(VdcActionType.ApproveVds, new ApproveVdsParameters(hostId));
            return retVal;
        }
    }
}
