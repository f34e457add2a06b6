using System.Collections.Generic;
using System.Web.UI.WebControls;
using Brironor.MetaPortal.Providers;
using ProvidersCommon;
using Xunit;

namespace Tests.Web
{
    public class RdpOptionsTests
    {
        /// <summary>
        /// A minimal subclass, just enough to read RDPProtocol's defaults. Connect and Disconnect
        /// are never called.
        /// </summary>
        class Rdp : RDPProtocol
        {
            public override string Connect(IDesktop desktop, string user, string password, string domain, string options, ClientInfo clientInfo, out string message)
            {
                message = null;
                return null;
            }

            public override void Disconnect(IDesktop desktop) { }
        }

        [Fact]
        public void RdpDefaultOptionsReadBackAsConnectionOptions()
        {
            var rdp = new Rdp();
            var options = new ProtocolOptions(rdp.DefaultOptions);
            // Option keys are enum values written as numbers.
            Assert.Equal("false", options[((int)RdpConsoleOptions.UserLocalDrives).ToString()]);
            Assert.Equal("false", ProtocolsMisc.ParseOptions(rdp.DefaultOptions)["20"]);
            Assert.Equal("RDP", rdp.ID);
            Assert.Equal("~/Consoles/RDP/RdpOpener.js", rdp.ComponentJSPath);
        }

        [Fact]
        public void OptionsTextKeepsLaterSemicolonsAndSkipsEmptyPairs()
        {
            // Pairs end with ";;", and the first ';' splits key from value. "a;x;y" gives a =
            // "x;y". Empty pairs are skipped. Of the two b values, the later one, 2, wins. c has
            // no value, so it reads null and is dropped from ToString.
            var options = new ProtocolOptions("a;x;y;;;;b;1;;c;;b;2;;");
            Assert.Equal("x;y", options["a"]);
            Assert.Equal("2", options["b"]);
            Assert.Null(options["c"]);
            Assert.Equal("a;x;y;;b;2;;", options.ToString());
        }

        [Fact]
        public void OptionsAreTakenFromTheOptionsDialogControls()
        {
            var options = new ProtocolOptions();
            options.Add(new TextBox { ID = "Screen_Size", Text = "1024" });
            options.Add(new CheckBox { ID = "20", Checked = true });
            var list = new DropDownList { ID = "Colors" };
            list.Items.Add(new ListItem("High", "32"));
            options.Add(list);
            // The '_' in a control ID becomes '.' in the key. A checkbox gives True, and a list
            // gives its selected value (32), not its text.
            Assert.Equal("Screen.Size;1024;;20;True;;Colors;32;;", options.ToString());
        }
    }
}
