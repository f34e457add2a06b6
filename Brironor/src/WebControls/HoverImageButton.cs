/*
 * Extends the standard image button with client-side image swapping. Two optional URLs are kept in
 * view state and written out as inline mouse handlers that replace the element's src while
 * attributes are rendered. The hover URL adds a pair of handlers: mouse-over shows the hover image
 * and mouse-out goes back to the normal ImageUrl. The press URL adds a mouse-down handler. An
 * unset URL reads as an empty string and adds no handler.
 */
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Drawing;

namespace Brironor.WebControls
{
    /// <summary>
    /// Represents Image button that has hover image support
    /// </summary>
    public class HoverImageButton : ImageButton
    {
        #region Persistent Attributes

        /// <summary>
        /// Gets or sets url of image that will be displayed when mouse cursor
        /// is over the HoverImageButton
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        [UrlProperty()]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]

        public virtual string HoverImageUrl
        {
            get
            {
                // An unset ViewState key yields null, which the getter turns into an empty string
                // so callers never see null.
                string s = (string)ViewState["HoverImageUrl"];
                return ((s != null) ? s : string.Empty);
            }
            set
            {
                ViewState["HoverImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets url of image that will be displayed when HoverImageButton
        /// is pressed.
        /// </summary>
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        [UrlProperty()]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public virtual string ClickImageUrl
        {
            get
            {
                // Same storage pattern as HoverImageUrl, under its own ViewState key.
                string s = (string)ViewState["ClickImageUrl"];
                return ((s != null) ? s : string.Empty);
            }
            set
            {
                ViewState["ClickImageUrl"] = value;
            }
        }

        #endregion

        /// <summary>
        /// The script attributes are added before the base call, so they land on the same input
        /// element as the attributes the base class writes.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(HoverImageUrl))
            {
                // ResolveUrl turns an app-relative path such as ~/img/a.png into one the browser
                // can load, and the result is placed inside single quotes in the handler script.
                writer.AddAttribute("onmouseover", string.Format("src='{0}'", ResolveUrl(HoverImageUrl)));
                writer.AddAttribute("onmouseout", string.Format("src='{0}'", ResolveUrl(ImageUrl)));
            }
            if (!string.IsNullOrEmpty(ClickImageUrl))
            {
                writer.AddAttribute("onmousedown", string.Format("src='{0}'", ResolveUrl(ClickImageUrl)));
            }
            base.AddAttributesToRender(writer);
        }
    }
}
