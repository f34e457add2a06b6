using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.MetaPortal.Providers;
using Xunit;

namespace Tests.Web
{
    public class ClientInfoTests
    {
        static void Info(Page page, HtmlForm form)
        {
            var result = new Label { ID = "result" };
            form.Controls.Add(result);
            page.Load += delegate
            {
                // What the host's browser definitions give an older Mozilla agent.
                var caps = new System.Web.HttpBrowserCapabilities();
                // Capabilities are set directly so the result does not depend on the machine's
                // browser definition files.
                caps.Capabilities = new System.Collections.Hashtable { { "browser", "Mozilla" }, { "majorversion", "5" }, { "version", "5.0" } };
                page.Request.Browser = caps;
                var info = new ClientInfo(page.Request);
                // The five values are joined with '|' so one Contains checks them all and their
                // order.
                result.Text = string.Join("|", info.ClientBrowser, info.ClientBrowserString, info.Platform, info.PlatformString, info.UserHostAddress);
            };
        }

        [Fact]
        public void ClientInfoTellsBrowserAndPlatformOfTheRequest()
        {
            string html = WebHost.Run(typeof(ClientInfoTests), "Info");
            Assert.Contains("<span id=\"result\">FIREFOX|Mozilla|LINUX|linux|127.0.0.1</span>", html);
        }
    }
}
