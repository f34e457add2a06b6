using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using VdcService;

namespace Tests.VdcFrontend
{
    /// <summary>
    /// The backend service started as mono-service starts it (OnStart in its own domain, from its shipped
    /// config), its addresses moved from 127.0.0.1:87xx to 127.0.0.1:{prefix}xx; Dispose runs OnStop.
    /// </summary>
    public class ServiceDomain : IDisposable
    {
        static TalmeNoService service;
        readonly AppDomain domain;
        readonly string config;

        public ServiceDomain(string portPrefix)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            config = Path.Combine(dir, "RhevManager." + portPrefix + ".config");
            File.WriteAllText(config, Ports(File.ReadAllText(Path.Combine(dir, "default.config")), portPrefix));
            domain = AppDomain.CreateDomain("RhevManager" + portPrefix, null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
            domain.DoCallBack(Start);
        }

        /// <summary>Runs a static method (of the tests) in the service's domain; AppDomain data carries values across.</summary>
        public void Run(CrossAppDomainDelegate step)
        {
            domain.DoCallBack(step);
        }

        public object GetData(string name)
        {
            return domain.GetData(name);
        }

        public static string Ports(string text, string portPrefix)
        {
            return text.Replace("127.0.0.1:87", "127.0.0.1:" + portPrefix);
        }

        static void Start() { Run("OnStart", new object[] { new string[0] }); }
        static void Stop() { Run("OnStop", new object[0]); }
        static void Run(string step, object[] args)
        {
            if (service == null)
                service = new TalmeNoService();
            try { typeof(TalmeNoService).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args); }
            catch (TargetInvocationException e) { throw new Exception(e.InnerException.ToString()); }
        }

        /// <summary>A domain of its own (the frontend keeps its mode in statics) whose config is the tests'
        /// App.config with these appSettings and, when given, these system.serviceModel client endpoints.</summary>
        public static AppDomain ClientDomain(string name, string[] settings, string clientEndpoints)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            XDocument doc = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            XElement appSettings = doc.Root.Element("appSettings");
            for (int i = 0; i < settings.Length; i += 2)
            {
                appSettings.Elements("add").Where(e => (string)e.Attribute("key") == settings[i]).Remove();
                appSettings.Add(new XElement("add", new XAttribute("key", settings[i]), new XAttribute("value", settings[i + 1])));
            }
            if (clientEndpoints != null)
                doc.Root.Element("system.serviceModel").Element("client").ReplaceWith(XElement.Parse("<client>" + clientEndpoints + "</client>"));
            string file = Path.Combine(dir, name + ".config");
            doc.Save(file);
            return AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = file });
        }

        public void Dispose()
        {
            try { domain.DoCallBack(Stop); }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }
    }
}
