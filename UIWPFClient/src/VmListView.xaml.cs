/*
 * Code-behind for a VM list that opens dialog windows when commands on its VmListModel produce a
 * child model. Most button handlers execute a model command, then resolve the matching view from
 * the Unity container, register it with the WindowManager and bind it to the model's Window
 * property. Windows raised indirectly come through Model_PropertyChanged, which listens to the
 * list model, any opened VmGuideModel and the default SpiceConsoleModel. Handlers guarded by a
 * null Model.Window do nothing while a dialog is already open.
 */
using System.Windows;
using System.Windows.Input;
using Unity;
using UI.Common;
using VdcDAL;
using System.ComponentModel;
using System.Windows.Controls;

namespace UI.WPFClient {
   
  /// <summary>
  ///   Interaction logic for VmListView.xaml
  /// </summary>
  public partial class VmListView : ListView {

    /// <summary>
    /// Returns null when the base model is not a VmListModel, so handlers below assume a
    /// VmListModel has been assigned.
    /// </summary>
    public VmListModel Model {
      get { return base.Model as VmListModel; }
      set { base.Model = value; }
    }

    /// <summary>
    /// Filled in by Unity property injection; Container, WindowManager and Shell are null until the
    /// view is built through the container.
    /// </summary>
    [Dependency]
    public IUnityContainer Container { get; set; }

    [Dependency]
    public WindowManager WindowManager { get; set; }

    [Dependency]
    public Shell Shell { get; set; }
    

    public VmListView ()
      : base () {
      InitializeComponent ();
    }

    /// <summary>
    /// Moves the PropertyChanged subscription from the old model to the new one, so a replaced
    /// model no longer opens windows here.
    /// </summary>
    protected override void ModelChanging (Model newValue, Model oldValue) {
      base.ModelChanging (newValue, oldValue);
      if (oldValue != null)
        oldValue.PropertyChanged -= Model_PropertyChanged;
      if (newValue != null)
        newValue.PropertyChanged += Model_PropertyChanged;
    }
    
    /// <summary>
    /// Shared by the list model and by child models subscribed to it, so the property is read by
    /// reflection from the sender rather than from Model.
    /// </summary>
    void Model_PropertyChanged (object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == "Window") {
        object model = sender.GetType().GetProperty("Window").GetValue(sender, null);
        WindowView view = null;
        // A guide model gets this same handler attached, so windows it raises in turn also open
        // here.
        if (model is VmGuideModel) {
          view = Container.Resolve<VmGuideView>();
          (model as VmGuideModel).PropertyChanged += Model_PropertyChanged;
        } else if (model is DiskModel) {
          view = Container.Resolve<DiskView>();
        } else if (model is VmInterfaceModel) {
          view = Container.Resolve<VmInterfaceView>();
        } else if (model is ConfirmationModel && sender is SpiceConsoleModel) {
          view = Container.Resolve<ConfirmationView>();
        }

        if (view != null) {
          // The view is registered before its model is assigned, the same order the button
          // handlers use.
          WindowManager.AddWindow(view);
          view.Model = model;
        }
      } else if (e.PropertyName == "ConsequentWindow") {
        object model = sender.GetType().GetProperty("ConsequentWindow").GetValue(sender, null);
        WindowView view = null;
        // Any ConsequentWindow change opens an export confirmation, whatever the sender's type.
        view = Container.Resolve<ExportConfirmationView>();

        WindowManager.AddWindow(view);
        view.Model = model;
      } else if (e.PropertyName == "DefaultConsoleModel") {
        SpiceConsoleModel scm = Model.DefaultConsoleModel as SpiceConsoleModel;
        if (scm != null) {
            // Removing first keeps repeated DefaultConsoleModel notifications from attaching the
            // handler twice to the same console model.
            scm.PropertyChanged -= Model_PropertyChanged;
            scm.PropertyChanged += Model_PropertyChanged;
        }
      }
    }

    private void NewServerButton_Click (object sender, RoutedEventArgs e) {
      // A non-null Window means a dialog is already open; the click is ignored until it closes.
      if (Model.Window == null) {
        // Executing the command is what fills Model.Window, which the new view is then bound to.
        Model.NewServerCommand.Execute ();
        var window = Container.Resolve<ServerView>();
        WindowManager.AddWindow (window);
        window.Model = Model.Window;
      }
    }

