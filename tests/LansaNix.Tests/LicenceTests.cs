/*
 * Checks that InitializeLansaNix refuses an empty key with default factory settings, throwing an
 * ApplicationException whose message reports the refusal.
 */
using System;
using LansaNix;
using Xunit;

namespace LansaNix.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void TheKeyIsRefused()
        {
            ApplicationException refused = Assert.Throws<ApplicationException>(() =>
                LansaNix_Native.InitializeLansaNix(0x010000, "", new FactorySettings(), null, Severity.Warning, null));
            Assert.Equal("License key refused", refused.Message);
        }
    }
}
