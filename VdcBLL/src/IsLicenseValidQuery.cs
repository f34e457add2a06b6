/*
 * Returns the license manager's validity verdict and attaches the messages it produced to the
 * query's return value.
 */
using LicenseManager;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;
using System.Collections.Generic;

namespace VdcBLL
{
    internal class IsLicenseValidQuery : QueriesCommandBase
    {        
        internal IsLicenseValidQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            List<string> messages;
            // The messages are copied over after the call; the direct cast needs QueryReturnValue
            // to be a LicenseReturnValue, or it throws InvalidCastException.
            QueryReturnValue.ReturnValue = LicenseManager.LicenseManager.Instance.IsLicenseValid(out messages);            
            ((LicenseReturnValue)QueryReturnValue).Messages = messages;
        }
    }
}
