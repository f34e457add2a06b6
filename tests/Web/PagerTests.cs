using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class PagerTests
    {
        class LinkTemplate : ITemplate
        {
            readonly string css;
            public LinkTemplate(string css) { this.css = css; }
            /// <summary>
            /// Each template writes a link whose class and text name the template, so the markup
            /// shows which template rendered.
            /// </summary>
            public void InstantiateIn(Control container) { container.Controls.Add(new HyperLink { CssClass = css, Text = css }); }
        }

        static void PagedGrid(Page page, HtmlForm form)
        {
            // 5 rows at 2 per page give 3 pages (2, 2, 1). PagerID ties the grid to the pager
            // below.
            var grid = new QGridView { ID = "grid", AutoGenerateColumns = false, DataKeyNames = new[] { "Id" }, AllowPaging = true, PageSize = 2, PagerID = "pager" };
            grid.Columns.Add(new BoundField { DataField = "Name" });
            var pager = new QGridPager
            {
                ID = "pager",
                FirstItemTemplate = new LinkTemplate("first"), PrevItemTemplate = new LinkTemplate("prev"),
                ItemTemplate = new LinkTemplate("item"), CurrentItemTemplate = new LinkTemplate("current"),
                NextItemTemplate = new LinkTemplate("next"), LastItemTemplate = new LinkTemplate("last")
            };
            form.Controls.Add(grid);
            form.Controls.Add(pager);
            page.Load += delegate
            {
                var rows = new List<GridTests.Row>();
                for (int i = 1; i <= 5; i++) rows.Add(new GridTests.Row { Id = i, Name = "vm" + i });
                grid.DataSource = rows;
                grid.DataBind();
            };
        }

        [Fact]
        public void PagerLinksThePagesOfTheGridAndNotTheCurrentOne()
        {
            string html = WebHost.Run(typeof(PagerTests), "PagedGrid");
            // Cut from the pager's element to its first </span> so the assertions see only pager
            // markup.
            string pager = html.Substring(html.IndexOf("id=\"pager\""));
            pager = pager.Substring(0, pager.IndexOf("</span>"));
            // On page 1, first and prev carry no postback, and the current page is not a link.
            Assert.Contains("<a class=\"first\">first</a><a class=\"prev\">prev</a><a class=\"current\">1</a>", pager);
            Assert.Contains("__doPostBack(&#39;grid&#39;,&#39;Page$3&#39;)\">3</a>", pager);
            Assert.Contains("Page$Next", pager);
            Assert.Contains("Page$Last", pager);
            // With 3 pages there is no page 4 link.
            Assert.DoesNotContain("Page$4", pager);
            // Last must appear exactly once.
            Assert.Equal(1, pager.Split(new[] { "Page$Last" }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("vm2", html);
            // vm3 is on page 2.
            Assert.DoesNotContain("vm3", html);
        }
    }
}
