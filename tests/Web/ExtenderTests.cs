using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class ExtenderTests
    {
        static void Extenders(Page page, HtmlForm form)
        {
            form.Controls.Add(new Panel { ID = "panel" });
            form.Controls.Add(new Button { ID = "btn" });
            // Margins left at 0 are defaults and must not appear in the client description.
            form.Controls.Add(new FitExtender { ID = "fit", TargetControlID = "panel", LeftMargin = 5, Direction = FitDirection.Vertical });
            form.Controls.Add(new DefaultButtonExtender { ID = "def", TargetControlID = "panel", DefaultButtonID = "btn" });
        }

        static void MissingDefaultButton(Page page, HtmlForm form)
        {
            form.Controls.Add(new Panel { ID = "panel" });
            // DefaultButtonID is left unset on purpose.
            form.Controls.Add(new DefaultButtonExtender { ID = "def", TargetControlID = "panel" });
        }

        [Fact]
        public void ExtendersDescribeTheirBehaviorsAndLoadTheirScripts()
        {
            string html = WebHost.Run(typeof(ExtenderTests), "Extenders");
            // Defaults (margins of 0) are not sent; the element reference reaches the client as an element.
            Assert.Contains("$create(Brironor.FitBehavior, {\"Direction\":\"Vertical\",\"LeftMargin\":5}, null, null, $get(\"panel\"))", html);
            Assert.Contains("$create(Brironor.DefaultButtonBehavior, {\"defaultButton\":$get(\"btn\")}, null, null, $get(\"panel\"))", html);
            // Each extender loads its scripts through ScriptResource.axd; the count is checked
            // only as a floor.
            Assert.True(html.Split(new[] { "ScriptResource.axd" }, StringSplitOptions.None).Length >= 7);
        }

        [Fact]
        public void RequiredPropertyMissingStopsTheRender()
        {
            var e = Assert.ThrowsAny<Exception>(() => WebHost.Run(typeof(ExtenderTests), "MissingDefaultButton"));
            // ToString includes inner exceptions, so the property name is found even when the
            // render error is wrapped.
            Assert.Contains("DefaultButtonID", e.ToString());
        }
    }
}
