using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class DropDownTests
    {
        static void List(Page page, HtmlForm form)
        {
            var ddl = new QDropDownList { ID = "ddl", ItemCssClass = "item", SubItemCssClass = "sub", TitleCssClass = "title", SeparatorCssClass = "sep" };
            ddl.Items.Add("All");
            // Items starting "#separator" or "#title:" get the separator and title classes. All
            // other items are sub items.
            ddl.Items.Add("#separator");
            ddl.Items.Add("#title:Pools");
            ddl.Items.Add("pool-a");
            ddl.SelectedIndex = 0;
            form.Controls.Add(ddl);
        }

        [Fact]
        public void ListShowsTheSelectedTextAndThePopupItemsByKind()
        {
            string html = WebHost.Run(typeof(DropDownTests), "List");
            Assert.Contains("<td width=\"100%\">All</td>", html);
            Assert.Contains("<li class=\"sep\" value=\"1\">#separator</li>", html);
            Assert.Contains("<li class=\"title\" value=\"2\">#title:Pools</li>", html);
            Assert.Contains("<li subItem=\"\" class=\"sub\" value=\"3\">pool-a</li>", html);
            // The selected item, index 0, shows only in the head cell and is left out of the popup
            // list.
            Assert.DoesNotContain("value=\"0\"", html);
            Assert.Contains("$create(Brironor.QDropDownList", html);
        }
    }
}
