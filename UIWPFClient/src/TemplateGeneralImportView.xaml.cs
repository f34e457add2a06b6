namespace UI.WPFClient {
  
  /// <summary>
  ///   Interaction logic for TemplateGeneralImportView.xaml
  /// </summary>
  public partial class TemplateGeneralImportView : ViewBase {
    
    /// <summary>
    /// Only loads the XAML; behavior comes from the ViewBase base and the bound model.
    /// </summary>
    public TemplateGeneralImportView () {
      InitializeComponent();
    }
  }
}
