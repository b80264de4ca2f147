/*
 * Runs CopyWrapper.CopyIntoItems against the host shared through HostFixture. One test creates a
 * list, copies bytes with a Title field into it, then reads the file back by HTTP and the row back
 * through ListsWrapper. The other checks that a destination in a folder that does not exist gives
 * a per-item error code, while a caller with no site membership gets a WSException.
 */
using System.Linq;
using System.Xml;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Reference.Copy;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>CopyWrapper against the host's Copy.asmx.</summary>
    [Collection("Host")]
    public class CopyWrapperTests
    {
        /// <summary>
        /// Shared by every class in the "Host" collection, so lists created here stay in the host
        /// for later tests.
        /// </summary>
        private readonly HostFixture host;

        public CopyWrapperTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void CopyIntoItemsStoresTheFileWithItsFields()
        {
            // The list title contains a space. The copy destination uses it as is, and the
            // download below escapes it as %20.
            string id = host.AddList(host.Url, "Filed Mail", 101);
            FieldInformation title = new FieldInformation { Type = FieldType.Text, DisplayName = "Title", InternalName = "Title", Value = "Quarterly report" };
            CopyResult[] results;

            new CopyWrapper(host.Admin, host.Url).CopyIntoItems("mail", new[] { host.Url + "Filed Mail/report.msg" }, new[] { title }, new byte[] { 5, 6 }, out results);

            CopyResult result = Assert.Single(results);
            Assert.Equal(CopyErrorCode.Success, result.ErrorCode);
            Assert.Equal(host.Url + "Filed Mail/report.msg", result.DestinationUrl);
            Assert.Equal(new byte[] { 5, 6 }, host.Download(host.Url + "Filed%20Mail/report.msg"));
            // The first child of the GetListItems result holds the rows, and its first child is
            // the only row in this new list.
            XmlElement row = (XmlElement)new ListsWrapper(host.Admin, host.Url).GetListItems(id, null, null, null, null, null, null).FirstChild.FirstChild;
            // FileLeafRef comes back in the id;#value form, here item id 1 and the file name.
            Assert.Equal(new[] { "Quarterly report", "1;#report.msg" }, new[] { row.GetAttribute("ows_Title"), row.GetAttribute("ows_FileLeafRef") });
        }

        [Fact]
        public void AMissingFolderAndAStrangerAreRefused()
        {
            host.AddList(host.Url, "Letters", 101);
            CopyResult[] results;

            // No "2011" folder exists under Letters, so the copy reports DestinationInvalid in its
            // result rather than throwing.
            new CopyWrapper(host.Admin, host.Url).CopyIntoItems("mail", new[] { host.Url + "Letters/2011/letter.msg" }, new FieldInformation[0], new byte[] { 1 }, out results);
            Assert.Equal(CopyErrorCode.DestinationInvalid, Assert.Single(results).ErrorCode);
            // Stranger can sign in but belongs to no site, so the wrapper throws, with
            // NoEnoughPermission, instead of returning a result.
            WSException stranger = Assert.Throws<WSException>(() => new CopyWrapper(host.Stranger, host.Url).CopyIntoItems("mail",
                new[] { host.Url + "Letters/letter.msg" }, new FieldInformation[0], new byte[] { 1 }, out results));
            Assert.Equal(WSErrorType.NoEnoughPermission, stranger.ErrorType);
        }
    }
}
