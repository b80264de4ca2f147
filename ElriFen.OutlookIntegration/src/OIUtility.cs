/*
 * Static helpers for the Outlook-to-SharePoint upload path. A caller resolves a mapped folder with
 * TryGetMappingSettings and turns the resulting site and mapping settings into an UploadData
 * through BuildUploadData, which builds credentials with CreateCredentials. The file-name and
 * format helpers turn a mail item into a file name and an Outlook save type. The file-name helpers
 * share the InvalidFileNameChars set and a 128-character limit, and EncodeUrlChars relies on the
 * UnescapedChars list built by the static constructor. The rest covers button images, the form
 * close button, text encryption and machine identity values.
 */
namespace ElriFen.OutlookIntegration
{
    using ElriFen.Common.Encrypt;
    using ElriFen.OutlookIntegration;
    using ElriFen.OutlookIntegration.BL;
    using ElriFen.OutlookIntegration.Model;
    using ElriFen.OutlookIntegration.UI;
    using Microsoft.Office.Interop.Outlook;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Web;
    using System.Web.Security;
    using System.Windows.Forms;
    
    public static class OIUtility
    {
        [DllImport("User32", EntryPoint="GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);
        [DllImport("User32", EntryPoint="EnableMenuItem")]
        private static extern bool EnableMenuItem(IntPtr hMenu, int itemId, int flags);
        /// <summary>
        /// Wider than the OS set from Path.GetInvalidFileNameChars: it also holds '#', '%',
        /// '&amp;', '~', braces and tab, so names built from it can be used in URLs as well as on
        /// disk.
        /// </summary>
        private static readonly char[] InvalidFileNameChars;
        /// <summary>
        /// Single-character strings that EncodeUrlChars leaves unencoded; it tests each character
        /// as a one-character string, so any longer entry would never match.
        /// </summary>
        internal static List<string> UnescapedChars;

        static OIUtility()
        {
            InvalidFileNameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '#', '{', '}', '%', '~', '&', '\t' };
            List<string> list = new List<string>();
            list.Add(StringResources2.GetString(-565554549));
            list.Add(StringResources2.GetString(-565555793));
            list.Add(StringResources2.GetString(-565554557));
            list.Add(StringResources2.GetString(-565554501));
            list.Add(StringResources2.GetString(-565554509));
            list.Add(StringResources2.GetString(-565554517));
            list.Add(StringResources2.GetString(-565554525));
            list.Add(StringResources2.GetString(-565554469));
            list.Add(StringResources2.GetString(-565558554));
            list.Add(StringResources2.GetString(-565554477));
            list.Add(StringResources2.GetString(-565558777));
            list.Add(StringResources2.GetString(-565554485));
            list.Add(StringResources2.GetString(-565558531));
            UnescapedChars = list;
        }

        /// <summary>
        /// Looks up by Outlook entry ID first and falls back to the folder path only when that
        /// lookup finds no mapping; the second lookup may overwrite siteSettings from the first.
        /// Returns true only if mappingSettings ends up non-null.
        /// </summary>
        internal static bool TryGetMappingSettings(string folderPath, string folderId, out SiteSettings siteSettings, out MappingFolderSettings mappingSettings)
        {
            siteSettings = null;
            mappingSettings = null;
            if (!string.IsNullOrEmpty(folderId))
            {
                ClientContext.Current.OISettings.FindFolderByEntryId(folderId, out siteSettings, out mappingSettings);
            }
            if ((mappingSettings == null) && !string.IsNullOrEmpty(folderPath))
            {
                ClientContext.Current.OISettings.FindFolderByName(folderPath, out siteSettings, out mappingSettings);
            }
            return (mappingSettings != null);
        }

        /// <summary>
        /// Null arguments are allowed and leave the matching UploadData members at their defaults,
        /// so callers can build partial upload data.
        /// </summary>
        internal static UploadData BuildUploadData(SiteSettings siteSettings, MappingFolderSettings mappingSettings, IList items)
        {
            UploadData data = new UploadData();
            if (siteSettings != null)
            {
                data.Credentials = CreateCredentials(siteSettings);
            }
            if (items != null)
            {
                data.ItemsToUpload = items;
            }
            if (mappingSettings != null)
            {
                data.SiteUrl = mappingSettings.WebUrl;
                data.TargetListId = mappingSettings.ListId;
                data.TargetListType = mappingSettings.ListType;
                data.TargetListName = mappingSettings.ListName;
                data.TargetFolderFullUrl = mappingSettings.FolderFullUrl;
                data.TargetRelativeFolderPath = mappingSettings.RelativeFolderPath;
                data.RemoveSourceAfterUploading = mappingSettings.RemoveSourceMail;
                data.UploadFileFormat = mappingSettings.UploadFileFormat;
                data.IncludeAttachment = mappingSettings.IncludeAttachment;
                data.FieldInfo = mappingSettings.MailMatadataMapping;
            }
            return data;
        }

        /// <summary>
        /// When SpecifyAccount is false the process's default credentials are used and the stored
        /// username and password are ignored.
        /// </summary>
        internal static ICredentials CreateCredentials(SiteSettings siteSettings)
        {
            ICredentials credentials;
            bool specifyAccount = siteSettings.SpecifyAccount;
            string username = siteSettings.Username;
            string password = siteSettings.Password;
            if (!specifyAccount)
            {
                credentials = CredentialCache.DefaultCredentials;
            }
            else if (username.Contains(@"\"))
            {
                string[] parts = username.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    credentials = new NetworkCredential(parts[1], password, parts[0]);
                }
                else
                {
                    if (parts.Length != 1)
                    {
                        throw new ArgumentException(LabelResources.LabelText053());
                    }
                    credentials = new NetworkCredential(parts[0], password);
                }
            }
            else
            {
                credentials = new NetworkCredential(username, password);
            }
            return credentials;
        }

        internal static void DetectSharePointVersion(SiteSettings siteSettings)
        {
            // Makes a network call to the site with the site's own credentials, and stores the
            // result on siteSettings instead of returning it.
            string version = DAVHelper.GetSharePointVersion(siteSettings.SiteUrl, CreateCredentials(siteSettings));
            if (string.IsNullOrEmpty(version))
            {
                siteSettings.Version = ElriFen.OutlookIntegration.Model.SharePointVersion.Unknown;
            }
            else if (version.StartsWith("12"))
            {
                siteSettings.Version = ElriFen.OutlookIntegration.Model.SharePointVersion.SharePoint2007;
            }
            else
            {
                siteSettings.Version = ElriFen.OutlookIntegration.Model.SharePointVersion.SharePoint2010;
            }
        }

        /// <summary>
        /// Must stay in step with GetSaveType: both MSG variants share ".msg", and any format
        /// missing from the switch throws NotSupportedException with the format name appended to
        /// the label text.
        /// </summary>
        internal static string GetFileExtension(FileFormat format)
        {
            switch (format)
            {
                case ElriFen.OutlookIntegration.Model.FileFormat.MSG:
                case ElriFen.OutlookIntegration.Model.FileFormat.MSGUnicode:
                    return ".msg";

                case ElriFen.OutlookIntegration.Model.FileFormat.TXT:
                    return ".txt";

                case ElriFen.OutlookIntegration.Model.FileFormat.HTML:
                    return ".html";

                case ElriFen.OutlookIntegration.Model.FileFormat.MHTML:
                    return ".mhtml";

                case ElriFen.OutlookIntegration.Model.FileFormat.Doc:
                    return ".doc";

                case ElriFen.OutlookIntegration.Model.FileFormat.RTF:
                    return ".rtf";
            }
            throw new NotSupportedException(LabelResources.LabelText052() + format.ToString());
        }

        public static OlSaveAsType GetSaveType(FileFormat fileFormat)
        {
            switch (fileFormat)
            {
                case ElriFen.OutlookIntegration.Model.FileFormat.MSG:
                    return OlSaveAsType.olMSG;

                case ElriFen.OutlookIntegration.Model.FileFormat.MSGUnicode:
                    return OlSaveAsType.olMSGUnicode;

                case ElriFen.OutlookIntegration.Model.FileFormat.TXT:
                    return OlSaveAsType.olTXT;

                case ElriFen.OutlookIntegration.Model.FileFormat.HTML:
                    return OlSaveAsType.olHTML;

                case ElriFen.OutlookIntegration.Model.FileFormat.MHTML:
                    return OlSaveAsType.olMHTML;

                case ElriFen.OutlookIntegration.Model.FileFormat.Doc:
                    return OlSaveAsType.olDoc;

                case ElriFen.OutlookIntegration.Model.FileFormat.RTF:
                    return OlSaveAsType.olRTF;
            }
            throw new NotSupportedException(LabelResources.LabelText052() + fileFormat.ToString());
        }

        /// <summary>
        /// Appends "(n)" before the extension, so ("Report.msg", 2) gives "Report(2).msg". If the
        /// combined length reaches 128 the base name is cut so that name, suffix and extension
        /// total exactly 128, and BuildSafeFileName then leaves that length unchanged.
        /// </summary>
        internal static string BuildNumberedFileName(string fileName, int number)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string suffix = string.Format("({0})", number);
            if (((fileNameWithoutExtension.Length + suffix.Length) + extension.Length) >= 0x80)
            {
                fileNameWithoutExtension = fileNameWithoutExtension.Substring(0, (0x80 - extension.Length) - suffix.Length);
            }
            return BuildSafeFileName(fileNameWithoutExtension + suffix, extension);
        }

        internal static string SanitizeFileName(string fileName)
        {
            string name = string.Empty;
            string extension = string.Empty;
            // The test is "> 0" rather than ">= 0", so a name like ".profile" whose only dot is
            // its first character is kept whole with no extension. "a.b.msg" splits into "a.b" and
            // ".msg".
            if (fileName.LastIndexOf('.') > 0)
            {
                name = fileName.Substring(0, fileName.LastIndexOf('.'));
                extension = fileName.Substring(fileName.LastIndexOf('.'));
            }
            else
            {
                name = fileName;
            }
            // Only the name part goes through character replacement; the extension is appended
            // unchanged.
            return BuildSafeFileName(name, extension);
        }

        /// <summary>
        /// Blank or whitespace-only names become UploadLogic.NoSubject; other names are trimmed
        /// before characters are replaced.
        /// </summary>
        internal static string BuildSafeFileName(string name, string extension)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(name.Trim()))
            {
                name = UploadLogic.NoSubject;
            }
            else
            {
                name = name.Trim();
            }
            extension = extension ?? string.Empty;
            name = ReplaceChars(name, InvalidFileNameChars, '_');
            name = name.Replace("..", ".");
            // A caret at either end of the name is swapped for an underscore; carets inside the
            // name are kept.
            if (name.EndsWith("^"))
            {
                name = name.Substring(0, name.Length - 1) + "_";
            }
            if (name.StartsWith("^"))
            {
                name = "_" + name.Remove(0, 1);
            }
            // Caps the final result at 128 characters by cutting the name, so the extension is
            // always kept whole.
            if ((name.Length + extension.Length) >= 0x80)
            {
                name = name.Substring(0, 0x80 - extension.Length);
            }
            return (name + extension);
        }

