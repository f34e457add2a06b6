using System.Web.UI;

// The client scripts the controls register by name (DefaultButtonBehavior.js and DragBehavior.js
// are declared beside their extenders).
[assembly: WebResource("Brironor.WebControls.ActionProvider.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.Toolbar.ToolbarItems.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.QGridView.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.QGridCounter.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.QDropDownList.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.QPanel.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.FitBehavior.js", "text/javascript")]
[assembly: WebResource("Brironor.WebControls.NoteBoxExtender.js", "text/javascript")]
