/*
 * Renders one virtual machine as a templated composite control whose content, button states,
 * tooltips and texts all follow the State value kept in view state. CreateChildControls
 * instantiates the template that matches State, then finds buttons and placeholders by their
 * configured IDs to set enabled flags, tooltips, the title, the host icon and command names.
 * Clicks on those buttons bubble up as commands, and OnBubbleEvent turns them into Connect,
 * Disconnect, Start, Resume, Stop, Pin or Unpin events chosen by the current State. In PreRender
 * the pin button is configured from a back-end query. After a connect, a hidden field is
 * registered, and LoadPostData parses its posted JSON into callInfo for the next disconnect.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Collections.Specialized;
using TalmeNo.WebUtils;

namespace Brironor.WebControls
{
	/// <summary>
	/// Implements IPostBackDataHandler only to read the client-state hidden field.
	/// Page.RegisterRequiresPostBack in OnPreRender makes the page call LoadPostData on every
	/// postback.
	/// </summary>
	public class VmView : CompositeControl, IPostBackDataHandler
	{

		#region Members

		/// <summary>
		/// Fixed IDs that SetInnerText looks for inside the instantiated template: the link in the
		/// Connected state and the label in other states. If the template lacks them, or they are
		/// of another type, nothing is set.
		/// </summary>
		private string showLinkID = "showLink";
		protected string innerTextLabelID = "lblInnerText";
		/// <summary>
		/// IDs of controls that live inside the state templates. They are resolved with FindControl
		/// only after InstantiateTemplates, so they must match IDs in whichever template the
		/// current State selects.
		/// </summary>
		private string titlePlaceHolderID;
		private string imagePlaceHolderID;
		private string imagePlaceHolderPowerclientID;
		private string connectButtonID;
		private string hiddenConnectButtonID;
		private string powerButtonID;
		private string dedicatedButtonID;
		/// <summary>
		/// One template per state. InstantiateTemplates picks a single one, and Suspended reuses
		/// notRunningTemplate. A template left null produces no content for that state.
		/// </summary>
		private ITemplate notRunningTemplate = null;
		private ITemplate connectedTemplate = null;
		private ITemplate runningTemplate = null;
		private ITemplate runningWithoutProtocolsTemplate = null;
		private ITemplate poweringUpTemplate = null;
		private ITemplate pausedTemplate = null;
		private ITemplate notAvailableTemplate = null;
		private ITemplate poweringDownTemplate = null;
		private ITemplate extensionTemplate = null;
		/// <summary>
		/// Title length limit used by SetTitle through GetFirstCharacters; longer titles are cut
		/// and get "..." appended.
		/// </summary>
		private int MAX_TITLE_CHARACTERS = 15;
		private string title;
		private string titleIconPath;
		/// <summary>
		/// When set, this is the host the page is treated as running on, and its vds_id is compared
		/// with the VM's hosts. When null, getDedicatedVmProps and getPowerClientProps take their
		/// non-local branches.
		/// </summary>
		private VdcDAL.VDS _powerClient = null;
		/// <summary>
		/// Written by getPowerClientProps during SetTitle and exposed through read-only properties.
		/// An empty icon path means SetTitle adds no host icon.
		/// </summary>
		private string powerClientIconPath;
		private string powerClientAlt;
		/// <summary>
		/// Pin-button appearance, computed by getDedicatedVmProps in OnPreRender and then applied
		/// by SetDedicatedVmButtons. dedicatedVmFunc becomes the button's CommandName ("Pin" or
		/// "Unpin"), and dedicatedBtnDisabled both disables the button and blocks OnPin and
		/// OnUnpin.
		/// </summary>
		private string dedicatedVmIconPath;
		private string dedicatedVmIconPathRollover;
		private string dedicatedVmIconPathClick;
		private string dedicatedVmAlt;
		private string dedicatedVmFunc;
		private bool dedicatedBtnDisabled = false;
		private string description;
		private string extensionContainerID;

		/// <summary>
		/// Set by OnBubbleEvent when a connect is raised. It is read in OnPreRender of the same
		/// request, which runs after bubbled events, to register the client-state hidden field.
		/// </summary>
		private bool registerClientStateField = false;
		/// <summary>
		/// Connection details posted back in the client-state field. LoadPostData replaces the
		/// whole dictionary, and the Disconnect branch of OnBubbleEvent reads the keys
		/// "resultCode", "protocolID" and "hostName", falling back to defaults when a key is
		/// absent.
		/// </summary>
		private IDictionary<string, object> callInfo = new Dictionary<string, object>();

		private Guid? guestCurUserId = null;
		private string guestCurUserName = null;
		private string guestSession = null;


		/// <summary>
		/// Gates for the power button in SetButtons: powerOffEnabled applies while the VM is up,
		/// starting or paused, and PowerOnEnabled applies otherwise. Both default to false and are
		/// not kept in view state, so they must be set on each request before children are created,
		/// or the power button ends up disabled.
		/// </summary>
		private bool powerOnEnabled;
        private bool powerOffEnabled;
       

		#endregion
		#region Events

		/// <summary>
		/// Raised from OnBubbleEvent through the protected On* methods, except ConfigureClicked,
		/// which Configure raises. RestoreImage has a raiser here but no command that triggers it.
		/// </summary>
		public event EventHandler<ConsoleConnectEventArgs> Connect = null;
		public event EventHandler<ConsoleDisconnectEventArgs> Disconnect = null;
		public event EventHandler<EventArgs> Start = null;
		public event EventHandler<EventArgs> Stop = null;
		public event EventHandler<EventArgs> Resume = null;
		public event EventHandler<EventArgs> RestoreImage = null;
		public event EventHandler<OptionsOpenerEventArgs> ConfigureClicked = null;
		public event EventHandler<EventArgs> Pin = null;
		public event EventHandler<EventArgs> Unpin = null;

		#endregion
		#region Properties

		#region Templates

		/// <summary>
		/// Templates are inner markup properties. TemplateContainer names VmView as the container,
		/// so data-binding expressions inside them see this control as Container.
		/// </summary>
		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate ExtensionTemplate
		{
			get { return extensionTemplate; }
			set { extensionTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate PoweringUpTemplate
		{
			get { return poweringUpTemplate; }
			set { poweringUpTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate PausedTemplate
		{
			get { return pausedTemplate; }
			set { pausedTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate RunningTemplate
		{
			get { return runningTemplate; }
			set { runningTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate RunningWithoutProtocolsTemplate
		{
			get { return runningWithoutProtocolsTemplate; }
			set { runningWithoutProtocolsTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate NotRunningTemplate
		{
			get { return notRunningTemplate; }
			set { notRunningTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate ConnectedTemplate
		{
			get { return connectedTemplate; }
			set { connectedTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate NotAvailableTemplate
		{
			get { return notAvailableTemplate; }
			set { notAvailableTemplate = value; }
		}

		[Browsable(false),
		DefaultValue(typeof(ITemplate), ""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public ITemplate PoweringDownTemplate
		{
			get { return poweringDownTemplate; }
			set { poweringDownTemplate = value; }
		}

		[Browsable(false),
		DefaultValue((string)null),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public Guid? GuestCurUserId
		{
			get { return guestCurUserId; }
			set { guestCurUserId = value; }
		}

		[Browsable(false),
		DefaultValue(""),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(VmView))]
		public string GuestCurUserName
		{
			get { return guestCurUserName; }
			set { guestCurUserName = value; }
		}

		[Browsable(false),
		DefaultValue("")]
		public string GuestSession
		{
			get { return guestSession; }
			set { guestSession = value; }
		}


		#endregion

		#region DOM IDs

		[DefaultValue(""), Category("Appearance")]
		public string TitlePlaceHolderID
		{
			get { return titlePlaceHolderID; }
			set { titlePlaceHolderID = value; }
		}

		[DefaultValue(""), Category("Appearance")]
		public string ImagePlaceHolderID
		{
			get { return imagePlaceHolderID; }
			set { imagePlaceHolderID = value; }
		}

		/// <summary>
		/// Any non-null value, even an empty string, makes SetTitle run the host query in
		/// getPowerClientProps on each child-control build. A null value skips it.
		/// </summary>
		[DefaultValue(""), Category("Appearance")]
		public string ImagePlaceHolderPowerclientID
		{
			get { return imagePlaceHolderPowerclientID; }
			set { imagePlaceHolderPowerclientID = value; }
		}

		/// <summary>
		/// Names the control that receives ExtensionTemplate. The lookup happens after the state
		/// template is instantiated, so this control has to come from that template.
		/// </summary>
		[DefaultValue(""), Category("Appearance")]
		public string ExtensionContainerID
		{
			get { return extensionContainerID; }
			set { extensionContainerID = value; }
		}

		#endregion
		#region VmStates

		/// <summary>
		/// The setter calls RecreateChildControls, so the template and buttons are rebuilt for the
		/// new state at once. Properties that CreateChildControls reads, such as templates, button
		/// IDs, enable flags and Title, should already be set when State is assigned.
		/// </summary>
		[DefaultValue(VmViewState.NotRunning), Category("Appearance")]
		public virtual VmViewState State
		{
			get
			{
				object o = ViewState["State"];
				if (o != null)
				{
					return (VmViewState)o;
				}
				return VmViewState.NotRunning;
			}

			set
			{
				ViewState["State"] = value;
				RecreateChildControls();
			}
		}

		/// <summary>
		/// This and the following VM properties are kept in ViewState and survive postbacks. The
		/// plain-field properties (templates, IDs, Title, icons, enable flags) do not, and must be
		/// set on each request.
		/// </summary>
		[Category("Behavior"), DefaultValue("")]
		public string VmName
		{
			get
			{
				object o = ViewState["VmName"];
				if (o != null)
				{
					return (string)o;
				}
				return string.Empty;
			}

			set
			{
				ViewState["VmName"] = value;
			}
		}

		[Category("Behavior"), DefaultValue("")]
		public string HostIP
		{
			get
			{
				object o = ViewState["HostIP"];
				if (o != null)
				{
					return (string)o;
				}
				return string.Empty;
			}

			set
			{
				ViewState["HostIP"] = value;
			}
		}

		/// <summary>
		/// Defaults to DisplayType.vnc when nothing has been stored.
		/// </summary>
		public VdcDAL.DisplayType DisplayTypeOnLastRun
		{
			get
			{
				object o = ViewState["DisplayTypeOnLastRun"];
				if (o != null)
				{
					return (VdcDAL.DisplayType)o;
				}
				return VdcDAL.DisplayType.vnc;
			}

			set
			{
				ViewState["DisplayTypeOnLastRun"] = value;
			}
		}

		/// <summary>
		/// Defaults to 1 monitor when nothing has been stored.
		/// </summary>
		public int NumOfMonitors
		{
			get
			{
				object o = ViewState["NumOfMonitors"];
				if (o != null)
				{
					return (int)o;
				}
				return 1;
			}

			set
			{
				ViewState["NumOfMonitors"] = value;
			}
		}

		[Category("Behavior"), DefaultValue(0)]
		public int Port
		{
			get
			{
				object o = ViewState["Port"];
				if (o != null)
				{
					return (int)o;
				}
				return 0;
			}

			set
			{
				ViewState["Port"] = value;
			}
		}

		/// <summary>
		/// Defaults to UNASSIGNED when nothing has been stored.
		/// </summary>
		[Category("Behavior"), DefaultValue("")]
		public VmViewMachineType MachineType
		{
			get
			{
				object o = ViewState["MachineType"];
				if (o != null)
				{
					return (VmViewMachineType)o;
				}
				return VmViewMachineType.UNASSIGNED;
			}

			set
			{
				ViewState["MachineType"] = value;
			}
		}

		[Category("Behavior"), DefaultValue("")]
		public string VmHost
		{
			get
			{
				object o = ViewState["VmHost"];
				if (o != null)
				{
					return (string)o;
				}
				return string.Empty;
			}

			set
			{
				ViewState["VmHost"] = value;
			}
		}

		#endregion
		#region Title

		/// <summary>
		/// The full title is kept here. SetTitle shows at most MAX_TITLE_CHARACTERS of it, and
		/// Description becomes the tooltip.
		/// </summary>
		[DefaultValue(""), Category("Appearance")]
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public string TitleIconPath
		{
			get { return titleIconPath; }
			set { titleIconPath = value; }
		}

		public VdcDAL.VDS PowerClient
		{
			get { return _powerClient; }
			set { _powerClient = value; }
		}

		/// <summary>
		/// Valid only after SetTitle has run getPowerClientProps during child creation; before that
		/// it is null.
		/// </summary>
		public string PowerclientIconPath
		{
			get { return powerClientIconPath; }
		}

		public string PowerclientAlt
		{
			get { return powerClientAlt; }
		}

		public string DedicatedVmIconPath
		{
			get { return dedicatedVmIconPath; }
			set { dedicatedVmIconPath = value; }
		}

		public string DedicatedVmIconPathClick
		{
			get { return dedicatedVmIconPathClick; }
			set { dedicatedVmIconPathClick = value; }
		}

		public string DedicatedVmIconPathRollover
		{
			get { return dedicatedVmIconPathRollover; }
			set { dedicatedVmIconPathRollover = value; }
		}

		public string DedicatedVmAlt
		{
			get { return dedicatedVmAlt; }
			set { dedicatedVmAlt = value; }
		}

		[DefaultValue(""), Category("Appearance")]
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		#endregion

		[DefaultValue(""), Category("Behavior")]
		public string ConnectButtonID
		{
			get { return connectButtonID; }
			set { connectButtonID = value; }
		}

		[DefaultValue(""), Category("Behavior")]
		public string HiddenConnectButtonID
		{
			get { return hiddenConnectButtonID; }
			set { hiddenConnectButtonID = value; }
		}

		[DefaultValue(""), Category("Behavior")]
		public string PowerButtonID
		{
			get { return powerButtonID; }
			set { powerButtonID = value; }
		}

		[Category("Behavior"), DefaultValue("")]
		public string DedicatedButtonID
		{
			get { return dedicatedButtonID; }
			set { dedicatedButtonID = value; }
		}

		/// <summary>
		/// Derived from the control ID, for example ID "vm1" gives "clientState_vm1". Both the
		/// hidden-field registration and LoadPostData use this name, so they stay in step.
		/// </summary>
		[Category("Behavior")]
		public string ClientStateFieldID
		{
			get { return "clientState_" + ID; }
		}

		/// <summary>
		/// Returns an empty string when nothing has been stored.
		/// </summary>
		public string SelectedProtocolID
		{
			get
			{
				object o = ViewState["SelectedProtocolID"];
				if (o == null)
				{
					return string.Empty;
				}

				return (string)ViewState["SelectedProtocolID"];
			}

			set
			{
				ViewState["SelectedProtocolID"] = value;
			}
		}

		/// <summary>
		/// When nothing is stored, a new empty dictionary is returned without being saved. Adding
		/// entries to that result is lost; assign a dictionary through the setter instead.
		/// </summary>
		public Dictionary<string, string> SupportedProtocols
		{
			get
			{
				object o = ViewState["SupportedProtocolNames"];
				if (o == null)
				{
					return new Dictionary<string, string>();
				}

				return (Dictionary<string, string>)ViewState["SupportedProtocolNames"];
			}

			set
			{
				ViewState["SupportedProtocolNames"] = value;
			}
		}

		/// <summary>
		/// Returns null, not an empty string, when nothing has been stored.
		/// </summary>
		public string DefaultProtocol
		{
			get
			{
				return ((string)ViewState["DefaultProtocol"]);
			}

			set
			{
				ViewState["DefaultProtocol"] = value;
			}
		}

		public bool PowerOnEnabled
		{
			get { return powerOnEnabled; }
			set { powerOnEnabled = value; }
		}

		public bool PowerOffEnabled
		{
			get { return powerOffEnabled; }
			set { powerOffEnabled = value; }
		}


		#endregion

		#region Methods

		/// <summary>
		/// Public entry point for page code to raise ConfigureClicked with the chosen protocol ID;
		/// nothing happens without a handler.
		/// </summary>
		public void Configure(string protocolID)
		{
			if (ConfigureClicked != null)
			{
				ConfigureClicked(this, new OptionsOpenerEventArgs(protocolID));
			}
		}

		/// <summary>
		/// Order matters. The template must exist before buttons and placeholders can be found.
		/// SetButtons must settle Enabled before SetTexts, because tooltips are applied only to
		/// enabled buttons. Command names are wired last, on the final controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();

			// In the designer the control stays empty, because the templates are not instantiated
			// there.
			if (DesignMode)
			{
				return;
			}

			InstantiateTemplates();

			SetButtons();

			SetTitle();

			SetTexts();

			WireEventsOnButtons();

			base.CreateChildControls();
		}

		/// <summary>
		/// Maps State to a single template. A state without a matching case, or with a null
		/// template, leaves only the extension content, if any.
		/// </summary>
		protected virtual void InstantiateTemplates()
		{
			ITemplate template = null;

			switch (State)
			{
				case VmViewState.Connected:
					template = ConnectedTemplate;
					break;
				case VmViewState.Running:
					template = RunningTemplate;
					break;
				case VmViewState.RunningWithoutProtocols:
					template = RunningWithoutProtocolsTemplate;
					break;
				case VmViewState.NotRunning:
					template = NotRunningTemplate;
					break;
				case VmViewState.PoweringUp:
					template = PoweringUpTemplate;
					break;
				case VmViewState.Paused:
					template = PausedTemplate;
					break;
				// Suspended shares the NotRunning markup; GetInnerTextByState and OnBubbleEvent
				// likewise treat it as not running.
				case VmViewState.Suspended:
					template = NotRunningTemplate;
					break;
				case VmViewState.NotAvailable:
					template = notAvailableTemplate;
					break;
				case VmViewState.PoweringDown:
					template = poweringDownTemplate;
					break;
			}

			if (template != null)
			{
				template.InstantiateIn(this);
			}

			// The extension is added only when both the template and the container ID are given.
			// The container is searched after the state template exists, so it is found inside
			// that template.
			if (ExtensionTemplate != null && !string.IsNullOrEmpty(ExtensionContainerID))
			{
				this.ExtensionTemplate.InstantiateIn(FindControl(ExtensionContainerID));
			}
		}

		/// <summary>
		/// Can only disable the power button, never enable it. A button disabled in markup stays
		/// disabled whatever the flags say.
		/// </summary>
		protected virtual void SetButtons()
		{
			if (!string.IsNullOrEmpty(PowerButtonID))
			{
				Control c = FindControl(PowerButtonID);
				// A configured power button ID that is missing from the current template, or is
				// not an ImageButton, is treated as a configuration error and throws.
				if (c == null || !(c is ImageButton))
				{
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", PowerButtonID));
				}

				ImageButton ib = c as ImageButton;

                // Paused counts as "up" here, so it uses powerOffEnabled, even though SetToolTips
                // and OnBubbleEvent treat a Paused click as Resume.
                if (State == VmViewState.Connected || State == VmViewState.Running
                    || State == VmViewState.RunningWithoutProtocols
                    || State == VmViewState.PoweringUp || State == VmViewState.Paused)
                {
                    ib.Enabled = ib.Enabled && powerOffEnabled; 	            
                }
                else
                {
                    ib.Enabled = ib.Enabled && PowerOnEnabled;
                }
			}
		}

		/// <summary>
		/// Tooltips first, then the state text. Both depend on controls that InstantiateTemplates
		/// and SetButtons have already prepared.
		/// </summary>
		protected void SetTexts()
		{
			SetToolTips();

			SetInnerText();
		}

		/// <summary>
		/// Connected fills the show link, and Running sets no text at all. Every other state writes
		/// GetInnerTextByState into the label, and for RunningWithoutProtocols that writes an empty
		/// string.
		/// </summary>
		protected virtual void SetInnerText()
		{
			if (State == VmViewState.Connected)
			{
				Control c = this.FindControl(showLinkID);
				if (c != null && c is LinkButton)
				{
					(c as LinkButton).Text = GlobalResourcesHandler.GetCommon("VM_VIEW_SHOW_TEXT");
				}
			}
			else if (State != VmViewState.Running)
			{
				Control c = this.FindControl(innerTextLabelID);
				if (c != null && c is Label)
				{
					(c as Label).Text = GetInnerTextByState();
				}
			}
		}

		/// <summary>
		/// Tooltips go only on enabled buttons, which is why SetButtons must run first. A disabled
		/// power button keeps whatever tooltip the template gave it.
		/// </summary>
		protected virtual void SetToolTips()
		{
			if (!string.IsNullOrEmpty(PowerButtonID))
			{
				Control c = FindControl(PowerButtonID);
				if (c == null || !(c is ImageButton))
				{
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", PowerButtonID));
				}

				ImageButton ib = c as ImageButton;
				if (ib.Enabled)
				{
					// The tooltip choice mirrors the Power command mapping in OnBubbleEvent: up or
					// starting states stop the VM, Paused resumes it, and the rest start it.
					if (State == VmViewState.Connected || State == VmViewState.Running || State == VmViewState.RunningWithoutProtocols || State == VmViewState.PoweringUp)
					{
						ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_POWER_OFF_TOOL_TIP");
						ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_POWER_OFF_TOOL_TIP");
					}
					else if (State == VmViewState.Paused)
					{
						ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_RESUME_TOOL_TIP");
						ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_RESUME_TOOL_TIP");
					}
					else
					{
						ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_POWER_ON_TOOL_TIP");
						ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_POWER_ON_TOOL_TIP");
					}
				}
			}

			if (!string.IsNullOrEmpty(ConnectButtonID))
			{
				Control c = FindControl(ConnectButtonID);
				if (c == null || !(c is ImageButton))
				{
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", ConnectButtonID));
				}

				ImageButton ib = c as ImageButton;
				if (ib.Enabled)
				{
					if (State == VmViewState.Connected)
					{
						ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_DISCONNECT_TOOL_TIP");
						ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_DISCONNECT_TOOL_TIP");
					}
					else
					{
						ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_CONNECT_TOOL_TIP");
						ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_CONNECT_TOOL_TIP");
					}
				}
				else if (State == VmViewState.RunningWithoutProtocols)
				{
					// In the RunningWithoutProtocols state a disabled connect button is re-enabled
					// only so its tooltip shows. The default cursor and the client script that
					// returns false keep a click from posting back.
					ib.Enabled = true;
					ib.Style["cursor"] = "default";
					ib.OnClientClick = "this.blur(); event.returnValue = false; return false;";
					ib.AlternateText = GlobalResourcesHandler.GetCommon("VM_VIEW_CONNECT_DISABLED_NO_PROTOCOLS_TOOLTIP");
					ib.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_VIEW_CONNECT_DISABLED_NO_PROTOCOLS_TOOLTIP");
				}
			}
		}

		/// <summary>
		/// Covers only the states that have a status label. Connected, Running and
		/// RunningWithoutProtocols fall through and return an empty string.
		/// </summary>
		private string GetInnerTextByState()
		{
			string innerText = string.Empty;

			switch (State)
			{
				case VmViewState.NotRunning:
				case VmViewState.Suspended:
					innerText = GlobalResourcesHandler.GetCommon("VM_VIEW_NOT_RUNNING_TEXT");
					break;
				case VmViewState.Paused:
					innerText = GlobalResourcesHandler.GetCommon("VM_VIEW_PAUSED_TEXT");
					break;
				case VmViewState.PoweringUp:
					innerText = GlobalResourcesHandler.GetCommon("VM_VIEW_POWERING_UP_TEXT");
					break;
				case VmViewState.NotAvailable:
					innerText = GlobalResourcesHandler.GetCommon("VM_VIEW_NOT_AVAILABLE_TEXT");
					break;
				case VmViewState.PoweringDown:
					innerText = GlobalResourcesHandler.GetCommon("VM_VIEW_POWERING_DOWN_TEXT");
					break;
			}

			return innerText;
		}

		/// <summary>
		/// Pin settings are computed here rather than in CreateChildControls, so every child
		/// rebuild earlier in the request reuses the same button before it is styled once.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
            //if this is not a pool view, we assume its a dedicated vm view, check for pinning options
            if (!(this is VmPoolView))
            {
                // Expects the control ID to end with the VM's GUID in its 36-character hyphenated
                // form, for example "vm_" followed by the GUID. A shorter ID makes Substring
                // throw, and a non-GUID suffix makes the Guid constructor throw.
                getDedicatedVmProps(new Guid(ID.Substring(ID.Length - 36)));
                SetDedicatedVmButtons();
            }
			// True only in a request where OnBubbleEvent raised Connect, so the hidden field is
			// emitted right after a connect, with an empty initial value.
			if (registerClientStateField)
			{
				ScriptManager.RegisterHiddenField(this, ClientStateFieldID, string.Empty);
			}

			// Registered on every request, so LoadPostData runs on the next postback whether or
			// not the hidden field was emitted.
			Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Chooses the pin-button icons, alt text, command and disabled flag from two facts:
		/// whether the VM has a dedicated host, and whether PowerClient is set. It queries that
		/// host when it is not the local one. Only the local-client cases with a pin action leave
		/// the button enabled; a failed VM query disables it.
		/// </summary>
		private void getDedicatedVmProps(Guid vm_id)
		{
			VdcCommon.VdcQueries.VdcQueryReturnValue ret = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcCommon.VdcQueries.VdcQueryType.GetVmByVmId, new VdcCommon.VdcQueries.GetVmByVmIdParameters(vm_id));
			if (ret != null && ret.ReturnValue != null && ret.ReturnValue is VdcDAL.VM)
			{
				VdcDAL.VM vm = (VdcDAL.VM)ret.ReturnValue;
				// A null dedicated_vm_for_vds means the VM is not pinned to any host, so it can be
				// pinned only from a local PowerClient.
				if (((VdcDAL.VM)ret.ReturnValue).dedicated_vm_for_vds == null) //-> pool desktop		 
				{
					if (PowerClient != null) // -> local client is a Powerclient
					{
						dedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_off.png";
						dedicatedVmIconPathRollover = "~/App_Themes/Theme1/Images/User/btn_pin_offRollover.png";
						dedicatedVmIconPathClick = "~/App_Themes/Theme1/Images/User/btn_pin_toOnLocal.png";
						dedicatedVmAlt = "Pin Desktop to your Power Client machine (improves overall boot time)";
						dedicatedVmFunc = "Pin";
						dedicatedBtnDisabled = false;
					}
					else //-> local client is not a powerclient
					{
						dedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_notAvailable.png";
						dedicatedVmAlt = "Cannot pin to this client, since you're not running on Power Client";
						dedicatedBtnDisabled = true;
					}
				}
				else
				{
					if (PowerClient != null) // -> local client is a Powerclient
					{
						// Pinned to this same host means the click action becomes Unpin. Pinned
						// elsewhere keeps Pin, which moves the pin to this host.
						if (PowerClient.vds_id == ((VdcDAL.VM)ret.ReturnValue).dedicated_vm_for_vds)
						{
							//local pinned dedicated vm 
							dedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_onLocal.png";
							dedicatedVmIconPathRollover = "~/App_Themes/Theme1/Images/User/btn_pin_onLocalRollover.png";
							dedicatedVmIconPathClick = "~/App_Themes/Theme1/Images/User/btn_pin_toOff.png";
							dedicatedVmAlt = "The VM is pinned to this Power Client, and will automatically start on each boot";
							dedicatedVmFunc = "Unpin";
							dedicatedBtnDisabled = false;
						}
						else //remote pinned dedicated vm
						{
							VdcCommon.VdcQueries.VdcQueryReturnValue ret2 = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsByVdsId, new VdcCommon.VdcQueries.GetVdsByVdsIdParameters(((VdcDAL.VM)ret.ReturnValue).dedicated_vm_for_vds.Value));
							// If the host query returns nothing, the alt text ends with an empty
							// host name instead of failing.
							string vdsname = ret2 == null || ret2.ReturnValue == null ? string.Empty : ((VdcDAL.VDS)ret2.ReturnValue).vds_name;
							dedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_onRemote.png";
							dedicatedVmIconPathRollover = "~/App_Themes/Theme1/Images/User/btn_pin_onRemoteRollover.png";
							dedicatedVmIconPathClick = "~/App_Themes/Theme1/Images/User/btn_pin_toOnLocal.png";
							dedicatedVmAlt = "The Desktop is pinned to auto startup for Power Client " + vdsname;
							dedicatedVmFunc = "Pin";
							dedicatedBtnDisabled = false;
						}
					}
					else //-> local client is not a powerclient
					{
						VdcCommon.VdcQueries.VdcQueryReturnValue ret2 = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsByVdsId, new VdcCommon.VdcQueries.GetVdsByVdsIdParameters(((VdcDAL.VM)ret.ReturnValue).dedicated_vm_for_vds.Value));
						// Without a local PowerClient the button is always disabled. This check
						// only picks which icon and message explain the reason, based on the
						// pinned host's type.
						if (ret2 != null && ret2.ReturnValue != null && ret2.ReturnValue is VdcDAL.VDS && ((VdcDAL.VDS)ret2.ReturnValue).vds_type == VdcDAL.VDSType.PowerClient)
						{
							dedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_onRemote.png";
							dedicatedVmAlt = string.Format("The Desktop is pinned to auto startup on Power Client {0}.\nCannot pin to this Client, since you're not running on Powerclient", (ret2.ReturnValue as VdcDAL.VDS).vds_name);
							dedicatedBtnDisabled = true;
						}
						else //non-powerclient remote pin
						{
							DedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_notAvailable.png";
							dedicatedVmAlt = "Cannot pin to this client, since it is not a power client";
							dedicatedBtnDisabled = true;
						}
					}


				}

			}
			else
			{
				// Reached when the VM query fails or returns something other than a VM; the button
				// is disabled with the not-available icon.
				DedicatedVmIconPath = "~/App_Themes/Theme1/Images/User/btn_pin_notAvailable.png";
				dedicatedVmAlt = "Cannot pin to this client, since it is not a Power Client";
				dedicatedBtnDisabled = true;
			}
		}

		/// <summary>
		/// Sets the host icon and alt text only for a VM whose status is up and that has a
		/// run_on_vds. There are three outcomes: the local PowerClient, a remote PowerClient-type
		/// host, or any other host. Every other case clears both values to empty strings, which
		/// SetTitle reads as "no icon".
		/// </summary>
		private void getPowerClientProps(Guid vm_id) 
        {
            VdcCommon.VdcQueries.VdcQueryReturnValue ret = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcCommon.VdcQueries.VdcQueryType.GetVmByVmId, new VdcCommon.VdcQueries.GetVmByVmIdParameters(vm_id));
            if (ret != null && ret.ReturnValue != null && ret.ReturnValue is VdcDAL.VM)
            {
                VdcDAL.VM vm = (VdcDAL.VM)ret.ReturnValue;
                if (vm.run_on_vds != null && VdcDAL.VM.isStatusUp(((VdcDAL.VM)ret.ReturnValue).status))
                {
                    VdcDAL.VM myVm = (VdcDAL.VM)ret.ReturnValue;
                    if (PowerClient != null)
                    {
                        // A match with the local host returns early, so no second query is made.
                        if (PowerClient.vds_id.Equals(myVm.run_on_vds.Value))
                        {
                            //local host
                            powerClientIconPath = "~/App_Themes/Theme1/Images/ico_power_client_local.png";
                            powerClientAlt = GlobalResourcesHandler.GetCommon("VM_VIEW_RUNNING_LOCAL_POWERCLIENT") + PowerClient.host_name;
                            return;
                        }
                    }

                    // Reuses ret for the host lookup; the VM result is no longer needed because
                    // myVm holds it.
                    ret = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsByVdsId, new VdcCommon.VdcQueries.GetVdsByVdsIdParameters(myVm.run_on_vds.Value));
                    if (ret != null && ret.ReturnValue != null && ret.ReturnValue is VdcDAL.VDS && ((VdcDAL.VDS)ret.ReturnValue).vds_type.Equals(VdcDAL.VDSType.PowerClient))
                    {
                        //remote host
                        powerClientIconPath = "~/App_Themes/Theme1/Images/ico_power_client.png";
                        powerClientAlt = GlobalResourcesHandler.GetCommon("VM_VIEW_RUNNING_REMOTE_POWERCLIENT") + ((VdcDAL.VDS)ret.ReturnValue).host_name;
                        return;
                    }
                    else if (ret != null && ret.ReturnValue is VdcDAL.VDS)
                    {
                        powerClientIconPath = "~/App_Themes/Theme1/Images/ico_NonPower_client.png";
                        powerClientAlt = GlobalResourcesHandler.GetCommon("VM_VIEW_RUNNING_VDS") + ((VdcDAL.VDS)ret.ReturnValue).host_name;
                        return;
                    }
                }
            }
            powerClientIconPath = string.Empty;
            powerClientAlt = string.Empty;
			
		}

		/// <summary>
		/// Each On* raiser invokes its event only when a handler is attached. Subclasses can
		/// override these to run code around the event.
		/// </summary>
		protected virtual void OnRestoreImage(EventArgs e)
		{
			if (RestoreImage != null)
			{
				RestoreImage(this, e);
			}
		}

		protected virtual void OnStop(EventArgs e)
		{
			if (Stop != null)
			{
				Stop(this, e);
			}
		}

		protected virtual void OnConnect(ConsoleConnectEventArgs e)
		{
			if (Connect != null)
			{
				Connect(this, e);
			}
		}

		protected virtual void OnDisconnect(ConsoleDisconnectEventArgs e)
		{
			if (Disconnect != null)
			{
				Disconnect(this, e);
			}
		}

		protected virtual void OnStart(EventArgs e)
		{
			if (Start != null)
			{
				Start(this, e);
			}
		}

		protected virtual void OnResume(EventArgs e)
		{
			if (Resume != null)
			{
				Resume(this, e);
			}
		}

		/// <summary>
		/// Pin and Unpin are also blocked while dedicatedBtnDisabled is true, which is the state
		/// getDedicatedVmProps leaves for every case where pinning is not allowed.
		/// </summary>
		protected virtual void OnPin(EventArgs e)
		{
			if (Pin != null && !dedicatedBtnDisabled)
			{
				Pin(this, e);
			}
		}

		protected virtual void OnUnpin(EventArgs e)
		{
			if (Unpin != null && !dedicatedBtnDisabled)
			{
				Unpin(this, e);
			}
		}

		/// <summary>
		/// The command names set here are the exact strings OnBubbleEvent compares, so the button
		/// clicks reach it as Connect or Power commands. The power and connect buttons are
		/// validated and throw when misconfigured, while the hidden connect button is optional.
		/// </summary>
		protected virtual void WireEventsOnButtons()
		{
			if (!string.IsNullOrEmpty(PowerButtonID))
			{
				Control c = FindControl(PowerButtonID);
				if (c == null || !(c is ImageButton))
				{
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", PowerButtonID));
				}

				((ImageButton)c).CommandName = "Power";
			}

			if (!string.IsNullOrEmpty(ConnectButtonID))
			{
				Control c = FindControl(ConnectButtonID);
				if (c == null || !(c is ImageButton))
				{
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", ConnectButtonID));
				}

				((ImageButton)c).CommandName = "Connect";
			}

			// A hidden Button can trigger the same Connect command, for example from client
			// script; a missing or non-Button control is ignored.
			if (!string.IsNullOrEmpty(HiddenConnectButtonID))
			{
				Control c = FindControl(HiddenConnectButtonID);
				if (c != null && c is Button)
				{
					((Button)c).CommandName = "Connect";
				}
			}
		}

		/// <summary>
		/// Fills three optional placeholders: the title icon, the truncated title label with
		/// Description as its tooltip, and the host icon from getPowerClientProps. Controls are
		/// added, not replaced, so it relies on CreateChildControls having cleared Controls first.
		/// </summary>
		protected virtual void SetTitle()
		{
			Control c = null;
			// A null ImagePlaceHolderID or an empty titleIconPath simply adds no icon.
			if (ImagePlaceHolderID != null)
			{
				c = FindControl(ImagePlaceHolderID);
				if (c != null)
				{
					if (!string.IsNullOrEmpty(titleIconPath))
					{
						Image image = new Image();
						image.ImageUrl = titleIconPath;
						c.Controls.Add(image);
					}
				}
			}

			c = FindControl(TitlePlaceHolderID);
			if (c != null)
			{
				Label titleLabel = new Label();
				// For example, with the limit of 15, "Windows Desktop 01" is shown as "Windows
				// Desktop...", and a null Title yields a label with no text.
				titleLabel.Text = GetFirstCharacters(Title, MAX_TITLE_CHARACTERS);
				if (!string.IsNullOrEmpty(Description))
				{
					titleLabel.ToolTip = Description;
				}

				c.Controls.Add(titleLabel);
			}

            if (ImagePlaceHolderPowerclientID != null)
            {
                // Runs a back-end query each time children are created, including each rebuild
                // triggered by the State setter.
                getPowerClientProps(new Guid(ID.Substring(ID.Length - 36)));
                c = FindControl(ImagePlaceHolderPowerclientID);
                if (c != null)
                {
                    if (PowerclientIconPath != String.Empty)
                    {
                        System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
                        image.ImageUrl = PowerclientIconPath;
                        image.AlternateText = PowerclientAlt;
                        image.Attributes.Add("title", PowerclientAlt);
                        c.Controls.Add(image);
                    }
                }
            }
		}

		/// <summary>
		/// Applies the values computed by getDedicatedVmProps. Only a HoverImageButton is
		/// configured, and a null DedicatedButtonID or a control of another type leaves the page
		/// unchanged.
		/// </summary>
		protected virtual void SetDedicatedVmButtons()
		{
			if (DedicatedButtonID != null)
			{
				Control c = FindControl(DedicatedButtonID);
				if (c != null && c is HoverImageButton)
				{
					(c as HoverImageButton).ImageUrl = dedicatedVmIconPath;
					(c as HoverImageButton).HoverImageUrl = dedicatedVmIconPathRollover;
					(c as HoverImageButton).ClickImageUrl = dedicatedVmIconPathClick;
					(c as HoverImageButton).AlternateText = dedicatedVmAlt;
					(c as HoverImageButton).Attributes.Add("title", dedicatedVmAlt);
					(c as HoverImageButton).CommandName = dedicatedVmFunc;
					if (dedicatedBtnDisabled)
					{
						(c as HoverImageButton).Enabled = false;
					}
					else
					{
						(c as HoverImageButton).Enabled = true;
					}
				}
			}
		}


		/// <summary>
		/// Returns the string unchanged when it is null or at most numOfCharacters long. Otherwise
		/// it keeps the first numOfCharacters characters and appends "...", so the result can be up
		/// to three characters longer than the limit.
		/// </summary>
		private string GetFirstCharacters(string str, int numOfCharacters)
		{
			if (str != null && str.Length > numOfCharacters)
			{
				return string.Format("{0}...", str.Substring(0, numOfCharacters));
			}

			return str;
		}

		/// <summary>
		/// Receives the commands wired in WireEventsOnButtons and SetDedicatedVmButtons, and maps
		/// each one to an event according to the current State. It expects CommandEventArgs, which
		/// button clicks bubble.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			CommandEventArgs command = args as CommandEventArgs;

			if (command.CommandName == "Connect")
			{
				switch (State)
				{
					// Connecting while already Connected means disconnect. The result code,
					// protocol and host come from the posted client state, defaulting to 0 and
					// "[Unknown]" when a key is missing.
					case VmViewState.Connected:
						int resultCode = 0;
						if (callInfo.ContainsKey("resultCode"))
						{
							resultCode = (int)callInfo["resultCode"];
						}

						string protocolID = "[Unknown]";
						if (callInfo.ContainsKey("protocolID"))
						{
							protocolID = (string)callInfo["protocolID"];
						}

						string hostName = "[Unknown]";
						if (callInfo.ContainsKey("hostName"))
						{
							hostName = (string)callInfo["hostName"];
						}

						ConsoleDisconnectEventArgs e = new ConsoleDisconnectEventArgs(resultCode, protocolID, hostName);
						OnDisconnect(e);
						break;
					// Any other state raises Connect and asks OnPreRender to emit the client-state
					// field, so the connection details can be posted back later.
					default:
						ConsoleConnectEventArgs c = new ConsoleConnectEventArgs();
						OnConnect(c);
						registerClientStateField = true;
						break;
				}
			}
			else if (command.CommandName == "Power")
			{
				// NotRunning and Suspended start the VM, and Paused resumes it. Every other state,
				// including NotAvailable and PoweringDown, raises Stop.
				switch (State)
				{
					case VmViewState.NotRunning:
					case VmViewState.Suspended:
						OnStart(EventArgs.Empty);
						break;
					case VmViewState.Paused:
						OnResume(EventArgs.Empty);
						break;
					default:
						OnStop(EventArgs.Empty);
						break;
				}
			}
			else if (command.CommandName == "Pin")
			{
				OnPin(EventArgs.Empty);
			}
			else if (command.CommandName == "Unpin")
			{
				OnUnpin(EventArgs.Empty);
			}
			// Returning false lets the command keep bubbling to parent controls after the events
			// are raised.
			return false;
		}

		/// <summary>
		/// The hidden field is expected to hold a JSON object, which JavaScriptSerializer turns
		/// into a string-keyed dictionary. A missing or empty field keeps the current callInfo,
		/// which is the initial empty dictionary on a new request. Returning false tells the page
		/// that nothing changed.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string js = postCollection[ClientStateFieldID];
			if (!string.IsNullOrEmpty(js))
			{
				System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
				callInfo = jss.DeserializeObject(js) as IDictionary<string, object>;
			}
			return false;
		}

		/// <summary>
		/// Left empty because LoadPostData never reports a change, so the page has no reason to
		/// call it.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}
}
