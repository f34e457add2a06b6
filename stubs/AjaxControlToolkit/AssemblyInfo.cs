// Stand-in for AjaxControlToolkit (not served): the client scripts this assembly serves.
using System.Web.UI;

[assembly: WebResource("AjaxControlToolkit.ExtenderBase.BaseScripts.js", "text/javascript")]
[assembly: WebResource("AjaxControlToolkit.HoverExtender.HoverBehavior.js", "text/javascript")]
[assembly: WebResource("AjaxControlToolkit.Common.Common.js", "text/javascript")]
[assembly: WebResource("AjaxControlToolkit.Common.Threading.js", "text/javascript")]
[assembly: WebResource("AjaxControlToolkit.ModalPopup.ModalPopupBehavior.js", "text/javascript")]
[assembly: WebResource("AjaxControlToolkit.FilteredTextBox.FilteredTextBoxBehavior.js", "text/javascript")]
