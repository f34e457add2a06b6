/*
 * Browser-specific adjustment for a web control: CanFix tests whether it applies, Fix applies it.
 */
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;

namespace Brironor.WebControls
{
    public interface IFixer
    {
        bool CanFix(WebControl control, HttpBrowserCapabilities browser);
        void Fix(WebControl control, HttpBrowserCapabilities browser);
    }
}
