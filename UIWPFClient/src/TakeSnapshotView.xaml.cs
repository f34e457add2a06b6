/*
 * Window code-behind whose constructor only builds its XAML-declared content.
 */
using UI.Common;

namespace UI.WPFClient
{
    public partial class TakeSnapshotView : WindowView
    {
        public TakeSnapshotView()
        {
            InitializeComponent();
        }
    }
}
