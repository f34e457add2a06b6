/*
 * Dialog window for a bookmark, built from its XAML part through InitializeComponent.
 */
namespace UI.WPFClient.Views.Bookmarks
{
    public partial class BookmarkView : WindowView
    {
        public BookmarkView()
        {
            InitializeComponent();
        }
    }
}
