/*
 * Builds a two-column form. TabularContent adds one table row per ContentItem, with the item's
 * name HTML-encoded in the left cell and the item control itself in the right cell. Bind copies
 * values from DataSource into the item controls by reflection, and Unbind writes them back.
 * ContentTextBox is the concrete item here: it creates a TextBox, can add a
 * FilteredTextBoxExtender that limits which characters can be typed, and maps its text to the
 * DataSource property named by TextDataField.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using AjaxControlToolkit;

namespace Brironor.WebControls
{
    /// <summary>
    /// A row of a TabularContent: Name becomes the label cell, and subclasses build their input in
    /// CreateChildControls and move values between it and a data source object in Bind and Unbind.
    /// </summary>
    public abstract class ContentItem
        : Control
    {
        bool enabled = true;
        string name;

        /// <summary>
        /// When set, becomes the server ID of the created input; when empty, ASP.NET generates one.
        /// </summary>
        string controlId;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ControlId
        {
            get { return controlId; }
            set { controlId = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Both receive the object whose properties are read or written; being internal, they are
        /// driven from within this assembly, here by TabularContent.
        /// </summary>
        internal abstract void Bind(object dataSource);
        internal abstract void Unbind(object dataSource);
    }

    public class ContentTextBox
        : ContentItem
    {
        /// <summary>
        /// Copied to TextBox.MaxLength, where 0 means no limit.
        /// </summary>
        int maxLength;
        TextBoxFilter filter;
        string textDataField;

        #region Properties
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        public TextBoxFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Must name a public property of the data source's runtime type, because Bind and Unbind
        /// look it up by this name.
        /// </summary>
        public string TextDataField
        {
            get { return textDataField; }
            set { textDataField = value; }
        }
        #endregion

        /// <summary>
        /// The TextBox is always the first child, which is why Bind and Unbind can read
        /// Controls[0]; the extender, if any, follows it.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            TextBox textBox = new TextBox();
            if (!string.IsNullOrEmpty(ControlId))
            {
                textBox.ID = ControlId;
            }
            textBox.Enabled = Enabled;
            textBox.MaxLength = MaxLength;
            // Added before ClientID is read below, because generating an automatic ID needs the
            // text box to already sit in the control tree.
            Controls.Add(textBox);
            if (Filter != TextBoxFilter.None)
            {
                FilteredTextBoxExtender filteredTextBox = new FilteredTextBoxExtender();
                // Reading ClientID makes the text box take its automatic ID when ControlId is not set.
                string clientId = textBox.ClientID;
                filteredTextBox.TargetControlID = textBox.ID;
                filteredTextBox.FilterType = FilterTypes.Custom;
                // Picks the allowed characters for the Custom filter mode.
                switch (Filter)
                {
                    // Letters, digits, common punctuation, underscore, space and backslash.
                    case TextBoxFilter.AlphaNumeric:
                        filteredTextBox.ValidChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789+-=._/*(),@'$:;&!? \\";
                        break;

                    // Only letters, digits, '-' and '.', so a hostname-like value such as
                    // "my-host.local" can be typed but '/' or a space cannot.
                    case TextBoxFilter.Uri:
                        filteredTextBox.ValidChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-.";
                        break;

                    // Like AlphaNumeric but without underscore, space or backslash.
                    case TextBoxFilter.Url:
                        filteredTextBox.ValidChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789+-=./*(),@'$:;&!?";
                        break;
                }
                Controls.Add(filteredTextBox);
            }
        }

        /// <summary>
        /// Reads the property named by TextDataField and shows it as text; for example an int 42
        /// becomes "42" through Convert.ToString. A null value leaves the text box's existing text
        /// untouched.
        /// </summary>
        internal override void Bind(object dataSource)
        {
            Type t = dataSource.GetType();
            PropertyInfo pi = t.GetProperty(TextDataField);
            object value = pi.GetValue(dataSource, null);
            if (value != null)
            {
                ((TextBox)Controls[0]).Text = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Writes the raw text back without conversion, so the target property must accept a
        /// string.
        /// </summary>
        internal override void Unbind(object dataSource)
        {
            Type t = dataSource.GetType();
            PropertyInfo pi = t.GetProperty(TextDataField);
            pi.SetValue(dataSource, ((TextBox)Controls[0]).Text, null);
        }
    }

    public class TabularContent
        : Table
    {
        #region Data members
        /// <summary>
        /// Filled from markup as an inner property, and turned into one row per item.
        /// </summary>
        Collection<ContentItem> items;
        TableItemStyle nameCellStyle;
        TableItemStyle controlCellStyle;
        Object dataSource;
        #endregion

        #region Properties
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public Collection<ContentItem> Items
        {
            // Created on first access, so markup parsing and code can add items; if null is
            // assigned, the next get returns a fresh empty list.
            get
            {
                if (items == null)
                {
                    items = new Collection<ContentItem>();
                }
                return items;
            }
            set
            {
                items = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Styles")]
        [NotifyParentProperty(true)]
        public TableItemStyle NameCellStyle
        {
            // Created lazily; if the table is already tracking view state, the new style starts
            // tracking too, so changes made after creation are recorded.
            get
            {
                if (nameCellStyle == null)
                {
                    nameCellStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)nameCellStyle).TrackViewState();
                    }
                }
                return nameCellStyle;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Styles")]
        [NotifyParentProperty(true)]
        public TableItemStyle ControlCellStyle
        {
            // Same lazy pattern as NameCellStyle, applied to the right-hand cells that hold the
            // item controls.
            get
            {
                if (controlCellStyle == null)
                {
                    controlCellStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)controlCellStyle).TrackViewState();
                    }
                }
                return controlCellStyle;
            }
        }

        [DefaultValue(null)]
        [Category("Data")]
        public Object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }
        #endregion

        public TabularContent()
        {
            // Tables of this type span their container by default.
            Width = Unit.Percentage(100);
        }

        #region Control overrides
        /// <summary>
        /// Rows follow the order of Items. ApplyStyle copies the current styles into each cell, so
        /// style changes made after this point do not reach existing cells. Each item is moved
        /// under its row's cell, so an item can appear in only one table.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            TableRow row;
            TableCell cell;
            foreach (ContentItem item in Items)
            {
                row = new TableRow();

                cell = new TableCell();
                cell.Text = HttpUtility.HtmlEncode(item.Name);
                cell.ApplyStyle(NameCellStyle);
                row.Cells.Add(cell);

                cell = new TableCell();
                cell.Controls.Add(item);
                cell.ApplyStyle(ControlCellStyle);
                row.Cells.Add(cell);

                Rows.Add(row);
            }

            // Discards any view state saved for the children, since they are rebuilt from Items on
            // every request; setting the flag stops EnsureChildControls from building them again.
            ClearChildViewState();
            ChildControlsCreated = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Registered once per page under this type and key, and wrapped in script tags.
            // ClickButton(e, buttonId) clicks the given button when key code 13 (Enter) arrives
            // and returns false so the caller can cancel the key's default action.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "ClickButton",
                @"
					function ClickButton(e, buttonId)
					{
						var evt = e ? e : window.event;
						var button = document.getElementById(buttonId);
						if (button)
						{
							if (evt.keyCode == 13)
							{
								button.click(); 
								return false; 
							}
						}
					}", true);
        }
        #endregion

        public void Bind()
        {
            // Builds the item controls first, because each item writes into its Controls[0].
            EnsureChildControls();

            foreach (ContentItem item in Items)
            {
                item.Bind(DataSource);
            }
        }

        public void Unbind()
        {
            // Does not call EnsureChildControls, so the item controls must already exist, for
            // example from an earlier Bind or from the page lifecycle on postback.
            foreach (ContentItem item in Items)
            {
                item.Unbind(DataSource);
            }
        }
    }
}
