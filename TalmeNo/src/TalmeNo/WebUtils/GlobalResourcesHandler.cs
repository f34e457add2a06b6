using System;
using System.Collections.Generic;
using System.Web;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using System.Resources;

namespace TalmeNo.WebUtils
{
    public class GlobalResourcesHandler
    {
        public GlobalResourcesHandler()
        {
           
        }

        /// <summary>
        /// Gets the string from the specified resource and translates it.
        /// If not found , returns the key.
        /// </summary>
        /// <param name="GlobalResourceName">Name of the global resource.</param>
        /// <param name="key">The key.</param>
        public static string GetString(string GlobalResourceName,string key)
        {
            // A null resource name or key yields an empty string, not the key.
            if (key == null || GlobalResourceName == null) {
                return string.Empty;
            }

            // A missing entry or any exception while reading yields the key itself, so callers
            // show the untranslated key rather than fail.
            try
            {
                string result = (string)HttpContext.GetGlobalResourceObject(GlobalResourceName, key);

                if (result == null)//if it doesn't exist
                    return key;

                return result;
            }
            catch
            {
                return key;
            }

        }

        /// <summary>
        /// Gets the strings from the specified resource and list and translates it.
        /// </summary>
        /// <param name="GlobalResourceName">Name of the global resource.</param>
        /// <param name="keys">The keys.</param>
        public static List<string> GetStrings(string GlobalResourceName,List<string> keys)
        {
            // One result per key, in the same order. A null list throws NullReferenceException.
            List<string> result = new List<string>();

            foreach (string key in keys)
            {
                result.Add(GetString(GlobalResourceName, key));
            }

            return result;
        }

        /// <summary>
        /// Gets the string from the GlobalWebCommon global resource and translates it.
        /// </summary>
        /// <param name="key">The key.</param>
        public static string GetGlobalCommon(string key) 
        {
            return GetString("GlobalWebCommon", key);
        }

        /// <summary>
        /// Gets the string from the Common global resource and translates it.
        /// </summary>
        /// <param name="key">The key.</param>
        public static string GetCommon(string key)
        {
            return GetString("Common", key);
        }

        /// <summary>
        /// Gets the strings from the Common global resource and translates them.
        /// </summary>
        /// <param name="keys">The keys.</param>
        public static List<string> GetCommon(List<string> keys)
        {
            return GetStrings("Common", keys);
        }

        /// <summary>
        /// Translates the vdcBLL message .
        /// </summary>
        /// <param name="key">The key.</param>
        public static string TranslateVdcBllMessage(string key)
        {
            return GetString("AppErrors", key);
        }

        /// <summary>
        /// Translates the vdcBLL messages.
        /// </summary>
        /// <param name="keys">The keys.</param>
        public static List<string> TranslateVdcBllMessages(List<string> keys)
        {
            return GetStrings("AppErrors", keys);
        }

        /// <summary>
        /// Splits on '+', looks up each part in SpiceRedKeys and rejoins with '+'. Example:
        /// "shift+f12" gives the two translations joined by '+', and parts with no entry stay as
        /// given. Null or empty input is returned unchanged.
        /// </summary>
        public static string TranslateSpiceKeys(string keysCombination)
        {
            if (string.IsNullOrEmpty(keysCombination))
            {
                return keysCombination;
            }

            return String.Join("+", GlobalResourcesHandler.GetStrings("SpiceRedKeys", new List<string>(keysCombination.Split('+'))).ToArray());
        }

    }
}
