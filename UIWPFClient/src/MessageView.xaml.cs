namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : WindowView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever opens this window.
        /// </summary>
        public MessageView()
        {
            InitializeComponent();
        }
    }
}
