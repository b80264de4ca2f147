using System;
using System.IO;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>DAVHelper's download, which no job calls yet; its source here is a local file's URL.</summary>
    [Collection("AddIn")]
    public class DAVHelperTests
    {
        [Fact]
        public void ADownloadOverALongerFileLeavesOnlyTheNewContent()
        {
            string source = Path.GetTempFileName(), destination = Path.GetTempFileName();
            File.WriteAllText(source, "New text.");
            File.WriteAllText(destination, "The longer old text.");

            Assert.Equal("success", DAVHelper.DownloadFile(new Uri(source).AbsoluteUri, destination));
            Assert.Equal("New text.", File.ReadAllText(destination));
        }
    }
}
