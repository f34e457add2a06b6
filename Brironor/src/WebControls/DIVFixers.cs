using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    /// <summary>
    /// Fixes the gap between the DIV and the right window border in IE 6.
    /// </summary>
    public class DivLeftGapFixer : IFixer
    {
        #region IFixer Members

        public bool CanFix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            // Matches only Panels, which render as DIVs, in IE 6. The browser name is compared as
            // an exact string.
            return control is Panel && browser.Browser == "IE" && browser.MajorVersion == 6;
        }

        public void Fix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            // A -3px right margin pulls the DIV out over the 3px gap.
            control.Style.Add(System.Web.UI.HtmlTextWriterStyle.MarginRight, "-3px");
        }

        #endregion
    }

    /// <summary>
    /// Fixes the gap between the DIV and the left window border in IE 6.
    /// </summary>
    public class DivRightGapFixer : IFixer
    {
        #region IFixer Members

        public bool CanFix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            return control is Panel && browser.Browser == "IE" && browser.MajorVersion == 6;
        }

        public void Fix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            control.Style.Add(System.Web.UI.HtmlTextWriterStyle.MarginLeft, "-3px");
        }

        #endregion
    }

    /// <summary>
    /// Fixes the height of a DIV in IE 6.
    /// </summary>
    public class DivHeightFixer : IFixer
    {
        #region IFixer Members

        public bool CanFix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            return control is Panel && browser.Browser == "IE" && browser.MajorVersion == 6;
        }

        public void Fix(WebControl control, System.Web.HttpBrowserCapabilities browser)
        {
            // IE 6 keeps a DIV at least as tall as one line of text. A 1px font lets very short
            // DIVs render at their set height.
            control.Style.Add(System.Web.UI.HtmlTextWriterStyle.FontSize, "1px");
        }

        #endregion
    } 
}
