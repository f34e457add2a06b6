/*
 * Base for a single directory command. It holds the caller's parameters object and one result
 * object. Subclasses fill the result through ReturnValue and Succeeded, and Execute returns it.
 */
namespace VdcDAL.AdBroker
{
    using System.Security.Principal;
    using VdcUtils;

    public abstract class BrokerCommandBase
    {
        private AdBrokerBaseParameters _parameters;

        /// <summary>
        /// Created with the command, so each command instance has its own result; Execute
        /// implementations return this same object.
        /// </summary>
        protected AdReturnValueBase _adReturnValue = new AdReturnValueBase();
        protected abstract string PROTOCOL { get; }
        public abstract AdReturnValueBase Execute();

        protected BrokerCommandBase(AdBrokerBaseParameters parameters)
        {
            _parameters = parameters;
        }

        protected object ReturnValue
        {
            get { return _adReturnValue.ReturnValue; }
            set { _adReturnValue.ReturnValue = value; }
        }

        protected bool Succeeded
        {
            get { return _adReturnValue.Succeeded; }
            set { _adReturnValue.Succeeded = value; }
        }

        protected AdBrokerBaseParameters Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Domain, LoginName and Password read and write the parameters object the command was
        /// built with.
        /// </summary>
        protected string Domain
        {
            get { return Parameters.Domain; }
            set { Parameters.Domain = value; }
        }

        protected string LoginName
        {
            get { return Parameters.LoginName; }
            set { Parameters.LoginName = value; }
        }

        protected string Password
        {
            get { return Parameters.Password; }
            set { Parameters.Password = value; }
        }
    }
}
