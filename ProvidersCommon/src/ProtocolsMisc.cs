/*
 * Provides stand-alone helpers: a parser that returns a plain dictionary for the ProtocolOptions
 * string format, and a builder for an identifier derived from a desktop.
 */
using System;
using System.Collections.Generic;

using Brironor.MetaPortal.Providers;

namespace ProvidersCommon
{
    public static class ProtocolsMisc
    {
        public static Dictionary<string, string> ParseOptions(string optionsString)
        {
            Dictionary<string, string> optionsDict = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(optionsString))
            {
                string[] options = (optionsString as string).Split(new string[] { ProtocolOptions.DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
                if (null != options && options.Length > 0)
                {
                    foreach (string option in options)
                    {
                        if (option.Contains(ProtocolOptions.ELEMENT_DELIMITER))
                        {
                            string[] strOptionPair = option.Split(new char[] { ';' }, 2);
                            // Unlike ProtocolOptions.ParseOptions, empty values are kept here, and
                            // a repeated name throws from Dictionary.Add.
                            optionsDict.Add(strOptionPair[0], strOptionPair[1]);
                        }
                    }
                }
            }
            return optionsDict;
        }

        public static string GetLegalVmID(IDesktop desktop)
        {
            // Dashes, dots and spaces in the provider ID become underscores, as do dashes and dots
            // in the desktop ID: ProviderID "p-1 x" with ID "d.2" gives "p_1_x_d_2".
            return string.Format("{0}_{1}", desktop.ProviderID.Replace("-", "_").Replace(".", "_").Replace(" ", "_"), desktop.ID.Replace("-", "_").Replace(".", "_"));
        }
    }
}
