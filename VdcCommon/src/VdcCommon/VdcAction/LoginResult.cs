/*
 * Login outcomes. Member names, spelling included, are the data-contract wire values, so renaming
 * one changes the contract.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public enum LoginResult
    {
        [EnumMember]
        Autheticated,
        [EnumMember]
        CantAuthenticate,
        [EnumMember]
        NoPermission,
        [EnumMember]
        PasswordExpired
    }
}
