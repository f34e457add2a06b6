using System.Collections.ObjectModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.UserControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class DetailsBoxTests
    {
        static void Box(Page page, HtmlForm form)
        {
            // The containers the box's markup (.ascx) holds.
            var box = new DetailsBox { ID = "box" };
            // The box is built without its markup here, so these IDs must match those its code
            // looks up.
            box.Controls.Add(new PlaceHolder { ID = "generalLinksContainer" });
            box.Controls.Add(new PlaceHolder { ID = "drillDownLinksContainer" });
            box.Controls.Add(new PlaceHolder { ID = "tdList" });
            var edit = new ActionEdit { DisplayName = "Edit VM", ActionType = DetailsActionType.General };
            var console = new Action { Name = "Console", ActionType = DetailsActionType.General };
            var events = new Action { Name = "Events", ActionType = DetailsActionType.DrillDown };
            box.Actions = new Collection<Action> { edit, console, events };
            form.Controls.Add(box);
            page.Load += delegate
            {
                box.FindControl("tdList");
                // Disabled on Load, after Actions is set. The link must then render with
                // aspNetDisabled and no href.
                console.Enabled = false;
            };
        }

        [Fact]
        public void BoxShowsActionLinksAndFollowsTheirEnabledState()
        {
            string html = WebHost.Run(typeof(DetailsBoxTests), "Box");
            Assert.Contains("icn_Edit.gif", html);
            Assert.Contains("id=\"box_lnk_Edit\"", html);
            Assert.Contains(">Edit VM</a>", html);
            // General links are separated by two non-breaking spaces.
            Assert.Contains("&nbsp;&nbsp;", html);
            Assert.Contains("<a id=\"box_lnk_Console\" class=\"aspNetDisabled\" style=\"text-decoration:none;\">", html);
            Assert.Contains("id=\"box_lnk_Events\"", html);
            // Drill-down actions also produce a select that posts back on change.
            Assert.Contains("<select name=\"box$drpList\" onchange=", html);
        }
    }
}
