using System;
using System.Collections.Generic;
using System.Web;
using TalmeNo.WebUtils;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// GlobalResourcesHandler and GenericScriptHandler as the portal's pages call them, inside the
    /// example site run by the ASP.NET host, with global resources (App_GlobalResources) in the site.
    /// </summary>
    [Collection("ASP.NET site")]
    public class ResourcesAndScriptsTests : IClassFixture<ResourcesAndScriptsTests.Site>
    {
        /// <summary>
        /// Name and value alternate in pairs. Values go in unescaped, so they must hold no XML
        /// markup characters.
        /// </summary>
        static string Resx(params string[] pairs)
        {
            string data = string.Empty;
            for (int i = 0; i < pairs.Length; i += 2)
            {
                data += "<data name=\"" + pairs[i] + "\" xml:space=\"preserve\"><value>" + pairs[i + 1] + "</value></data>";
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>"
                + "<resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader>"
                + "<resheader name=\"version\"><value>2.0</value></resheader>"
                + "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>"
                + "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>"
                + data + "</root>";
        }

        public class Site : IDisposable
        {
            /// <summary>
            /// Handler names map to handler types, and each resx becomes a global resource of the
            /// site.
            /// </summary>
            public readonly SiteHost Host = new SiteHost(
                new Dictionary<string, Type> { { "text.axd", typeof(Text) }, { "script.axd", typeof(Script) } },
                new Dictionary<string, string>
                {
                    { "GlobalWebCommon.resx", Resx("TALMENO_SERVICE_REPORTED_ERROR", "The service reported an error.", "CANNOT_COPY_TO_CLIPBOARD", "Copying is not allowed here.") },
                    { "SpiceRedKeys.resx", Resx("shift", "Shift", "f12", "F12") },
                });

            public void Dispose() { Host.Dispose(); }
        }

        public class Text : IHttpHandler
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                string keys = context.Request["keys"];
                // When keys is given, it takes precedence over res and key.
                context.Response.Write(keys != null
                    ? GlobalResourcesHandler.TranslateSpiceKeys(keys)
                    : GlobalResourcesHandler.GetString(context.Request["res"], context.Request["key"]));
            }
        }

        public class Script : IHttpHandler
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                context.Response.ContentType = "text/javascript";
                context.Response.Write(GenericScriptHandler.GetCopyToClipboardScript());
            }
        }

        readonly SiteHost host;

        /// <summary>
        /// xUnit shares one site among all tests of this class.
        /// </summary>
        public ResourcesAndScriptsTests(Site site)
        {
            host = site.Host;
        }

        [Fact]
        public void GlobalResourceTextIsFoundByKey()
        {
            Assert.Equal("The service reported an error.", host.Get("text.axd", "res=GlobalWebCommon&key=TALMENO_SERVICE_REPORTED_ERROR").Body);
        }

        [Fact]
        public void MissingKeyOrResourceGivesTheKeyBack()
        {
            Assert.Equal("NO_SUCH_KEY", host.Get("text.axd", "res=GlobalWebCommon&key=NO_SUCH_KEY").Body);
            // An unknown key and an unknown resource file both give the key back.
            Assert.Equal("MENU_PLAY_TEXT", host.Get("text.axd", "res=Consoles&key=MENU_PLAY_TEXT").Body);
        }

        [Fact]
        public void SpiceKeyCombinationIsTranslatedKeyByKey()
        {
            // %2B decodes to '+'. Each key of "shift+f12" is looked up in SpiceRedKeys, and the
            // parts are joined again with '+'.
            Assert.Equal("Shift+F12", host.Get("text.axd", "keys=shift%2Bf12").Body);
        }

        [Fact]
        public void CopyToClipboardScriptCarriesTheResourceMessage()
        {
            string script = host.Get("script.axd").Body;
            Assert.Contains("function copyToClipBoard(text)", script);
            // The alert text comes from GlobalWebCommon, so the script must be built from the
            // resource.
            Assert.Contains("alert(\"Copying is not allowed here.\");", script);
        }

        [Fact]
        public void TextIsEscapedForAScriptString()
        {
            // The apostrophe gains a backslash, and CR and LF become the two-character escapes.
            Assert.Equal(@"it\'s\r\nfine", GenericScriptHandler.ConvertToJsStyle_Apos("it's\r\nfine"));
            // Both a real CR LF and a literal backslash-n become <br>.
            Assert.Equal("a<br>b<br>c", GenericScriptHandler.ReplaceBackslashNWithBR("a\r\nb\\nc"));
        }
    }
}