        /// <summary>
        /// Uses the OS invalid-character set instead of the wider InvalidFileNameChars set.
        /// </summary>
        internal static string ReplaceInvalidFileNameChars(string fileName)
        {
            return ReplaceChars(fileName, Path.GetInvalidFileNameChars(), '_');
        }

        private static string ReplaceChars(string text, char[] chars, char replacement)
        {
            // Returns the input string itself when none of the characters occur, so no builder is
            // allocated on the common path.
            if (text.IndexOfAny(chars) == -1)
            {
                return text;
            }
            StringBuilder builder = new StringBuilder(text);
            foreach (char ch in chars)
            {
                builder.Replace(ch, replacement);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Encodes character by character: a character listed in UnescapedChars is copied as is,
        /// and any other goes through HttpUtility.UrlEncode. For example, '#' becomes "%23" if it
        /// is not listed.
        /// </summary>
        internal static string EncodeUrlChars(string url)
        {
            StringBuilder builder = new StringBuilder();
            char[] chars = url.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                if (!UnescapedChars.Contains(ch.ToString()))
                {
                    builder.Append(HttpUtility.UrlEncode(ch.ToString()));
                }
                else
                {
                    builder.Append(ch.ToString());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Null or empty input returns an empty string without calling the cipher, so an empty
        /// value stays empty after a round trip.
        /// </summary>
        internal static string EncryptText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return TripleDESEncrypt.Encrypt(text, PluginIdentity.VersionKey);
        }

        /// <summary>
        /// Decrypts with TripleDESEncrypt using the same PluginIdentity.VersionKey as EncryptText,
        /// and returns an empty string for null or empty input.
        /// </summary>
        internal static string ButtonImages(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return TripleDESEncrypt.Decrypt(text, PluginIdentity.VersionKey);
        }

        /// <summary>
        /// This and the two helpers below ignore a null button, so callers can pass controls that
        /// may not exist.
        /// </summary>
        public static void SetButtonBackgroundImage(Button button)
        {
            if (button != null)
            {
                button.BackgroundImage = StringResources.StringImage3();
            }
        }

        public static void RemoveButtonBackgroundImage(Button button)
        {
            if (button != null)
            {
                button.BackgroundImage = null;
            }
        }

        public static void SetButtonDownBackgroundImage(Button button)
        {
            if (button != null)
            {
                button.BackgroundImage = StringResources.StringImage4();
            }
        }

        /// <summary>
        /// Uses the window's system menu. 0xF060 is SC_CLOSE, and flag 3 is MF_GRAYED |
        /// MF_DISABLED, while 0 re-enables the item. This greys out the title-bar close command but
        /// does not stop the form closing by other means.
        /// </summary>
        public static void UpdateCloseButton(this Form form, bool enableClose)
        {
            if (form != null)
            {
                IntPtr systemMenu = GetSystemMenu(form.Handle, false);
                int flags = 0;
                if (!enableClose)
                {
                    flags |= 3;
                }
                EnableMenuItem(systemMenu, 0xf060, flags);
            }
        }

        /// <summary>
        /// Returns the first IPv4 address of the local host, since "InterNetwork" is the
        /// AddressFamily name for IPv4, or null when the host has none.
        /// </summary>
        public static string GetLocalIP()
        {
            string localIp = null;
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily.ToString() == "InterNetwork")
                {
                    localIp = address.ToString();
                    break;
                }
            }
            return localIp;
        }

        /// <summary>
        /// Builds a machine code from WMI data by joining, in order, all processor IDs, all adapter
        /// MAC addresses and the IPAddress value of the last IP-enabled adapter configuration. The
        /// joined text is SHA1-hashed and lowercased, giving 40 lowercase hex characters, so any
        /// change in hardware or IP changes the code.
        /// </summary>
        public static string GetClientCode()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            string processorIds = string.Empty;
            foreach (ManagementObject processor in new ManagementClass("Win32_Processor").GetInstances())
            {
                processorIds = processorIds + processor.Properties["ProcessorId"].Value.ToString();
            }
            dictionary["ProcessorId"] = processorIds;
            string macAddresses = string.Empty;
            foreach (ManagementObject adapter in new ManagementClass("Win32_NetworkAdapter").GetInstances())
            {
                macAddresses += (string) adapter.Properties["MacAddress"].Value;
            }
            dictionary["MacAddress"] = macAddresses;
            string ipAddress = string.Empty;
            foreach (ManagementObject configuration in new ManagementClass("Win32_NetworkAdapterConfiguration").GetInstances())
            {
                if ((bool) configuration["IPEnabled"])
                {
                    ipAddress = configuration["IPAddress"].ToString();
                }
                configuration.Dispose();
            }
            dictionary["IPAddress"] = ipAddress;
            return FormsAuthentication.HashPasswordForStoringInConfigFile(processorIds + macAddresses + ipAddress, "SHA1").ToLower();
        }

        /// <summary>
        /// Falls back to Environment.MachineName when the DNS host name lookup throws or returns an
        /// empty string.
        /// </summary>
        public static string GetComputerName()
        {
            string hostName = string.Empty;
            try
            {
                hostName = Dns.GetHostName();
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(hostName))
            {
                hostName = Environment.MachineName;
            }
            return hostName;
        }
    }
}
