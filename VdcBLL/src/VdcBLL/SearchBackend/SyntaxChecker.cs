/*
 * Parses a search phrase (search object, colon, conditions joined by AND or OR, optional SORTBY
 * and PAGE) into a SyntaxContainer, offers completions for the word being typed, and turns a valid
 * parse into SQL. analyzeSyntaxState reads the text one character at a time. It grows the pending
 * word from lastHandledIndex until the current state's autocompleter accepts it whole, and stops
 * with an error once the word is not even a prefix; values go through handleValuePhrase.
 * getCompletion reruns that scan non-final and asks the completers that mStateMap allows about the
 * leftover text. generateQueryFromSyntaxContainer builds FROM joins, WHERE conditions with AND
 * before OR, ORDER BY and paging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VdcUtils;
using System.Text.RegularExpressions;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Instances come only from inside this assembly because the constructor is internal. All
    /// fields are readonly completers and tables built once, so every result of a call is carried
    /// in the SyntaxContainer it returns.
    /// </summary>
    public class SyntaxChecker : ISyntaxChecker
    {
        /// <summary>
        /// Picked by generateConditionStatment from the objects just before a value: a bare value,
        /// a cross-reference object with a relation, a field of the main object, or a field reached
        /// through a dot. None is never assigned in this class.
        /// </summary>
        private enum ConditionType
        {
            None,
            FreeText,
            FreeTextSpecificObj,
            ConditionWithDefaultObj,
            ConditionwithSpesificObj
        }

        /// <summary>
        /// Result of handleValuePhrase. Err means it has already set an error on the container,
        /// Normal means the value word is still incomplete, and FreeText means it added a
        /// CONDITION_VALUE, even one that follows a field and relation. Callers decide from context
        /// whether that value really counts as free text.
        /// </summary>
        private enum ValueParseResult
        {
            Err=0,
            Normal=1,
            FreeText=2
        }

        #region members
        /// <summary>
        /// Central completer for search object names. The per-object field, relation, value and
        /// cross-reference completers used throughout are all obtained from it.
        /// </summary>
        private readonly SearchObjectAutoCompleter mSearchObjectAC;
        private readonly BaseAutoCompleter mColonAC;
        private readonly BaseAutoCompleter mPluralAC;
        private readonly BaseAutoCompleter mSortbyAC;
        private readonly BaseAutoCompleter mPageAC;
        private readonly BaseAutoCompleter mAndAC;
        private readonly BaseAutoCompleter mOrAC;
        private readonly BaseAutoCompleter mDotAC;
        private readonly BaseAutoCompleter mSortDirectionAC;
        /// <summary>
        /// Maps each state to the object types that may follow it. Only getCompletion reads it;
        /// analyzeSyntaxState hard-codes the same transitions in its switch, so a grammar change
        /// has to be made in both places.
        /// </summary>
        private readonly Dictionary<SyntaxObjectType, SyntaxObjectType[]> mStateMap;
        private readonly Regex mFirstDQRegexp;
        private readonly Regex mNonSpaceRegexp;
        /// <summary>
        /// These characters end the scan with INVALID_CHARECTER wherever they appear, even inside a
        /// quoted value, because the check runs before any state handling.
        /// </summary>
        private readonly List<char> mDisAllowedChars;
        private readonly int mSearchReasultsLimit;
        #endregion

        #region contract

        /// <summary>
        /// Builds every fixed-word completer once. hasDesktop is passed only to the search object
        /// completer.
        /// </summary>
        internal SyntaxChecker(int searchReasultsLimit,bool hasDesktop)
        {
            mSearchReasultsLimit = searchReasultsLimit;
            mSearchObjectAC = new SearchObjectAutoCompleter(hasDesktop);
            mColonAC = new BaseAutoCompleter(":");
            // Checked against the single character after a recognised object name, so a trailing S
            // is folded into the name as a plural.
            mPluralAC = new BaseAutoCompleter("S");
            mSortbyAC = new BaseAutoCompleter("SORTBY");
            mPageAC = new BaseAutoCompleter("PAGE");
            mSortDirectionAC = new BaseAutoCompleter(new string[] { "ASC", "DESC" });
            mAndAC = new BaseAutoCompleter("AND");
            mOrAC = new BaseAutoCompleter("OR");
            mDotAC = new BaseAutoCompleter(".");
            mDisAllowedChars = new List<char>{'\'',';'};
            // Matches optional whitespace followed by exactly one double quote and nothing else.
            // Two spaces and then a quote match, but a quote after a letter does not, so a quote
            // cannot open in the middle of a word.
            mFirstDQRegexp = new Regex(@"^\s*""$");
            // Matches a whole string of one or more non-whitespace characters. It decides that a
            // trimmed value word is complete and not empty.
            mNonSpaceRegexp = new Regex(@"^\S+$");

            mStateMap = new Dictionary<SyntaxObjectType, SyntaxObjectType[]>();

            // BEGIN only leads to a search object, and the object only to a colon.
            mStateMap.Add(SyntaxObjectType.BEGIN, new SyntaxObjectType[] { SyntaxObjectType.SEARCH_OBJECT });
            mStateMap.Add(SyntaxObjectType.SEARCH_OBJECT, new SyntaxObjectType[] { SyntaxObjectType.COLON });
            // After the colon, any start of a condition, SORTBY, PAGE, a free-text value or the
            // end of the phrase may follow.
            mStateMap.Add(SyntaxObjectType.COLON,
                new SyntaxObjectType[] {
                    SyntaxObjectType.CROSS_REF_OBJ,
                    SyntaxObjectType.CONDITION_FIELD,
                    SyntaxObjectType.SORTBY,
                    SyntaxObjectType.PAGE,
                    SyntaxObjectType.CONDITION_VALUE,
                    SyntaxObjectType.END
                });
            mStateMap.Add(SyntaxObjectType.CROSS_REF_OBJ,
                new SyntaxObjectType[] { SyntaxObjectType.DOT, SyntaxObjectType.CONDITION_RELATION });
            mStateMap.Add(SyntaxObjectType.DOT, new SyntaxObjectType[] { SyntaxObjectType.CONDITION_FIELD });
            mStateMap.Add(SyntaxObjectType.CONDITION_FIELD, new SyntaxObjectType[] { SyntaxObjectType.CONDITION_RELATION });
            mStateMap.Add(SyntaxObjectType.CONDITION_RELATION, new SyntaxObjectType[] { SyntaxObjectType.CONDITION_VALUE });
            // A value may be followed directly by another condition without AND or OR.
            // generateSqlFromSyntaxContainer later joins such neighbours with AND.
            mStateMap.Add(SyntaxObjectType.CONDITION_VALUE,
                new SyntaxObjectType[] {
                    SyntaxObjectType.OR,
                    SyntaxObjectType.AND,
                    SyntaxObjectType.CROSS_REF_OBJ,
                    SyntaxObjectType.CONDITION_FIELD,
                    SyntaxObjectType.SORTBY,
                    SyntaxObjectType.PAGE,
                    SyntaxObjectType.CONDITION_VALUE
                });

            mStateMap.Add(SyntaxObjectType.AND,
               new SyntaxObjectType[] {
                    SyntaxObjectType.CROSS_REF_OBJ,
                    SyntaxObjectType.CONDITION_FIELD,
                    SyntaxObjectType.CONDITION_VALUE 
               });
            // OR reuses the very same array instance as AND, so editing one entry changes both.
            mStateMap.Add(SyntaxObjectType.OR, mStateMap[SyntaxObjectType.AND]);

            mStateMap.Add(SyntaxObjectType.SORTBY,
                new SyntaxObjectType[] { SyntaxObjectType.SORT_FIELD });
            mStateMap.Add(SyntaxObjectType.SORT_FIELD,
                new SyntaxObjectType[] { SyntaxObjectType.SORT_DIRECTION });
            // The sort clause is only followed by PAGE, and a page value only by the end.
            mStateMap.Add(SyntaxObjectType.SORT_DIRECTION,
                new SyntaxObjectType[] { SyntaxObjectType.PAGE });
            mStateMap.Add(SyntaxObjectType.PAGE,
                new SyntaxObjectType[] { SyntaxObjectType.PAGE_VALUE });
            mStateMap.Add(SyntaxObjectType.PAGE_VALUE,
                new SyntaxObjectType[] { SyntaxObjectType.END });
        }

        /// <summary>
        /// This method does the work.
        /// It uses the helper classes in this file and entire layer to create a SyntaxContainer
        /// </summary>
        public SyntaxContainer analyzeSyntaxState(string searchText, bool final)
        {
            // final tells handleValuePhrase whether a word running to the end of the text is
            // complete. getCompletion passes false so the last word stays pending for completion.
            SyntaxContainer syntax = new SyntaxContainer(searchText);
            IConditionFieldAutoCompleter fieldAC = null;
            IAutoCompleter curAC = null;

            //store used objects in order to allow only one free text phrase per object
            List<string> UsedObjectNames = new List<string>();

            //tokenize input
            char[] chars = searchText.ToCharArray();
            // Start of the characters not yet turned into a syntax object. Every branch that adds
            // an object moves it just past that object.
            int lastHandledIndex = 0;
            // Holds the pending word plus the next character. It lets the scan wait when a
            // one-character relation could still grow into a two-character one.
            string twoLetters = string.Empty;
            for (int i = 0; i < chars.Length; i++)
            {
                // Read afresh on every character, so adding an object in one iteration changes
                // which branch handles the next. The cases treat it as the type of the last object
                // added.
                SyntaxObjectType state = syntax.getState();
                char letter = chars[i];

                //check if letter isn't allowed
                if (mDisAllowedChars.Contains(letter))
                {
                    // Reports the span from the start of the pending word through the bad
                    // character and stops the scan at once.
                    syntax.setErr(SyntaxError.INVALID_CHARECTER, lastHandledIndex,i+1);
                    return syntax;
                }

                //words can't starts with spaces
                if (letter == ' ' && state != SyntaxObjectType.CONDITION_RELATION && state !=SyntaxObjectType.COLON 
                    && state != SyntaxObjectType.CONDITION_VALUE && state != SyntaxObjectType.OR && state != SyntaxObjectType.AND)
                {
                    // Outside the listed states, a space only moves the start of the pending word
                    // forward. The listed states keep spaces because handleValuePhrase uses them
                    // to end words, and quoted values may contain them.
                    lastHandledIndex++;
                    continue;
                }

                //take relevant chars
                string buffer = searchText.Substring(lastHandledIndex, i - lastHandledIndex + 1);
                // Upper-casing makes all matching case-insensitive. The upper-cased text is also
                // what gets stored as object bodies, which generateSqlFromSyntaxContainer relies
                // on when it compares tokens with AND and OR.
                string text = buffer.ToUpper();

                switch (state)
                {
                    case SyntaxObjectType.BEGIN:
                        // A word that is neither a search object nor a prefix of one fails at
                        // once. A valid prefix just waits for more characters.
                        if (!mSearchObjectAC.validate(text))
                        {
                            if (!mSearchObjectAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.INVALID_SEARCH_OBJECT, lastHandledIndex, (i - lastHandledIndex)+1);
                                return syntax;
                            }
                        }
                        else
                        {
                            // When an S follows a recognised object name, it is consumed too by
                            // advancing i. The object body then ends in S and the next character
                            // read is the one after it; chars.Length >= i + 2 ensures that S
                            // position exists.
                            if (chars.Length >= i + 2 && mPluralAC.validate(searchText.Substring(i + 1, 1)) /*S*/) { i++; StringBuilder builer = new StringBuilder(text); builer.Append('S'); text = builer.ToString(); }
                            syntax.addSyntaxObject(SyntaxObjectType.SEARCH_OBJECT, text, lastHandledIndex, i + 1);
                            // valid becomes true as soon as a search object is known, so the
                            // object alone already forms a complete query.
                            syntax.valid = true;
                            lastHandledIndex = i + 1;
                        }
                        break;

                    case SyntaxObjectType.SEARCH_OBJECT:
                        // Only a colon may follow the object. Anything that is neither a colon nor
                        // the start of one stops the scan.
                        if (!mColonAC.validate(text))
                        {
                            if (!mColonAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.COLON_NOT_NEXT_TO_SEARCH_OBJECT, lastHandledIndex, i + 1);
                                return syntax;
                            }
                        }
                        else
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.COLON, text, i, i + 1);
                            lastHandledIndex = i + 1;
                            syntax.valid = true;
                        }
                        break;

                    case SyntaxObjectType.CROSS_REF_OBJ:
                        // The relations offered after a cross-reference object come from that
                        // object's own relationship completer.
                        string prevCrossRefStr = syntax.getPreviousSyntaxObject(0, SyntaxObjectType.CROSS_REF_OBJ);
                        curAC = mSearchObjectAC.getObjectRelationshipAutoCompleter(prevCrossRefStr);

                        // The look-ahead reads one character past i, so it is only taken when such
                        // a character exists.
                        if (i + 1 < chars.Length)
                        {
                            twoLetters = searchText.Substring(lastHandledIndex, i - lastHandledIndex + 2);
                            twoLetters = twoLetters.ToUpper();
                        }

                        if (curAC == null)
                        {
                            // Without a relation completer for the object, the scan stops with
                            // CONDITION_CANT_CREATE_RRELATIONS_AC.
                            syntax.setErr(SyntaxError.CONDITION_CANT_CREATE_RRELATIONS_AC, lastHandledIndex, i + 1);
                            return syntax;
                        }

                        // A dot after the object switches to selecting one of that object's
                        // fields, through the DOT state.
                        if (mDotAC.validate(text))
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.DOT, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else
                        {
                            // If the pending word plus the next character is itself a relation,
                            // the loop waits instead of accepting the shorter one. For example, if
                            // both < and <= are relations, a '<' followed by '=' is taken as '<='
                            // on the next character.
                            if (twoLetters != string.Empty && curAC.validate(twoLetters))
                            {
                                break;
                            }

                            if (curAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.CONDITION_RELATION, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (!curAC.validateCompletion(text) && !mDotAC.validateCompletion(text))
                            {
                                // Text that is neither a relation nor the start of a relation or a
                                // dot ends the scan with INVALID_POST_CROSS_REF_OBJ.
                                syntax.setErr(SyntaxError.INVALID_POST_CROSS_REF_OBJ, lastHandledIndex, i + 1);
                                return syntax;
                            }
                        }

                        // Reset after each character that was not held back by the look-ahead.
                        twoLetters = string.Empty;
                        break;

                    case SyntaxObjectType.DOT:
                        // Offset 1 skips the dot just added, reaching the cross-reference object
                        // whose fields are now expected.
                        string prevSearchObject = syntax.getPreviousSyntaxObject(1, SyntaxObjectType.CROSS_REF_OBJ);
                        fieldAC = mSearchObjectAC.getFieldAutoCompleter(prevSearchObject);

                        if (fieldAC == null)
                        {
                            syntax.setErr(SyntaxError.CANT_GET_CONDITION_FIELD_AC, lastHandledIndex, i);
                            return syntax;
                        }

                        // A field prefix that is valid but unfinished waits for more characters.
                        // Once it is complete it becomes a CONDITION_FIELD.
                        if (!fieldAC.validate(text))
                        {
                            if (!fieldAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.INVALID_CONDITION_FILED, lastHandledIndex, i + 1);
                                return syntax;
                            }

                        }
                        else
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.CONDITION_FIELD, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        break;

                    case SyntaxObjectType.OR:
                    case SyntaxObjectType.AND:
                        bool info = false;
                        // After AND or OR, the next word is tried in order as a main-object field,
                        // a cross-reference object related to the first (search) object, and then
                        // a free value. A word that names a field is therefore never taken as free
                        // text.
                        fieldAC = mSearchObjectAC.getFieldAutoCompleter(syntax.getSearchObjectStr());
                        if (fieldAC.validate(text))
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.CONDITION_FIELD, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else if (mSearchObjectAC.isCrossReferece(text, syntax.First.Value.Body))
                        {
                            if (chars.Length >= i + 2 && mPluralAC.validate(searchText.Substring(i + 1, 1)) /*S*/) { i++; StringBuilder builer = new StringBuilder(text); builer.Append('S'); text = builer.ToString(); }
                            syntax.addSyntaxObject(SyntaxObjectType.CROSS_REF_OBJ, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else
                        {
                            // Anything else is handed to handleValuePhrase as a free-text value,
                            // which adds it only once the word ends.
                            ValueParseResult retVal = handleValuePhrase(final, searchText, i, ref lastHandledIndex, syntax);
                            if (retVal == ValueParseResult.Err)
                            {
                                // An Err is tolerated while the word can still become a field or
                                // an object name.
                                if (!fieldAC.validateCompletion(text) && !mSearchObjectAC.validateCompletion(text))
                                {
                                    syntax.setErr(SyntaxError.INVALID_POST_OR_AND_PHRASE, lastHandledIndex, i + 1);
                                    return syntax;
                                }
                            }
                            else if (retVal == ValueParseResult.FreeText)
                            {                                
                                string s = syntax.getSearchObjectStr();
                                // Free text is allowed once per search object. A second free-text
                                // value for the same object name stops the scan with
                                // FREE_TEXT_ALLOWED_ONCE_PER_OBJ.
                                if (UsedObjectNames.Contains(s))
                                {
                                    syntax.setErr(SyntaxError.FREE_TEXT_ALLOWED_ONCE_PER_OBJ, lastHandledIndex, i + 1);
                                    return syntax;
                                }
                                UsedObjectNames.Add(s);
                                syntax.valid = true;
                                info = true;
                            }                        
                        }

                        //below happens every time we finish a condition phrase except that last value was a freetext phrase
                        if (!info)
                        {
                            // Any other outcome leaves the phrase incomplete until a finished
                            // value follows.
                            syntax.valid = false;
                        }
                        break;

                    case SyntaxObjectType.COLON:
                        info = false;
                        fieldAC = mSearchObjectAC.getFieldAutoCompleter(syntax.getSearchObjectStr());
                        // Tried in the same order as after AND or OR, except that SORTBY and PAGE
                        // are also allowed straight after the colon.
                        if (fieldAC.validate(text))
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.CONDITION_FIELD, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                            
                        }
                        else if (mSortbyAC.validate(text))
                        {
                            // SORTBY or PAGE right after the colon means the query has no
                            // conditions at all.
                            syntax.addSyntaxObject(SyntaxObjectType.SORTBY, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else if (mPageAC.validate(text))
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.PAGE, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else if (mSearchObjectAC.isCrossReferece(text, syntax.First.Value.Body))
                        {
                            if (chars.Length >= i + 2 && mPluralAC.validate(searchText.Substring(i + 1, 1)) /*S*/) { i++; StringBuilder builer = new StringBuilder(text); builer.Append('S'); text = builer.ToString(); }
                            syntax.addSyntaxObject(SyntaxObjectType.CROSS_REF_OBJ, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                        }
                        else
                        {
                            ValueParseResult retVal = handleValuePhrase(final, searchText, i, ref lastHandledIndex, syntax);
                            if (retVal == ValueParseResult.Err)
                            {
                                // The word may still be growing into a field, SORTBY or an object
                                // name. An Err only counts when none of those prefixes fit.
                                if (!fieldAC.validateCompletion(text) && !mSortbyAC.validateCompletion(text) && !mSearchObjectAC.validateCompletion(text))
                                {
                                    syntax.setErr(SyntaxError.INVALID_POST_COLON_PHRASE, lastHandledIndex, i + 1);
                                    return syntax;
                                }
                            }
                            else
                            {
                                // The first free text after the colon cannot be a repeat, so its
                                // object name is only recorded. Unlike the AND/OR branch, a Normal
                                // result also sets info here, so the valid flag set with the colon
                                // stays true while a value is typed.
                                if (retVal == ValueParseResult.FreeText)
                                {
                                    UsedObjectNames.Add(syntax.getSearchObjectStr());
                                }
                                info = true;
                            }
                        }

                        //below happens every time we finish a condition phrase except that last value was a freetext phrase
                        if (!info)
                        {
                            syntax.valid = false;
                        }
                        break;

                    case SyntaxObjectType.CONDITION_VALUE:
                        
                        // Spaces are not skipped in this state, so the trim removes them from the
                        // test while lastHandledIndex still points before them. A buffer of only
                        // spaces does nothing.
                        text = text.Trim();
                        if (text.Length > 0)
                        {
                            info = false;
                            string searchObjStr = syntax.getSearchObjectStr();
                            fieldAC = mSearchObjectAC.getFieldAutoCompleter(searchObjStr);
                            // Fields, SORTBY, PAGE, cross-references, AND and OR all take
                            // precedence over free text. A word matching any of them is never read
                            // as a value.
                            if (fieldAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.CONDITION_FIELD, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (mSortbyAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.SORTBY, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (mPageAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.PAGE, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (mSearchObjectAC.isCrossReferece(text, syntax.First.Value.Body))
                            {
                                if (chars.Length >= i + 2 && mPluralAC.validate(searchText.Substring(i + 1, 1)) /*S*/) { i++; StringBuilder builer = new StringBuilder(text); builer.Append('S'); text = builer.ToString(); }
                                syntax.addSyntaxObject(SyntaxObjectType.CROSS_REF_OBJ, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }                        
                            else if (mAndAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.AND, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (mOrAC.validate(text))
                            {
                                syntax.addSyntaxObject(SyntaxObjectType.OR, text, lastHandledIndex, i + 1);
                                lastHandledIndex = i + 1;
                            }
                            else if (!fieldAC.validateCompletion(text) && !mSortbyAC.validateCompletion(text) 
                                && !mSearchObjectAC.validateCompletion(text) && !mAndAC.validateCompletion(text) && !mOrAC.validateCompletion(text))
                            {
                                // Free text is tried only once the word can no longer become any
                                // keyword or name. While it is still such a prefix, the loop just
                                // waits.
                                ValueParseResult retVal = handleValuePhrase(final, searchText, i, ref lastHandledIndex, syntax);

                                if (retVal == ValueParseResult.Err)
                                {                                    
                                        // A word that is no prefix of anything and also fails as a
                                        // value ends the scan.
                                        syntax.setErr(SyntaxError.INVALID_POST_CONDITION_VALUE_PHRASE, lastHandledIndex, i + 1);                                    
                                        return syntax;
                                }
                                else if (retVal == ValueParseResult.FreeText)
                                {
                                    if (UsedObjectNames.Contains(searchObjStr))
                                    {
                                        syntax.setErr(SyntaxError.FREE_TEXT_ALLOWED_ONCE_PER_OBJ, lastHandledIndex, i + 1);
                                        return syntax;
                                    }
                                    UsedObjectNames.Add(searchObjStr);
                                    syntax.valid = true;
                                    info = true;
                                }
                            }

                            // After any step that did not end with a free-text value (a field,
                            // SORTBY, PAGE, AND, OR, a cross-reference or a pending word), valid
                            // is cleared.
                            if (!info)
                            {
                                syntax.valid = false;
                            }
                        }
                        break;
                    case SyntaxObjectType.CONDITION_FIELD:
                        // Offsets 2 and 0 line up with the sequence cross-reference, dot, field.
                        // Relations therefore come from that field on that object, and a null
                        // completer stops the scan.
                        string prevObjString = syntax.getPreviousSyntaxObject(2, SyntaxObjectType.CROSS_REF_OBJ);
                        string prevFeildString = syntax.getPreviousSyntaxObject(0, SyntaxObjectType.CONDITION_FIELD);
                        curAC = mSearchObjectAC.getFieldRelationshipAutoCompleter(prevObjString, prevFeildString);

                        if (curAC == null)
                        {
                            syntax.setErr(SyntaxError.CONDITION_CANT_CREATE_RRELATIONS_AC, lastHandledIndex, i + 1);
                            return syntax;
                        }
                        
                        // The same two-character look-ahead as after a cross-reference, waiting
                        // while the relation may still be longer.
                        if (i + 1 < chars.Length)
                        {
                            twoLetters = searchText.Substring(lastHandledIndex, i - lastHandledIndex + 2);
                            twoLetters = twoLetters.ToUpper();
                            if (curAC.validate(twoLetters))
                            {
                               
                                break;
                            }
                        } 
                       
                        if (!curAC.validate(text))
                        {
                            
                            if (!curAC.validateCompletion(text))
                            {
                                // Text that is neither a relation nor a prefix of one stops with
                                // INVALID_CONDITION_RELATION.
                                syntax.setErr(SyntaxError.INVALID_CONDITION_RELATION, lastHandledIndex, i + 1);
                                return syntax;
                            }
                        }
                        else
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.CONDITION_RELATION, text, lastHandledIndex, i + 1);                           
                        }
                            // lastHandledIndex moves past this character whether or not a whole
                            // relation was recorded.
                            lastHandledIndex = i + 1;
                        // A field with a relation but no value is not yet a complete query.
                        syntax.valid = false;
                        twoLetters = string.Empty;
                        break;

                    case SyntaxObjectType.CONDITION_RELATION:
                        // Spaces reach this case, so handleValuePhrase can skip the ones before
                        // the value and end the word at the next one.
                        ValueParseResult retVal2 = handleValuePhrase(final, searchText, i, ref lastHandledIndex, syntax);

                        if (retVal2 == ValueParseResult.Err)
                        {
                            // handleValuePhrase has already set the error on the container.
                            return syntax;
                        }
                        else if (retVal2 == ValueParseResult.FreeText && syntax.getPreviousSyntaxObjectType(2) == SyntaxObjectType.CROSS_REF_OBJ)
                        {
                            // The value came straight after a cross-reference object and a
                            // relation (the objects at offsets 2, 1 and 0). That makes it free
                            // text on that object, which is checked once per object by the
                            // object's singular name.
                            string name = syntax.getObjSingularName(syntax.getPreviousSyntaxObject(2, SyntaxObjectType.CROSS_REF_OBJ));
                            if (UsedObjectNames.Contains(name))
                            {
                                syntax.setErr(SyntaxError.FREE_TEXT_ALLOWED_ONCE_PER_OBJ, lastHandledIndex, i + 1);
                                return syntax;
                            }
                            UsedObjectNames.Add(name);
                        }
                        break;
                    case SyntaxObjectType.SORTBY:
                        // The sort field must be a field of the main search object. Once it is
                        // complete the query is valid, because a direction is optional.
                        fieldAC = mSearchObjectAC.getFieldAutoCompleter(syntax.getSearchObjectStr());
                        if (!fieldAC.validate(text))
                        {
                            if (!fieldAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.INVALID_SORT_FIELD, lastHandledIndex, i + 1);
                                return syntax;
                            }
                        }
                        else
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.SORT_FIELD, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                            syntax.valid = true;
                        }
                        break;

                    case SyntaxObjectType.PAGE:
                        int page;
                        // The page number is tested on its first character. A first character that
                        // is not a number fails with INVALID_CHARECTER.
                        if (!int.TryParse(text, out page))
                        {
                            syntax.setErr(SyntaxError.INVALID_CHARECTER, lastHandledIndex, i + 1);
                            return syntax;
                        }
                            // Builds the page value text that is stored as PAGE_VALUE.
                            string pageStr = string.Empty;
                        int pageIndex = i;
                        // Collects characters forward from i while the current one is a digit,
                        // stopping before the last character of the text, then appends the
                        // character it stopped on. For 'PAGE 12' with i on '1', it collects '1',
                        // stops on the final '2' and yields '12'. For 'PAGE 1 x' it yields '1 '
                        // and leaves 'x' for the next iteration.
                        while (pageIndex < searchText.Length -1 && char.IsNumber(text , 0))
                        {
                            pageStr += text;
                            pageIndex++;
                            buffer = searchText.Substring(pageIndex, 1);
                            text = buffer.ToUpper();
                        }
                            pageStr += text;
                        // The value's end is computed from i plus the collected length. i is then
                        // moved to the last character read, so the for loop continues after it;
                        // lastHandledIndex is not moved here.
                        syntax.addSyntaxObject(SyntaxObjectType.PAGE_VALUE, pageStr, lastHandledIndex, i + pageStr.Length);
                        i = pageIndex;
                        syntax.valid = true;
                        break;


                    case SyntaxObjectType.SORT_FIELD:
                        if (!mSortDirectionAC.validate(text))
                        {
                            if (!mSortDirectionAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.INVALID_SORT_DIRECTION, lastHandledIndex, i + 1);
                                return syntax;
                            }
                        }
                        else
                        {
                            // A complete ASC or DESC becomes the sort direction, and the query
                            // stays valid.
                            syntax.addSyntaxObject(SyntaxObjectType.SORT_DIRECTION, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                            syntax.valid = true;
                        }
                        break;

                    case SyntaxObjectType.PAGE_VALUE:
                        // This state skips spaces before the switch, so any character that reaches
                        // here after the page value is an error.
                        if (letter != ' ')
                        {
                            syntax.setErr(SyntaxError.NOTHING_COMES_AFTER_PAGE_VALUE, lastHandledIndex, i + 1);
                            return syntax;
                        }
                        break;
                    case SyntaxObjectType.SORT_DIRECTION:
                        // Only PAGE may follow a sort direction.
                        if (!mPageAC.validate(text))
                        {
                            if (!mPageAC.validateCompletion(text))
                            {
                                syntax.setErr(SyntaxError.INVALID_PAGE_FEILD, lastHandledIndex, i);
                                return syntax;
                            }
                        }
                        else
                        {
                            syntax.addSyntaxObject(SyntaxObjectType.PAGE, text, lastHandledIndex, i + 1);
                            lastHandledIndex = i + 1;
                            syntax.valid = true;
                        }
                        break;
                    default:
                        // Any state without a branch of its own, such as END, stops the scan.
                        syntax.setErr(SyntaxError.UNIDENTIFIED_STATE, lastHandledIndex, i);
                        return syntax;
                }
            }
            return syntax;
        }

        /// <summary>
        /// validates the rest of the search text and builds the correct AutoCompleter according to it.
        /// </summary>
        public SyntaxContainer getCompletion(string searchText)
        {
            // Runs the scan in non-final mode so the trailing word is left unconsumed. On any
            // error, the container is returned with no completions added.
            SyntaxContainer container = analyzeSyntaxState(searchText, false);
            if (container.Error == SyntaxError.NO_ERROR)
            {
                // The leftover after the last consumed character, trimmed, is the prefix the
                // completers are asked about. When everything was consumed it is empty.
                int index = container.getLastHandledIndex();
                string str = "";
                if (index < searchText.Length)
                {
                    str = searchText.Substring(index, searchText.Length - index);
                    str = str.Trim();
                }

                // The state after the scan decides which object types are offered next.
                SyntaxObjectType state = container.getState();

                IConditionFieldAutoCompleter conditionFieldAC;
                IAutoCompleter curAC;
                IConditionValueAutoCompleter conditionValueAC;

                // Each type allowed after the current state contributes its matches in mStateMap
                // order. Types whose completer cannot be built are skipped by continue.
                for (int i = 0; i < mStateMap[state].Length; i++)
                {
                    string crossRefStr;
                    switch (mStateMap[state][i])
                    {
                        case SyntaxObjectType.SEARCH_OBJECT:
                            container.addToACList(mSearchObjectAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.CROSS_REF_OBJ:
                            // Only cross-references related to the first object, the search
                            // object, are offered.
                            curAC = mSearchObjectAC.getCrossRefAutoCompleter(container.First.Value.Body);
                            if (curAC == null)
                                continue;

                            container.addToACList(curAC.getCompletion(str));
                            break;
                        case SyntaxObjectType.DOT:
                            container.addToACList(mDotAC.getCompletion(str));
                            break;
                        case SyntaxObjectType.COLON:
                            container.addToACList(mColonAC.getCompletion(str));
                            break;
                        case SyntaxObjectType.AND:
                            container.addToACList(mAndAC.getCompletion(str));
                            break;
                        case SyntaxObjectType.OR:
                            container.addToACList(mOrAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.CONDITION_FIELD:
                            // Offset 1 expects the state to be DOT, with the cross-reference
                            // object just before the dot.
                            crossRefStr = container.getPreviousSyntaxObject(1, SyntaxObjectType.CROSS_REF_OBJ);
                            conditionFieldAC = mSearchObjectAC.getFieldAutoCompleter(crossRefStr);
                            if (conditionFieldAC == null)
                                continue;

                            container.addToACList(conditionFieldAC.getCompletion(str));
                            break;
                        case SyntaxObjectType.CONDITION_RELATION:
                            // After a field, the relation completer depends on that field and its
                            // object. Otherwise the state is a cross-reference object, and that
                            // object's own relation completer is used.
                            if (state == SyntaxObjectType.CONDITION_FIELD)
                            {
                                crossRefStr = container.getPreviousSyntaxObject(2, SyntaxObjectType.CROSS_REF_OBJ);
                                string feildStr = container.getPreviousSyntaxObject(0, SyntaxObjectType.CONDITION_FIELD);
                                curAC = mSearchObjectAC.getFieldRelationshipAutoCompleter(crossRefStr, feildStr);
                            }
                            else
                            {
                                crossRefStr = container.getPreviousSyntaxObject(0, SyntaxObjectType.CROSS_REF_OBJ);
                                curAC = mSearchObjectAC.getObjectRelationshipAutoCompleter(crossRefStr);
                            }

                            if (curAC == null)
                                continue;

                            container.addToACList(curAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.CONDITION_VALUE:
                            {
                                // Offsets 3 and 1 match the sequence cross-reference, dot, field,
                                // relation, so value completion is for the field that was just
                                // related.
                                crossRefStr = container.getPreviousSyntaxObject(3, SyntaxObjectType.CROSS_REF_OBJ);
                                string feildStr = container.getPreviousSyntaxObject(1, SyntaxObjectType.CONDITION_FIELD);
                                conditionValueAC = mSearchObjectAC.getFieldValueAutoCompleter(crossRefStr, feildStr);
                                if (conditionValueAC == null)
                                    continue;

                                container.addToACList(conditionValueAC.getCompletion(str));
                                break;
                            }
                        case SyntaxObjectType.SORTBY:
                            container.addToACList(mSortbyAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.PAGE:
                            container.addToACList(mPageAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.SORT_FIELD:
                            // Sort fields come from the main search object's field completer.
                            conditionFieldAC = mSearchObjectAC.getFieldAutoCompleter(container.getSearchObjectStr());
                            if (conditionFieldAC == null)
                                continue;

                            container.addToACList(conditionFieldAC.getCompletion(str));
                            break;

                        case SyntaxObjectType.SORT_DIRECTION:
                            container.addToACList(mSortDirectionAC.getCompletion(str));
                            break;

                        // Types with no completer here, such as END and PAGE_VALUE, add nothing.
                        default: continue;
                    }
                }
            }
            return container;
        }

        public string generateQueryFromSyntaxContainer(SyntaxContainer syntax)
        {
            string retVal = string.Empty;
            // Only a container marked valid produces SQL; otherwise the result is an empty string.
            if (syntax.valid)
            {
                retVal = generateSqlFromSyntaxContainer(syntax);
            }
            return retVal;
        }
        #endregion

        #region helper methods

        /// <summary>
        /// creates the FROM statment of select query
        /// </summary>
        private string generateFromStatement(SyntaxContainer syntax)
        {
            // Joins are kept in a linked list so that joins going through VM can be put at the
            // front, right after the main table and ahead of the direct joins added later.
            LinkedList<string> FromStatementLst = new LinkedList<string>();
            List<string> crossRefObjLst = syntax.getCrossRefObjList();
            string searchObjStr = syntax.getSearchObjectStr();

            // With no cross-references, only the main table is emitted.
            if (crossRefObjLst.Count > 0)
            {
                // For these main objects, some cross-references are reached through VM. Each
                // branch adds the VM join first, then the joins out of VM, and removes the handled
                // names so the loop below does not join them again directly.
                switch (searchObjStr)
                {
                    //a complex join due to the relationship between user and host and vm
                    case "TEMPLATE":
                        {
                            // For TEMPLATE, the VM join is added whenever any cross-reference
                            // exists.
                            FromStatementLst.AddFirst(mSearchObjectAC.getInnerJoin("TEMPLATE", "VM"));
                            if (crossRefObjLst.Contains("VM"))crossRefObjLst.Remove("VM");
                            if (crossRefObjLst.Contains("USER"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "USER"));
                                crossRefObjLst.Remove("USER");
                            }
                            if (crossRefObjLst.Contains("HOST"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "HOST"));
                                crossRefObjLst.Remove("HOST");
                            }
                            if (crossRefObjLst.Contains("EVENT"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "EVENT"));
                                crossRefObjLst.Remove("EVENT");
                            }
                        }
                        break;
                    case "HOST":
                        {
                            // Searching HOST with USER and VM gives the main table, the HOST-VM
                            // join and the VM-USER join, in that order. VM is removed so it is not
                            // joined twice.
                            if (crossRefObjLst.Contains("USER") || crossRefObjLst.Contains("TEMPLATE"))
                            {
                                FromStatementLst.AddFirst(mSearchObjectAC.getInnerJoin("HOST", "VM"));
                                if (crossRefObjLst.Contains("VM")) crossRefObjLst.Remove("VM");
                            }
                            if (crossRefObjLst.Contains("USER"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "USER"));
                                crossRefObjLst.Remove("USER");
                            }
                            if (crossRefObjLst.Contains("TEMPLATE"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "TEMPLATE"));
                                crossRefObjLst.Remove("TEMPLATE");
                            }
                        }
                        break;

                    case "USER":
                        {
                            if (crossRefObjLst.Contains("HOST") || crossRefObjLst.Contains("TEMPLATE"))
                            {
                                // Reaching HOST or TEMPLATE from USER goes through VM, so the
                                // USER-VM join leads and a separate VM cross-reference is dropped.
                                FromStatementLst.AddFirst(mSearchObjectAC.getInnerJoin("USER", "VM"));
                                if (crossRefObjLst.Contains("VM")) crossRefObjLst.Remove("VM");
                            }
                            if (crossRefObjLst.Contains("HOST"))
                            {                                
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "HOST"));
                                crossRefObjLst.Remove("HOST");
                            }
                            if (crossRefObjLst.Contains("TEMPLATE"))
                            {
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "TEMPLATE"));
                                crossRefObjLst.Remove("TEMPLATE");
                            }
                        }
                        break;

                    case "EVENT":
                        {
                            // For EVENT, only TEMPLATE is routed through VM; all other
                            // cross-references are joined directly.
                            if (crossRefObjLst.Contains("TEMPLATE"))
                            {
                                FromStatementLst.AddFirst(mSearchObjectAC.getInnerJoin("EVENT", "VM"));
                                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin("VM", "TEMPLATE"));
                                crossRefObjLst.Remove("TEMPLATE");
                                if (crossRefObjLst.Contains("VM")) crossRefObjLst.Remove("VM");
                            }
                        }
                        break;
                }
            }

            // The remaining cross-references are joined straight from the main object.
            foreach (string objType in crossRefObjLst)
            {
                FromStatementLst.AddLast(mSearchObjectAC.getInnerJoin(searchObjStr, objType));
            }

            // Added last but placed first, so the statement always starts with the main table.
            FromStatementLst.AddFirst(mSearchObjectAC.getRelatedTableName(searchObjStr));

            LinkedListNode<string> obj = FromStatementLst.First;
            StringBuilder builder = new StringBuilder();

            // Each part is wrapped in spaces, so adjacent parts stay separated.
            while (obj != null)
            {
                builder.Append(" ");
                builder.Append(obj.Value);
                builder.Append(" ");
                obj = obj.Next;
            }

            return builder.ToString();
        }

        /// <summary>
        /// converts a parced syntax container to sql
        /// </summary>
        private string generateSqlFromSyntaxContainer(SyntaxContainer syntax)
        {
            string sqlQuery = string.Empty;

            if (syntax.valid)
            {
                // Walks the objects in order. Condition fields, relations, dots and
                // cross-references add nothing here; generateConditionStatment reads them back
                // from each value's neighbours.
                LinkedListNode<SyntaxObject> curObj = syntax.First;
                LinkedListNode<string> conditionStatments;

                IConditionFieldAutoCompleter curFAC;
                LinkedList<string> whereConditionStatments = new LinkedList<string>();

                // Read once, because conditions, sort field names and the default sort all refer
                // to the main search object.
                string searchObjStr = syntax.getSearchObjectStr();
                string sortStatment = string.Empty, fromStatment = string.Empty, pageNumber = string.Empty;

                while (curObj != null)
                {
                    switch (curObj.Value.Type)
                    {
                        case SyntaxObjectType.SEARCH_OBJECT:
                            // The FROM part is built from the whole container when the search
                            // object is met.
                            fromStatment = generateFromStatement(syntax);
                            break;

                        case SyntaxObjectType.OR:
                        case SyntaxObjectType.AND:
                            // AND and OR bodies are stored as separate list entries between the
                            // conditions and are folded below.
                            whereConditionStatments.AddLast(new LinkedListNode<string>(curObj.Value.Body));
                            break;

                        case SyntaxObjectType.CONDITION_VALUE:
                            {
                                whereConditionStatments.AddLast(generateConditionStatment(curObj, searchObjStr));
                                break;
                            }
                        case SyntaxObjectType.PAGE_VALUE:
                            // Kept as text and turned into a paging phrase after the walk.
                            pageNumber = curObj.Value.Body;
                            break;
                        case SyntaxObjectType.SORT_FIELD:
                            curFAC = mSearchObjectAC.getFieldAutoCompleter(searchObjStr);
                            // The sort field is mapped to its database column name. The direction,
                            // if any, is appended by the next case.
                            sortStatment = string.Format(" ORDER BY {0}", curFAC.getDbFieldName(curObj.Value.Body));
                            break;

                        case SyntaxObjectType.SORT_DIRECTION:
                            // Appends ASC or DESC after the ORDER BY column.
                            sortStatment = string.Format("{0} {1}", sortStatment, curObj.Value.Body);
                            break;
                    }
                    curObj = curObj.Next;
                }

                //perform ors and ands
                string[] symbols = new string[]{"AND","OR"};
                // Folds every AND first and then every OR, each time merging the earliest operator
                // with its neighbours, so AND binds tighter. For example, c1 AND c2 OR c3 AND c4
                // becomes ( ( c1 AND c2 ) OR ( c3 AND c4 ) ).
                for (int symIndex = 0; symIndex < symbols.Length; symIndex++)
                {
                    bool isChange = true;
                    while (isChange)
                    {
                        isChange = false;
                        conditionStatments = whereConditionStatments.First;
                        while (conditionStatments != null)
                        {
                            if (conditionStatments.Value == symbols[symIndex])
                            {
                                // The previous entry takes the merged text, then the next entry
                                // and the operator itself are removed. The inner loop restarts
                                // from the first entry because the list has changed.
                                conditionStatments.Previous.Value = string.Format("( {0} {1} {2} )",
                                    conditionStatments.Previous.Value, conditionStatments.Value, conditionStatments.Next.Value);
                                whereConditionStatments.Remove(conditionStatments.Next);
                                whereConditionStatments.Remove(conditionStatments);
                                isChange = true;
                                break;
                            }
                            conditionStatments = conditionStatments.Next;
                        }
                    }
                }

                //crete where from list
                StringBuilder whereStatment = new StringBuilder();
                // Entries left with no operator between them, from conditions written side by
                // side, are joined with AND.
                if (whereConditionStatments.Count > 0)
                {
                    whereStatment.Append(" WHERE ");
                    conditionStatments = whereConditionStatments.First;
                    while (conditionStatments != null)
                    {
                        whereStatment.Append(conditionStatments.Value);
                        // AND is written only between entries, never before the first or after the
                        // last.
                        if (conditionStatments.Next != null) whereStatment.Append(" AND ");
                        conditionStatments = conditionStatments.Next;
                    }
                }


                if (sortStatment == string.Empty)
                {
                    // Without SORTBY the object's default sort is used, so the query always has an
                    // ORDER BY.
                    sortStatment = string.Format(" ORDER BY {0}", mSearchObjectAC.getDefaultSort(searchObjStr));
                }

                //get page statment
                string page = getPagePhrase(syntax, pageNumber);

                string mainObjectPK = mSearchObjectAC.getPrimeryKeyName(searchObjStr);
                // The inner select picks the main object's primary keys through the joins and
                // filters. The outer select returns full rows of the untagged table whose key is
                // in that set.
                string sqlSelectBody = string.Format("SELECT {0}.{1} FROM {2} {3}", mSearchObjectAC.getRelatedTableName(searchObjStr),
                    mainObjectPK, fromStatment, whereStatment);

                string crossRefQuery = string.Format("SELECT * FROM {0} WHERE ( {1} IN ({2})",
                    mSearchObjectAC.getRelatedTableNameWithOutTags(searchObjStr), mainObjectPK, sqlSelectBody);

                // The configured DBSearchTemplate receives the ORDER BY text as {0}, the selects
                // as {1} and the paging phrase as {2}.
                sqlQuery = string.Format(Config.GetValue<string>(ConfigValues.DBSearchTemplate), sortStatment, crossRefQuery, page);

                // The finished query is logged at debug level.
                QLogger.Instance.DebugFormat("Search: {0}", sqlQuery);
            }

            return sqlQuery;
        }

        private string getPagePhrase(SyntaxContainer syntax, string pageNumber)
        {
            string pagePhrase = string.Empty;
            int page;
            // A missing or non-numeric page number means page 1.
            if (!int.TryParse(pageNumber, out page))
                page = 1;            
            // DBPagingType names the paging style. DBPagingSyntax, read below, is a format string
            // filled with two numbers.
            string pagingTypeCS = Config.GetValue<string>(ConfigValues.DBPagingType);
            // Enum.IsDefined with a string matches names case-sensitively, so the configured
            // paging type must match a PagingType name exactly, even though Parse then ignores
            // case.
            if (Enum.IsDefined(typeof(PagingType), pagingTypeCS)) 
            {
                PagingType type = (PagingType)Enum.Parse(typeof(PagingType), pagingTypeCS, true);
                string logic = Config.GetValue<string>(ConfigValues.DBPagingSyntax);

                switch (type)
                {
                    case PagingType.Range:
                        // Range gives the first and last row numbers: page 3 with MaxCount 100
                        // gives 201 and 300.
                        pagePhrase = string.Format(logic, (page - 1) * syntax.MaxCount + 1, page * syntax.MaxCount);
                        break;
                    case PagingType.Offset:
                        // Offset gives the rows to skip and the rows to take: page 3 with MaxCount
                        // 100 gives 200 and 100.
                        pagePhrase = string.Format(logic, (page - 1) * syntax.MaxCount, syntax.MaxCount);
                        break;
                }
            }
            else
                QLogger.Instance.Error(string.Format("Unknown paging type {0}", pagingTypeCS));
            return pagePhrase;
        }

        /// <summary>
        /// generates a conditional statement according to:
        /// if the object include relationship obj (the object is pointed with '.')
        /// if the object is free text
        /// </summary>
        private string generateConditionStatment(LinkedListNode<SyntaxObject> curObj, string searchObjStr)
        {
            IConditionFieldAutoCompleter curAC = null;
            IConditionValueAutoCompleter fieldValueAC = null;
            // The body is quoted here. It may later be replaced by an enum conversion or have *
            // turned into %.
            string value = string.Format("'{0}'", curObj.Value.Body);
            string relation;
            string feild = string.Empty;
            string tableName;

            ConditionType cType;

            // The kind of condition is read from the objects before the value. No relation before
            // it means a bare free-text value on the main object, compared with =.
            if (curObj.Previous.Value.Type != SyntaxObjectType.CONDITION_RELATION)
            {
                relation = "=";
                tableName = searchObjStr;
                curAC = mSearchObjectAC.getFieldAutoCompleter(searchObjStr);
                cType = ConditionType.FreeText;
            }
            else
            {
                relation = curObj.Previous.Value.Body;
                // A cross-reference right before the relation means free text on that object, and
                // feild stays empty.
                if (curObj.Previous.Previous.Value.Type == SyntaxObjectType.CROSS_REF_OBJ)
                {
                    tableName = curObj.Previous.Previous.Value.Body;
                    curAC = mSearchObjectAC.getFieldAutoCompleter(tableName);
                    cType = ConditionType.FreeTextSpecificObj;
                }
                else
                {
                    feild = curObj.Previous.Previous.Value.Body;

                    // A field not preceded by a dot belongs to the main object; otherwise the
                    // object before the dot owns it.
                    if (curObj.Previous.Previous.Previous.Value.Type != SyntaxObjectType.DOT)
                    {
                        tableName = searchObjStr;
                        curAC = mSearchObjectAC.getFieldAutoCompleter(searchObjStr);
                        cType = ConditionType.ConditionWithDefaultObj;
                    }
                    else
                    {
                        // Four steps back from the value lands on the cross-reference object in
                        // the sequence cross-reference, dot, field, relation, value.
                        tableName = curObj.Previous.Previous.Previous.Previous.Value.Body;
                        curAC = mSearchObjectAC.getFieldAutoCompleter(tableName);
                        cType = ConditionType.ConditionwithSpesificObj;
                    }
                }
                // A value completer for the field, if one exists, converts the value to its stored
                // form below. In the free-text cases feild is empty.
                fieldValueAC = curAC.getFieldValueAutoCompleter(feild);
            }

            // Only completers derived from BaseConditionFieldAutoCompleter expose TypeDictionary;
            // for any other completer the type check is skipped.
            BaseConditionFieldAutoCompleter baseAC = curAC as BaseConditionFieldAutoCompleter;
            if (baseAC != null)
            {
                Type type;
                if (baseAC.TypeDictionary.TryGetValue(feild, out type))
                {
                    if (type == typeof(string))
                    {

                        // value always carries its quotes, so these checks exclude an empty body
                        // ('') and a lone '*'. Every other string value gets the N prefix, which
                        // marks a Unicode literal in SQL.
                        if (!string.IsNullOrEmpty(value) && value != "''" && value != "'*'")
                        {
                            value = string.Format("N{0}", value);
                        }
                    }
                }
            }


            // A field value completer takes precedence: the converted value is quoted again, which
            // drops any N prefix and skips the wildcard handling.
            if (fieldValueAC != null) value = string.Format("'{0}'", fieldValueAC.convertFieldEnumValueToActualValue(curObj.Value.Body));
            else if (value.Contains("*"))
            {
                // Otherwise, * becomes the SQL wildcard %, and = or != turn into LIKE or NOT LIKE.
                // For example, ab* with = yields LIKE 'ab%', or N'ab%' for a string field. Other
                // relations keep their operator with the % in place.
                value = value.Replace('*', '%');
                if (relation == "=") relation = "LIKE";
                else if (relation == "!=") relation = "NOT LIKE";
            }

            string condition = string.Empty;
            // Object names from the syntax are mapped to real table names before the completer
            // builds the condition.
            string tableRealName = mSearchObjectAC.getRelatedTableName(tableName);
            switch (cType)
            {
                case ConditionType.FreeText:
                case ConditionType.FreeTextSpecificObj:
                    // The free-text kinds pass no field name; the field kinds pass the field,
                    // value, relation and table.
                    condition = curAC.buildFreeTextConditionSql(tableRealName, relation, value);
                    break;

                case ConditionType.ConditionWithDefaultObj:
                case ConditionType.ConditionwithSpesificObj:
                    condition = curAC.buildConditionSql(feild, value, relation, tableRealName);
                    break;
            }
            return condition;
        }

        /// <summary>
        /// handles string values (aka "value") this methodis called from the handleStateChange when a value string is needed 
        /// </summary>
        private ValueParseResult handleValuePhrase(bool final, string searchText, int i, ref int lastHandledLetterIndex, SyntaxContainer syntax)
        {
            // Set once a whole value has been read and must be added.
            bool handled = false;
            
            SyntaxChecker.ValueParseResult retVal = ValueParseResult.Normal;
            IConditionFieldAutoCompleter fieldAC;
            // Called on each character while a value is being typed. The pending value spans
            // lastHandledLetterIndex through i, and it is advanced through the ref parameter.
            char letter = searchText[i];

            
            bool inQutation = false;

            //1 if we have dobule quation anywhere ever than ignore all spaces              
            string buffer = searchText.Substring(lastHandledLetterIndex, i - lastHandledLetterIndex + 1);
            // An open quote is inferred from any quote in the pending text before this character.
            // The current character is left out so that it can toggle the state below.
            inQutation = searchText.Substring(lastHandledLetterIndex, i - lastHandledLetterIndex).Contains("\"");       



            // A double quote flips the inferred quote state: an opening quote is validated, and a
            // closing one ends the value.
            if (letter == '\"')
            {
                inQutation = !inQutation;
                //2 the first char in quation can't be anything but double qoute
                //handle err                
                if (inQutation)
                {
                    // An opening quote must be the first non-space character of the value; a quote
                    // after letters fails with INVALID_CONDITION_VALUE.
                    if (!mFirstDQRegexp.IsMatch(buffer))
                    {
                        syntax.setErr(SyntaxError.INVALID_CONDITION_VALUE, lastHandledLetterIndex, i + 1);
                        return ValueParseResult.Err;
                    }
                }

                //2.2 end out qoute might be succeded by spaces
                else
                {
                    // A closing quote completes the value at once, with the quote characters
                    // trimmed from its ends, so spaces inside the quotes are kept.
                    buffer = buffer.Trim('\"');
                    handled = true;
                }
            }

            if (final)
            {
                // In final mode a word also ends at the end of the text, so the last word of a
                // submitted search becomes a value.
                if (letter == ' ' || (i + 1 == searchText.Length))
                {
                    if (!inQutation && !handled)
                    {
                        buffer = buffer.Trim();
                        // A non-empty word without spaces is complete. A buffer of only spaces
                        // instead moves the start past this character, so leading spaces are
                        // dropped.
                        if (mNonSpaceRegexp.IsMatch(buffer))
                        {
                            handled = true;
                        }

                        //if the cursor stands on a white space / stand at the end of a word do nothing, else work
                        else
                        {
                            
                            // Moves past a space that only separated words, so it never becomes
                            // part of the next value.
                            lastHandledLetterIndex = i + 1;
                        }
                    }
                }
            }
            else
            {
                // In completion mode only a space ends a word, so a word at the end of the text
                // stays pending and getCompletion can offer values for it.
                if (letter == ' ' && !inQutation && !handled)
                {
                    buffer = buffer.Trim();
                    if (mNonSpaceRegexp.IsMatch(buffer))
                    {
                        handled = true;
                    }

                    //if the cursor stands on a white space / stand at the end of a word do nothing, else work
                    else
                    {
                        
                        lastHandledLetterIndex = i + 1;
                    }
                }
            }

            //4. handle handled phrase
            if (handled)
            {
                // Offsets 3 and 1 match the sequence cross-reference, dot, field, relation before
                // the value. The field name, when present, lets the completer check the value
                // against it.
                string searchObjStr = syntax.getPreviousSyntaxObject(3, SyntaxObjectType.CROSS_REF_OBJ);
                string prevField = syntax.getPreviousSyntaxObject(1, SyntaxObjectType.CONDITION_FIELD);

                fieldAC = mSearchObjectAC.getFieldAutoCompleter(searchObjStr);
                // A null completer sets CANT_GET_CONDITION_FIELD_AC and returns Err without adding
                // the value.
                if (fieldAC == null)
                {
                    syntax.setErr(SyntaxError.CANT_GET_CONDITION_FIELD_AC, lastHandledLetterIndex, i);
                    return ValueParseResult.Err;
                }

                // With no preceding field, as for free text, the value is not checked.
                if (prevField != string.Empty)
                {
                    // A value that is invalid for the field sets INVALID_CONDITION_VALUE, and
                    // nothing is added.
                    if (!fieldAC.validateFieldValue(prevField, buffer))
                    {
                        syntax.setErr(SyntaxError.INVALID_CONDITION_VALUE, lastHandledLetterIndex, i);
                        return ValueParseResult.Err;
                    }
                }

                // The value is recorded, the start moves past it, and the query becomes valid.
                // FreeText is returned for every value added, leaving callers to decide whether it
                // was free text.
                syntax.addSyntaxObject(SyntaxObjectType.CONDITION_VALUE, buffer, lastHandledLetterIndex, i + 1);
                retVal = ValueParseResult.FreeText;
                lastHandledLetterIndex = i + 1;
                syntax.valid = true;
            }
            return retVal;
        }
        #endregion
    }
}
