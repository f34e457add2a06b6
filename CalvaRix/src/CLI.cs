/*
 * Defines client-side wrapper objects and PowerShell cmdlets for system-wide queries and settings.
 * Most cmdlets override QProcessRecord to send one query or action through Frontend, then write
 * either the result or false to the pipeline. Each cmdlet's getErrorType supplies the label used
 * for its failures. CLIObject gives every wrapper a ToString routed through ObjectDescriptor, plus
 * helpers that resolve users with a GetDbUserByUserId query. CLITag wraps a data-layer tags record
 * and reads and writes its fields directly, while Set-CommandDebug stores its parameters straight
 * into static PSCmdlet settings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Management.Automation;

using VdcDAL;
using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;

using VdcUtils;
using UI.Common;
using CalvaRix.Extentions.Validation.General;
using CalvaRix.Extentions.Validation;
using VdcFrontend;

using cdlet = System.Management.Automation.CmdletAttribute;
using param = System.Management.Automation.ParameterAttribute;
using alias = System.Management.Automation.AliasAttribute;
using nnull = System.Management.Automation.ValidateNotNullAttribute;
using nnor = System.Management.Automation.ValidateNotNullOrEmptyAttribute;
using tset = System.Management.Automation.ValidateSetAttribute;

using I = CalvaRix.Infrastructure;

namespace CalvaRix
{
    // Client objects.
    [Serializable]
    public class CLIObject
    {
        /// <summary>
        /// Renders the object through ObjectDescriptor. If that throws, a warning with the
        /// exception message is logged and the default Object.ToString result is returned instead,
        /// so a descriptor error does not break printing.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return ObjectDescriptor.ToString(this);
            }
            catch (Exception e)
            {
                QLogger.Instance.Warn("Failed to use ObjectDescriptor for string conversion, using standard ToString instead." + "\n" + e.Message);
                return base.ToString();
            }
        }

        /// <summary>
        /// Maps a numeric id to its EventNotificationMethods member name. Enum.GetName returns null
        /// when no member has that value.
        /// </summary>
        protected String GetMethodName(int methodId)
        {
            return Enum.GetName(typeof(EventNotificationMethods), methodId);
        }

        /// <summary>
        /// Looks up the user by id and returns its username. When the query returns null or carries
        /// no value, the result is an empty string rather than null.
        /// </summary>
        protected String GetUserName(Guid userId)
        {
            string userName = string.Empty;

            VdcQueryReturnValue queryResult = Frontend.RunQuery(VdcQueryType.GetDbUserByUserId, new GetDbUserByUserIdParameters(userId));
            if (queryResult != null && queryResult.ReturnValue != null)
            {
                userName = ((DbUser)queryResult.ReturnValue).username;
            }

            return userName;
        }

        /// <summary>
        /// An address that is already supplied wins. Only a null or empty one triggers a lookup of
        /// the subscriber's user record, whose email is returned; if that lookup yields nothing,
        /// the original null or empty value is passed back unchanged.
        /// </summary>
        protected String GetMethodAddress(Guid subscriberId, string methodAddress)
        {
            string result = methodAddress;
            if (string.IsNullOrEmpty(result))
            {
                VdcQueryReturnValue queryResult = Frontend.RunQuery(VdcQueryType.GetDbUserByUserId, new GetDbUserByUserIdParameters(subscriberId));
                if (queryResult != null && queryResult.ReturnValue != null)
                {
                    result = ((DbUser)queryResult.ReturnValue).email;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Pipeline result carrying the id of an asynchronous task in its string form.
    /// </summary>
    public class CLITask : CLIObject
    {
        internal CLITask(Guid taskId)
        {
            this.TaskId = taskId.ToString();
        }

        public String TaskId { get; set; }
    }

    public class CLITaskStatus : CLIObject
    {
        internal CLITaskStatus(AsyncTaskStatus status)
        {
            this.Status = status;
        }

        public AsyncTaskStatus Status { get; set; }
    }

    /// <summary>
    /// Editable view over a data-layer tags record. Every property reads or writes the wrapped
    /// record directly, so edits made through Name or Description are what ToVdcDalTags later hands
    /// back.
    /// </summary>
    [Serializable]
    public class CLITag : CLIObject
    {
        internal tags _tag = new tags();

        internal CLITag(tags tag)
        {
            this._tag = tag;
        }

        public int TagID
        {
            get
            {
                return _tag.tag_id;
            }
        }

        public string Name
        {
            get
            {
                return _tag.tag_name;
            }
            set
            {
                _tag.tag_name = value;
            }
        }

        public string Description
        {
            get
            {
                return _tag.description;
            }
            set
            {
                _tag.description = value;
            }
        }

        /// <summary>
        /// A tag with a null parent_id reports -1, so callers can test for a root without handling
        /// a nullable.
        /// </summary>
        public int ParentId
        {
            get
            {
                return _tag.parent_id == null ? -1 : _tag.parent_id.Value;
            }
        }

        /// <summary>
        /// Builds new wrappers over the child records on every call. The returned list is a fresh
        /// one, so adding to or removing from it does not change the tag's children.
        /// </summary>
        public List<CLITag> GetChildrenTags()
        {
            List<CLITag> result = new List<CLITag>();
            foreach (tags t in _tag.Children)
            {
                result.Add(new CLITag(t));
            }
            return result;
        }

        /// <summary>
        /// A null IsReadonly is treated as not read-only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _tag.IsReadonly == null ? false : _tag.IsReadonly.Value;
            }
        }

        internal tags ToVdcDalTags()
        {
            return this._tag;
        }
    }

    // Cmdlets.
    public abstract class PSSystemCmdlet : PSCmdlet
    {
        /// <summary>
        /// Common base for the system cmdlets below. It adds nothing of its own to PSCmdlet, whose
        /// getErrorType and QProcessRecord each subclass overrides.
        /// </summary>
        protected PSSystemCmdlet() : base() { }
    }

    [cdlet("Get", "SystemStatistics", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_SystemStatistics : PSSystemCmdlet
    {
        protected override String getErrorType()
        {
            return "UnableToGetSystemStatistics";
        }

        protected override void QProcessRecord()
        {
            // Starts as an empty map so that a failed query falls through to the false branch
            // below.
            IDictionary<String, int> statistics = new Dictionary<String, int>();

            // The query is given the configured MaxTimeForManagementSystemDownInSeconds value. The
            // result is cast to Dictionary, so any other return type throws InvalidCastException.
            VdcQueryReturnValue queryReturnValue = (VdcQueryReturnValue)Frontend.RunQuery(VdcQueryType.GetSystemStatistics, new GetSystemStatisticsQueryParameters((int)Config.GetValue<int>(ConfigValues.MaxTimeForManagementSystemDownInSeconds)));

            if (queryReturnValue != null && queryReturnValue.ReturnValue != null)
            { statistics = (Dictionary<String, int>)queryReturnValue.ReturnValue; }

            // All eight keys are read by indexer, so a non-empty map missing any one of them
            // throws KeyNotFoundException instead of writing false.
            if (statistics.Count > 0)
            {
                CLISystemStatistics cliStats = new CLISystemStatistics(statistics["total_vms"], statistics["active_vms"], statistics["total_vds"],
                                                statistics["active_vds"], statistics["total_users"], statistics["active_users"],
                                                statistics["total_storage_domains"], statistics["active_storage_domains"]);
                WriteObject(cliStats);
            }
            else
            {
                // Reached when the query returned nothing or an empty map.
                WriteObject(false);
            }
        }
    }

    [cdlet("Get", "Version")]
    public class PSCmdlet_Get_Version : PSSystemCmdlet
    {
        protected override String getErrorType()
        {
            return "UnableToGetVersion";
        }

        protected override void QProcessRecord()
        {
            // ProductRPMVersion comes back as a string and is parsed by System.Version, which
            // throws on text that is not dotted numbers. When the query returns nothing, the
            // cmdlet writes no output at all.
            VdcQueryReturnValue queryReturnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.ProductRPMVersion));

            if (queryReturnValue != null && queryReturnValue.ReturnValue != null)
            {
                Version version = new Version((string)queryReturnValue.ReturnValue);
                WriteObject(UI.Common.Extensions.GetFriendlyVersion(version));
            }
        }
    }

    [cdlet("Set", "ConfigurationValue")]
    public class PSCmdlet_Set_ConfigurationValue : PSSystemCmdlet
    {
        /// <summary>
        /// A free-form string here, unlike the ConfigurationValues enum taken by
        /// Get-ConfigurationValue.
        /// </summary>
        [param(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true), nnor]
        public string OptionName { get; set; }

        [param(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string OptionValue { get; set; }

        /// <summary>
        /// Explicitly passing $null is rejected by ValidateNotNull. Leaving the parameter out keeps
        /// it null, which selects the "general" version below.
        /// </summary>
        [nnull, param(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Cluster Compatibility Version.")]
        public CLICompatibilityVersion CompatibilityVersion { get; set; }

        protected override String getErrorType()
        {
            return "UnableToSetConfigurationValue";
        }

        protected override void QProcessRecord()
        {
            // The name/value pair is wrapped in a VdcOption whose version is the compatibility
            // version's string form, or "general" when none was given.
            VdcReturnValueBase returnValue = RunAction(
                VdcActionType.SetConfigurationValue,
                new SetConfigurationValueParametes(new VdcOption(OptionName, OptionValue)
                { version = this.CompatibilityVersion != null ? this.CompatibilityVersion.ToVersion().ToString() : "general" }));
            // Writes the action's Succeeded flag, or false when RunAction returned nothing.
            if (returnValue != null)
            {
                WriteObject(returnValue.Succeeded);
            }
            else
            {
                WriteObject(false);
            }
        }
    }

    [cdlet("Get", "ConfigurationValue")]
    public class PSCmdlet_Get_ConfigurationValue : PSSystemCmdlet
    {
        [param(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true), nnor]
        public ConfigurationValues OptionName { get; set; }
        
        [nnull, param(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Cluster Compatibility Version.")]
        public CLICompatibilityVersion CompatibilityVersion { get; set; }
        
        protected override String getErrorType()
        {
            return "UnableToGetConfigurationValue";
        }

        protected override void QProcessRecord()
        {
            // Uses the same version rule as Set-ConfigurationValue: the compatibility version
            // string, else "general". The value is written as returned, so its type depends on the
            // option.
            VdcQueryReturnValue queryReturnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(OptionName) { Version = this.CompatibilityVersion != null ? this.CompatibilityVersion.ToVersion().ToString() : "general" });
            if (queryReturnValue != null && queryReturnValue.ReturnValue != null)
            {
                WriteObject(queryReturnValue.ReturnValue);
            }
            else
            {
                // Also written when the query yields nothing. A stored value of false looks the
                // same on the pipeline.
                WriteObject(false);
            }
        }
    }

    [cdlet("Set", "CommandDebug")]
    public class PSCmdlet_Set_CommandDebug : PSSystemCmdlet
    {
        /// <summary>
        /// Flag and the two properties below have no backing fields. Binding a parameter writes
        /// straight into a static setting on PSCmdlet, so the change outlasts this command and
        /// applies to later cmdlets that read it.
        /// </summary>
        [param(Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true), nnor]
        public bool Flag
        {
            get
            {
                return PSCmdlet.CommandDebug;
            }
            set
            {
                PSCmdlet.CommandDebug = value;
            }
        }
        [param(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ConsoleColor DebugMessageTextColor
        {
            get
            {
                return PSCmdlet.DebugColor;
            }
            set
            {
                PSCmdlet.DebugColor = value;
            }
        }

        /// <summary>
        /// Giving the switch turns redirection on. Leaving it out never calls the setter, so the
        /// current setting stays as it was.
        /// </summary>
        [param(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter RedirectIoToPowerShellPipe
        {
            get
            {
                return PSCmdlet.RedirectIoToPipe;
            }
            set
            {
                PSCmdlet.RedirectIoToPipe = value;
            }
        }

        protected override String getErrorType()
        {
            return "UnableToSetDebugCommandFlag";
        }

        /// <summary>
        /// Left empty because parameter binding has already applied the settings through the
        /// property setters.
        /// </summary>
        protected override void QProcessRecord()
        {
        }
    }
}
