/*
 * Builds the browser-side JavaScript that opens an RDP console for one VM. BuildOptionsHash adds
 * two RDP settings to the shared option dictionary. Connect later reads that dictionary, keyed by
 * the integer value of each ClientHashKeys member as a string, to fill an object literal passed to
 * $create for a Brironor.RdpOpener component. For non-admin users with SSO on, Connect also embeds
 * the domain, user name and password in that literal. The returned script defines
 * create_console_<id> and schedules it with a 500 ms timeout, and it may also start a
 * migrate-on-connect check action.
 */
using System;
using System.Collections.Generic;
using TalmeNo.WebUtils.Consoles.Base;
using VdcCommon.VdcQueries;
using VdcUtils;
using VdcDAL;
using TalmeNo.WebUtils;
using WebUtils;

namespace TalmeNo.WebUtils.Consoles.RDP
{
    public class RdpConsoleManager
    {
        /// <summary>
        /// Keys are enum values written as decimal strings, so Connect must build its lookups the
        /// same way. Dictionary.Add throws if the base hash already holds either key.
        /// </summary>
        public static Dictionary<string, string> BuildOptionsHash(string appURL, string clientStateFieldID,
                                                                    string disconnectLinkID, string protocolID,
                                                                    string useLocalDrives, string showRestoreButton)
        {
            Dictionary<string, string> optionsHash = BaseConsoleUtils.BuildOptionsHash(appURL, clientStateFieldID, disconnectLinkID, protocolID);

            optionsHash.Add(((int)(ClientHashKeys.UseLocalDrives)).ToString(), useLocalDrives);
            optionsHash.Add(((int)(ClientHashKeys.ShowRestoreButton)).ToString(), showRestoreButton);

            return optionsHash;
        }

        public static string Connect(VM desktop, string legalVmId, string user, string password,string domain, 
                                    Dictionary<string, string> optionsHash, bool isAdmin, bool ssoEnabled)
        {
            string useLocalDrives = ((int)(ClientHashKeys.UseLocalDrives)).ToString();

            // Missing options fall back to defaults: local drives off ("false") and the restore
            // button shown ("true").
            string strUseLocalDrives = optionsHash.ContainsKey(useLocalDrives) ? optionsHash[useLocalDrives] : "false";

            string strShowRestoreButton = ((int)(ClientHashKeys.ShowRestoreButton)).ToString();

            string showRestoreButton = optionsHash.ContainsKey(strShowRestoreButton) ? optionsHash[strShowRestoreButton] : "true";

            // The name passes through ConvertToJsStyle_Apos before it lands in single-quoted
            // JavaScript strings, where it is used as both title and openerName.
            string vmName = GenericScriptHandler.ConvertToJsStyle_Apos(desktop.vm_name);

            // ClientStateFieldID, DisconnectLinkID, AppUrl and ProtocolId are indexed without a
            // ContainsKey check, so a hash lacking any of them throws KeyNotFoundException. The
            // host is the first space-separated token of vm_host, so "hostA extra" gives "hostA".
            // ShowRestoreButton is left unquoted and reaches the script as a bare JavaScript
            // value.
            string functionsScript =  @"id:'opener_" + legalVmId + @"', clientStateFieldID:'" + optionsHash[((int)(ClientHashKeys.ClientStateFieldID)).ToString()] +
                                   "', title:'" + vmName + "', useLocalDrives:'" + strUseLocalDrives + "', hostName:'" + desktop.vm_host.Split(' ')[0] +
                                   "', disconnectLinkID:'" + optionsHash[((int)(ClientHashKeys.DisconnectLinkID)).ToString()] +
                                   "', app_url: '" + optionsHash[((int)(ClientHashKeys.AppUrl)).ToString()] + "', protocolID: '" +
                                   optionsHash[((int)(ClientHashKeys.ProtocolId)).ToString()] + "', openerName: '" + vmName +
                                   "', ShowRestoreButton: " + showRestoreButton + "";

            // Credentials are added only for non-admin callers with SSO enabled. Otherwise the
            // opener gets no domain, userName or password.
            if (!isAdmin)
            {
                if (ssoEnabled)
                {                   
                    // Stays true when the RDPLoginWithFQN query returns nothing or a value that is
                    // not a bool.
                    bool AdminPasswordPolicy = true;
                    VdcQueryReturnValue returnVal = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.RDPLoginWithFQN));
                    if (returnVal != null && returnVal.ReturnValue != null && returnVal.ReturnValue is bool)
                    {
                        AdminPasswordPolicy = (bool)returnVal.ReturnValue;
                    }

                    if (AdminPasswordPolicy && !user.Contains("@"))
						{
						    user = string.Format("{0}@{1}", user, domain);
						}
						
                    functionsScript += ", domain:'" + GenericScriptHandler.ConvertToJsStyle_Apos(domain) +
                                       "', userName:'" + GenericScriptHandler.ConvertToJsStyle_Apos(user) +
                                       "', password:'" + GenericScriptHandler.ConvertToJsStyle_Apos(password) + "'";

                }
            }


            QLogger.Instance.DebugFormat("TalmeNoRDPProtocol:Connect: Attempting to connect to '{0}'.", desktop.vm_host.Split(' ')[0]);

            // If an opener with this id already exists, the script only calls show() on it and
            // swallows any error, so repeated connects reuse one component.
            string RuntimeScript =
               @"
					function create_console_" + legalVmId +
                      @"()
					{
				        var opener = $find('opener_" + legalVmId + @"');
				        if (opener == null) 
				        {
						    $create(Brironor.RdpOpener, {" + functionsScript + @"}, null, null, null);
                        }
                        else
                        {
                            try
						    {
							    opener.show();
						    }
						    catch(ex){}
                        }
					}
	
					window.setTimeout(""create_console_" + legalVmId + @"();"", 500);
";

            // The check needs the host the VM runs on, so it is skipped when run_on_vds is null.
            // It is given the requesting client's address from the current HTTP request.
            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateCheckOnRDP))
            {
                if (desktop.run_on_vds != null)
                  global::WebUtils.ActionsGeneral.RunAFrontendAction(VdcCommon.VdcAction.VdcActionType.PowerClientMigrateOnConnectCheck, new VdcCommon.VdcAction.PowerClientMigrateOnConnectCheckParameters(desktop.vm_guid, System.Web.HttpContext.Current.Request.UserHostAddress, desktop.run_on_vds.Value));
            }

            return RuntimeScript;
        }
    }
}
