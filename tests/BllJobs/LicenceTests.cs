using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcQueries;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>The licence queries report the no-licence state: no licence file, no key, nothing passes.</summary>
    [Collection("BllJobs")]
    public class LicenceTests
    {
        private readonly BackendStart _backend;

        public LicenceTests(BackendStart backend)
        {
            _backend = backend;
        }

        private VdcQueryReturnValue Run(VdcQueryType query)
        {
            // Every licence query takes empty parameters and must succeed even without a licence.
            VdcQueryReturnValue result = Backend.Instance.RunQuery(query, new VdcQueryParametersBase());
            Assert.True(result.Succeeded);
            return result;
        }

        [Fact]
        public void WithoutLicenceFileTheLicenceIsInvalidUnsupportedAndOfNoProduct()
        {
            VdcQueryReturnValue valid = Run(VdcQueryType.IsLicenseValid);
            // ReturnValue is an object, so this compares a boxed bool.
            Assert.Equal(false, valid.ReturnValue);
            // IsLicenseValid returns a LicenseReturnValue that carries the single reason.
            Assert.Equal(new List<string> { "ERROR_LICENSE_NO_LICENSE" }, Assert.IsType<LicenseReturnValue>(valid).Messages);

            Assert.Equal(false, Run(VdcQueryType.IsLicenseSupported).ReturnValue);
            Assert.Equal("Unknown", Run(VdcQueryType.GetLicenseProductType).ReturnValue);

            Dictionary<string, string> properties = Assert.IsType<Dictionary<string, string>>(Run(VdcQueryType.GetLicenseProperties).ReturnValue);
            // Passes when the key is absent; fails only when it is present and names Desktop.
            Assert.False(properties.ContainsKey("ProductTypeProperty") && properties["ProductTypeProperty"].Contains("Desktop"));
        }
    }
}
