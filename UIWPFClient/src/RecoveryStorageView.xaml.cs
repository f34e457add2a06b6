namespace UI.WPFClient {
  
  /// <summary>
  ///   Interaction logic for RecoveryStorageView.xaml
  /// </summary>
  public partial class RecoveryStorageView : WindowView {
    
    /// <summary>
    /// Only loads the XAML; behavior comes from the WindowView base and the bound model.
    /// </summary>
    public RecoveryStorageView () {
      InitializeComponent();
    }
  }
}
