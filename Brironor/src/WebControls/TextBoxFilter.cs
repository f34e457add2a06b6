/*
 * Filter modes for text box input: none, alphanumeric, URL or URI.
 */
using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

namespace Brironor.WebControls
{
    public enum TextBoxFilter
    {
        None,
        AlphaNumeric,
        Url,
        Uri
    }
}
