namespace UI.WPFClient {
  
  /// <summary>
  ///   Interaction logic for ImportTemplateView.xaml
  /// </summary>
  public partial class ImportTemplateView : WindowView {
    
    /// <summary>
    /// Only loads the XAML; behavior comes from the WindowView base and the bound model.
    /// </summary>
    public ImportTemplateView () {
      InitializeComponent();
    }
  }
}
