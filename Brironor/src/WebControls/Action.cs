/*
 * Describes a command that a UI element can offer: its name, display name, type, availability,
 * client script and enabled state. Handlers subscribe to Do and are invoked through RaiseDo, and
 * ResetDo drops them all. Changing Enabled raises PropertyChanged, which lets views such as
 * DetailsBox update their buttons. View state persists only the enabled flag, and the subclasses
 * preset Name and Available.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace Brironor.WebControls
{
    [Serializable]
    public class Action : IStateManager, INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// Name used until one is assigned.
        /// </summary>
        public const string UnknownAction = "Unknown";
        public const string NewAction = "New";
        public const string EditAction = "Edit";
        public const string DeleteAction = "Delete";
        #endregion

        #region Events
        public event EventHandler<ActionEventArgs> Do;
        #endregion
        
        #region Constructor
        public Action() {} 
        #endregion
        #region Public Properties
        /// <summary>
        /// Name of action, used by action-slave to match between regular "do"
        /// event and Synchronous do event
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public ActionAvailability Available
        {
            get { return available; }
            set { available = value; }
        }
        /// <summary>
        /// Enable or disable the UI element representing the action.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            // Raises PropertyChanged only when the value actually changes, so setting the current
            // value again notifies nobody.
            set 
            {
                if (enabled != value)
                {
                    enabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
                }
            }
        }
        /// <summary>
        /// Client side script executing this element's do procedure.
        /// </summary>
        public string OnClientDo
        {
            get { return onClientDo; }
            set { onClientDo = value; }
        }
        /// <summary>
        /// Display name is used for menu, context menu etc.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        public DetailsActionType ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }
        #endregion

        #region IStateManager Members
        private string name = UnknownAction;
        private bool enabled = true;
        private string onClientDo;
        private string displayName;
        private DetailsActionType actionType;

        /// <summary>
        /// Always false and TrackViewState does nothing; ScriptIgnore keeps this property out of
        /// JavaScriptSerializer output.
        /// </summary>
        [ScriptIgnore]
        public bool IsTrackingViewState
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Expects the one-element ArrayList built by SaveViewState and restores Enabled from it
        /// directly, without raising PropertyChanged.
        /// </summary>
        public virtual void LoadViewState(object state)
        {
            ArrayList viewState = state as ArrayList;
            enabled = (bool)viewState[0];
        }
        /// <summary>
        /// Saves only the enabled flag; name, availability and the other properties are not part of
        /// the state.
        /// </summary>
        public virtual object SaveViewState()
        {
            ArrayList viewState = new ArrayList();
            viewState.Add(enabled);
            return viewState;
        }
        public virtual void TrackViewState() {}
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Public Methods
        public void RaiseDo(object sender, ActionEventArgs e)
        {
            if (Do != null)
            {
                Do(sender, e);
            }
        }
        /// <summary>
        /// Clears every Do subscriber at once, so RaiseDo then calls nobody.
        /// </summary>
        public void ResetDo()
        {
            Do = null;
        }
        #endregion
        #region Non-public Methods
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion
        #region Fields

        /// <summary>
        /// Read and written only through Available; it is not included in view state.
        /// </summary>
        ActionAvailability available;
        #endregion
    }
    [Serializable]
    public class ActionNew : Action
    {
        /// <summary>
        /// Available in every case, named New.
        /// </summary>
        public ActionNew()
        {
            Available = ActionAvailability.Always;
            Name = Action.NewAction;
        }
    }

    [Serializable]
    public class ActionEdit : Action
    {
        public ActionEdit()
        {
            // Edit is offered only for a single selection.
            Available = ActionAvailability.SingleSelection;
            Name = Action.EditAction;
        }
    }
    [Serializable]
    public class ActionDelete : Action
    {
        public ActionDelete()
        {
            // Delete is offered for both single and multiple selection.
            Available = ActionAvailability.Both;
            Name = Action.DeleteAction;
        }
    }
}
