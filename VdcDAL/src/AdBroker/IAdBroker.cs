/*
 * Declares one entry point for directory operations: callers pick an operation by enum value, pass
 * a shared base parameter type and get back a shared base result.
 */
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.Win32;

namespace VdcDAL.AdBroker
{
    /// <summary>
    /// Each member names one operation that RunAdAction can be asked to perform.
    /// </summary>
    public enum AdActionType
    {
        AuthenticateUser,
        SearchGroupsByQuery,
        SearchUserByQuery,
        GetAdGroupByGroupId,
        GetAdUserByUserId,
        GetAdUserByUserName,
        GetAdUserByUserIdList,
        CreateComputerAccount,
        ChangeUserPassword,
        IsComputerWithTheSameNameExists
    }

    public interface IAdBroker
    {
        AdReturnValueBase RunAdAction(
            AdActionType actionType,
            AdBrokerBaseParameters parameters);
    }
}
