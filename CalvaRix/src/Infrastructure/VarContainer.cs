// Written for the build (no file declared it): the names every CalvaRix cmdlet shares - the
// command names BeginProcessing compares MyInvocation.InvocationName.ToUpper() with, the thread
// data slot the invocation is kept in, and the parameter set and noun names of the cmdlets.
namespace CalvaRix.Infrastructure
{
    public class VarContainer : System.Management.Automation.PSCmdlet
    {
        internal const string LOGIN_CMD = "LOGIN-USER";
        internal const string LOGOUT_CMD = "LOGOUT-USER";
        internal const string CALVARIX_ERROR = "CalvaRixError";
        protected const string DEFAULT_PARAM_SET = "details";
        protected const string NAME_REGEX_VALIDATOR = @"^[a-zA-Z\d.\-_]*$";
        // enum members a cmdlet parameter may not take (the same lists the CLI objects pass)
        protected const string ENUM_EXCEPTIONS_HOST_TYPE = "PowerClient";
        protected const string ENUM_EXCEPTIONS_STORAGE_DOMAIN_TYPE = "Master";
        protected const string ENUM_EXCEPTIONS_DISK_INTERFACE = "SCSI";

        protected static class ParameterSetList
        {
            public const string Details = "details";
            public const string Object = "object";
            public const string ClusterId = "ClusterId";
            public const string ClusterObject = "ClusterObject";
            public const string DataCenterId = "DataCenterId";
            public const string DataCenterObject = "DataCenterObject";
        }

        protected static class NounList
        {
            public const string User = "User";
            public const string Networks = "Networks";
        }
    }
}
