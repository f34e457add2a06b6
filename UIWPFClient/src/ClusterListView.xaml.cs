/*
 * Code-behind for a cluster list that opens child windows as its list model asks for them. Button
 * clicks and routed commands run a command on the model. Each then resolves a view from the Unity
 * container, registers it with the WindowManager and binds it to the model's Window. Changes to
 * the model's Window and ConfirmWindow properties also open matching views through a
 * PropertyChanged handler. That handler moves from the old model to the new one each time the
 * model changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using UI.Common;
using Unity;

namespace UI.WPFClient
{
  /// <summary>
  /// Interaction logic for ClusterListView.xaml
  /// </summary>
  public partial class ClusterListView: ListView
  {
    /// <summary>
    /// The base model is cast with `as`, so a model of any other type reads as null here.
    /// </summary>
    public new ClusterListModel Model { get { return base.Model as ClusterListModel; } set { base.Model = value; } }
    [Dependency]
    public IUnityContainer Container { get; set; }
    [Dependency]
    public WindowManager WindowManager { get; set; }

    public ClusterListView()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Moving the subscription means only the current model's property changes open windows.
    /// </summary>
    protected override void ModelChanging(Model newValue, Model oldValue)
    {
      base.ModelChanging(newValue, oldValue);

      if (oldValue != null)
      {
        oldValue.PropertyChanged -= Model_PropertyChanged;
      }
      if (newValue != null)
      {
        newValue.PropertyChanged += Model_PropertyChanged;
      }
    }

    void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Window")
      {
        // Reflection reads Window from whichever model raised the event, so the same handler
        // serves the list model and any ClusterGuideModel it subscribes to below.
        var window = sender.GetType().GetProperty("Window").GetValue(sender, null);
        WindowView windowView = null;
        // A Window of any type other than ClusterGuideModel or HostModel opens no view.
        if (window is ClusterGuideModel)
        {
          windowView = Container.Resolve<ClusterGuideView>();
          (window as ClusterGuideModel).PropertyChanged += Model_PropertyChanged;
        }
        else if (window is HostModel)
        {
          windowView = Container.Resolve<HostView>();
        }

        if (windowView != null)
        {
          this.WindowManager.AddWindow(windowView);
          windowView.Model = window;
        }
      }
      else if (e.PropertyName == "ConfirmWindow")
      {
        var confirmWindow = sender.GetType().GetProperty("ConfirmWindow").GetValue(sender, null);
        if (confirmWindow != null)
        {
          var confirmView = Container.Resolve<ConfirmationView>();
          this.WindowManager.AddWindow(confirmView);
          confirmView.Model = confirmWindow;
        }
      }
    }

    private void NewButton_Click(object sender, RoutedEventArgs e)
    {
      // This opens nothing while a window is already open. Otherwise NewCommand fills
      // Model.Window, which the new ClusterView is then bound to.
      if (this.Model.Window == null)
      {
        this.Model.NewCommand.Execute();
        ClusterView view = Container.Resolve<ClusterView>();
        this.WindowManager.AddWindow(view);
        view.Model = Model.Window;
      }
    }

    private void EditButton_Click(object sender, RoutedEventArgs e)
    {
      if (this.Model.Window == null)
      {             
        this.Model.EditCommand.Execute();
        ClusterView view = Container.Resolve<ClusterView>();
        this.WindowManager.AddWindow(view);
        view.Model = Model.Window;
      }
    }

    private void RemoveButton_Click(object sender, RoutedEventArgs e)
    {
      if (this.Model.Window == null)
      {
        this.Model.RemoveCommand.Execute();
        RemoveView view = Container.Resolve<RemoveView>();
        this.WindowManager.AddWindow(view);
        view.Model = Model.Window;
      }
    }

    /// <summary>
    /// The routed commands reuse the click handlers, so both paths share the same open-window
    /// guard.
    /// </summary>
    private void RemoveCommand_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      RemoveButton_Click(sender, e);
    }

    private void RemoveCommand_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = this.Model.RemoveCommand.IsExecutionAllowed;
    }

    private void EditCommand_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      EditButton_Click(sender, e);
    }

    private void EditCommand_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = this.Model.EditCommand.IsExecutionAllowed;
    }

    private void NewCommand_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      NewButton_Click(sender, e);
    }

    private void CustomAction_Click(object sender, RoutedEventArgs e)
    {
      // This assumes the click came from a MenuItem whose DataContext is a CustomActionModel.
      // Either cast throws if not.
      MenuItem item = (MenuItem)e.OriginalSource;
      CustomActionModel customAction = (CustomActionModel)item.DataContext;
      customAction.ExecuteCommand.Execute();

      ConfirmationView view = Container.Resolve<ConfirmationView>();
      this.WindowManager.AddWindow(view);
      view.Model = Model.Window;
    }

    private void GuideMeButton_Click(object sender, RoutedEventArgs e)
    {
      // the UI command was invoked from the cluster guide's context (multiple clusters wizard)
      if (this.Model.Window != null && this.Model.Window.GetType() == typeof(ClusterGuideModel))
      {
        // When the guide itself is open, nothing else runs.
        return;
      }

      // This cast assumes the selected item is a VdcDAL.VDSGroup. Its ID becomes GuideContext
      // before GuideCommand runs.
      VdcDAL.VDSGroup cluster = (VdcDAL.VDSGroup)this.Model.SelectedItem;
      this.Model.GuideContext = cluster.ID;
      this.Model.GuideCommand.Execute();
    }
  }
}
