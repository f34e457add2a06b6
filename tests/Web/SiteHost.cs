using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The test classes that start a SiteHost run one after another: Mono compiles each new site
    /// into the same temporary folder.
    /// </summary>
    [CollectionDefinition("ASP.NET site")]
    public class SiteCollection
    {
    }

    /// <summary>
    /// The example site (Brironor/site) run as the ASP.NET host runs it: its own web.config (with
    /// RoleModule) in an application domain made by ApplicationHost, each request through the whole
    /// pipeline (HttpRuntime.ProcessRequest: modules, session state, forms sign-in, the handler).
    /// A test adds its own handlers (path.axd -> type) and App_GlobalResources files to the copy of
    /// the site. Cookies set by a response are sent with the following requests of the same browser.
    /// The site's pages (Default.aspx) come with it; editConfig may change its web.config.
    /// </summary>
    public sealed class SiteHost : IDisposable
    {
        readonly Runner runner;
        readonly AppDomain domain;
        readonly string site;
        readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

        public SiteHost(IDictionary<string, Type> handlers, IDictionary<string, string> globalResources, Func<string, string> editConfig = null, [CallerFilePath] string testFile = "")
        {
            site = Path.Combine(Path.GetTempPath(), "webtests-site2-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            // the programs too: Mono's WCF reads every type of the loaded assemblies, Tests.dll's among
            // them, some of which implement a program's types (LogCollector.exe's IOutputCallBack)
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll").Concat(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe")))
            {
                File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)), true);
            }
            string siteConfig = Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "Brironor", "site", "web.config");
            string config = File.ReadAllText(siteConfig);
            if (editConfig != null)
            {
                config = editConfig(config);
            }
            foreach (string aspx in Directory.GetFiles(Path.GetDirectoryName(siteConfig), "*.aspx"))
            {
                File.Copy(aspx, Path.Combine(site, Path.GetFileName(aspx)));
            }
            string handlerLines = string.Empty;
            foreach (KeyValuePair<string, Type> h in handlers)
            {
                handlerLines += string.Format("<add verb=\"*\" path=\"{0}\" type=\"{1}, {2}\" />", h.Key, h.Value.FullName, h.Value.Assembly.GetName().Name);
            }
            config = config.Replace("</system.web>", "<httpHandlers>" + handlerLines + "</httpHandlers></system.web>");
            File.WriteAllText(Path.Combine(site, "web.config"), config);
            if (globalResources != null && globalResources.Count > 0)
            {
                Directory.CreateDirectory(Path.Combine(site, "App_GlobalResources"));
                foreach (KeyValuePair<string, string> r in globalResources)
                {
                    File.WriteAllText(Path.Combine(site, "App_GlobalResources", r.Key), r.Value);
                }
            }
            runner = (Runner)ApplicationHost.CreateApplicationHost(typeof(Runner), "/", site);
            domain = runner.Domain;
        }

        /// <summary>Forgets the cookies (a new browser).</summary>
        public void ClearCookies()
        {
            cookies.Clear();
        }

        public void DropCookie(string name)
        {
            cookies.Remove(name);
        }

        public Response Get(string page, string query = "")
        {
            string cookieHeader = string.Empty;
            foreach (KeyValuePair<string, string> c in cookies)
            {
                cookieHeader += (cookieHeader.Length > 0 ? "; " : string.Empty) + c.Key + "=" + c.Value;
            }
            string[] result = runner.Process(page, query, cookieHeader);
            Response response = new Response { Status = int.Parse(result[0]), Location = result[1], Body = result[3] };
            foreach (string setCookie in result[2].Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pair = setCookie.Split(';')[0];
                int eq = pair.IndexOf('=');
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Trim();
                // A sign-out sends the cookie empty, expired in 1999.
                if (value.Length == 0 || setCookie.Contains("1999"))
                {
                    cookies.Remove(name);
                }
                else
                {
                    cookies[name] = value;
                }
            }
            return response;
        }

        public void Dispose()
        {
            // The domain holds LoginManager's clean-up thread (a foreground thread): unloading the
            // domain ends it, so the test process can exit.
            AppDomain.Unload(domain);
            Directory.Delete(site, true);
        }

        public class Response
        {
            public int Status;
            public string Location;
            public string Body;
        }

        public class Runner : MarshalByRefObject
        {
            public override object InitializeLifetimeService() { return null; }

            public AppDomain Domain { get { return AppDomain.CurrentDomain; } }

            public string[] Process(string page, string query, string cookie)
            {
                StringWriter output = new StringWriter();
                Request request = new Request(page, query, output, cookie);
                HttpRuntime.ProcessRequest(request);
                if (!request.Done.WaitOne(TimeSpan.FromSeconds(60)))
                {
                    throw new TimeoutException("no end of request for " + page + ": " + request.Status + " " + output);
                }
                return new[] { request.Status.ToString(), request.Location ?? string.Empty, string.Join("\n", request.SetCookies.ToArray()), output.ToString() };
            }
        }

        class Request : SimpleWorkerRequest
        {
            readonly string cookie;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public int Status = 200;
            public string Location;
            public readonly List<string> SetCookies = new List<string>();

            public Request(string page, string query, TextWriter output, string cookie)
                : base(page, query, output)
            {
                this.cookie = cookie;
            }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderUserAgent) return "Mozilla/5.0 (X11; Linux x86_64; rv:115.0) Gecko/20100101 Firefox/115.0";
                if (index == HeaderCookie) return cookie;
                return base.GetKnownRequestHeader(index);
            }

            public override string GetRemoteAddress() { return "127.0.0.1"; }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Status = statusCode;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                Header(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                Header(name, value);
            }

            void Header(string name, string value)
            {
                if (string.Equals(name, "Location", StringComparison.OrdinalIgnoreCase)) Location = value;
                if (string.Equals(name, "Set-Cookie", StringComparison.OrdinalIgnoreCase)) SetCookies.Add(value);
            }

            public override void FlushResponse(bool finalFlush)
            {
                base.FlushResponse(finalFlush);
                // An error page at application start ends with a final flush and no EndOfRequest.
                if (finalFlush) Done.Set();
            }

            public override void EndOfRequest()
            {
                base.EndOfRequest();
                Done.Set();
            }
        }
    }
}
