using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.VdcAction;

namespace VdcCommon.Interfaces
{
    /// <summary>
    /// This interface specifies the operations for handling users logging in and logging off from the system.
    /// 
    /// The specification is a bit cumbersome (see InitiationPatterns), which the developer, server implementor and client   implementor doesn't need to worry about. WCF will do the service object creating, client proxy creating, communication between parties and object destruction is handled automatically by WCF.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IUserHandler
    {
        /// <summary>
        /// Calling this operation tries to login a User to database
        /// </summary>
        /// <returns>
        /// Whether User succeed to login
        /// </returns>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(VdcFault))]
        VdcReturnValueBase Login(LoginUserParameters parameters);

        /// <summary>
        /// Calling this operation tries to log off a User
        /// </summary>
        /// <returns>
        /// Whether User succeed to log off
        /// </returns>
        [FaultContract(typeof(VdcFault))]
        [OperationContract(IsInitiating = false, IsTerminating = true)]
        VdcReturnValueBase Logoff(LogoutUserParameters parameters);
    }
}
