/*
 * Tests ListsWrapper against lists that the fixture creates on the host, covering list metadata,
 * error classification, batch updates, folders, attachments, check-out and content types. Batches
 * are built by the Batch helper and sent through UpdateListItems. The XML that comes back is read
 * by ErrorCode and Row. Titles and CheckoutUser reread list state through GetListItems, so every
 * change is verified by a separate query rather than by the update's own answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>ListsWrapper against the host's Lists.asmx.</summary>
    [Collection("Host")]
    public class ListsWrapperTests
    {
        private readonly HostFixture host;
        /// <summary>
        /// One wrapper with administrator credentials serves every test; stranger calls build their
        /// own wrapper.
        /// </summary>
        private readonly ListsWrapper lists;

        public ListsWrapperTests(HostFixture host)
        {
            this.host = host;
            lists = new ListsWrapper(host.Admin, host.Url);
        }

        [Fact]
        public void ListCollectionAndListDescribeACreatedList()
        {
            // AddList returns the new list's id, which the tests use as the list name in later
            // calls.
            string id = host.AddList(host.Url, "Tasks A", 107);

            WSList listed = lists.GetListCollection().Lists.Single(l => l.ID == id);
            Assert.Equal(new[] { "Tasks A", "107", "False", "/", "/Lists/Tasks A/AllItems.aspx" },
                new[] { listed.Title, listed.ServerTemplate, listed.Hidden, listed.WebFullUrl, listed.DefaultViewUrl });
            // The id is passed lowercased, so GetList has to match the list id without regard to
            // case.
            WSList list = lists.GetList(id.ToLowerInvariant());
            Assert.Equal("/Lists/Tasks A", list.RootFolder);
            WSField title = list.Fields.Fields.Single(f => f.Name == "Title");
            Assert.Equal(new object[] { "Title", WSType.Text, 255 }, new object[] { title.DisplayName, title.Type, title.MaxLength });
            int timeZone;
            // Only checks that the time zone arrives as an integer, not which zone it is.
            Assert.True(int.TryParse(list.RegionalSettings.TimeZone, out timeZone));
        }

        [Fact]
        public void AMissingListAndAStrangerAreToldApart()
        {
            // A fresh random GUID in braces names no list, which is what yields
            // TargetListNotExist.
            WSException missing = Assert.Throws<WSException>(() => lists.GetList(Guid.NewGuid().ToString("B")));
            Assert.Equal(WSErrorType.TargetListNotExist, missing.ErrorType);
            Assert.StartsWith("List does not exist.", missing.ErrorString);
            // The stranger's call is refused before any list is read, and must map to
            // NoEnoughPermission rather than to a missing-list error.
            WSException stranger = Assert.Throws<WSException>(() => new ListsWrapper(host.Stranger, host.Url).GetListCollection());
            Assert.Equal(WSErrorType.NoEnoughPermission, stranger.ErrorType);
        }

        [Fact]
        public void FoldersCreatedByBatchesAreListedByLevel()
        {
            string id = host.AddList(host.Url, "Mail Archive", 101);
            // A batch without RootFolder creates folder "2011" at the list root. The second batch
            // nests "July" in it by giving the folder's absolute URL as RootFolder.
            Assert.Equal("0x00000000", ErrorCode(lists.UpdateListItems(id, Batch(null, "New", "FSObjType", "1", "BaseName", "2011"))));
            Assert.Equal("0x00000000", ErrorCode(lists.UpdateListItems(id, Batch(host.Url + "Mail Archive/2011", "New", "FSObjType", "1", "BaseName", "July"))));

            // With an empty path, only the top level is listed, so "July" must not appear and
            // exactly one folder comes back.
            WSFolderItem year = Assert.Single(lists.GetListFolderItems("Mail Archive", string.Empty));
            Assert.Equal(new[] { "2011", "/Mail Archive/2011", host.Url + "Mail%20Archive/2011" }, new[] { year.Title, year.ServerRelativeUrl, year.EncodedAbsUrl });
            WSFolderItem month = Assert.Single(lists.GetListFolderSubFolders(id, string.Empty, "Mail Archive/2011"));
            Assert.Equal(new[] { "July", "/Mail Archive/2011/July" }, new[] { month.Title, month.ServerRelativeUrl });
            // GetListFolderItem joins the encoded absolute URL and the server-relative URL with
            // '|'; the space appears as %20 only in the first part.
            Assert.Equal(host.Url + "Mail%20Archive/2011/July|/Mail Archive/2011/July", lists.GetListFolderItem(id, string.Empty, month.UniqueId));
        }

        [Fact]
        public void BatchesAddUpdateAndDeleteItems()
        {
            string id = host.AddList(host.Url, "Mails", 100);
            // The title carries '&' and '<' so that the batch XML must escape it for the item to
            // be created at all.
            XmlNode added = lists.UpdateListItems(id, Batch(host.Url + "Lists/Mails", "New", "Title", "Hello & <b>"));
            Assert.Equal("0x00000000", ErrorCode(added));
            // The new item's ID is read from the first z:row of the result, and every later batch
            // addresses it by that ID.
            string itemId = Row(added).GetAttribute("ows_ID");

            lists.UpdateListItems(id, Batch(null, "Update", "ID", itemId, "Title", "Changed"));
            Assert.Equal(new[] { "Changed" }, Titles(id));
            // No item has ID 999; the service still answers without throwing and reports the
            // failure only in the result's ErrorCode.
            XmlNode missing = lists.UpdateListItems(id, Batch(null, "Update", "ID", "999", "Title", "x"));
            Assert.Equal("0x81020016", ErrorCode(missing));
            lists.UpdateListItems(id, Batch(null, "Delete", "ID", itemId));
            Assert.Empty(Titles(id));
        }

        [Fact]
        public void AttachmentsAreAddedListedAndDeleted()
        {
            string id = host.AddList(host.Url, "Notes", 100);
            // The new item's ID becomes the folder name under Attachments in the URL that
            // AddAttachment returns.
            string itemId = Row(lists.UpdateListItems(id, Batch(null, "New", "Title", "Note"))).GetAttribute("ows_ID");

            string url = lists.AddAttachment(id, itemId, "mail.msg", new byte[] { 1, 2, 3 });
            Assert.Equal(host.Url + "Lists/Notes/Attachments/" + itemId + "/mail.msg", url);
            Assert.Equal(new List<string> { url }, lists.GetAttachmentCollection(id, itemId));
            // Adding a second attachment under the same file name is refused with FileExist rather
            // than overwriting the first.
            WSException again = Assert.Throws<WSException>(() => lists.AddAttachment(id, itemId, "mail.msg", new byte[] { 4 }));
            Assert.Equal(WSErrorType.FileExist, again.ErrorType);
            lists.DeleteAttachment(id, itemId, url);
            Assert.Empty(lists.GetAttachmentCollection(id, itemId));
        }

        [Fact]
        public void AFileIsCheckedOutAndIn()
        {
            string id = host.AddList(host.Url, "Contracts", 101);
            string url = host.Url + "Contracts/offer.msg";
            host.Put(url, new byte[] { 7 });

            lists.CheckOutFile(url, "true", string.Empty);
            // The check-out user value carries a prefix before its first ';' that is not compared;
            // only the ";#admin" part from there on is. CheckoutUser runs the query twice here.
            Assert.Equal(";#admin", CheckoutUser(id).Substring(CheckoutUser(id).IndexOf(';')));
            lists.CheckInFile(url, "filed", "1");
            // Checking in removes the ows_CheckoutUser attribute from the row, which CheckoutUser
            // reports as null.
            Assert.Null(CheckoutUser(id));
            // A file that is no longer checked out cannot be checked in again.
            Assert.Throws<WSException>(() => lists.CheckInFile(url, "again", "1"));
        }

        [Fact]
        public void ContentTypesOfAListLeaveOutFolderAndGiveTheFields()
        {
            string id = host.AddList(host.Url, "Tickets", 100);

            // Only the Item content type is listed for this list; no folder type is returned.
            WSContentType item = Assert.Single(lists.GetListContentTypes(id, string.Empty).ContentTypes);
            Assert.Equal("Item", item.Name);
            Assert.StartsWith("0x0100", item.ID);
            WSContentType schema = lists.GetListContentType(id, item.ID);
            // The content type schema exposes only Title, given as name, display name and type
            // joined by ':'.
            Assert.Equal(new[] { "Title:Title:Text" }, schema.Fields.Select(f => f.Name + ":" + f.DisplayName + ":" + f.Type));
        }

        /// <summary>
        /// Builds a one-method batch with method ID "1". The remaining arguments are name/value
        /// pairs, so an odd count throws IndexOutOfRangeException on the last name. A null
        /// rootFolder leaves RootFolder unset.
        /// </summary>
        private static WSBatch Batch(string rootFolder, string command, params string[] fields)
        {
            WSMethod method = new WSMethod { ID = "1", Cmd = command };
            for (int index = 0; index < fields.Length; index += 2)
            {
                method.AddField(fields[index], fields[index + 1]);
            }
            return new WSBatch { RootFolder = rootFolder, Methods = new List<WSMethod> { method } };
        }

        private static string ErrorCode(XmlNode results)
        {
            // Reads the first Result's ErrorCode; in a one-method batch that is the only result.
            return results["Result"]["ErrorCode"].InnerText;
        }

        private static XmlElement Row(XmlNode results)
        {
            // Matches the row element by its qualified name "z:row" and takes the first one; the
            // cast assumes at least one row came back.
            return (XmlElement)results["Result"].GetElementsByTagName("z:row")[0];
        }

        private IEnumerable<string> Titles(string listId)
        {
            // All-null arguments ask for the default query. FirstChild is the element whose
            // children are the rows.
            XmlNode items = lists.GetListItems(listId, null, null, null, null, null, null);
            // ToList runs the query at once, so the titles reflect the list at the time of the
            // call.
            return items.FirstChild.ChildNodes.Cast<XmlElement>().Select(r => r.GetAttribute("ows_Title")).ToList();
        }

        private string CheckoutUser(string listId)
        {
            // Assumes the list holds one file and reads its row only.
            XmlElement row = (XmlElement)lists.GetListItems(listId, null, null, null, null, null, null).FirstChild.FirstChild;
            return row.HasAttribute("ows_CheckoutUser") ? row.GetAttribute("ows_CheckoutUser") : null;
        }
    }
}
