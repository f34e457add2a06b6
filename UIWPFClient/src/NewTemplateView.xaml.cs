namespace UI.WPFClient
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for NewTemplateView.xaml
    /// </summary>
    public partial class NewTemplateView : WindowView
    {
        /// <summary>
        /// Dialog for creating a template; its content is defined in the XAML.
        /// </summary>
        public NewTemplateView()
        {
            this.InitializeComponent();
        }
    }
}
