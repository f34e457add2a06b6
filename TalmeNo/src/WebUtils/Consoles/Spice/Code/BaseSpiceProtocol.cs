/*
 * Shared base for Spice console protocols behind IProtocol. Name and ID are both the fixed
 * "SPICE". The options dialog and disconnect throw NotSupportedException. Subclasses supply
 * Connect and the script, dialog and resource paths. DefaultOptions builds the starting option
 * string from SpiceConsoleOptions keys, reading the USB auto-share setting from configuration.
 */
using System;
using Brironor.MetaPortal.Providers;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using System.Web.Caching;
using VdcCommon;
using TalmeNo.WebUtils.Consoles.Spice;

namespace WebUtils.Consoles.Spice.Code
{
    public abstract class BaseSpiceProtocol : IProtocol
    {
        public const string SPICE_PROTOCOL_ID = "SPICE";

        #region IProtocol Members

        /// <summary>
        /// Callers must not use GetOptionsDialog or Disconnect on Spice protocols, since both
        /// throw.
        /// </summary>
        public string GetOptionsDialog(IDesktop desktop, Guid userID, string savedOptions)
        {
            throw new NotSupportedException();
        }

        public void Disconnect(IDesktop desktop)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region SpiceProtocol Members

        public string Name
        {
            get { return SPICE_PROTOCOL_ID; }
        }

        public string ID
        {
            get { return SPICE_PROTOCOL_ID; }
        }

        public abstract string ComponentJSPath { get; }

        public abstract string Connect(IDesktop desktop,
                                        string user,
                                        string password,
                                        string domain,
                                        string options,
                                        ClientInfo clientInfo,
                                        out string message);
        public string DefaultOptions
        {
            get {
                // This stays false when the configuration query returns null, a null value or a
                // non-bool. The query runs again on every read of the property.
                bool isUsbAutoShareEnabled = false;
                VdcQueryReturnValue usbAutoShareQuery = ActionsGeneral.RunFrontendQuery(
                    VdcQueryType.GetConfigurationValue,
                    new GetConfigurationValueParameters(
                        VdcCommon.VdcQueries.ConfigurationValues.SpiceUsbAutoShare));
                if (usbAutoShareQuery != null && usbAutoShareQuery.ReturnValue != null && usbAutoShareQuery.ReturnValue is bool)
                    isUsbAutoShareEnabled = (bool)usbAutoShareQuery.ReturnValue;

                // Pairs are written as key;value and joined by ";;". With auto-share off the
                // result is "10;true;;11;true;;12;false;;13;0". The bool is lower-cased to "true"
                // or "false".
                return
                    string.Format(@"{0};{1};;{2};{3};;{4};{5};;{6};{7}",
                        (int)SpiceConsoleOptions.EnableCtrlAltDeleteSending, "true",
                        (int)SpiceConsoleOptions.NoTaskMgrExecution, "true",
                        (int)SpiceConsoleOptions.EnableUsbAutoShare, isUsbAutoShareEnabled.ToString().ToLower(),
                        (int)SpiceConsoleOptions.DisplayID, "0");
            }
        }

        public abstract string OptionsDialogPath { get; }


        public abstract string DisconnectCodesResourceName { get; }

        #endregion
    }
}
