/*
 * Renders a drop-down as a one-row table showing the selected item's text between optional images.
 * A ul popup of the unselected items follows, and both are handed to the client component
 * Brironor.QDropDownList through script descriptors. Item text doubles as markup: exactly
 * #separator makes a separator, text containing #title makes a heading, and items under a title up
 * to the next separator become sub items. The client posts back either DropDownOpen, so the server
 * can fill the list, or an item index that changes the selection. A ScriptManager must be on the
 * page, since OnPreRender and Render both fetch it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Web;

namespace Brironor.WebControls
{
	/// <summary>
	/// Title carries the text between the first and second colon of the nearest title item above
	/// the chosen one, e.g. Fruits for #title:Fruits, or empty when there is none.
	/// </summary>
	public class QDropDownListItemEventArgs : EventArgs
	{
		readonly string title;
		public string Title { get { return title; } }

		readonly ListItem item;
		public ListItem Item { get { return item; } }

		public QDropDownListItemEventArgs(string title, ListItem item)
		{
			this.title = title;
			this.item = item;
		}
	}

	public class QDropDownList : ListControl, IScriptControl, IPostBackEventHandler
	{
		/// <summary>
		/// If list is empty make a postabck which will allow server to fill up data, otherwise show current list
		/// </summary>
		[DefaultValue(false),
		Category("Behavior")]
		public bool PopulateOnDemand
		{
			get { return populateOnDemand; }
			set { populateOnDemand = value; }
		}
		bool populateOnDemand;

		[Category("Appearance"),
		UrlProperty,
		DefaultValue("")]
		public string LeftImageUrl
		{
			get { return leftImageUrl; }
			set { leftImageUrl = value; }
		}
		string leftImageUrl;

		[Category("Appearance"),
		DefaultValue(""),
		UrlProperty]
		public string RightImageUrl
		{
			get { return rightImageUrl; }
			set { rightImageUrl = value; }
		}
		string rightImageUrl;

		[Themeable(true),
		Category("Appearance"),
		UrlProperty,
		DefaultValue("")]
		public string BackgroundImageUrl
		{
			get { return backgroundImageUrl; }
			set { backgroundImageUrl = value; }
		}

		string backgroundImageUrl;

		/// <summary>
		/// Get or sets the CSS class used for the popup list. 
		/// </summary>
		[ExtenderControlProperty]
		[ClientPropertyName("listCssClass")]
		[DefaultValue("")]
		public string ListCssClass
		{
			get
			{
				string value = ViewState["ListCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["ListCssClass"] = value;
			}
		}

		/// <summary>
		/// Get or sets the CSS class used by popup list items.  
		/// </summary>
		[ExtenderControlProperty]
		[ClientPropertyName("itemCssClass")]
		[DefaultValue("")]
		public string ItemCssClass
		{
			get
			{
				string value = ViewState["ItemCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["ItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Get or sets the CSS class used by popup list items when they are highlighted.  
		/// </summary>
		[ExtenderControlProperty]
		[ClientPropertyName("highlightedItemCssClass")]
		[DefaultValue("")]
		public string HighlightedItemCssClass
		{
			get
			{
				string value = ViewState["HighlightedItemCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["HighlightedItemCssClass"] = value;
			}
		}



		/// <summary>
		/// Get or sets the CSS class used by popup sub items.  
		/// </summary>
		[ExtenderControlProperty]
		[ClientPropertyName("subItemCssClass")]
		[DefaultValue("")]
		public string SubItemCssClass
		{
			get
			{
				string value = ViewState["SubItemCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["SubItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Get or sets the CSS class used by popup sub items when they are highlighted.  
		/// </summary>
		[ExtenderControlProperty]
		[ClientPropertyName("highlightedSubItemCssClass")]
		[DefaultValue("")]
		public string HighlightedSubItemCssClass
		{
			get
			{
				string value = ViewState["HighlightedSubItemCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["HighlightedSubItemCssClass"] = value;
			}
		}

		/// <summary>
		/// Get or sets the CSS class used by popup separators.  
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		public string SeparatorCssClass
		{
			get
			{
				string value = ViewState["SeparatorCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["SeparatorCssClass"] = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue("")]
		public string TitleCssClass
		{
			get
			{
				string value = ViewState["TitleCssClass"] as string;

				return ((value == null) ? String.Empty : value);
			}
			set
			{
				ViewState["TitleCssClass"] = value;
			}
		}

		public event EventHandler DropDownOpen;

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Registering here is what allows Render to call RegisterScriptDescriptors later.
			ScriptManager.GetCurrent(Page).RegisterScriptControl<QDropDownList>(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			Unit width = Unit.Pixel(1);
			if (!Width.IsEmpty) width = Width;

			writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString());
			// Copies each inline style onto the table, since Render writes its own markup instead
			// of using the base rendering.
			foreach (string s in Style.Keys)
				writer.AddStyleAttribute(s, Style[s]);

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			{
				if (!string.IsNullOrEmpty(LeftImageUrl))
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					HtmlImage img = new HtmlImage();
					img.Src = LeftImageUrl;
					img.Border = 0;
					img.RenderControl(writer);
					writer.RenderEndTag();
				}

				writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
				if (!string.IsNullOrEmpty(BackgroundImageUrl))
					writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, ResolveUrl(BackgroundImageUrl));

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				// The selected text is HTML encoded, like popup items.
				if (SelectedItem != null)
					writer.Write(HttpUtility.HtmlEncode(SelectedItem.Text));
				writer.RenderEndTag();

				if (!string.IsNullOrEmpty(RightImageUrl))
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					HtmlImage img = new HtmlImage();
					img.Src = RightImageUrl;
					img.Border = 0;
					img.RenderControl(writer);
					writer.RenderEndTag();
				}
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
			RenderItems(writer);
			// Descriptors are registered after the markup so the popup element with id "popup" +
			// ClientID already exists when the client component looks it up.
			ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
		}

		void RenderItems(HtmlTextWriter writer)
		{
			// The popup id uses ClientID, so it stays unique across naming containers.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("popup{0}", ClientID));
			writer.AddAttribute(HtmlTextWriterAttribute.Class, ListCssClass);
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			// ix counts every item, the skipped selected one included, so each li value is the
			// index in Items; e.g. with A selected among A, B, C the popup shows B and C with
			// values 1 and 2.
			int ix = 0;
			bool subItem;
			foreach (ListItem item in Items)
			{
				// No need to render selected item
				if (!item.Selected)
				{
					// The separator test is an exact match, while the title test here and both
					// tests in FindTitleItem accept the marker anywhere in the text.
					if (item.Text == "#separator")
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, SeparatorCssClass);
					}
					else if (item.Text.Contains("#title"))
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, TitleCssClass);
					}
					else
					{
						// E.g. in #title:Fruits, Apple, #separator, Car only Apple gets the
						// subItem attribute and SubItemCssClass; Car falls back to ItemCssClass.
						subItem = (FindTitleItem(ix) != null);
						if (subItem)
							writer.AddAttribute("subItem", string.Empty);
						writer.AddAttribute(HtmlTextWriterAttribute.Class, subItem ? SubItemCssClass : ItemCssClass);
					}
					writer.AddAttribute("value", ix.ToString());
					writer.RenderBeginTag(HtmlTextWriterTag.Li);
					writer.Write(HttpUtility.HtmlEncode(item.Text));
					writer.RenderEndTag();
				}
				ix++;
			}
			writer.RenderEndTag();
		}

		// client side script
		public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Brironor.QDropDownList", ClientID);

			descriptor.AddElementProperty("popupList", string.Format("popup{0}", ClientID));
			descriptor.AddProperty("listCssClass", ListCssClass);
			descriptor.AddProperty("itemCssClass", ItemCssClass);
			descriptor.AddProperty("highlightedItemCssClass", HighlightedItemCssClass);
			descriptor.AddProperty("subItemCssClass", SubItemCssClass);
			descriptor.AddProperty("highlightedSubItemCssClass", HighlightedSubItemCssClass);
			descriptor.AddProperty("populateOnDemand", PopulateOnDemand);
			descriptor.AddProperty("afterPopulating", afterPopulating);
			descriptor.AddProperty("postbackRef", Page.ClientScript.GetPostBackEventReference(this, "{0}"));
			return new ScriptDescriptor[] { descriptor };
		}

		/// <summary>
		/// Loads the toolkit base and hover scripts ahead of the control's own embedded script.
		/// </summary>
		public IEnumerable<ScriptReference> GetScriptReferences()
		{
			return new ScriptReference[] { 
                new ScriptReference("AjaxControlToolkit.ExtenderBase.BaseScripts.js", "AjaxControlToolkit"),
                new ScriptReference("AjaxControlToolkit.HoverExtender.HoverBehavior.js", "AjaxControlToolkit"),
               	new ScriptReference("Brironor.WebControls.QDropDownList.js", "Brironor.WebControls") };
		}

		bool afterPopulating;

		/// <summary>
		/// Any argument other than DropDownOpen goes to Convert.ToInt32 as an index, and choosing
		/// the index already selected raises nothing.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == "DropDownOpen")
			{
				OnDropDownOpen(EventArgs.Empty);
				afterPopulating = true;
			}
			else
			{
				int index = Convert.ToInt32(eventArgument);
				if (SelectedIndex != index)
				{
					SelectedIndex = index;
					ListItem titleItem = FindTitleItem(SelectedIndex);
					// SelectedIndexChanged keeps the base EventHandler type, so handlers get these
					// args as EventArgs and cast them to QDropDownListItemEventArgs.
					OnSelectedIndexChanged(new QDropDownListItemEventArgs(titleItem == null ? string.Empty : titleItem.Text.Split(':')[1], SelectedItem));
				}
			}
		}

		protected virtual void OnDropDownOpen(EventArgs e)
		{
			if (DropDownOpen != null)
				DropDownOpen(this, e);
		}

		/// <summary>
		/// Scans upward from the item before startFromIndex, stops at the first separator, and
		/// returns null when no title lies between.
		/// </summary>
		ListItem FindTitleItem(int startFromIndex)
		{
			// The loop runs down to item 0, so a title at the very top of the list is found too.
			for (int i = startFromIndex - 1; i >= 0; i--)
			{
				ListItem item = Items[i];
				if (item.Text.Contains("#separator"))
					break;
				if (item.Text.Contains("#title"))
					return item;
			}
			return null;
		}
	}
}
