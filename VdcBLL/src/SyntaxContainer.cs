using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Base contract extended by the condition field and condition value completers below.
    /// </summary>
    public interface IAutoCompleter
    {
        string[] getCompletion(string wordPart);
        bool validate(string text);
        bool validateCompletion(string text);

        /**
         * each auto completers knows how and when to change the display text of a fitting suggested text. 
         * in example, the auto completer of 'sortby' condition need to bring a maximum of one 'sortby' word.
         *      in this example, the auto completer implementation of this function match all case insensetive occurance of 'sortby'
         *      (exept the searched word, but he is the most left one) and remove them.
         * in example, the auto completer of 'condition field' may want to lower case the letters that user insereted (and yet, not the whole word)
         *      in this example, the auto completer implementation of this function lower case the letters of the instense word part that found in the right place.
         **/ 
        string changeCaseDisplay(string text);
    }

    /// <summary>
    /// IConditionValueAutoCompleter : takes a 'condition value' and returns this words' auto completions.
    /// This implentation class Send in it's constructor a list of this word auto completions, and a the words that introduce those suggestions.
    /// </summary>
    public interface IConditionValueAutoCompleter : IAutoCompleter
    {
        string convertFieldEnumValueToActualValue(string fieldValue);
    }

    /// <summary>
    /// Syntax strings has been made wordBuilder, that operates searching word by word. 
    /// Each new word may invokes a decision on correction of his prefix words part. 
    /// </summary>
    public class SyntaxContainer : IEnumerable<SyntaxObject>
    {
        private string mOrigText;
        private bool mValid;
        private SyntaxError mError;
        /// <summary>
        /// Start and end of the last error passed to setErr; both stay 0 until then.
        /// </summary>
        private int[] mErrorPos = new int[2]; //x1,x2

        /// <summary>
        /// Current completions of the current word.
        /// </summary>
        private List<string> mCurrentCompletions;


        public int MaxCount { get; set; }

        /// <summary>
        /// E.G. having "vms with mac=" the mObjList has:    
        ///     vms; SearchObject
        ///     with; CondSearch
        ///     mac; Field
        ///     = ; Relation
        ///     some string;Val
        ///     
        ///     anothe class has to examen those words and decide about type of another suggest word
        /// </summary>
        private LinkedList<SyntaxObject> mObjList;

        // origText the text we wish to analyze syntax
        public SyntaxContainer(string origText)
        {
            // mError keeps its default, NO_ERROR, and Error reports that until setErr is called.
            mOrigText = origText;
            // A new container starts invalid; only the valid setter can make it true.
            mValid = false;
            mObjList = new LinkedList<SyntaxObject>();
            mCurrentCompletions = new List<string>();
        }
        /// <summary>
        /// Multi-line dump for debugging, with each syntax object on its own indented line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder("---------------- SyntaxContainer ---------------------");
            ret.AppendLine();
            ret.Append("mOrigText       = "); ret.AppendLine(mOrigText);
            ret.Append("Valid           = "); ret.AppendLine(mValid.ToString());
            ret.Append("Error           = "); ret.AppendLine(mError.ToString());
            ret.Append("CrossRefObjlist = ");
            // Goes through getCrossRefObjList, so each cross-reference object is listed once, in
            // singular form.
            foreach (var str in getCrossRefObjList())
            {
                ret.Append(String.Format("{0}, ", str));
            }
            ret.Append("Syntax object list:");
            for (LinkedListNode<SyntaxObject> node = mObjList.First; node != null; node = node.Next)
            {
                ret.AppendLine("    ");
                ret.Append(node.Value.ToString());
            }
            return ret.ToString();
        }

        /// <summary>
        /// Same fields as ToString, separated by &lt;BR&gt; tags instead of line breaks, for HTML
        /// display.
        /// </summary>
        public string ToStringBr()
        {
            StringBuilder ret = new StringBuilder("---------------- SyntaxContainer ---------------------");
            ret.Append("<BR>mOrigText       = ");
            ret.Append(mOrigText);
            ret.Append("<BR>Valid           = ");
            ret.Append(mValid);
            ret.Append("<BR>Error           = ");
            ret.Append(mError);
            ret.Append("<BR>Syntax object list:");
            ret.Append("<BR>CrossRefObjlist = ");
            foreach (var str in getCrossRefObjList())
            {
                ret.Append(String.Format("{0}, ", str));
            }

            for (LinkedListNode<SyntaxObject> node = mObjList.First; node != null; node = node.Next)
            {
                ret.Append("<BR>    ");
                ret.Append(node.Value.ToString());
            }
            return ret.ToString();
        }

        public bool valid
        {
            get { return this.mValid; }
            set { this.mValid = value; }
        }

        public SyntaxError Error 
        {
            get { return mError; }
        }

        public int ErrorStartPos
        {
            get { return mErrorPos[0];}
        }

        public int ErrorEndPos
        {
            get { return mErrorPos[1]; }
        }
        public LinkedListNode<SyntaxObject> First
        {
            get { return this.mObjList.First; }
        }
        /// <summary>
        /// set the error
        /// set the error gobals
        /// </summary>
        /// <param name="errCode">SyntaxError enum to set</param>
        /// <param name="startPos">begining of the error in pos</param>
        /// <param name="endPos">end of the error in pos</param>
        public void setErr(SyntaxError errCode, int startPos, int endPos)
        {
            // A later call replaces the earlier error and positions; positions are stored as
            // given, with no range check.
            mErrorPos[0] = startPos;
            mErrorPos[1] = endPos;
            mError = errCode;
            // Setting an error always marks the container invalid, whatever errCode is passed.
            mValid = false;
        }


        /// <summary>
        /// Adds a syntax object to the mObjList that will be handled by algorithms.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="body"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public void addSyntaxObject(SyntaxObjectType type, string body, int startPos, int endPos)
        {
            // Objects keep insertion order; getState and getLastHandledIndex read the last one, so
            // words must be added left to right.
            SyntaxObject obj = new SyntaxObject(type, body, startPos, endPos);               
            mObjList.AddLast(new LinkedListNode<SyntaxObject>(obj));
        }

        /// <summary>
        /// Returns the SyntaxObjectType of the prev (assume) syntax parseable object
        /// e.g. the previous syntax object type - in a situation of getting completion of next syntax object
        /// the state has to ask: what was the last syntax object I passed.
        /// </summary>
        /// <returns></returns>
        public SyntaxObjectType getState()
        {
            // BEGIN means nothing has been parsed yet.
            SyntaxObjectType ret = SyntaxObjectType.BEGIN;
            if (mObjList.Count > 0)
            {
                ret = mObjList.Last.Value.Type;
            }
            return ret;
        }

        /// <summary>
        /// we break a the search text into words. 
        /// we know (from the grammar of our language) exactly what may score a syntax errors; and at what position
        /// using indexes manipulation we have the start index position and end index position of every word that constructs a syntax object 
        /// </summary>
        /// <returns></returns>
        public int getLastHandledIndex()
        {
            // 0 when nothing has been parsed; otherwise the second Pos entry of the last object.
            int ret = 0;
            if (mObjList.Count > 0)
            {
                ret = mObjList.Last.Value.Pos[1];
            }
            return ret;
        }

        /// <summary>
        /// get a syntaxObjectType of the word, positioned prev a few words than the last syntax objects stored in mObjList (In most cases, that what actually defines type of the wrds to come to this list..). 
        /// notice that exact one type is legal, else the returned value is that of the first.
        /// notice that if the inquired type's not found the word in the first word is returned (to help diffrentiate search obj type and cross referens type)
        /// </summary>
        /// <param name="steps">who many steps back from the last syntax objects collected.</param>
        /// <param name="type">the legaal type in that position</param>
        /// <returns>the string value of th syntax object, empty string if the type is not legal in that position </returns>
        public string getPreviousSyntaxObject(int steps, SyntaxObjectType type)
        {
            // steps counts back from the last object, where 0 is the last. With 4 objects, steps 3
            // reaches the first and steps 4 fails the Count check.
            string ret = string.Empty;
            LinkedListNode<SyntaxObject> prevNode = mObjList.Last;
            if (mObjList.Count > steps)
            {
                for (int count = 0; count < steps; count++)
                {
                    prevNode = prevNode.Previous;
                }
                if (prevNode.Value.Type == type)
                {
                    ret = prevNode.Value.Body;
                }
            }
            // Also taken when the matched word's body is itself empty.
            if (ret == string.Empty) //could not find serch obj nor crossref obj in mObjList
            {
                // For these two types the first word is the fallback; this reads mObjList.First,
                // so the list must hold at least one object.
                if (type == SyntaxObjectType.CROSS_REF_OBJ || type == SyntaxObjectType.SEARCH_OBJECT) //host type searchs cross ref, and expect to get 'vms'
                {
                    ret = mObjList.First.Value.Body; // the first word should be a search obj
                }
            }

            return ret;
        }
        public SyntaxObjectType getPreviousSyntaxObjectType(int steps)
        {
            // END doubles as "no such position", because Count must exceed steps.
            SyntaxObjectType ret = SyntaxObjectType.END;
            LinkedListNode<SyntaxObject> node = mObjList.Last;
            if (mObjList.Count > steps)
            {
                for (int i = 0; i < steps; i++)
                {
                    node = node.Previous;
                }
                ret = node.Value.Type;

            }
            return ret;
        }

        /// <summary>
        /// takes casted array of autocompletion values and add them to the completion list
        /// </summary>
        /// <param name="acArr"></param>
        public void addToACList(string[] acArr)
        {
            // Appends without dropping duplicates, and completions from earlier calls stay in the
            // list. A null array throws.
            for (int i = 0; i < acArr.Length; i++)
            {
                mCurrentCompletions.Add(acArr[i]);
            }
        }

        public string[] getCompletionArray()
        {
            // Returns a copy, so later additions don't change an array already handed out.
            return mCurrentCompletions.ToArray();
        }

        /// <summary>
        /// Distinct singular names of the cross-reference words, in first-appearance order, leaving
        /// out the search object's own name. E.g. search object "VMS" with cross-refs "HOSTS",
        /// "HOST", "VM" gives ["HOST"].
        /// </summary>
        public List<string> getCrossRefObjList()
        {
            List<string> ret = new List<string>();
            LinkedListNode<SyntaxObject> node = mObjList.First;
            string isJustSearchObj = getObjSingularName(getSearchObjectStr());
            for (; node != null; node = node.Next)
            {
                if (node.Value.Type == SyntaxObjectType.CROSS_REF_OBJ)
                {
                    string singularName = getObjSingularName(node.Value.Body);
                    if (!ret.Contains(singularName) && isJustSearchObj != singularName)
                    {
                        ret.Add(singularName);
                    }
                }
            }
            return ret;
        }

        public string getObjSingularName(string obj)
        {
            string ret = obj;
            // The string switch is case-sensitive: "VMS" maps to "VM", but "vms" comes back
            // unchanged. DATACENTER, STORAGE, ADGROUP, ADGROUPS and any other text fall through to
            // default unchanged, and null returns null.
            switch (obj)
            {
                case SearchObjects.AD_USER_OBJ_NAME:
                case SearchObjects.AD_USER_PLU_OBJ_NAME:
                    ret = SearchObjects.AD_USER_OBJ_NAME;  
                    break;
                case SearchObjects.AUDIT_OBJ_NAME:
                case SearchObjects.AUDIT_PLU_OBJ_NAME: 
                    ret = SearchObjects.AUDIT_OBJ_NAME;    
                    break;
                case SearchObjects.TEMPLATE_OBJ_NAME:
                case SearchObjects.TEMPLATE_PLU_OBJ_NAME:
                    ret = SearchObjects.TEMPLATE_OBJ_NAME;    
                    break;
                case SearchObjects.VDC_USER_OBJ_NAME:
                case SearchObjects.VDC_USER_PLU_OBJ_NAME:
                    ret = SearchObjects.VDC_USER_OBJ_NAME;
                    break;
                case SearchObjects.VDS_OBJ_NAME:
                case SearchObjects.VDS_PLU_OBJ_NAME:
                    ret = SearchObjects.VDS_OBJ_NAME;
                    break;
                case SearchObjects.VM_OBJ_NAME:
                case SearchObjects.VM_PLU_OBJ_NAME:
                    ret = SearchObjects.VM_OBJ_NAME; 
                    break;
                case SearchObjects.VDC_POOL_OBJ_NAME:
                case SearchObjects.VDC_POOL_PLU_OBJ_NAME:
                    ret = SearchObjects.VDC_POOL_OBJ_NAME;
                    break;
                case SearchObjects.VDC_CLUSTER_OBJ_NAME:
                case SearchObjects.VDC_CLUSTER_PLU_OBJ_NAME:
                    ret = SearchObjects.VDC_CLUSTER_OBJ_NAME;
                    break;
                case SearchObjects.VDC_STORAGE_POOL_OBJ_NAME:
                    ret = SearchObjects.VDC_STORAGE_POOL_OBJ_NAME;
                    break;
                case SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME:
                    ret = SearchObjects.VDC_STORAGE_DOMAIN_OBJ_NAME;
                    break;
                default:
                    ret = obj;
                    break;
            }
            return ret;
        }

        public string getSearchObjectStr()
        {
            string ret = null;
            if (mObjList.First != null)
            {
                // Treats the first parsed word as the search object; null when nothing has been
                // parsed.
                ret = getObjSingularName(mObjList.First.Value.Body);
            }
            return ret;
        }

        public IEnumerator<SyntaxObject> GetEnumerator()
        {
            return mObjList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mObjList.GetEnumerator();
        }


        public bool contains(SyntaxObjectType type, string val)
        {
            bool ret = false;
            for (LinkedListNode<SyntaxObject> node = mObjList.First; node != null; node = node.Next)
            {
                // Case-insensitive through ToUpper, which uses the current culture; a null val
                // throws.
                if (node.Value.Type == type && node.Value.Body.ToUpper() == val.ToUpper())
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
