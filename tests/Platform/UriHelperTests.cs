using System.Net;
using Mivotor.Common.Utilities;
using Xunit;

namespace Platform.Tests
{
    // 001 manages the data vaults of this computer only (UriHelper.IsHostLocal on the host it is asked for).
    public class UriHelperTests
    {
        [Fact]
        public void IsHostLocal_AcceptsTheNamesAndAddressesOfThisComputerOnly()
        {
            Assert.True(UriHelper.IsHostLocal("localhost"));
            Assert.True(UriHelper.IsHostLocal("."));
            Assert.True(UriHelper.IsHostLocal("127.0.0.1"));
            Assert.True(UriHelper.IsHostLocal(Dns.GetHostName().ToUpperInvariant()));
            Assert.False(UriHelper.IsHostLocal("another-host.example"));
            Assert.False(UriHelper.IsHostLocal(""));
        }
    }
}
