/*
 * Holds a bookmark's name and search string as field models; Validate checks that both are filled
 * in and passes only when both pass.
 */
namespace UI.Common
{
    public class BookmarkModel : Model
    {
        public bool IsNew { get; set; }
        public FieldModel Name { get; set; }
        public FieldModel SearchString { get; set; }

        public BookmarkModel()
        {
            Name = new FieldModel();
            SearchString = new FieldModel();
        }

        internal bool Validate()
        {
            // Each flag is reset to true first, so the validator's result from this run decides
            // it.
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());

            SearchString.IsValueValid = true;
            SearchString.Accept(new NotEmptyValidator());

            return Name.IsValueValid && SearchString.IsValueValid;
        }
    }
}
