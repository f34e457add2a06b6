using System;

namespace VdcBLL.SearchBackend
{
    /// <summary>
    /// Base of the completers whose words are search object names (the search objects themselves
    /// and the cross-reference objects each of them may name). The names are kept upper case in
    /// mVerbs and shown with a capital first letter ("Vms", "Hosts").
    /// </summary>
    public class SearchObjectsBaseAutoCompleter : BaseAutoCompleter
    {
        public SearchObjectsBaseAutoCompleter() : base()
        {
        }

        public override String changeCaseDisplay(String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return text;
            }
            return text.Substring(0, 1).ToUpper() + text.Substring(1).ToLower();
        }
    }
}
