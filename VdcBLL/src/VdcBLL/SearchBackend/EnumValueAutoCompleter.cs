/*
 * Offers completion over the uppercased names of an enum and maps a name back to its numeric value
 * as text. The constructor records each name in mEnumValues and mVerbs, then builds the completion
 * table once.
 */
using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Implements auto completion for enum types. 
    /// </summary>
    internal class EnumValueAutoCompleter : BaseAutoCompleter, IConditionValueAutoCompleter
    {
        private readonly Dictionary<string, int> mEnumValues = new Dictionary<string, int>();

        public EnumValueAutoCompleter(Type enumerationType)
        {
            // Unboxing each value to int works only for Int32-based enums. Aliases that share a
            // value repeat the same name, so their Add throws and the entry is logged and skipped.
            foreach (int enumVal in Enum.GetValues(enumerationType))
            {
                String enumString =  Enum.GetName(enumerationType, enumVal).ToUpper();
                try
                {
                    mEnumValues.Add(enumString, enumVal);
                    mVerbs.Add(enumString, enumString);
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat(
                        "EnumValueAutoCompleter. Failed to add {0}." +
                        "Exception :{1} ",
                        enumString, e);                    
                }
            }
            buildCompletions();
        }

        /// <summary>
        /// The name match ignores case: for a member Up = 1, up gives "1", and an unknown name
        /// gives an empty string.
        /// </summary>
        public String convertFieldEnumValueToActualValue(string fieldValue)
        {
            String result = string.Empty;
            if (mEnumValues.ContainsKey(fieldValue.ToUpper()))
            {
                result = mEnumValues[fieldValue.ToUpper()].ToString();
            }
            return result;
        }
    }
}
