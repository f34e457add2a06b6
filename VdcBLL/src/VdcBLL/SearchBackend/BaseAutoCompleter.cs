/*
 * Builds a prefix-completion table from a set of words and answers completion and validation
 * lookups against it. The constructors fill mVerbs and then call buildCompletions, which maps
 * every prefix of every word to the display forms of the words that start with it. getCompletion
 * and validate uppercase their input before lookup, so stored words and prefixes are found only
 * when they are kept in upper case.
 */
using System;
using System.Collections.Generic;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Base class for IAutoCompleter.
    /// Use inner dictionaries to handle the autoCompletion
    /// </summary>
    public class BaseAutoCompleter : IAutoCompleter
    {
        #region fields

        protected readonly Dictionary<String, String> mVerbs = new Dictionary<string, string>();
        protected readonly Dictionary<String, List<String>> mVerbCompletion = new Dictionary<string, List<string>>();

        #endregion

        #region methods

        public BaseAutoCompleter() { }

        public BaseAutoCompleter(string text)
        {
            mVerbs.Add(text, text);
            buildCompletions();
        }

        public BaseAutoCompleter(IEnumerable<String> text)
        {
            foreach (String oneText in text)
            {
                // A repeated entry in the sequence throws from Dictionary.Add.
                mVerbs.Add(oneText, oneText);
            }
            buildCompletions();
        }

        /// <summary>
        /// Call this once, after mVerbs is filled; a second call throws because Add rejects the
        /// existing "" key. Example: the verbs AND and ALL give A → [and, all], AN and AND → [and],
        /// AL and ALL → [all], and both "" and " " → [and, all].
        /// </summary>
        protected void buildCompletions()
        {
            List<String> list = new List<string>();
            foreach (String verb in mVerbs.Keys)
            {
                list.Add(changeCaseDisplay(verb));
                for (int n = 1; n <= verb.Length; ++n)
                {
                    String temp = verb.Substring(0, n);
                    if (!mVerbCompletion.ContainsKey(temp))
                    {
                        List<string> newWordCompletion = new List<string>();
                        mVerbCompletion.Add(temp, newWordCompletion);
                    }
                    List<string> wordCompletion = mVerbCompletion[temp];
                    wordCompletion.Add(changeCaseDisplay(verb));
                }
            }
            mVerbCompletion.Add("", list);
            mVerbCompletion.Add(" ", list);
        }

        #region IAutoCompleter methods

        /// <summary>
        /// Returns a copy of the stored list, so callers can't change the table; an unknown prefix
        /// gives an empty array.
        /// </summary>
        public String[] getCompletion( string wordPart)
        {
            String[] resultStrings =  new string[0];
             if (mVerbCompletion.ContainsKey(wordPart.ToUpper()))
             {
                 List<string> wordCompletion = mVerbCompletion[wordPart.ToUpper()];
                 resultStrings = new string[wordCompletion.Count];
                 wordCompletion.CopyTo(resultStrings);
             }
            return resultStrings;

        }

        public bool validate(String text)
        {
            return mVerbs.ContainsKey(text.ToUpper());
        }

        public bool validateCompletion(String text)
        {
            return mVerbCompletion.ContainsKey(text);
        }

        /// <summary>
        /// Only an exact, case-sensitive DayOfWeek name such as Monday is kept as is; anything
        /// else, MONDAY included, is lowercased.
        /// </summary>
        public virtual String changeCaseDisplay(String text)
        {
            foreach (String dayOfWeek in Enum.GetNames(typeof(DayOfWeek)))
            {
                //do not change DayOfWeek names
			    if (text == dayOfWeek) 
			    {    return text; }
            }
            return text.ToLower();
        }

        #endregion
        #endregion
    }
}
