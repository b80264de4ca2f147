/*
 * Tests that MailManifest and DocumentStateCollection survive a trip through their static ToXml
 * and parse methods with fields intact. They also check that each parser gives null, instead of
 * throwing, for XML of the other type or for text that is not XML.
 */
using System;
using ElriFen.OutlookIntegration.Common.Model;
using Xunit;

namespace ElriFen.Tests.Common
{
    public class ModelXmlTests
    {
        [Fact]
        public void MailManifestSurvivesTheXmlTheServiceExchanges()
        {
            MailManifest manifest = new MailManifest("dir", "file.msg", "Display", "Item.msg")
            {
                Subject = "Quarterly report",
                MessageID = "<id@example>",
                SentOn = new DateTime(2011, 7, 15, 10, 30, 0),
                ItemID = 7,
                Uploaded = true
            };
            manifest.AddAttachmentInfo(new AttachmentInfo { FileName = "a.pdf", ItemName = "a.pdf" });

            // Serialises and parses back in one step, so any field the two methods disagree on
            // shows up as a mismatch below.
            MailManifest back = MailManifest.XmlToMailManifest(MailManifest.ToXml(manifest));

            Assert.Equal("Quarterly report", back.Subject);
            Assert.Equal("<id@example>", back.MessageID);
            // The dates are compared exactly, so any precision lost in the XML fails here.
            Assert.Equal(manifest.SentOn, back.SentOn);
            Assert.Equal(7, back.ItemID);
            Assert.True(back.Uploaded);
            Assert.Equal("a.pdf", Assert.Single(back.AttachmentInfos).FileName);
        }

        [Fact]
        public void DocumentStatesRoundTripAndOtherDocumentsAreRefused()
        {
            DocumentStateCollection states = new DocumentStateCollection();
            // Only the second state exists, so HasExistingDocument must be true with one existing
            // document among two.
            states.Add(new DocumentState { Exists = false });
            states.Add(new DocumentState { Exists = true, Locked = true, ItemID = 12 });

            DocumentStateCollection back = DocumentStateCollection.XmlToDocumentStateCollection(
                DocumentStateCollection.ToXml(states));

            Assert.Equal(2, back.Count);
            Assert.True(back.HasExistingDocument);
            Assert.Equal(12, back[1].ItemID);
            Assert.True(back[1].Locked);
            // XML written for a MailManifest is refused by the document-state parser.
            Assert.Null(DocumentStateCollection.XmlToDocumentStateCollection(MailManifest.ToXml(new MailManifest())));
            Assert.Null(MailManifest.XmlToMailManifest("not xml"));
        }
    }
}
