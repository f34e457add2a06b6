using System;
using System.IO;
using VdcUpgrade;
using Xunit;

namespace Tests.VdcUpgrade
{
    public class VersionUpdaterTests
    {
        // CopyConfigIfMissing works in the application base: run it in a domain whose base is a fresh folder.
        static void CopyConfigIfMissingIn(string dir)
        {
            // The new domain resolves assemblies from its own base, so the assemblies
            // CopyConfigIfMissing needs are copied into that folder first.
            foreach (string dll in new[] { "VdcUpgrade.dll", "VdcUtils.dll", "log4net.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(dir, dll), true);
            AppDomain domain = AppDomain.CreateDomain("upgrade", null, new AppDomainSetup { ApplicationBase = dir });
            // The call runs inside the other domain. Unload sits in finally so the domain goes
            // away even when the call throws.
            try { domain.DoCallBack(VersionUpdater.CopyConfigIfMissing); }
            finally { AppDomain.Unload(domain); }
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void DefaultConfigIsCopiedOnlyWhenServiceConfigIsMissing()
        {
            string dir = NewDir();
            string target = Path.Combine(dir, VersionUpdater.service_config);
            string defaults = Path.Combine(dir, VersionUpdater.DEFAULT_CONFIG);
            File.WriteAllText(defaults, "<configuration><appSettings><add key=\"DBEngine\" value=\"Postgres\" /></appSettings></configuration>");

            CopyConfigIfMissingIn(dir);
            Assert.Equal(File.ReadAllText(defaults), File.ReadAllText(target));

            // With a service config present, a second run must leave it untouched.
            File.WriteAllText(target, "<configuration />");
            CopyConfigIfMissingIn(dir);
            Assert.Equal("<configuration />", File.ReadAllText(target));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MissingDefaultConfigFailsTheStart()
        {
            string dir = NewDir();
            // The exception crosses back from the other domain, and only its message is checked.
            Exception e = Assert.ThrowsAny<Exception>(() => CopyConfigIfMissingIn(dir));
            Assert.Equal(VersionUpdater.FILE_NOT_FOUND, e.Message);
            // A failed start leaves no service config behind.
            Assert.False(File.Exists(Path.Combine(dir, VersionUpdater.service_config)));
            Directory.Delete(dir, true);
        }
    }
}
