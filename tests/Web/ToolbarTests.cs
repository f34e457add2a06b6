using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class ToolbarTests
    {
        /// <summary>
        /// Scenario built by WebHost, which finds it by name through reflection, so it must stay
        /// static and take (Page, HtmlForm).
        /// </summary>
        static void Toolbar(Page page, HtmlForm form)
        {
            var provider = new ListActionProvider { ID = "actions" };
            provider.Actions.Add(new ActionNew());
            provider.Actions.Add(new ActionDelete { Enabled = false });
            var toolbar = new ListToolbar { ID = "toolbar", ActionProviderID = "actions" };
            toolbar.Controls.Add(new ToolbarNewItem { ID = "tbNew" });
            toolbar.Controls.Add(new ToolbarSeparatorItem { ID = "tbSep" });
            toolbar.Controls.Add(new ToolbarDeleteItem { ID = "tbDelete" });
            var result = new Label { ID = "result" };
            // The handler writes into a label so the postback test can read the action name back
            // from the rendered HTML.
            toolbar.ItemClick += (s, e) => result.Text = "clicked " + e.ActionName;
            form.Controls.Add(provider);
            form.Controls.Add(toolbar);
            form.Controls.Add(result);
        }

        [Fact]
        public void ToolbarRendersItemsWithTheirActions()
        {
            string html = WebHost.Run(typeof(ToolbarTests), "Toolbar");
            Assert.Contains("<span id=\"tbNew\" style=\"float:left;\"><a id=\"lnkNew\"", html);
            Assert.Contains(">Remove</a>", html);
            Assert.Contains("<span id=\"tbSep\" style=\"float:left;\">|</span>", html);
            Assert.Contains("$create(Brironor.ToolbarTextItem, {\"actionName\":\"Delete\"}, null, {\"actionProvider\":\"actions\"}", html);
            Assert.Contains("{\"name\":\"Delete\",\"enabled\":false,\"available\":6,\"onClientDo\":null}", html);
        }

        [Fact]
        public void ClickOnAnItemRaisesItemClickWithItsActionName()
        {
            // Posts back as if the delete item's link was clicked, with empty view state, so
            // ItemClick should report Delete.
            string html = WebHost.Run(typeof(ToolbarTests), "Toolbar", "__EVENTTARGET=lnkDelete&__EVENTARGUMENT=&__VIEWSTATE=");
            Assert.Contains("<span id=\"result\">clicked Delete</span>", html);
        }
    }
}
