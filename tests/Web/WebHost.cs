using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Tests.Web
{
    /// <summary>
    /// Runs a page through the ASP.NET page life cycle as the host does: in an application domain
    /// made by ApplicationHost for a site folder (its bin holds the test's assemblies), one
    /// request at a time (init, load, postback data and events, pre-render, render). A scenario
    /// is a static method (Page, HtmlForm) that adds the controls to the form, which already
    /// holds a ScriptManager.
    /// </summary>
    static class WebHost
    {
        static Runner runner;
        const string Failed = "#failed:";
        static readonly object gate = new object();

        public static string Run(Type scenarios, string scenario, string postBody = null)
        {
            // Requests run one at a time; the lock also guards the one-time creation of runner.
            lock (gate)
            {
                return RunLocked(scenarios, scenario, postBody);
            }
        }

        static string RunLocked(Type scenarios, string scenario, string postBody)
        {
            if (runner == null)
            {
                // One site folder per test process, so concurrent runs do not overwrite each
                // other's assemblies.
                string site = Path.Combine(Path.GetTempPath(), "webtests-site-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                string bin = Path.Combine(site, "bin");
                Directory.CreateDirectory(bin);
                foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                {
                    File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)), true);
                }
                File.WriteAllText(Path.Combine(site, "web.config"), "<?xml version=\"1.0\"?><configuration><system.web><compilation debug=\"true\" /></system.web></configuration>");
                // Created once and reused; every later request runs in this same application
                // domain.
                runner = (Runner)ApplicationHost.CreateApplicationHost(typeof(Runner), "/", site);
            }
            string result = runner.Run(scenarios.AssemblyQualifiedName, scenario, postBody);
            // Page failures come back as text with this prefix and are rethrown here so the test
            // fails with that text.
            if (result.StartsWith(Failed))
            {
                throw new InvalidOperationException(result.Substring(Failed.Length));
            }
            return result;
        }

        public class Runner : MarshalByRefObject
        {
            /// <summary>
            /// A null lease keeps the remoting object alive indefinitely, so idle time between
            /// tests does not end the runner.
            /// </summary>
            public override object InitializeLifetimeService() { return null; }

            public string Run(string typeName, string scenario, string postBody)
            {
                // NonPublic is needed because scenarios may be private, as the toolbar one is.
                MethodInfo build = Type.GetType(typeName, true).GetMethod(scenario, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                StringWriter output = new StringWriter();
                HttpContext context = new HttpContext(new Request(output, postBody));
                // Cleared in finally so no later request sees this context.
                HttpContext.Current = context;
                try
                {
                    Page page = new HostPage((p, f) => build.Invoke(null, new object[] { p, f }));
                    ((IHttpHandler)page).ProcessRequest(context);
                    // Pushes the buffered response into output before it is read.
                    context.Response.Flush();
                }
                catch (Exception e)
                {
                    // Exceptions of the page do not all cross the domain boundary: their text does.
                    return Failed + e;
                }
                finally
                {
                    HttpContext.Current = null;
                }
                return output.ToString();
            }
        }

        class Request : SimpleWorkerRequest
        {
            readonly byte[] body;

            public Request(TextWriter output, string body)
                : base("Default.aspx", "", output)
            {
                // Only a null body means GET; an empty string still posts, with zero length.
                this.body = body == null ? null : System.Text.Encoding.UTF8.GetBytes(body);
            }

            public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderUserAgent) return "Mozilla/5.0 (X11; Linux x86_64; rv:115.0) Gecko/20100101 Firefox/115.0";
                // Makes ASP.NET parse the body as form fields, which carry the postback target.
                if (body != null && index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (body != null && index == HeaderContentLength) return body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return body; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetRemoteAddress() { return "127.0.0.1"; }
        }

        class HostPage : Page
        {
            readonly Action<Page, HtmlForm> build;

            public HostPage(Action<Page, HtmlForm> build)
            {
                this.build = build;
                // A hand-written post carries no validated events or signed view state, so both
                // checks are off.
                EnableEventValidation = false;
                EnableViewStateMac = false;
            }

            /// <summary>
            /// Runs before Init, so the built controls take part in the whole life cycle, postback
            /// data included.
            /// </summary>
            protected override void FrameworkInitialize()
            {
                base.FrameworkInitialize();
                HtmlForm form = new HtmlForm();
                form.ID = "form1";
                Controls.Add(form);
                ScriptManager sm = new ScriptManager();
                sm.ID = "sm";
                form.Controls.Add(sm);
                build(this, form);
            }
        }
    }
}
