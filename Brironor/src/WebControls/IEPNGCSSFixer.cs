using System;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI;
using System.ComponentModel.Design;

namespace Brironor.WebControls
{
    /// <summary>
    /// Adds top padding to a panel in IE 6.
    /// </summary>
    public class ImgHeightFixer : IFixer
    {
        #region IFixer Members

        public bool CanFix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            // Applies only to Panels in IE 6.
            return control is Panel && browser.Browser == "IE" && browser.MajorVersion == 6;
        }

        public void Fix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            control.Style.Add(System.Web.UI.HtmlTextWriterStyle.PaddingTop, "3px");
        }

        #endregion
    }

    /// <summary>
    /// In IE 6 fixes the png image alpha channel transparency by using the alpha image loader filter; in other
    /// browsers sets the image as background. Also fixes relative urls.
    /// </summary>
    public class BgPngTransparencyFixer : IFixer
    {
        private string imageUrl;

        #region IFixer Members
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DefaultValue("")]
        [UrlProperty]
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        /// <summary>
        /// Always true, because Fix itself picks the right output for each browser.
        /// </summary>
        public bool CanFix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            return true;
        }

        public void Fix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            // Resolves the app-relative URL before it is written into CSS, since the browser would
            // not understand "~/" in a style.
            string url = control.ResolveClientUrl(ImageUrl);
            if (browser.Browser == "IE" && browser.MajorVersion == 6)
            {
                control.Style.Add(HtmlTextWriterStyle.Filter, String.Format("progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}', sizingMethod='scale');", url));
            }
            else
            {
                // The URL is written into background-image as it is.
                control.Style.Add(HtmlTextWriterStyle.BackgroundImage, url);
            }
        }
        #endregion
    }
}
