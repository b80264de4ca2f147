/*
 * Tests ImagingWrapper.Upload against a picture list that the shared host fixture creates. Each
 * upload's outcome is checked by downloading the file straight from the host. An upload onto an
 * existing name without the overwrite flag throws WSException and must leave the stored bytes
 * unchanged. Only a second upload with the flag set replaces them.
 */
using ElriFen.WS.Wrapper;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>ImagingWrapper against the host's Imaging.asmx.</summary>
    [Collection("Host")]
    public class ImagingWrapperTests
    {
        private readonly HostFixture host;

        public ImagingWrapperTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void UploadStoresAPictureOverwritesOnlyWhenAskedAndReportsAFailedUpload()
        {
            host.AddList(host.Url, "Pictures", 109);
            ImagingWrapper imaging = new ImagingWrapper(host.Admin, host.Url);

            imaging.Upload("Pictures", string.Empty, new byte[] { 1, 2 }, "logo.png", false);
            Assert.Equal(new byte[] { 1, 2 }, host.Download(host.Url + "Pictures/logo.png"));
            Assert.Throws<WSException>(() => imaging.Upload("Pictures", string.Empty, new byte[] { 3 }, "logo.png", false));
            Assert.Equal(new byte[] { 1, 2 }, host.Download(host.Url + "Pictures/logo.png"));
            // The same bytes as the refused upload go through once the overwrite flag is true, so
            // only the flag differs between the two calls.
            imaging.Upload("Pictures", string.Empty, new byte[] { 3 }, "logo.png", true);
            Assert.Equal(new byte[] { 3 }, host.Download(host.Url + "Pictures/logo.png"));
            // No folder named "Missing" is created in the list, so the upload fails even with
            // overwrite allowed.
            Assert.Throws<WSException>(() => imaging.Upload("Pictures", "Missing", new byte[] { 4 }, "logo.png", true));
        }
    }
}
