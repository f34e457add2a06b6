using System;
using System.Collections.Generic;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Value completer of date fields: the names of a date enumeration (DateEnumForSearch: today,
    /// yesterday) and the names of the days of the last week before yesterday. validate accepts
    /// the enumeration names; BaseConditionFieldAutoCompleter.validateDateEnumValueByValueAC accepts
    /// day names and dates besides. An enumeration name converts to its number, which formatValue
    /// turns into a date; any other value (a day name, a date) is passed on as it is.
    /// </summary>
    internal class DateEnumValueAutoCompleter : BaseAutoCompleter, IConditionValueAutoCompleter
    {
        private readonly Dictionary<string, int> mEnumValues = new Dictionary<string, int>();

        public DateEnumValueAutoCompleter(Type enumerationType)
        {
            foreach (int enumVal in Enum.GetValues(enumerationType))
            {
                string enumString = Enum.GetName(enumerationType, enumVal).ToUpper();
                mEnumValues.Add(enumString, enumVal);
                mVerbs.Add(enumString, enumString);
            }
            // the days formatValue knows: 2 to 7 days back (changeCaseDisplay keeps their case)
            for (int i = -2; i > -8; --i)
            {
                string dayName = DateTime.Now.AddDays(i).DayOfWeek.ToString();
                mVerbs.Add(dayName, dayName);
            }
            buildCompletions();
        }

        public String convertFieldEnumValueToActualValue(string fieldValue)
        {
            String result = fieldValue;
            if (mEnumValues.ContainsKey(fieldValue.ToUpper()))
            {
                result = mEnumValues[fieldValue.ToUpper()].ToString();
            }
            return result;
        }
    }
}