    private void NewDesktopButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.NewDesktopCommand.Execute ();
        var window = Container.Resolve<DesktopView>();
        WindowManager.AddWindow (window);
        window.Model = Model.Window;
      }
    }

    private void EditButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.EditCommand.Execute();
        VmModel vmModel = (VmModel)Model.Window;
        // Server VMs open ServerView and every other VmType opens DesktopView; the cast gives both
        // branches the common WindowView type.
        WindowView window = (vmModel.VmType != VmType.Server ? Container.Resolve<DesktopView>() : (WindowView) Container.Resolve<ServerView>());
        WindowManager.AddWindow (window);
        window.Model = vmModel;
      }
    }

    private void RemoveButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.RemoveCommand.Execute ();
        var window = Container.Resolve<RemoveView>();
        WindowManager.AddWindow (window);
        window.Model = Model.Window;
      }
    }

    private void StopButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.StopCommand.Execute ();
        var window = Container.Resolve<ConfirmationView>();
        WindowManager.AddWindow (window);
        window.Model = Model.Window;
      }
    }

    private void ShutdownButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.ShutdownCommand.Execute ();
        var window = Container.Resolve<ConfirmationView>();
        WindowManager.AddWindow (window);
        window.Model = Model.Window;
      }
    }

    /// <summary>
    /// The routed New command always creates a server, not a desktop.
    /// </summary>
    private void NewCommand_Executed (object sender, ExecutedRoutedEventArgs e) {
      NewServerButton_Click (sender, e);
    }

    private void EditCommand_CanExecute (object sender, CanExecuteRoutedEventArgs e) {
      // Enabling follows the model command's own permission check.
      e.CanExecute = Model.EditCommand.IsExecutionAllowed;
    }

    private void EditCommand_Executed (object sender, ExecutedRoutedEventArgs e) {
      EditButton_Click (sender, e);
    }

    private void RemoveCommand_CanExecute (object sender, CanExecuteRoutedEventArgs e) {
      e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
    }

    private void RemoveCommand_Executed (object sender, ExecutedRoutedEventArgs e) {
      RemoveButton_Click (sender, e);
    }

    private void MigrateButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.MigrateCommand.Execute();
        var window = Container.Resolve<MigrateView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void NewTemplateButton_Click(object sender, RoutedEventArgs e)
    {
      if (Model.Window == null) {
        Model.NewTemplateCommand.Execute();
        var window = Container.Resolve<NewTemplateView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void RunOnceButton_Click(object sender, RoutedEventArgs e)
    {
      if (Model.Window == null) {
        Model.RunOnceCommand.Execute();
        var window = Container.Resolve<RunOnceView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void ExportButton_Click(object sender, RoutedEventArgs e)
    {
        Model.ExportCommand.Execute();
        var window = Container.Resolve<ExportVmView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
    }

    private void MoveButton_Click(object sender, RoutedEventArgs e)
    {
      if (Model.Window == null) {
        Model.MoveCommand.Execute();
        var window = Container.Resolve<FindSingleStorageView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void ConnectToConsole_OnClick (object sender, RoutedEventArgs e) {
    }

    private void CustomAction_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        // OriginalSource is the menu item actually clicked, whose DataContext carries the chosen
        // custom action.
        MenuItem menuItem = (MenuItem) e.OriginalSource;
        CustomActionModel customActionModel = (CustomActionModel) menuItem.DataContext;
        // The action's command is expected to set Model.Window to a confirmation model for the
        // view opened next.
        customActionModel.ExecuteCommand.Execute();
        var window = Container.Resolve<ConfirmationView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void AssignTagsButton_Click (object sender, RoutedEventArgs e) {
      if (Model.Window == null) {
        Model.AssignTagsCommand.Execute();
        var window = Container.Resolve<AssignTagsView>();
        WindowManager.AddWindow(window);
        window.Model = Model.Window;
      }
    }

    private void ChangeCD_OnSubmenuOpened (object sender, RoutedEventArgs e) {
      // Reloads the ISO image list each time the submenu opens, so entries reflect the current
      // state.
      Model.RetrieveIsoImagesCommand.Execute();
    }

    private void ChangeCDButton_Click (object sender, RoutedEventArgs e) {
      // Each submenu item is bound to its own ChangeCDModel, which performs the change without
      // opening a window.
      MenuItem mi = (MenuItem) e.OriginalSource;
      ChangeCDModel m = (ChangeCDModel) mi.DataContext;
      m.ExecuteCommand.Execute();
    }

    private void GuideMeButton_Click (object sender, RoutedEventArgs e) {
      // Only an open guide blocks this; other open dialogs do not.
      if (Model.Window != null && Model.Window.GetType () == typeof (VmGuideModel))
        return;
      // Assumes the selected item is a VM; its vm_guid is stored as the guide context before the
      // guide command runs.
      VM m = (VM) Model.SelectedItem;
      Model.GuideContext = m.vm_guid;
      Model.GuideCommand.Execute();
    }
  }
}
