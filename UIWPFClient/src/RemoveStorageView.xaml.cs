namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of RemoveStorageModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class RemoveStorageView : WindowView
    {
        public RemoveStorageView()
        {
            InitializeComponent();
        }
    }
}
