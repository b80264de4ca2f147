/*
 * Tests WebsWrapper against the host's sites: webs and subwebs, site columns, site content types,
 * features and templates, and page customization. Changes go through the wrapper, and each one is
 * verified by reading the state back through another wrapper call. Fields and FieldRefs build the
 * one-item field and field-reference collections that the update methods take. Two tests create
 * their own subwebs, so that customizing pages does not touch the root web.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;
using ElriFen.WS.Wrapper.Reference.Webs;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>WebsWrapper against the host's Webs.asmx.</summary>
    [Collection("Host")]
    public class WebsWrapperTests
    {
        private readonly HostFixture host;
        private readonly WebsWrapper webs;

        public WebsWrapperTests(HostFixture host)
        {
            this.host = host;
            webs = new WebsWrapper(host.Admin, host.Url);
        }

        [Fact]
        public void WebCollectionAndWebNameACreatedSubweb()
        {
            string projects = host.CreateWeb(host.Url, "projects", "Projects");

            // CreateWeb returns the subweb's URL, which the web collection and GetWeb use as the
            // key.
            Assert.Equal("Projects", webs.GetWebCollection().Webs.Single(w => w.Url == projects).Title);
            Assert.Equal("Projects", webs.GetWeb(projects).Title);
            Assert.Contains(projects, webs.WebsGetAllSubWebCollection().Webs.Select(w => w.Url));
            // A page URL deep in the subweb's library resolves back to the subweb's URL.
            Assert.Equal(projects, webs.WebUrlFromPageUrl(projects + "/Shared Documents/Forms/AllItems.aspx"));
            Assert.True(new WebsWrapper(host.Admin, projects).AbleToGetWebsWebService());
            // AbleToGetWebsWebService answers a refused stranger with false, whereas
            // GetWebCollection below throws WSException for the same stranger.
            Assert.False(new WebsWrapper(host.Stranger, projects).AbleToGetWebsWebService());
            WSException stranger = Assert.Throws<WSException>(() => new WebsWrapper(host.Stranger, host.Url).GetWebCollection());
            Assert.Equal(WSErrorType.NoEnoughPermission, stranger.ErrorType);
        }

        [Fact]
        public void ColumnsAreAddedRenamedAndDeleted()
        {
            WSFields sender = Fields(new WSField { Name = "Sender", DisplayName = "Sender", Type = WSType.Text });

            // UpdateColumns takes columns to add, update and delete, in that order; adding an
            // existing column returns false instead of throwing.
            Assert.True(webs.UpdateColumns(sender, new WSFields(), new WSFields()));
            Assert.Equal(WSType.Text, webs.GetColumns().Fields.Single(f => f.Name == "Sender").Type);
            Assert.False(webs.UpdateColumns(sender, new WSFields(), new WSFields()));
            // The update names the column and gives only the new display name; its type is left as
            // it was.
            Assert.True(webs.UpdateColumns(new WSFields(), Fields(new WSField { Name = "Sender", DisplayName = "From" }), new WSFields()));
            Assert.Equal("From", webs.GetColumns().Fields.Single(f => f.Name == "Sender").DisplayName);
            // A delete needs only the column's name.
            Assert.True(webs.UpdateColumns(new WSFields(), new WSFields(), Fields(new WSField { Name = "Sender" })));
            Assert.DoesNotContain("Sender", webs.GetColumns().Fields.Select(f => f.Name));
        }

        [Fact]
        public void ContentTypesAreCreatedChangedAndDeleted()
        {
            // MailDate is created as a site column first, because the content type update below
            // refers to it by name.
            webs.UpdateColumns(Fields(new WSField { Name = "MailDate", DisplayName = "Mail date", Type = WSType.DateTime }), new WSFields(), new WSFields());
            // The content type is derived from parent "0x0101", so its id starts with the parent's
            // id; the WSContentType supplies only the description.
            string id = webs.CreatecontentType("Mail", "0x0101", FieldRefs("Title"), new WSContentType { Description = "Filed mail" });

            Assert.StartsWith("0x010100", id);
            Assert.Equal("Mail", webs.GetContentTypes().ContentTypes.Single(c => c.ID == id).Name);
            WSContentType created = webs.GetContentType(id);
            // Fields are compared in order: FileLeafRef comes from the parent and Title from the
            // given reference.
            Assert.Equal(new[] { "Mail", "Filed mail", "FileLeafRef Title" }, new[] { created.Name, created.Description, string.Join(" ", created.Fields.Select(f => f.Name)) });
            // The three reference collections are fields to add, update and remove; only the add
            // collection is filled here.
            Assert.True(webs.UpdateContentType(id, new WSContentType { Description = "Dated mail" }, FieldRefs("MailDate"), new WSFieldRefsContentType(), new WSFieldRefsContentType()));
            WSContentType changed = webs.GetContentType(id);
            Assert.Equal("Dated mail", changed.Description);
            Assert.Equal(WSType.DateTime, changed.Fields.Single(f => f.Name == "MailDate").Type);
            // A reference to a column that does not exist makes the update return false.
            Assert.False(webs.UpdateContentType(id, new WSContentType(), FieldRefs("NoSuchColumn"), new WSFieldRefsContentType(), new WSFieldRefsContentType()));

            XmlDocument settings = new XmlDocument();
            // The document's namespace is the key by which RemoveContentTypeXmlDocument finds it
            // later.
            settings.LoadXml("<MailSettings xmlns=\"urn:example:mail\"><Folder>Inbox</Folder></MailSettings>");
            Assert.True(webs.UpdateContentTypeXmlDocument(id, settings));
            Assert.True(webs.RemoveContentTypeXmlDocument(id, "urn:example:mail"));
            // Once the document is removed, a second removal throws SoapException rather than
            // returning false.
            Assert.Throws<SoapException>(() => webs.RemoveContentTypeXmlDocument(id, "urn:example:mail"));
            Assert.True(webs.DeleteContentType(id));
            // A deleted content type can no longer be read; the SoapException from the service
            // reaches the caller.
            Assert.Throws<SoapException>(() => webs.GetContentType(id));
        }

        [Fact]
        public void TheProductFeatureIsActivatedWithItsListTemplate()
        {
            Assert.Contains("333989C4-FC2E-4B2B-BB04-A84B42B78E60", webs.GetActivatedFeatures());
            Assert.NotNull(webs.GetListTemplates());
            // The generated Webs proxy is called directly to read template names, with the
            // wrapper's credentials and service URL; using disposes it.
            using (Webs proxy = new Webs { Credentials = host.Admin, Url = webs.ServiceUrl })
            {
                IEnumerable<string> names = proxy.GetListTemplates().ChildNodes.Cast<XmlElement>().Select(t => t.GetAttribute("Name"));
                Assert.Contains("OIEmailLibraryTemplate", names);
                Assert.Contains("doclib", names);
            }
        }

        [Fact]
        public void PagesAndStyleSheetsAreCustomizedAndReverted()
        {
            // A separate subweb keeps the customization and revert calls away from the root web's
            // pages.
            string web = host.CreateWeb(host.Url, "pages", "Pages");
            WebsWrapper pages = new WebsWrapper(host.Admin, web);
            host.Put(web + "/Shared Documents/notes.txt", new byte[] { 1 });
            // A file in a document library reports None, while a page provisioned with the web
            // reports Uncustomized.
            Assert.Equal(CustomizedPageStatus.None, pages.GetCustomizedPageStatus(web + "/Shared Documents/notes.txt"));
            Assert.Equal(CustomizedPageStatus.Uncustomized, pages.GetCustomizedPageStatus("default.aspx"));

            // Writing new content to default.aspx customizes it; the download confirms the new
            // content is what is served.
            host.Put(web + "/default.aspx", Encoding.UTF8.GetBytes("<html>mine</html>"));
            Assert.Equal(CustomizedPageStatus.Customized, pages.GetCustomizedPageStatus("default.aspx"));
            Assert.Equal("<html>mine</html>", Encoding.UTF8.GetString(host.Download(web + "/default.aspx")));
            pages.RevertFileContentStream(web + "/default.aspx");
            Assert.Equal(CustomizedPageStatus.Uncustomized, pages.GetCustomizedPageStatus("default.aspx"));

            pages.CustomizeCss("core.css");
            // CustomizeCss takes the file name alone, and the customized file is found under
            // "_styles/".
            Assert.Equal(CustomizedPageStatus.Customized, pages.GetCustomizedPageStatus("_styles/core.css"));
            pages.RevertCss("core.css");
            Assert.Equal(CustomizedPageStatus.Uncustomized, pages.GetCustomizedPageStatus("_styles/core.css"));
            pages.CustomizeCss("core.css");
            // RevertAllFileContentStreams also reverts the customized style sheet.
            pages.RevertAllFileContentStreams();
            Assert.Equal(CustomizedPageStatus.Uncustomized, pages.GetCustomizedPageStatus("_styles/core.css"));
        }

        /// <summary>
        /// Wraps one field in a new WSFields; the empty WSFields passed elsewhere stand for
        /// "nothing to do" in that slot.
        /// </summary>
        private static WSFields Fields(WSField field)
        {
            WSFields fields = new WSFields();
            fields.Fields.Add(field);
            return fields;
        }

        private static WSFieldRefsContentType FieldRefs(string name)
        {
            // Builds a collection with a single field reference that carries only the column name.
            return new WSFieldRefsContentType { FieldRef = new List<WSFieldRefContentType> { new WSFieldRefContentType { Name = name } } };
        }
    }
}
