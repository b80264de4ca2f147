/*
 * Checks the client's connection test through UserGroupWrapper: the administrator gets a
 * permission mask, while a stranger and a URL with no web behind it each map to their own
 * WSErrorType.
 */
using ElriFen.WS.Wrapper;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>UserGroupWrapper (the client's connection test) against the host's UserGroup.asmx.</summary>
    [Collection("Host")]
    public class UserGroupWrapperTests
    {
        private readonly HostFixture host;

        public UserGroupWrapperTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void TheAdministratorHoldsTheFullMask()
        {
            // The expected mask is long.MaxValue in decimal, that is every bit but the sign bit
            // set.
            Assert.Equal("9223372036854775807", new UserGroupWrapper(host.Admin, host.Url).TestServiceConnection().Permissions.Value);
        }

        [Fact]
        public void AStrangerIsDeniedAndAMissingWebIsNoSharePoint()
        {
            Assert.Equal(WSErrorType.AccessDenied, Assert.Throws<WSException>(() => new UserGroupWrapper(host.Stranger, host.Url).TestServiceConnection()).ErrorType);
            // A URL under the site that names no web is classed as VersionNotSupported, not as a
            // missing web.
            Assert.Equal(WSErrorType.VersionNotSupported,
                Assert.Throws<WSException>(() => new UserGroupWrapper(host.Admin, host.Url + "no-such-web").TestServiceConnection()).ErrorType);
        }
    }
}
