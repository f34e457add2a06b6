namespace UI.WPFClient {
  
  /// <summary>
  ///   Interaction logic for CustomActionView.xaml
  /// </summary>
  public partial class CustomActionView : WindowView {
   
    /// <summary>
    /// Only loads the XAML; behavior comes from the WindowView base and the bound model.
    /// </summary>
    public CustomActionView () {
      InitializeComponent();
    }
  }
}
