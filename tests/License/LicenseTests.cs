using System;
using System.Collections.Generic;
using System.IO;
using LicenseCOMInstaller;
using LicenseManager;
using Xunit;

namespace Tests.License
{
    /// <summary>
    /// LicenseManager.Instance is one shared object whose LicenseDirectoryPath and
    /// IsCalledFromInstaller these tests set. Other tests must not run at the same time.
    /// </summary>
    [CollectionDefinition("License", DisableParallelization = true)]
    public class LicenseCollection { }

    /// <summary>
    /// The licence manager as the backend loads it (LoadLicense), with no licence installed. No key,
    /// certificate or signature is made: the licence stays in force.
    /// </summary>
    [Collection("License")]
    public class LicenseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, and Dispose
        /// removes it.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "lic-" + Guid.NewGuid().ToString("N"));

        static global::LicenseManager.LicenseManager Manager
        {
            get { return global::LicenseManager.LicenseManager.Instance; }
        }

        public void Dispose()
        {
            if (Directory.Exists(mDir))
            {
                Directory.Delete(mDir, true);
            }
        }

        [Fact]
        public void WithoutLicenceFileTheLicenceIsMissing()
        {
            Manager.LicenseDirectoryPath = mDir; // no such folder, as with the default "License" folder absent
            Manager.LoadLicense(null);

            List<string> messages;
            Assert.False(Manager.IsLicenseValid(out messages));
            Assert.Equal(new List<string> { "ERROR_LICENSE_NO_LICENSE" }, messages);
            Assert.Equal(TimeLimitStatus.NO_LICENSE, Manager.GetTimeLimit().Status);
            Assert.True(Manager.LicenseSettings.IsInNoLicenseState);
            Assert.False(Manager.IsLicenseSupported());
            Assert.Equal(ProductType.Unknown, Manager.ProductType);
            // -1 is what a countable property gives when no licence is loaded.
            Assert.Equal(-1, Manager.GetMaxOfCountableProperty("MaxHostSockets"));
        }

        [Fact]
        public void UnsignedLicenceFileIsRefused()
        {
            Directory.CreateDirectory(mDir);
            string file = Path.Combine(mDir, "tampered.lic");
            File.WriteAllText(file,
                "<TELVATIXLicense>" +
                "<Customer id=\"c1\" enterprise=\"Acme\" /><License id=\"l1\" description=\"full\" version=\"4.4\" /><File id=\"f1\" />" +
                "<Resources>" +
                "<Resource name=\"IsProduct\" type=\"bool\" value=\"true\" />" +
                "<Resource name=\"TimeLimit\" type=\"datetime\" value=\"2099-01-01\" />" +
                "<Resource name=\"MaxHostSockets\" type=\"integer\" value=\"10\" />" +
                "</Resources>" +
                "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignatureValue>AAAA</SignatureValue></Signature>" +
                "</TELVATIXLicense>");

            // A well-formed licence of a supported version whose signature does not check out.
            ProductType type;
            Assert.Throws<LicenseException>(() => new LicenseFileLoader().Load(file, out type));

            // The folder holds only the refused file, so the manager must end up as if there were
            // no licence at all.
            Manager.LicenseDirectoryPath = mDir;
            Manager.LoadLicense(null);

            List<string> messages;
            Assert.False(Manager.IsLicenseValid(out messages));
            Assert.Equal(new List<string> { "ERROR_LICENSE_NO_LICENSE" }, messages);
            Assert.True(Manager.LicenseSettings.IsInNoLicenseState);
            Assert.Equal(-1, Manager.GetMaxOfCountableProperty("MaxHostSockets"));
        }

        /// <summary>
        /// Settings built from a licence with only a TimeLimit resource. The end time is written in
        /// the current culture's format.
        /// </summary>
        static LicenseSettings Evaluation(DateTime end)
        {
            var settings = new LicenseSettings();
            settings.Merge(new TELVATIXLicense
            {
                Resources = new[] { new TELVATIXLicenseResource { name = "TimeLimit", type = "datetime", value = end.ToString() } }
            });
            return settings;
        }

        [Fact]
        public void EvaluationTimeLimitHasOneDayOfGraceThenEnds()
        {
            // As the installer runs it: no last-run time kept in the database, no refresh timer.
            Manager.IsCalledFromInstaller = true;
            try
            {
                // Verify writes the limit back by ref, so each check starts from a fresh one.
                var limit = new TimeLimit(TimeLimitStatus.NO_LICENSE, new TimeSpan());
                // 10 days plus 1 hour gives RemainingDays 10. The extra hour keeps the count from
                // falling to 9 as the clock moves on before Verify reads it.
                Assert.True(new LicenseTimeLimitVerifier().Verify(Evaluation(DateTime.Now.AddDays(10).AddHours(1)), LicenseFileStage.LOAD, ref limit));
                Assert.Equal(TimeLimitStatus.IN_EVALUATION, limit.Status);
                Assert.Equal(10, limit.RemainingDays);

                limit = new TimeLimit(TimeLimitStatus.NO_LICENSE, new TimeSpan());
                // Ended 23 hours ago: still inside the one day of grace.
                Assert.True(new LicenseTimeLimitVerifier().Verify(Evaluation(DateTime.Now.AddHours(-23)), LicenseFileStage.LOAD, ref limit));
                Assert.Equal(TimeLimitStatus.IN_EVALUATION, limit.Status);

                limit = new TimeLimit(TimeLimitStatus.NO_LICENSE, new TimeSpan());
                // Ended 25 hours ago: past the grace. The hour on each side of 24 allows for clock
                // drift during the test.
                Assert.False(new LicenseTimeLimitVerifier().Verify(Evaluation(DateTime.Now.AddHours(-25)), LicenseFileStage.LOAD, ref limit));
                Assert.Equal(TimeLimitStatus.EVALUATION_ENDED, limit.Status);
                Assert.False(limit.IsValid());
            }
            finally
            {
                // Reset even when an assert fails, so later tests see the shared manager as the
                // backend uses it.
                Manager.IsCalledFromInstaller = false;
            }
        }
    }
}
