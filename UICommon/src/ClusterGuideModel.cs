/*
 * Runs the cluster guide, which offers a step for adding a host to the cluster. Whenever the
 * entity changes, `UpdateOptions` rebuilds the guide's lists with one add-host action. That action
 * is compulsory while the cluster has no hosts and optional once it has some. Running it hides the
 * guide and opens a `HostModel` dialog locked to this cluster. Its OK command validates the
 * dialog, sends an AddVds action and, on success, closes the dialog, reopens the guide and
 * recomputes the options. `Window` holds the open dialog, which `AddHost`, `OnAddHost` and
 * `Cancel` all share.
 */
using System.Linq;
using VdcDAL;
using VdcCommon.VdcAction;
using Unity;

namespace UI.Common
{
    public class ClusterGuideModel : GuideModel
    {

        /// <summary>
        /// The host dialog that is currently open, or null; `OnAddHost` casts it to `HostModel`, so
        /// it must have been set by `AddHost` first.
        /// </summary>
        private Model window;

        public Model Window
        {
            get { return window; }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Window"));
                }
            }
        }

        /// <summary>
        /// Hides the base property; reading it gives null when the base entity is not a `VDSGroup`,
        /// and `UpdateOptions` then offers no actions.
        /// </summary>
        public new VDSGroup Entity
        {
            get { return base.Entity as VDSGroup; }
            set { base.Entity = value; }
        }

        /// <summary>
        /// These labels serve as both `Name` and `Title` of the guide action, so the step is known
        /// by them.
        /// </summary>
        public readonly string ClusterConfigureHostsAction = "Configure Hosts";
        public readonly string ClusterAddAnotherHostAction = "Add another Host";


        public ClusterGuideModel(IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            UpdateOptions();
        }

        private void UpdateOptions()
        {
            // Both lists are emptied first so that repeated calls, on each entity change and after
            // each added host, do not pile up duplicate actions.
            CompulsoryActions.Clear();
            OptionalActions.Clear();

            if (Entity != null)
            {
                // A single action object is built; only its label and the list it joins depend on
                // the host count.
                var opt = new GuideAction(new System.Action(AddHost));
 
                // The step stays compulsory until the cluster has at least one host.
                var hostCount = DataProvider.GetHostListByCluster(Entity.name).ToList().Count;
                // For example, 0 hosts gives a compulsory "Configure Hosts" step, while 3 hosts
                // gives an optional "Add another Host" step.
                if (hostCount == 0)
                {
                    opt.Name = opt.Title = ClusterConfigureHostsAction;
                    CompulsoryActions.Add(opt);
                }
                else
                {
                    opt.Name = opt.Title = ClusterAddAnotherHostAction;
                    OptionalActions.Add(opt);
                }
               

            }
        }

        private void AddHost()
        {
            // The guide stays hidden while the host dialog is open; `Cancel` reopens it.
            WindowDecorator.SetIsOpen(this, false);

            var model = Container.Resolve<HostModel>();
            // `Window` is assigned before the fields are filled in so that `OnAddHost` and
            // `Cancel` can reach the dialog through it.
            Window = model;

            model.Title = "New Host";
            model.IsNew = true;
            model.SubnetMask.IsAvailable = false;
            model.Port.Value = 54321;
            // The cluster choice holds only this cluster and cannot be changed, so the new host is
            // always placed in the guide's cluster.
            model.Cluster.Options = new[] { Entity };
            model.Cluster.Value = Entity;
            model.Cluster.IsChangeAllowed = false;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[]
            {
                new UICommand(new System.Action(OnAddHost)){Title="OK",IsDefault=true},
                new UICommand(new System.Action(Cancel)){Title="Cancel",IsCancel=true}
            });
        }

        private void OnAddHost()
        {
            var window = (HostModel)Window;
            // On failed validation the dialog stays open and nothing is sent.
            if (!window.Validate())
            {
                return;
            }

            // The power-management user, password and type are filled in only when `IsPm` is
            // checked; otherwise they are sent as null.
            var p = new AddVdsActionParameters(
                new VdsStatic
                {
                    vds_name = (string)window.Name.Value,
                    host_name = (string)window.Host.Value,
                    ManagmentIp = (string)window.ManagementIp.Value,
                    port = window.Port.ValueAsInt32(),
                    subnet_mask = (string)window.SubnetMask.Value,
                    vds_group_id = window.Cluster.ValueAs<VDSGroup>().ID,
                    pm_enabled = window.IsPm.ValueAsBoolean(),
                    pm_user = window.IsPm.ValueAsBoolean()? window.PmUserName.ValueAs<string>() : null,
                    pm_password = window.IsPm.ValueAsBoolean() ? window.PmPassword.ValueAs<string>() : null,
                    pm_type = window.IsPm.ValueAsBoolean() ? window.PmType.ValueAs<string>() : null
                }, 
                window.RootPassword.ValueAs<string>(), 
                window.GetFencingOptions());
            var result = VdcFrontend.Frontend.RunAction(VdcActionType.AddVds, p);

            // A null or failed result leaves the dialog open, so the user can correct the input
            // and press OK again.
            if (result != null && result.Succeeded)
            {
                // `Cancel` closes the dialog and reopens the guide; `PostAction` then recomputes
                // the options, so the now non-zero host count moves the step to the optional list.
                Cancel();
                PostAction();
            }
        }

        private void PostAction()
        {
            WindowDecorator.SetIsOpen(this, true);
            UpdateOptions();
        }

        /// <summary>
        /// With no open window this does nothing, and the guide's open state is left as it is.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
                WindowDecorator.SetIsOpen(this, true);
            }
        }

    }
}
