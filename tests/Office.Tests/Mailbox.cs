/*
 * Builds an Outlook Application whose Inbox is loaded from .eml texts written to a fresh temporary
 * folder, and fetches Inbox items as MailItems by 1-based index.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;

namespace ElriFen.Office.Tests
{
    /// <summary>Outlook (the stand-in) whose Inbox holds the given .eml texts.</summary>
    internal static class Mailbox
    {
        internal static Application With(params string[] emlTexts)
        {
            string folder = Path.Combine(Path.GetTempPath(), "office-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < emlTexts.Length; i++)
            {
                // Files are named 00, 01 and so on, keeping argument order when sorted by name;
                // line ends become CRLF as internet mail format requires.
                File.WriteAllText(Path.Combine(folder, i.ToString("D2") + ".eml"), emlTexts[i].Replace("\n", "\r\n"));
            }
            return new Application(folder);
        }

        internal static MailItem Inbox(Application outlook, int index)
        {
            return (MailItem)outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Items[index];
        }
    }
}
