using System;
using LansaNix;
using Xunit;

namespace LansaNix.Tests
{
    public class LicenceTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("XXXX-XXXX-XXXX-XXXX")]
        public void EveryKeyIsRefused(string key)
        {
            ApplicationException refused = Assert.Throws<ApplicationException>(() =>
                LansaNix_Native.InitializeLansaNix(0x010000, key, new FactorySettings(), null, Severity.Warning, null));
            Assert.Equal("License key refused", refused.Message);
        }
    }
}
