using System;
using Xunit;

namespace Tests.Enterprise
{
    public class UtilityTests
    {
        [Fact]
        public void Base64UrlRoundTripsGuidWithoutPadding()
        {
            Guid id = Guid.NewGuid();
            string text = global::Enterprise.Utility.ToBase64Url(id);

            // A Guid is 16 bytes, which is 22 base64 characters once the two '=' padding
            // characters are dropped.
            Assert.Equal(22, text.Length);
            Assert.DoesNotContain('=', text);
            Assert.Equal(id, new Guid(global::Enterprise.Utility.FromBase64Url(text)));
        }
    }
}
