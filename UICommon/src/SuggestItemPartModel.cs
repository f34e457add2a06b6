/*
 * Holds one piece of a suggestion as its part type and text.
 */
namespace UI.Common
{
    public class SuggestItemPartModel : Model
    {
        public SuggestItemPartType PartType { get; set; }
        
        public string PartString { get; set; }
    }
}
