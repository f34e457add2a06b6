using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Brironor.WebControls;
using Xunit;

namespace Tests.Web
{
    public class DialogTests
    {
        /// <summary>
        /// Supplies the controls the dialog finds by ID. These IDs must match TitlePlaceHolderID,
        /// OkButtonID and InstallButtonID.
        /// </summary>
        class Frame : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                container.Controls.Add(new PlaceHolder { ID = "phTitle" });
                container.Controls.Add(new QButton { ID = "btnOk" });
                container.Controls.Add(new QButton { ID = "btnInstall" });
            }
        }

        static Dialog NewDialog()
        {
            // The angle brackets in Title check that the title is HTML-encoded.
            return new Dialog { ID = "dlg", Title = "New <desktop>", TitlePlaceHolderID = "phTitle", OkButtonID = "btnOk", OkButtonText = "Create", BackgroundCssClass = "modalBg", Frame = new Frame() };
        }

        static void Shown(Page page, HtmlForm form)
        {
            var dlg = NewDialog();
            form.Controls.Add(dlg);
            page.Load += delegate { dlg.Show(); };
        }

        static void OkCancelled(Page page, HtmlForm form)
        {
            var dlg = NewDialog();
            form.Controls.Add(dlg);
            var result = new Label { ID = "result" };
            form.Controls.Add(result);
            // Setting Cancel in OkClick must keep the dialog shown after the postback.
            dlg.OkClick += (s, e) => { result.Text = "ok"; e.Cancel = true; };
            page.Load += delegate { dlg.Show(); };
        }

        [Fact]
        public void ShownDialogRendersHiddenFrameAndOpensAsModalPopup()
        {
            string html = WebHost.Run(typeof(DialogTests), "Shown");
            // The frame renders hidden; the modal popup behavior, created against a dummy target,
            // shows it.
            Assert.Contains("<div id=\"dlg\" style=\"display:none;\">", html);
            Assert.Contains("New &lt;desktop&gt;", html);
            Assert.Contains(">Create</a>", html);
            Assert.Contains("$create(AjaxControlToolkit.ModalPopupBehavior, {\"backgroundCssClass\":\"modalBg\",\"popupControlID\":\"dlg\",\"shown\":true}, null, null, $get(\"dlg__dummy\"))", html);
        }

        static void WithInstallButton(Page page, HtmlForm form)
        {
            var dlg = NewDialog();
            dlg.InstallButtonID = "btnInstall";
            dlg.InstallButtonText = "Install";
            form.Controls.Add(dlg);
            page.Load += delegate { dlg.Show(); };
        }

        [Fact]
        public void InstallButtonIsEnabledUnlessSetOtherwise()
        {
            string html = WebHost.Run(typeof(DialogTests), "WithInstallButton");
            // No InstallButtonEnabled is set, so the link must carry a postback href and no
            // disabled class.
            Assert.Contains("<a id=\"dlg_btnInstall\" href=\"javascript:__doPostBack(&#39;dlg$btnInstall&#39;,&#39;&#39;)\">Install</a>", html);
        }

        [Fact]
        public void OkClickRaisesOkClickAndACancelKeepsTheDialogOpen()
        {
            // A posted form whose __EVENTTARGET is dlg$btnOk (%24 is '$') raises the OK click.
            string html = WebHost.Run(typeof(DialogTests), "OkCancelled", "__EVENTTARGET=dlg%24btnOk&__EVENTARGUMENT=&__VIEWSTATE=");
            Assert.Contains("<span id=\"result\">ok</span>", html);
            Assert.Contains("\"shown\":true", html);
        }
    }
}
