using System;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// IConditionFieldAutoCompleter : takes a 'condition field part' and returns this words' auto completions.
    /// This implentation class Send in it's constructor a list of this word auto completions, and a the words that introduce those suggestions.
    /// </summary>
    public interface IConditionFieldAutoCompleter : IAutoCompleter
    {
        bool validateFieldValue(string fieldName, string fieldValue);
        string getDbFieldName(string fieldName);
        Type getDbFieldType(string fieldName);
        IAutoCompleter getFieldRelationshipAutoCompleter(string fieldName);
        IConditionValueAutoCompleter getFieldValueAutoCompleter(string fieldName);
        string buildFreeTextConditionSql(string tableName, string relations, string value); 
        string buildConditionSql(string fieldName, string customizedValue, string customizedRelation, string tableName);
        /// <summary>
        /// relations and value are ref parameters, so the caller sees whatever the implementation
        /// assigns to either.
        /// </summary>
        void formatValue(string fieldName, ref string relations, ref string value);
    }
}
