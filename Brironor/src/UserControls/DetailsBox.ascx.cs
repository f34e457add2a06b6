/*
 * Renders a details panel whose actions become link buttons and whose data fills repeaters and a
 * drop-down. CreateChildControls splits Actions into General and drill-down groups, creates a link
 * button for each action (General ones get a themed icon) and adds an auto-postback drop-down to
 * tdList. DataBind fills the details and history repeaters, fills the drop-down only when
 * Data.HasList, and hides the history and list rows when their flags are false. Link clicks go to
 * ClickHandler, list changes raise ListSelectionChanged, and later Enabled changes on actions are
 * copied onto their existing buttons.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Brironor.WebControls;

namespace Brironor.UserControls
{
    public class DetailsBox : System.Web.UI.UserControl
    {
        #region Events
        /// <summary>
        /// Raised from drp_SelectedIndexChanged with the drop-down's selected value and index.
        /// </summary>
        public event EventHandler<DetailsBoxListEventArgs> ListSelectionChanged;
        #endregion

        #region Protect Methods
        protected virtual void OnListSelectionChanged(DetailsBoxListEventArgs e)
        {
            if (ListSelectionChanged != null)
            {
                ListSelectionChanged(this, e);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Attached to each link button's Click while the buttons are created, so it must be
        /// assigned before CreateChildControls; a later assignment does not reach existing buttons.
        /// </summary>
        [Browsable(false)]
        public EventHandler ClickHandler
        {
            get { return clickHandler; }
            set { clickHandler = value; }
        }

        [Browsable(false)]
        public DetailsData Data
        {
            get
            {
                if (data == null)
                {
                    data = new DetailsData();
                }
                return data;
            }
            set
            {
                data = value;
            }
        }

        [Browsable(false)]
        public ICollection<Brironor.WebControls.Action> Actions
        {
            get 
            { 
                // A collection created here starts empty, and actions added to it are not
                // subscribed to PropertyChanged; only actions passed through the setter get that
                // subscription.
                if(actions == null)
                {
                    actions = new Collection<Brironor.WebControls.Action>();
                }
                return actions;
            }
            set 
            { 
                actions = value;
                foreach (Brironor.WebControls.Action action in value)
                {
                    action.PropertyChanged += new PropertyChangedEventHandler(action_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Finds the button by the same lnk_ plus Name ID that CreateLinkButton assigns and copies
        /// Enabled onto it; the icon image is left as it was.
        /// </summary>
        void action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Enabled")
            {
                Brironor.WebControls.Action theAction = sender as Brironor.WebControls.Action;
                LinkButton lb = (LinkButton)(this.FindControl("lnk_" + theAction.Name));
                lb.Enabled = theAction.Enabled;

                // The name test ignores case, so Console also loses its underline when disabled;
                // re-enabling does not restore the underline here.
                if (theAction.Name.ToLower() == "console")
                {
                    if (!lb.Enabled)
                    {
                        lb.Style.Add("text-decoration", "none");
                    }
                }
            }
        }
        #endregion
        #region Protected overrides
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            ICollection<Brironor.WebControls.Action> generalActions = new Collection<Brironor.WebControls.Action>();
            ICollection<Brironor.WebControls.Action> drillDownActions = new Collection<Brironor.WebControls.Action>();
            // General actions go to the general container and every other ActionType to the
            // drill-down container, each group keeping its order.
            foreach (Brironor.WebControls.Action action in Actions)
            {
                if (action.ActionType == DetailsActionType.General)
                {
                    generalActions.Add(action);
                }
                else
                {
                    drillDownActions.Add(action);
                }
            }

            // trActions
            CreateLinkButtonSet(this.FindControl("generalLinksContainer"), generalActions);
            CreateLinkButtonSet(this.FindControl("drillDownLinksContainer"), drillDownActions);

            // dropdown list.
            DropDownList dl = new DropDownList();
            dl.ID = "drpList";
            dl.CssClass = "DropDownList";
            // With AutoPostBack a selection change posts the page at once; recreating the list
            // with the same ID on every request lets ASP.NET detect the change and fire
            // SelectedIndexChanged.
            dl.AutoPostBack = true;
            dl.SelectedIndexChanged += new EventHandler(drp_SelectedIndexChanged);
            Control tdList = this.FindControl("tdList");
            tdList.Controls.Add(dl);
        }
        /// <summary>
        /// Separators go only between buttons: with three actions, spaces follow the first and
        /// second but not the third; an empty set adds nothing.
        /// </summary>
        protected void CreateLinkButtonSet(Control container, ICollection<Brironor.WebControls.Action> actions)
        {
            int index = 0;
            foreach (Brironor.WebControls.Action action in actions)
            {
                CreateLinkButton(container, action);
                if (index < actions.Count - 1)
                {
                    Literal l = new Literal();
                    l.Text = "&nbsp;&nbsp;";
                    container.Controls.Add(l);
                }
                index++;
            }
        }
        protected void CreateLinkButton(Control container, Brironor.WebControls.Action action)
        {
            // add the image
            if (action.ActionType == DetailsActionType.General) 
            {
                Image img = new Image();
                img.ImageAlign = ImageAlign.AbsBottom;
                // Icon path comes from the page theme, the action name and its state, e.g. theme
                // Blue, action Edit, disabled gives
                // ~/App_Themes/Blue/Images/icn_Edit_disabled.gif.
                img.ImageUrl = "~/App_Themes/" + Page.StyleSheetTheme + "/Images/icn_" + action.Name + (action.Enabled ? "" : "_disabled") + ".gif";
                
                container.Controls.Add(img);
            }

            // the actual link-button
            LinkButton lb = new LinkButton();
            lb.ID = "lnk_" + action.Name;
            lb.Text = String.IsNullOrEmpty(action.DisplayName)? action.Name: action.DisplayName;
            // CommandName carries Name so one shared ClickHandler can tell which action was
            // clicked.
            lb.CommandName = action.Name;
            lb.CausesValidation = false;
            lb.Click += ClickHandler;
            lb.Enabled = action.Enabled;

            container.Controls.Add(lb);
            lb.Style[HtmlTextWriterStyle.TextDecoration] = action.Enabled ? "underline" : "none";
        }
        #endregion

        #region Overrides of Control
        /// <summary>
        /// The drop-down has to exist already from CreateChildControls, because it is found by the
        /// drpList ID.
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();

            Repeater detailsRepeater = (Repeater)FindControl("rptDetails");
            detailsRepeater.DataSource = Data.Details;
            detailsRepeater.DataBind();

            Repeater historyRepeater = (Repeater)FindControl("rptHistory");
            historyRepeater.ItemDataBound += new RepeaterItemEventHandler(repeater_ItemDataBound);
            historyRepeater.DataSource = Data.HistoryItems;
            historyRepeater.DataBind();

            // list
            if (Data.HasList)
            {
                DropDownList dl = (DropDownList)FindControl("drpList");
                dl.DataSource = Data.ListData;
                dl.DataBind();
            }

            FindControl("trHistory").Visible = Data.HasHistory;
            FindControl("trList").Visible = Data.HasList;

        }
        #endregion


        #region Event handlers
        void drp_SelectedIndexChanged(object sender, EventArgs e)
        {
            DropDownList d = (DropDownList)FindControl("drpList");
            OnListSelectionChanged(new DetailsBoxListEventArgs(d.SelectedValue, d.SelectedIndex));
        }
        void repeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Each history row template needs an Image with ID image and a Literal with ID
            // ltrTime.
            HistoryItem item = (HistoryItem)e.Item.DataItem;
            Image img = (Image)e.Item.FindControl("image");
            img.ImageUrl = "~/App_Themes/" + Page.StyleSheetTheme + "/Images/";
            // Appends the icon file for the severity; any other severity leaves the URL at the
            // theme's Images folder.
            switch (item.Severity)
            {
                case HistoryItemSeverity.Normal:
                    img.ImageUrl += "icon_v_small.gif";
                    break;
                case HistoryItemSeverity.Warning:
                    img.ImageUrl += "icon_small_alert.gif";
                    break;
                case HistoryItemSeverity.Error:
                    img.ImageUrl += "icon_small_error.gif";
                    break;
            }
            Literal l = (Literal)e.Item.FindControl("ltrTime");
            // Abbreviated month, day, then 24-hour time, followed by a trailing space.
            l.Text = item.Time.ToString("MMM dd, HH:mm ");
        }
        #endregion
        #region Non-public methods
        /// <summary>
        /// A 75-character message becomes its first 60 characters plus ..., 63 in all; messages of
        /// 60 characters or fewer come back unchanged.
        /// </summary>
        protected string GetHistoryMessage(object dataItem)
        {
            string s = (dataItem as HistoryItem).Message;
            if (s.Length > 60)
            {
                s = s.Remove(60);
                s += "...";
            }
            return s;
        }
        protected string GetDetailsValue(string key)
        {
            // An empty key yields a non-breaking space so the cell still renders; any other key is
            // looked up in Data.Details.
            if (key != "")
            {
                return Data.Details[key];
            }
            else
            {
                return "&nbsp;";
            }
        }
        #endregion
        #region Fields
        private EventHandler clickHandler;
        private ICollection<Brironor.WebControls.Action> actions;
        private DetailsData data;
        #endregion
    }
}
