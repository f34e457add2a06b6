/*
 * Builds a modal popup dialog from a Frame template and an optional Content template, shown
 * through an AjaxControlToolkit ModalPopupExtender that targets a hidden dummy button. The dialog
 * raises server events for its OK, Cancel and Install buttons. CreateChildControls instantiates
 * the frame and places the content in the placeholder named by ContentPlaceHolderID. It links any
 * IDialogContent controls in that content to this dialog, then adds the extender, the title and
 * the button click handlers. Show rebuilds the children before calling the extender, so the
 * extender field and the handlers belong to the tree just built.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Runtime.CompilerServices;

namespace Brironor.WebControls
{
	/// <summary>
	/// Passed to the OK, Cancel and Install click events; a handler that sets Cancel to true keeps
	/// the popup open after the click, for example when input in the dialog is rejected.
	/// </summary>
	public sealed class DialogButtonEventArgs : EventArgs
	{
		private bool cancel;
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}

	/// <summary>
	/// CompositeControl makes the dialog a naming container, so the button, placeholder and focus
	/// IDs below are resolved among the controls instantiated from its own templates.
	/// </summary>
	[Designer(typeof(DialogDesigner))]
	[ParseChildren(true)]
	[PersistChildren(true)]
	public class Dialog : CompositeControl
	{
		public event EventHandler<DialogButtonEventArgs> OkClick;
		public event EventHandler<DialogButtonEventArgs> CancelClick;
		public event EventHandler<DialogButtonEventArgs> InstallClick;
		/// <summary>
		/// Raised by Show after the extender is told to show; the DialogShowed handlers of the
		/// current content controls are attached to it during each rebuild.
		/// </summary>
		public event EventHandler<EventArgs> Showing;

		private ITemplate frame;
		[TemplateContainer(typeof(Dialog))]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(typeof(ITemplate), "")]
		public virtual ITemplate Frame
		{
			get { return frame; }
			set { frame = value; }
		}

		private ITemplate content;
		[TemplateContainer(typeof(Dialog))]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(typeof(ITemplate), "")]
		public virtual ITemplate Content
		{
			get { return content; }
			set { content = value; }
		}

		private string contentPlaceHolderID;
		[Category("Behavior")]
		[DefaultValue("")]
		public string ContentPlaceHolderID
		{
			get { return contentPlaceHolderID; }
			set { contentPlaceHolderID = value; }
		}

		private string titlePlaceHolderID;
		[Category("Behavior")]
		[DefaultValue("")]
		public string TitlePlaceHolderID
		{
			get { return titlePlaceHolderID; }
			set { titlePlaceHolderID = value; }
		}

		[Category("Appearance")]
		[DefaultValue("")]
		public string Title
		{
			get
			{
				// Kept in view state so the title survives postbacks, unlike the field-backed
				// settings of this class, which hold only what is set during the current request.
				string value = ViewState["Title"] as string;
				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["Title"] = value;
			}
		}

		/// <summary>
		/// Replaced by AddPopupExtender on every rebuild; Show, Hide and the click handlers use the
		/// instance from the latest rebuild.
		/// </summary>
		private AjaxControlToolkit.ModalPopupExtender extender;

		/// <summary>
		/// Combined DialogShowed handlers gathered by SetContainer for the current content, kept so
		/// exactly that set can be removed from Showing on the next rebuild.
		/// </summary>
		private EventHandler<EventArgs> contentShowing;

		private string okButtonID;
		[Category("Behavior")]
		[DefaultValue("")]
		public string OkButtonID
		{
			get { return okButtonID; }
			set { okButtonID = value; }
		}

		private bool okButtonEnabled = true;
		[Category("Behavior")]
		[DefaultValue("true")]
		public bool OkButtonEnabled
		{
			get { return okButtonEnabled; }
			set { okButtonEnabled = value; }
		}

		private string installButtonID;
		[Category("Behavior")]
		[DefaultValue("")]
		public string InstallButtonID
		{
			get { return installButtonID; }
			set { installButtonID = value; }
		}

		/// <summary>
		/// The field starts true, matching the attribute, so the Install button is enabled unless
		/// this is set to false.
		/// </summary>
		private bool installButtonEnabled = true;
		[Category("Behavior")]
		[DefaultValue("true")]
		public bool InstallButtonEnabled
		{
			get { return installButtonEnabled; }
			set { installButtonEnabled = value; }
		}

		private string okButtonText;
		[Category("Appearance")]
		[DefaultValue("OK")]
		[Browsable(true)]
		public string OkButtonText
		{
			get { return okButtonText; }
			set { okButtonText = value; }
		}

		private bool okButtonVisible = true;
		[Category("Appearance")]
		[DefaultValue("true")]
		[Browsable(true)]
		public bool OkButtonVisible
		{
			get { return okButtonVisible; }
			set { okButtonVisible = value; }
		}

		private string installButtonText;
		[Category("Appearance")]
		[DefaultValue("")]
		[Browsable(true)]
		public string InstallButtonText
		{
			get { return installButtonText; }
			set { installButtonText = value; }
		}

		private string cancelButtonID;
		[Category("Behavior")]
		[DefaultValue("")]
		public string CancelButtonID
		{
			get { return cancelButtonID; }
			set { cancelButtonID = value; }
		}

		private string setFocusOnControlID;
		[Category("Appearance")]
		[DefaultValue("")]
		public string SetFocusOnControlID
		{
			get
			{
				return setFocusOnControlID;
			}
			set
			{
				setFocusOnControlID = value;
			}
		}

		private string cancelButtonText;
		[Category("Appearance")]
		[DefaultValue("Cancel")]
		[Browsable(true)]
		public string CancelButtonText
		{
			get { return cancelButtonText; }
			set { cancelButtonText = value; }
		}

		private string backgroundCssClass;
		[Category("Appearance")]
		[Browsable(true)]
		[DefaultValue("")]
		public string BackgroundCssClass
		{
			get { return backgroundCssClass; }
			set { backgroundCssClass = value; }
		}


		[Browsable(false)]
		public Button OkButton
		{
			// Null when the ID matches nothing or the control is not a Button.
			get { return FindControl(OkButtonID) as Button; }
		}

		[Browsable(false)]
		public Button CancelButton
		{
			get { return FindControl(CancelButtonID) as Button; }
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			// Starts every rebuild from an empty tree so the frame, dummy button and extender are
			// not added twice.
			this.Controls.Clear();

			if (Frame == null)
				throw new ArgumentNullException("Frame");
			Frame.InstantiateIn(this);

			Showing -= contentShowing;
			contentShowing = null;

			if (Content != null)
			{
				// The lookup runs after the frame is instantiated, so the placeholder must come
				// from the Frame template; a control of any other type with that ID is rejected.
				Control control = FindControl(ContentPlaceHolderID);
				if (control == null || !(control is PlaceHolder))
					throw new ArgumentException(string.Format("Control with ID={0} must exist and be of type PlaceHolder.", contentPlaceHolderID));
				Content.InstantiateIn(control);
				SetContainer(control);
				Showing += contentShowing;
			}

			// These steps search the controls just instantiated from both templates, so they must
			// come after them.
			AddPopupExtender();
			SetTitle();
			WireEventsOnButtons();
			ChildControlsCreated = true;
		}

		/// <summary>
		/// An empty SetFocusOnControlID does nothing; an ID matching no control throws, which
		/// happens after Show has already shown the popup and raised Showing.
		/// </summary>
		private void SetFocus()
		{
			if (!string.IsNullOrEmpty(SetFocusOnControlID))
			{
				// The startup script key is the fixed text SetFocus with this type, so only the
				// first such registration in a request is emitted; in the browser the script skips
				// a missing or disabled control.
				Control c = this.FindControl(SetFocusOnControlID);
				if (c != null)
				{
					// JS code waits 1 second before trying to set focus.
					ScriptManager.RegisterStartupScript(this, this.GetType(), "SetFocus", @"
						var control = $get('" + c.ClientID + @"');
						if (control != null && !control.disabled)
						{
							window.setTimeout('try {control.focus();} catch(ex){}', 1000);
						}
						", true);
				}
				else
				{
					throw new ArgumentNullException(string.Format("Cannot set focus on control with ID={0} because it does not exist.", SetFocusOnControlID));
				}
			}
		}

		/// <summary>
		/// Rebuilds first so title, button texts and content reflect current property values, then
		/// shows the popup, raises Showing so content can prepare, and registers the focus script
		/// last.
		/// </summary>
		public void Show()
		{
			RecreateChildControls();
			extender.Show();
			OnShowing(EventArgs.Empty);
			SetFocus();
		}

		[Obsolete]
		public void Hide()
		{
			RecreateChildControls();
			extender.Hide();
		}

		/// <summary>
		/// The key includes the label's client ID; ScriptManager drops a second block with the same
		/// type and key in one request. JavaScriptStringEncode keeps quotes in the message from
		/// ending the single-quoted script string.
		/// </summary>
		public void ShowErrorMessage(string labelId, string error)
		{
			string clientId = GetClientIdFromId(labelId);
			ScriptManager.RegisterClientScriptBlock(Page, typeof(Dialog), "ERR_MSG" + clientId,
				string.Format("$get('{0}').style.display=''; $get('{0}').innerHTML='{1}';", clientId, HttpUtility.JavaScriptStringEncode(error)), true);
		}

		public void ShowErrorMessageDirect(string labelId, string error)
		{
			Label label = FindControl(labelId) as Label;
			label.Text = error;
			label.Visible = true;
		}

		/// <summary>
		/// Clears the text on the server and hides the element by script; the key matches
		/// ShowErrorMessage's, so for one label only whichever of the two registers first in a
		/// request is emitted.
		/// </summary>
		public void HideError(string labelId)
		{
			Label label = FindControl(labelId) as Label;
			label.Text = string.Empty;
			string clientId = GetClientIdFromId(labelId);
			ScriptManager.RegisterClientScriptBlock(Page, typeof(Dialog), "ERR_MSG" + clientId,
				string.Format("$get('{0}').style.display='none';", clientId), true);
		}

		private string GetClientIdFromId(string id)
		{
			Control control = FindControl(id);
			return control.ClientID;
		}

		/// <summary>
		/// Walks the subtree depth first, so IDialogContent controls nested at any level get this
		/// dialog as Container.
		/// </summary>
		private void SetContainer(Control parent)
		{
			if (parent is IDialogContent)
			{
				(parent as IDialogContent).Container = this;
				// Collected per rebuild and attached to Showing; the previous set is detached
				// before each rebuild, so earlier content instances do not stay subscribed.
				contentShowing += (parent as IDialogContent).DialogShowed;
			}
			if (parent.HasControls())
			{
				foreach (Control child in parent.Controls)
					SetContainer(child);
			}
		}

		/// <summary>
		/// The extender needs a target control; the hidden dummy button fills that role, so the
		/// popup opens only from server code through Show. PopupControlID is the dialog's own ID,
		/// so the dialog div itself pops up, and display none keeps it hidden until the extender
		/// shows it.
		/// </summary>
		private void AddPopupExtender()
		{
			// Create Dummy Button
			Button dummy = new Button();
			dummy.ID = "_dummy";
			dummy.Style.Add(HtmlTextWriterStyle.Visibility, "hidden");
			if (!Controls.Contains(dummy))
				Controls.Add(dummy);

			// Add the AJAX ModalPopupExtender
			extender = new AjaxControlToolkit.ModalPopupExtender();
			extender.TargetControlID = dummy.ID;
			extender.PopupControlID = ID;
			extender.BackgroundCssClass = backgroundCssClass;
			if (!Controls.Contains(extender))
				Controls.Add(extender);
			Style["display"] = "none";
		}

		/// <summary>
		/// The title placeholder is required on every build; Title is HTML encoded, so markup in it
		/// appears as text.
		/// </summary>
		private void SetTitle()
		{
			// Set Title
			Control titleHolder = FindControl(TitlePlaceHolderID);
			if (titleHolder == null || !(titleHolder is PlaceHolder))
				throw new ArgumentException(string.Format("Control with ID={0} must exist and be of type PlaceHolder.", titlePlaceHolderID));
			Literal lit = new Literal();
			lit.Text = HttpUtility.HtmlEncode(Title);
			titleHolder.Controls.Add(lit);
		}

		/// <summary>
		/// Each configured ID must resolve to an IButtonControl or the build throws. Text and
		/// enabled settings reach only QButton instances. OkButtonEnabled and InstallButtonEnabled
		/// apply only when the matching text property is non-empty, and a hidden OK button gets
		/// neither.
		/// </summary>
		private void WireEventsOnButtons()
		{
			if (!string.IsNullOrEmpty(OkButtonID))
			{
				Control c = FindControl(OkButtonID);
				if (c == null || !(c is IButtonControl))
					throw new ArgumentException(string.Format("Control with ID={0} must exist and implement IButtonControl interface.", OkButtonID));

				QButton ok = c as QButton;
				if (ok != null && !OkButtonVisible)
				{
					ok.Visible = false;
				}
				else if (ok != null && !string.IsNullOrEmpty(OkButtonText))
				{
					ok.Text = OkButtonText;
					ok.Enabled = this.OkButtonEnabled;
				}

				// Wire up the click event
				((IButtonControl)c).Click += delegate(object sender, EventArgs e)
				{
					DialogButtonEventArgs args = new DialogButtonEventArgs();
					OnOkClick(args);
					if (!args.Cancel)
						extender.Hide();
				};
			}
			if (!string.IsNullOrEmpty(CancelButtonID))
			{
				Control c = FindControl(CancelButtonID);
				if (c == null || !(c is IButtonControl))
					throw new ArgumentException(string.Format("Control with ID={0} must exist and implement IButtonControl interface.", CancelButtonID));
				QButton cancel = c as QButton;
				if (cancel != null && !string.IsNullOrEmpty(CancelButtonText))
					cancel.Text = CancelButtonText;

				// Wire up the click event
				((IButtonControl)c).Click += delegate(object sender, EventArgs e)
				{
					DialogButtonEventArgs args = new DialogButtonEventArgs();
					OnCancelClick(args);
					if (!args.Cancel)
						extender.Hide();
				};
			}
			if (!string.IsNullOrEmpty(InstallButtonID))
			{
				Control c = FindControl(InstallButtonID);
				if (c == null || !(c is IButtonControl))
					throw new ArgumentException(string.Format("Control with ID={0} must exist and implement IButtonControl interface.", InstallButtonID));
				QButton install = c as QButton;
				if (install != null && !string.IsNullOrEmpty(InstallButtonText))
				{
					install.Text = InstallButtonText;
					install.Enabled = installButtonEnabled;
				}

				// Wire up the click event
				((IButtonControl)c).Click += delegate(object sender, EventArgs e)
				{
					DialogButtonEventArgs args = new DialogButtonEventArgs();
					OnInstallClick(args);
					if (!args.Cancel)
						extender.Hide();
				};
			}
		}

		protected virtual void OnOkClick(DialogButtonEventArgs e)
		{
			if (OkClick != null)
				OkClick(this, e);
		}

		protected virtual void OnShowing(EventArgs e)
		{
			if (Showing != null)
				Showing(this, e);
		}

		protected virtual void OnCancelClick(DialogButtonEventArgs e)
		{
			if (CancelClick != null)
				CancelClick(this, e);
		}

		protected virtual void OnInstallClick(DialogButtonEventArgs e)
		{
			if (InstallClick != null)
				InstallClick(this, e);
		}
	}
}
