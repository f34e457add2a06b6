/*
 * Base view model for a console tied to a VM entity. It binds ConnectCommand to the abstract
 * Connect that subclasses supply. IsConnected raises a change notification only when its value
 * actually changes. The UpdateActionAvailability hook reruns whenever the entity is replaced or
 * the entity's "status" property changes, so subclasses can enable or disable their commands
 * there.
 */
using Unity;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public abstract class ConsoleModel : EntityModel
    {
        private bool isConnected;

        public UICommand ConnectCommand { get; private set; }

        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsConnected"));
                }
            }
        }

        /// <summary>
        /// Typed view over the base entity; an entity that is not a VM reads back as null through
        /// the as-cast.
        /// </summary>
        public new VM Entity
        {
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        protected ConsoleModel(IUnityContainer container)
            : base(container)
        {
            ConnectCommand = new UICommand(Connect);
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            UpdateActionAvailability();
        }

        /// <summary>
        /// Only a change to "status" re-evaluates command availability; every other property name
        /// goes to the base handler alone.
        /// </summary>
        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "status":
                    UpdateActionAvailability();
                    break;
            }
        }

        protected abstract void Connect();

        /// <summary>
        /// Empty by default, so a console with no override keeps its commands as they are.
        /// </summary>
        protected virtual void UpdateActionAvailability()
        {

        }
    }
}
