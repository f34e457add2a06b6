namespace SearchBackend
{
    //It is the task of the derived classes to contain and point to the subject.
    public interface ISyntaxChecker
    {
        /// <summary>
        /// Both return a SyntaxContainer holding the parse state of searchText.
        /// </summary>
        SyntaxContainer analyzeSyntaxState(string searchText, bool final);
        SyntaxContainer getCompletion(string searchText);
    }
}
