using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class GridTests
    {
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        static void Grid(Page page, HtmlForm form)
        {
            // DataKeyNames puts each row's Id into its dataKey attribute.
            var grid = new QGridView { ID = "grid", AutoGenerateColumns = false, DataKeyNames = new[] { "Id" } };
            grid.Columns.Add(new BoundField { DataField = "Name", HeaderText = "Name" });
            form.Controls.Add(grid);
            page.Load += delegate
            {
                var rows = new List<Row>();
                for (int i = 1; i <= 3; i++) rows.Add(new Row { Id = i, Name = "vm" + i });
                grid.DataSource = rows;
                grid.DataBind();
            };
        }

        [Fact]
        public void GridRendersRowsWithKeysSelectionColumnAndClientState()
        {
            string html = WebHost.Run(typeof(GridTests), "Grid");
            Assert.Contains("dataKey=\"3\"", html);
            Assert.Contains("vm2", html);
            // The selection column highlights the clicked row.
            Assert.Contains("highlightRow(this.parentElement.parentElement)", html);
            // The client state field as rendered with no row selected.
            Assert.Contains("id=\"grid_ClientState\" value=\"[]|null\"", html);
            Assert.Contains("$create(Brironor.QGridView", html);
        }
    }
}
