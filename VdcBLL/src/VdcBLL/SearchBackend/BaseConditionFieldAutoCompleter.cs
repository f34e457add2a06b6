/*
 * Maps search-condition field names to CLR types, database column names and ordered lists of value
 * validators, and turns a field, relation and value into SQL condition text. mVerbs, mTypeDict and
 * mColumnNameDict must be filled before buildBasicValidationTable runs, because it reads them
 * together with the virtual getFieldValueAutoCompleter hook to choose each field's validators.
 * validateFieldValue then runs those validators. buildConditionSql first lets the virtual
 * formatValue rewrite date and tag values and relations, then wraps the result in table.column
 * text, while buildFreeTextConditionSql ORs a LIKE test over the searchable string columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VdcUtils;
using System.Text.RegularExpressions;
using VdcDAL;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Base class for IConditionFieldAutoCompleter
    /// </summary>
    public class BaseConditionFieldAutoCompleter :BaseAutoCompleter, IConditionFieldAutoCompleter
    {
        #region fields
        private const string DATE_FORMAT = "MMM dd,yyyy";
        /// <summary>
        /// Per field, validateFieldValue runs these in list order, and the first false rejects the
        /// value.
        /// </summary>
        protected Dictionary<string, List<valueValidationFunction>> mValidationDict;
        /// <summary>
        /// buildBasicValidationTable and buildFreeTextConditionSql index this directly, so every
        /// field in mVerbs and every key of mColumnNameDict needs an entry here, or a
        /// KeyNotFoundException is thrown.
        /// </summary>
        private Dictionary<string, Type> mTypeDict;
        /// <summary>
        /// Supplies the column part of every table.column reference built here.
        /// </summary>
        protected Dictionary<string, string> mColumnNameDict;
        
        /// <summary>
        /// String fields listed here are left out of the free-text OR condition.
        /// </summary>
        protected List<string> mNotFreeTextSearchableFieldsList = new List<string>();

        /// <summary>
        /// Shared by all instances; formatValue dereferences it for TAG fields with = or LIKE, so
        /// it must be assigned before those calls.
        /// </summary>
        public static VdcCommon.Interfaces.ITagsHandler TagsHandler;

        public BaseConditionFieldAutoCompleter()
		    {
                 mValidationDict = new Dictionary<string, List<valueValidationFunction>>();
			    mTypeDict = new Dictionary<string,Type>();
                mColumnNameDict = new Dictionary<string, string>();
		    }

        public Dictionary<String, Type> TypeDictionary
        {
            get  {  return mTypeDict; }
        }

        #region methods
        /// <summary>
        /// Gives each field exactly one type check: decimal, Int32, DateTime or TimeSpan parsing,
        /// and the character check only for any other type. When getFieldValueAutoCompleter returns
        /// a completer, it then appends a completer check. A second call throws because
        /// mValidationDict.Add rejects fields that are already present.
        /// </summary>
        protected void buildBasicValidationTable()
        {
            valueValidationFunction validChars = new valueValidationFunction(validCahracters);
            valueValidationFunction validInt = new valueValidationFunction(validInteger);
            valueValidationFunction validDec = new valueValidationFunction(validDecimal);
            valueValidationFunction validDate = new valueValidationFunction(validDateTime);
            valueValidationFunction validSpan = new valueValidationFunction(validTimeSpan);
            valueValidationFunction validValByValueAC = new valueValidationFunction(validateFieldValueByValueAC);
            valueValidationFunction validDateEnumValByValueAC = new valueValidationFunction(validateDateEnumValueByValueAC);
            foreach (String field in mVerbs.Keys)
            {
                List<valueValidationFunction> validationFunctionList = new List<valueValidationFunction>();

                Type fieldType = mTypeDict[field];
                // All conditions have valid chars validation as a first condition
                // Int and DateTime fieldValues have validation by type as a second condition
                if (fieldType ==  typeof(decimal))
                {
                    validationFunctionList.Add(validDec);
                }
                else if( fieldType ==  typeof(Int32) )
                {
                    validationFunctionList.Add(validInt);
                }
                else if (fieldType == typeof(DateTime))
                {
                    validationFunctionList.Add(validDate);
                }
                else if (fieldType == typeof(TimeSpan))
                {
                    validationFunctionList.Add(validSpan);
                }
                else
                {
                    validationFunctionList.Add(validChars);
                }

                //all fieldValues with autoCompleter have valid chars and value autocompleter validation as last condition
                IConditionValueAutoCompleter completer = getFieldValueAutoCompleter(field);
                // The type test is exact, so a class derived from DateEnumValueAutoCompleter gets
                // the general completer check, not the date-enum one.
                if (completer != null)
                    if (completer.GetType() == typeof(DateEnumValueAutoCompleter))
                    {
                        validationFunctionList.Add(validDateEnumValByValueAC);
                    }
                    else
                    {
                        validationFunctionList.Add(validValByValueAC);
                    }

                mValidationDict.Add(field, validationFunctionList);
            }

        }

        /// <summary>
        /// A field with no entry in mValidationDict passes unchecked; the name is matched
        /// case-sensitively.
        /// </summary>
        public bool validateFieldValue(string fieldName, string fieldValue)
        {
            if ( mValidationDict.ContainsKey(fieldName) )
            {
                List<valueValidationFunction> validationFunctionList = mValidationDict[fieldName];
                foreach (valueValidationFunction  validationFunction in validationFunctionList)
                {
                    if (!validationFunction(fieldName, fieldValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// An unknown field gives null, which String.Format in buildConditionSql prints as empty
        /// text.
        /// </summary>
        public string getDbFieldName(string fieldName)
        {
            string columnName = null;
            if (mColumnNameDict.ContainsKey(fieldName))
            {
                columnName = mColumnNameDict[fieldName];
            }
            return columnName;
        }


        public Type getDbFieldType(String fieldName)
        {
            Type dbFieldType = null;
            if (mTypeDict.ContainsKey(fieldName))
            {
                dbFieldType = mTypeDict[fieldName];
            }
            return dbFieldType;
        }
        

        /// <summary>
        /// Example: for string fields mapped to columns c1 and c2 on table t, the value 'ab' with
        /// relation = gives ( t.c1 LIKE N'%ab%' OR t.c2 LIKE N'%ab%' ), spacing aside. If no field
        /// qualifies, the parentheses are left empty.
        /// </summary>
        public string buildFreeTextConditionSql(string tableName, string relations, String value)
        {
            StringBuilder freeTextConditionSql = new StringBuilder(" ( ");
            bool isFirst = true;
            //if  value is not empty contraint -- add % at the start and the end of the value -- trim the quote
            if (!String.IsNullOrEmpty(value) && value != "''")
            {
                // Trim removes every leading and trailing quote and Replace doubles the inner
                // ones, so 'O'Neil' becomes N'%O''Neil%'; an empty value or the literal '' is left
                // as is.
                value = String.Format(
                           "N'%{0}%'", 
                            value.Trim('\'').Replace("'", "''"));
            }
            // = and != become LIKE and NOT LIKE for the contains match; any other relation passes
            // through unchanged.
            if (relations == "=")
            {
                relations = "LIKE";
            }
            else if ( relations == "!=")
            {
                relations = "NOT LIKE";
            }
            foreach (string fieldName in mColumnNameDict.Keys)
            {
                // isFirst puts OR between terms, never before the first one.
                if (mTypeDict[fieldName] == typeof(String) && !mNotFreeTextSearchableFieldsList.Contains(fieldName))
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        freeTextConditionSql.Append(" OR ");
                    }
                    freeTextConditionSql.Append(
                        String.Format(
                            " {0}.{1} {2} {3}",
                            tableName,
                            mColumnNameDict[fieldName],
                            relations,
                            value
                            ));
                }

            }
            freeTextConditionSql.Append(" ) ");
            return freeTextConditionSql.ToString();
        }

        public bool validCahracters(string field, string value)
        {
            // Accepts only values with none of < > & ^ # ! or a single quote; the empty string
            // matches. A ^ that is not first inside the brackets is a literal character.
            Regex regexCheck = new Regex("^[^\\<\\>&^#!']*$");
            return regexCheck.IsMatch(value);
        }

        /// <summary>
        /// A value that parses, using the current culture, passes only if it is not before the
        /// start of 1753, and then the name checks are skipped. Text that does not parse passes if
        /// it equals, ignoring case, a DateEnumForSearch name or a weekday name such as friday.
        /// </summary>
        public bool validDateTime(string field, string value)
        {
            DateTime tempDateTimeValue;
            DateTime minAllowableDate = DateTime.Parse("01/01/1753 00:00:00");
            Boolean result = false;
            if( DateTime.TryParse( value, out tempDateTimeValue))
            {
                if (tempDateTimeValue >= minAllowableDate)
                {
                    result = true;
                }
            }
            else
            {
                //check if it is dateEnum or weekDays
                foreach (int dateEnum in Enum.GetValues(typeof(DateEnumForSearch)))
                {
                    if (value.ToUpper() == Enum.GetName(typeof(DateEnumForSearch),dateEnum ).ToUpper())
                    {
                        return true;
                    }
                }

                foreach (DayOfWeek weakday in (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek)))
                {
                    if (value.ToUpper() == weakday.ToString().ToUpper())
                    {
                        return true;
                    }
                }
            }
            return result;
        }



        /// <summary>
        /// Any text that TimeSpan.TryParse accepts passes, for example 1:30 or 2.04:00:00.
        /// </summary>
        public bool validTimeSpan(string field, string value)
        {
            TimeSpan tempDateTimeValue;
            Boolean result = false;
            if (TimeSpan.TryParse(value, out tempDateTimeValue))
            { result = true; }
            return result;
        }

        /// <summary>
        /// Numbers outside the Int32 range, such as 2147483648, fail to parse and are rejected.
        /// </summary>
        public bool validInteger(string field, string value)
        {
            int number;
            Boolean result = false;
            if( int.TryParse( value, out number))
            { result = true; }
            return result;
        }

        /// <summary>
        /// Parsing uses the current culture, so the accepted decimal separator depends on it.
        /// </summary>
        public bool validDecimal(string field, string value)
        {
            decimal number;
            Boolean result = false;
            if (decimal.TryParse(value, out number))
            { result = true; }
            return result;
        }
        /// <summary>
        /// Passes when the field has no value completer; otherwise the completer's validate
        /// decides.
        /// </summary>
        public bool validateFieldValueByValueAC(string field, string value)
        {
            bool isValChar = true;
            IConditionValueAutoCompleter avAuto = getFieldValueAutoCompleter(field);
            if (avAuto != null)
            {
                isValChar = avAuto.validate(value);
            }
            return isValChar;
        }
        /// <summary>
        /// Tries three checks and stops at the first that succeeds: the completer's validate, a
        /// weekday name ignoring case, then DateTime parsing after quotes are trimmed. No lower
        /// date bound is applied here.
        /// </summary>
        public bool validateDateEnumValueByValueAC(string field, string value)
        {
            bool result = true;
            IConditionValueAutoCompleter avAuto = getFieldValueAutoCompleter(field);
            if (avAuto != null)
            {
                result = avAuto.validate(value);
            }
            // not valid date enumeration -- check for weekDay
            if (!result)
            {

                foreach (DayOfWeek weakday in (DayOfWeek[])Enum.GetValues(typeof(DayOfWeek)))
                {
                    if (value.ToUpper() == weakday.ToString().ToUpper())
                    {
                        return true;
                    }
                }
            }
            if ( !result)
            {
                DateTime tempDateTimeValue;
                if (DateTime.TryParse(value.Trim('\''), out tempDateTimeValue))
                {
                     result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null in this class, so no field has a relationship completer unless an override
        /// returns one.
        /// </summary>
        public virtual IAutoCompleter getFieldRelationshipAutoCompleter(String fieldName)
        {
            return null;
        }

        /// <summary>
        /// Returns null in this class, so by default buildBasicValidationTable adds no completer
        /// check and validateFieldValueByValueAC passes every value.
        /// </summary>
        public virtual IConditionValueAutoCompleter getFieldValueAutoCompleter(string fieldName)
        {
            return null;
        }
        #endregion

        #region value convert
        /// <summary>
        /// we need to format the field value to fit the corresponding database format  
        /// </summary>
        /// <param name="fieldName">the fieldName</param>
        /// <param name="relations">
        ///     the relations might be changed to BETWEEN,IN, LIKE according to different fieldTypes
        /// </param>
        /// <param name="value">the value might be changed to new format according to different fieldTypes</param>
        public virtual void formatValue(string fieldName, ref string relations, ref string value)
        {
            // Only the exact uppercase names TIME, CREATIONDATE and TAG are rewritten; every other
            // field keeps its relation and value.
            switch (fieldName)
            {
                case "TIME":  //date  
                case "CREATIONDATE":
                    DateTime recordedValue;
                    //try to parse the value
                    if( !DateTime.TryParse(value.Trim('\''), out recordedValue))
                    {
                        // Text that does not parse goes through DealWithDateEnum and is cut to
                        // midnight, while a parsed value keeps its time of day.
                        recordedValue = DealWithDateEnum(value).Date;
                    }

                    // Equality on a date becomes a one-day range: a value parsing to midnight of
                    // day D gives between 'D' and 'D+1 day'. Both dates are printed by
                    // DateTime.ToString in the current culture. Other relations keep their
                    // operator against the quoted date.
                    if (relations == "=")
                    {
                        relations = "between";
                        value = String.Format("'{0}' and '{1}'", recordedValue, recordedValue.AddDays(1));
                    }
                    else
                    {
                        value = String.Format("'{0}'", recordedValue);
                    }
                    break;

                case "TAG":
                    // Only the leading N' is removed, so N'prod' becomes prod'; the later Trim
                    // drops the closing quote.
                    value = value.StartsWith("N'") ? value.Substring(2) : value;
                    if (relations == "=")
                    {
                        relations = "IN";
                        value = value.Trim('\'');
                        // Equality matches the named tag and its children through an IN list; an
                        // unknown tag gives (-1), which keeps the IN list from being empty.
                        tags currTag = TagsHandler.GetTagByTagName(value);
                        if (currTag != null)
                        {
                            value = String.Format("({0})", TagsHandler.GetTagIdAndChildrenIds(currTag.tag_id));
                        }
                        else
                        {
                            value = "(-1)";
                        }
                    }
                    else if (relations == "LIKE")
                    {
                        relations = "IN";
                        // % wildcards become * before the pattern goes to
                        // GetTagIdsAndChildrenIdsByRegExp; an empty or null result gives (-1).
                        value = value.Trim('\'').Replace("%","*");
                        string ids = TagsHandler.GetTagIdsAndChildrenIdsByRegExp(value);

                                                
                        if (String.IsNullOrEmpty(ids))
                        {
                            value = "(-1)";
                        }
                        else
                        {
                            value = String.Format("({0})", ids);
                        }
                    }
                    // With any other relation the value keeps only the removal of its N' prefix.
                    break;
            }
        }

        /// <summary>
        /// Converts a Date Enum value like today, yesterday, Sunday, Monday,... etc to a date.
        /// accepts numbers as indicator of dateEnum like (YESTERDAY = 2) etc,.
        /// </summary>
        /// <param name="value">the date enum number or the weekday name</param>

        private static DateTime DealWithDateEnum(string value)
        {
            // The current time is the result whenever no case below matches.
            DateTime recordedValue = DateTime.Now;
            //deal with date enum -- numbers enum
            int dateEnumNumber;
            // A number is cast to DateEnumForSearch. Today and Yesterday set the date, and any
            // other number, even one without a named member, leaves the current time.
            if (int.TryParse(value.Trim('\''), out dateEnumNumber))
            {
                //get equiv dateEnum
                DateEnumForSearch dateEnum = (DateEnumForSearch)Enum.ToObject(typeof(DateEnumForSearch), dateEnumNumber);
                switch (dateEnum)
                {
                    case DateEnumForSearch.Today:
                        recordedValue = DateTime.Now;
                        break;
                    case DateEnumForSearch.Yesterday:
                        DateTime now = DateTime.Now;
                        recordedValue = now.AddDays(-1);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                //deal with weekdays number -2.. -7
                for (int i = -2; i > -8; --i)
                {
                    // Checks the days 2 through 7 back and returns the first whose weekday name
                    // matches, ignoring case. Called on a Wednesday, MONDAY gives the date two
                    // days earlier. A name that matches none of those days, TODAY included, leaves
                    // the current time.
                    DateTime beforeI = DateTime.Now.AddDays(i);
                    if (beforeI.DayOfWeek.ToString().ToUpper() == value.Trim('\'').ToUpper())
                    {
                        recordedValue = beforeI;
                        return recordedValue;
                    }

                }
            }
            return recordedValue;
        }
        #endregion
        #endregion
        /// <summary>
        /// formatValue runs first, so the empty-value test below sees the rewritten value and
        /// relation; for TIME with =, the relation is already between.
        /// </summary>
        public string buildConditionSql(string fieldName, string customizedValue, string customizedRelation, string tableName)
        {
            //1-build SELECT ... WHERE
            //a- format the value
            formatValue(fieldName, ref customizedRelation, ref customizedValue);

            string selectWhereString;
            String isNullOrIsNotNull;
            String eitherOr;

            //format and add the field value
            if (customizedValue == "''" || customizedValue.ToLower() == "n'null'")
            {
                // For '' or N'null' in any case: with = the text is ( t.c = '' OR t.c IS NULL),
                // and with != it is ( t.c != '' AND t.c IS NOT NULL).
                if (customizedRelation == "=" || customizedRelation == "!=")
                {
                    // =  IS    !=IS NOT
                    isNullOrIsNotNull = customizedRelation == "=" ? "IS" : "IS NOT";

                    //   ! =''  OR   ... = ''  AND ... 
                    eitherOr = (customizedRelation == "=") ? "OR" : "AND";
                    selectWhereString = String.Format(
                        "( {0}.{1} {2} {3} {4}  {0}.{1} {5}  NULL)",
                        tableName,
                        getDbFieldName(fieldName),
                        customizedRelation,
                        customizedValue,
                        eitherOr,
                        isNullOrIsNotNull);
                }
                else
                {
                    // Other relations with an empty or null value get no NULL handling, only the
                    // plain comparison.
                    selectWhereString = String.Format(
                        " {0}.{1} {2} {3} ",
                        tableName,
                        getDbFieldName(fieldName),
                        customizedRelation,
                        customizedValue);
                }
            }
            else
            {
                selectWhereString = String.Format(
                " {0}.{1} {2} {3} ",
                tableName,
                getDbFieldName(fieldName),
                customizedRelation,
                customizedValue);
            }

            return selectWhereString;
        }
    }

}
