/*
 * Migrates the old two-file encrypted settings into the single XML config that ConfigurationLogic
 * loads. Convert builds a document whose root holds an empty SiteConnections element.
 * AppendSiteSettings fills it with one SiteSettings per old site connection from the decrypted
 * Settings.xml. AppendListMapping then attaches mappings from the decrypted FolderSettings.xml to
 * sites with a matching server URL and writes the result to OutlookIntegrationContent.xml.
 * UpgradeOldVersionConfigSettings runs Convert, loads that file back as typed settings, enriches
 * each folder with server data through ListHelper, backs up the old Settings.xml and saves the
 * settings.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.BL
{
    public static class ConfigFileConvertor
    {
        /// <summary>
        /// Old-format file paths, in the same settings folder that the new config file is written
        /// to.
        /// </summary>
        private static readonly string oldSettingsFileName = Path.Combine(ConfigurationLogic.SettingsFilePath, "Settings.xml");

        private static readonly string oldFolderSettingsFileName = Path.Combine(ConfigurationLogic.SettingsFilePath, "FolderSettings.xml");

        /// <summary>
        /// Name of the new root element; the two constants below supply its Name and Key attribute
        /// values.
        /// </summary>
        private static readonly string XML_ROOT = "OutlookIntegrationSettings";

        private static readonly string POLL_NODE_VALUE = "OutlookPoller";

        private static readonly string POLL_NODE_KEY = "SchedulerName";

        /// <summary>
        /// Reads one old settings file to the end as UTF-8 and decrypts it with TripleDES;
        /// folderSettings chooses FolderSettings.xml over Settings.xml, and empty content is
        /// returned as an empty string.
        /// </summary>
        public static string LoadOldSettings(bool folderSettings)
        {
            string settingsString = string.Empty;
            FileStream fileStream = null;
            StreamReader sr = null;
            try
            {
                string fileName = folderSettings ? oldFolderSettingsFileName : oldSettingsFileName;
                // OpenOrCreate creates a missing file instead of failing, so the caller gets an
                // empty string and skips that part of the conversion.
                fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                sr = new StreamReader(fileStream, Encoding.UTF8);
                settingsString = sr.ReadToEnd();

                // Decryption runs only on non-empty content, so an empty or new file yields
                // string.Empty.
                if (!string.IsNullOrEmpty(settingsString))
                    settingsString = ElriFen.Common.Encrypt.TripleDESEncrypt.Decrypt(settingsString, "<decryption-key>");
            }
            catch (Exception ex)
            {
                // Any open, read or decryption error is rethrown as a plain Exception with the
                // original kept as the inner exception.
                throw new Exception("Setting file path cannot be load", ex);
            }
            finally
            {
                // The reader is disposed before the stream it wraps; each is null-checked because
                // either constructor may have thrown first.
                if (sr != null)
                    sr.Dispose();

                if (fileStream != null)
                    fileStream.Dispose();
            }

            return settingsString;
        }

        /// <summary>
        /// Creates the root element with fixed Name, Key and version attributes; Convert appends it
        /// to the document and then adds SiteConnections as its first child.
        /// </summary>
        private static XmlElement CreatePollerElement(XmlDocument doc)
        {
            XmlElement xmlRoot = doc.CreateElement(XML_ROOT);
            xmlRoot.SetAttribute("Name", POLL_NODE_VALUE);
            xmlRoot.SetAttribute("Key", POLL_NODE_KEY);
            xmlRoot.SetAttribute("version", "False");
            return xmlRoot;
        }

        /// <summary>
        /// Adds one SiteSettings element under the root's first child for each child of the first
        /// SiteConnection element in Settings.xml; nothing is added when the file is empty or has
        /// no SiteConnection element.
        /// </summary>
        private static void AppendSiteSettings(XmlDocument doc, XmlElement xmlPollerRoot)
        {
            XmlDocument sitesDoc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external DTDs or entities named in the
            // decrypted text.
            sitesDoc.XmlResolver = null;
            string settings = LoadOldSettings(false);
            if (!string.IsNullOrEmpty(settings))
            {
                sitesDoc.LoadXml(settings);
                XmlNodeList nodes = sitesDoc.GetElementsByTagName("SiteConnection");
                if (nodes.Count > 0)
                {
                    // Only the first SiteConnection element is read, and each of its child nodes
                    // is treated as one old site.
                    foreach (XmlNode node in nodes[0].ChildNodes)
                    {
                        XmlElement xmlSite = doc.CreateElement("SiteSettings");
                        // The root's FirstChild is SiteConnections, because Convert appends that
                        // element before calling this method.
                        xmlPollerRoot.FirstChild.AppendChild(xmlSite);
                        if (node.SelectSingleNode("username") != null)
                        {
                            if (string.IsNullOrEmpty(node.SelectSingleNode("domain").InnerText))
                                xmlSite.SetAttribute("Username", node.SelectSingleNode("username").InnerText);
                            else
                                xmlSite.SetAttribute("Username", node.SelectSingleNode("domain").InnerText + "\\" + node.SelectSingleNode("username").InnerText);
                        }
                        else
                            xmlSite.SetAttribute("Username", string.Empty);

                        // The password text is copied exactly as it is stored; the EncryptType
                        // attribute set below records the scheme.
                        if (node.SelectSingleNode("password") != null)
                            xmlSite.SetAttribute("Password", node.SelectSingleNode("password").InnerText);
                        else
                            xmlSite.SetAttribute("Password", string.Empty);

                        xmlSite.SetAttribute("EncryptType", "TripleDES");//In old config file, this property is TripleDES by default

                        // SiteUrl is a child element, not an attribute, because AppendListMapping
                        // finds sites by searching for SiteUrl elements.
                        var oldSiteUrl = node.SelectSingleNode("ServerUrl");
                        XmlElement xmlSiteUrl = doc.CreateElement("SiteUrl");
                        xmlSiteUrl.InnerText = oldSiteUrl.InnerText;
                        xmlSite.AppendChild(xmlSiteUrl);

                        XmlElement xmlUseRemember = doc.CreateElement("SpecifyAccount");
                        // SpecifyAccount is the inverse of useWindowsAuth: "true" in any case
                        // gives "false", and any other text gives "true".
                        xmlUseRemember.InnerText = string.Equals(node.SelectSingleNode("useWindowsAuth").InnerText, "true", StringComparison.OrdinalIgnoreCase) ? "false" : "true";
                        xmlSite.AppendChild(xmlUseRemember);
                    }
                }
            }
        }

        /// <summary>
        /// For every SiteUrl built by AppendSiteSettings, adds a MappingFolders element to that
        /// site and fills it with one MappingFolderSettings for each FolderSettings.xml SiteSetting
        /// whose ServerUrl matches case-insensitively. The whole document is then written to the
        /// new config file.
        /// </summary>
        private static void AppendListMapping(XmlDocument doc, XmlElement xmlPollerRoot)
        {
            XmlDocument oldDoc = new XmlDocument();
            oldDoc.XmlResolver = null;
            string settings = LoadOldSettings(true);
            if (!string.IsNullOrEmpty(settings))
            {
                oldDoc.LoadXml(settings);
                // The full list of SiteSetting nodes is scanned again for every site, so two sites
                // with the same URL both receive the matching mappings.
                XmlNodeList sitenodes = oldDoc.GetElementsByTagName("SiteSetting");
                string oldUrlValue;
                XmlElement mappingFolders;
                XmlNode fieldsSetting;
                string siteOldUrlValue;
                XmlElement xmlListMapping;
                // GetElementsByTagName searches all descendants of the root, so this visits the
                // SiteUrl of every site under SiteConnections.
                foreach (XmlNode node in xmlPollerRoot.GetElementsByTagName("SiteUrl"))
                {
                    oldUrlValue = node.InnerText;
                    mappingFolders = doc.CreateElement("MappingFolders");
                    // MappingFolders becomes the site's last child, which is where each matching
                    // mapping is appended at the end of the inner loop.
                    node.ParentNode.AppendChild(mappingFolders);

                    foreach (XmlNode siteSettingNode in sitenodes)
                    {
                        siteOldUrlValue = siteSettingNode.SelectSingleNode("ServerUrl").InnerText;

                        if (string.Equals(oldUrlValue, siteOldUrlValue, StringComparison.OrdinalIgnoreCase))
                        {
                            xmlListMapping = doc.CreateElement("MappingFolderSettings");
                            // Every value is stored as an attribute on MappingFolderSettings
                            // through AppendNodeValue, with the attribute named by the second
                            // argument.
                            AppendNodeValue(xmlListMapping, "WebLevel", string.Empty);
                            AppendNodeValue(xmlListMapping, "MappingFolderName", siteSettingNode.SelectSingleNode("ListName").InnerText);
                            AppendNodeValue(xmlListMapping, "WebUrl", siteSettingNode.SelectSingleNode("ServerUrl").InnerText);
                            AppendNodeValue(xmlListMapping, "ListId", siteSettingNode.SelectSingleNode("ListId").InnerText);
                            AppendNodeValue(xmlListMapping, "ListName", siteSettingNode.SelectSingleNode("ListTitle").InnerText);
                            // The old web ID is wrapped in braces, e.g. "abc" becomes "{abc}".
                            AppendNodeValue(xmlListMapping, "WebId", "{" + siteSettingNode.SelectSingleNode("WebID").InnerText + "}");
                            // ListType is fixed here; UpgradeOldVersionConfigSettings later
                            // replaces it with the type derived from the list's server template.
                            AppendNodeValue(xmlListMapping, "ListType", "NotSupportedList");
                            AppendNodeValue(xmlListMapping, "ListSubtype", siteSettingNode.SelectSingleNode("ListSubtype").InnerText);
                            // Leading slashes are removed for ListRelativeUrl, e.g. "/s/Docs"
                            // gives "s/Docs", while FolderUrl below joins ServerUrl with the
                            // untrimmed value.
                            AppendNodeValue(xmlListMapping, "ListRelativeUrl", siteSettingNode.SelectSingleNode("ListServerRelativeUrl").InnerText.TrimStart('/'));

                            AppendNodeValue(xmlListMapping, "FolderUrl", siteSettingNode.SelectSingleNode("ServerUrl").InnerText + siteSettingNode.SelectSingleNode("ListServerRelativeUrl").InnerText);
                            // Only "true" in any case enables subfolders; every other value,
                            // including empty, yields "False".
                            AppendNodeValue(xmlListMapping, "IsSubFolderEnabled", string.Equals(siteSettingNode.SelectSingleNode("HierarchySupport").InnerText, "true", StringComparison.OrdinalIgnoreCase) ? "true" : "False");
                            AppendNodeValue(xmlListMapping, "ConflictResolutionType", GetConflictResolutionType(siteSettingNode.SelectSingleNode("ConflictType").InnerText));
                            AppendNodeValue(xmlListMapping, "MindateToFetchString", siteSettingNode.SelectSingleNode("MindateToFetchString").InnerText);

                            AppendNodeValue(xmlListMapping, "SharePoint2010", siteSettingNode.SelectSingleNode("SharePoint2010").InnerText);
                            AppendNodeValue(xmlListMapping, "FetchAllFields", siteSettingNode.SelectSingleNode("FetchAllFields").InnerText);

                            // Field settings are read from the first child of the SiteSetting's
                            // last child; when that is missing, no MailMatadataMapping is written
                            // for this folder.
                            fieldsSetting = siteSettingNode.LastChild.FirstChild;
                            if (fieldsSetting != null)
                            {
                                XmlElement emailMetadataMapping = doc.CreateElement("MailMatadataMapping");
                                xmlListMapping.AppendChild(emailMetadataMapping);
                                // Only the first field-mapping node whose first child reads "true"
                                // is converted, and the break ends the loop, so at most one
                                // enabled mapping per folder is carried over.
                                foreach (XmlNode fieldMappingNode in fieldsSetting.ChildNodes)
                                {
                                    if (string.Equals(fieldMappingNode.FirstChild.InnerText, "true", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Both attributes are copied as text and must be present
                                        // on the old node.
                                        emailMetadataMapping.SetAttribute("UseAccountUser", fieldMappingNode.Attributes["UseAccountUser"].Value.ToString());
                                        emailMetadataMapping.SetAttribute("IsContentType", fieldMappingNode.Attributes["IsContentType"].Value.ToString());
                                        emailMetadataMapping.SetAttribute("IsEnabled", "true");

                                        XmlElement emFieldMappings = doc.CreateElement("FieldMapping");

                                        emailMetadataMapping.AppendChild(emFieldMappings);

                                        // The old property values are looked up as children of
                                        // this node's last child.
                                        XmlNode secondChild = fieldMappingNode.LastChild;
                                        // The model's item properties have no received date, body,
                                        // attachment URL or Bcc, so only these four are carried over.
                                        SetValuesForEmailMetaData(doc, emFieldMappings, secondChild, "SendOn_EmailMessageProperties_DateSent", "DateSent");
                                        SetValuesForEmailMetaData(doc, emFieldMappings, secondChild, "Cc_SmtpMailProperties_Cc", "Cc");
                                        SetValuesForEmailMetaData(doc, emFieldMappings, secondChild, "Title_EmailMessageProperties_Subject", "Title");
                                        SetValuesForEmailMetaData(doc, emFieldMappings, secondChild, "From_EmailMessageProperties_Sender", "From");
                                        break;
                                    }
                                }
                            }
                            // The site's LastChild is the MappingFolders element created for this
                            // site above, so the mapping lands inside it.
                            node.ParentNode.LastChild.AppendChild(xmlListMapping);
                        }
                    }

                }
            }
            // Writes the new config straight to disk, where LoadSettings picks it up, also when
            // FolderSettings.xml is empty, so the converted sites are kept without mappings.
            File.WriteAllText(Path.Combine(ConfigurationLogic.SettingsFilePath, "OutlookIntegrationContent.xml"), xmlPollerRoot.ParentNode.InnerXml.ToString());
        }

        /// <summary>
        /// Adds a FieldMappingPair only when the old node has a non-empty child named by
        /// newPropertyXPath. ItemProperty gets the new property name, InternalName gets the old
        /// text, and FunctionName is left empty. The upgrade later matches InternalName against the
        /// list's field names.
        /// </summary>
        private static void SetValuesForEmailMetaData(XmlDocument doc, XmlElement emFieldMappings, XmlNode oldfieldMappingNode, string newPropertyXPath, string oldPropertyXPath)
        {
            XmlNode oldValueNode = oldfieldMappingNode.SelectSingleNode(newPropertyXPath);
            if (oldValueNode != null && !string.IsNullOrEmpty(oldValueNode.InnerText))
            {
                XmlElement emFieldMapping = doc.CreateElement("FieldMappingPair");
                emFieldMappings.AppendChild(emFieldMapping);

                XmlNode property = doc.CreateNode(XmlNodeType.Element, "ItemProperty", string.Empty);
                property.InnerText = ConvertPropertyToNewValue(newPropertyXPath);
                emFieldMapping.AppendChild(property);

                XmlNode mapping = doc.CreateNode(XmlNodeType.Element, "InternalName", string.Empty);
                mapping.InnerText = oldValueNode.InnerText;
                emFieldMapping.AppendChild(mapping);

                XmlNode functionName = doc.CreateNode(XmlNodeType.Element, "FunctionName", string.Empty);
                functionName.InnerText = string.Empty;
                emFieldMapping.AppendChild(functionName);
            }
        }

        /// <summary>
        /// Maps an old property path to the new item property name, e.g. "Cc_SmtpMailProperties_Cc"
        /// gives "CC"; any other input throws ArgumentException, which Convert's caller swallows.
        /// </summary>
        private static string ConvertPropertyToNewValue(string oldValue)
        {
            switch (oldValue)
            {
                case "SendOn_EmailMessageProperties_DateSent":
                    return "SentOn";
                case "ReceiveOn_EmailMessageProperties_DateReceived":
                    return "DateReceived";
                case "Cc_SmtpMailProperties_Cc":
                    return "CC";
                case "Title_EmailMessageProperties_Subject":
                    return "Subject";
                case "Body_EmailMessageProperties_EntireBody":
                    return "Body";
                case "AttachmentUrl_All_AttachCount":
                    return "AttachmentUrl";
                case "Bcc_SmtpMailProperties_Bcc":
                    return "Bcc";
                case "From_EmailMessageProperties_Sender":
                    return "From";
                default:
                    throw new ArgumentException("Cannot map the property");
            }

        }

        /// <summary>
        /// Maps the old ConflictType text to the new name; unknown or empty values fall back to
        /// "ModifyItems".
        /// </summary>
        private static string GetConflictResolutionType(string oldValue)
        {
            switch (oldValue)
            {
                case "InstantMessaging":
                    return "Interactive";
                case "LookingForNew":
                    return "LookingForNewItems";
                case "Replace":
                    return "Replace";
                case "Ignore":
                    return "IgnoreItems";
                default:
                    return "ModifyItems";
            }
        }

        /// <summary>
        /// Builds the document with a UTF-8 declaration, the root and an empty SiteConnections
        /// element, then adds sites before mappings, since mappings are attached to the SiteUrl
        /// elements the site step creates. AppendListMapping writes the file.
        /// </summary>
        public static void Convert()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            XmlElement xmlPollerRoot = CreatePollerElement(doc);
            doc.AppendChild(xmlPollerRoot);
            XmlElement xmlSites = doc.CreateElement("SiteConnections");
            xmlPollerRoot.AppendChild(xmlSites);

            AppendSiteSettings(doc, xmlPollerRoot);
            AppendListMapping(doc, xmlPollerRoot);
        }

        /// <summary>
        /// Stores value as an attribute named name on node; no child element is created.
        /// </summary>
        private static void AppendNodeValue(XmlElement node, string name, string value)
        {
            node.SetAttribute(name, value);
        }

        /// <summary>
        /// Runs only when both old files exist. Conversion errors are swallowed, and whatever
        /// config file is present is then loaded. When none loads, the old Settings.xml is backed
        /// up and the method returns without saving.
        /// </summary>
        public static void UpgradeOldVersionConfigSettings()
        {
            ConfigurationLogic clogic = new ConfigurationLogic();
            if (!clogic.IsOldConfigExist())
                return;

            try
            {
                Convert();
            }
            catch { }

            // LoadSettings returns null when OutlookIntegrationContent.xml does not exist, for
            // example when Convert threw before writing it.
            OutlookIntegrationSettings settings = clogic.LoadSettings();
            if (settings == null)
            {
                clogic.RenameOldConfigFileName();
                return;
            }

            // Each folder is enriched with server data; any failure for a folder is swallowed, so
            // that folder keeps its converted values and the loop continues.
            ListHelper helper = new ListHelper();
            foreach (SiteSettings site in settings.SiteConnections)
            {
                // Copies the values held in username and password into Username and Password
                // before the settings are saved.
                site.Username = site.username;
                site.Password = site.password;
                foreach (MappingFolderSettings folder in site.MappingFolders)
                {
                    try
                    {
                        // The list is fetched by the ListId carried over from FolderSettings.xml;
                        // its server template decides the ListType.
                        var list = helper.GetList(site, folder.ListId);
                        folder.ListType = OIListType.GetSupportedType(list.ServerTemplate);
                        // An empty URL (no web-level part found) keeps the converted folder URL.
                        string folderFullUrl = getFolderFullUrl(folder.WebUrl, list);
                        if (!string.IsNullOrEmpty(folderFullUrl))
                            folder.FolderFullUrl = folderFullUrl;

                        // The content type is looked up by the mapping's ContentTypeID; a folder
                        // without MailMatadataMapping throws here and falls into the catch.
                        var contenttype = helper.GetListContentType(site, list.ID, folder.MailMatadataMapping.ContentTypeID);
                        foreach (ElriFen.OutlookIntegration.Model.FieldMappingPair fieldMapping in folder.MailMatadataMapping.FieldMapping)
                        {
                            foreach (var metadata in contenttype.Fields)
                            {
                                if (fieldMapping.InternalName == metadata.Name)//There is many case fields that have same displayName
                                {
                                    fieldMapping.ValueType = ConverFieldType(metadata.Type);
                                    fieldMapping.DisplayName = metadata.DisplayName;//Since we have use internalname as key, so change the display name as it's backup
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            // The backup is taken before saving, so IsOldConfigExist is false on the next start
            // and the upgrade does not run again.
            clogic.RenameOldConfigFileName();
            // Records in the saved settings that they were upgraded from the old format.
            settings.UpgradeFrom = "3.*";
            clogic.SaveOrUpdateSettings(settings);
            // Reloads so the running client uses the settings that were just saved.
            ElriFen.OutlookIntegration.UI.ClientContext.Current.ReloadOISettings();
        }

        /// <summary>
        /// Takes the part of the list's default view URL after the web URL: the first segment for
        /// document libraries and the first two for item-based lists. For WebFullUrl "/s",
        /// "/s/Docs/Forms/AllItems.aspx" gives "Docs" and "/s/Lists/Tasks/AllItems.aspx" gives
        /// "Lists/Tasks"; other types give empty.
        /// </summary>
        private static string GetWebLevelUrl(ElriFen.WS.Wrapper.Model.WSList list)
        {
            string webLevelUrl = string.Empty;
            var type = ElriFen.OutlookIntegration.Model.OIListType.GetSupportedType(list.ServerTemplate);
            if (OIListType.IsDocumentLibrary(type))
            {
                // Substring throws when DefaultViewUrl is shorter than WebFullUrl; the upgrade
                // loop's catch absorbs this.
                string tempUrl = list.DefaultViewUrl.Substring(list.WebFullUrl.Length);
                var paths = tempUrl.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (paths.Length > 0)
                    webLevelUrl = paths[0].TrimStart('/');
            }
            else if (OIListType.IsItemBasedList(type))
            {
                string tempUrl = list.DefaultViewUrl.Substring(list.WebFullUrl.Length);
                var paths = tempUrl.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (paths.Length > 1)
                {
                    webLevelUrl = string.Format("{0}/{1}", paths[0], paths[1]).TrimStart('/');
                }
            }

            return webLevelUrl;
        }

        /// <summary>
        /// Joins the folder's web URL, with trailing slashes removed, and the web-level part, e.g.
        /// "/s/" and "Docs" give "/s/Docs"; returns empty when no part was found.
        /// </summary>
        private static string getFolderFullUrl(string webUrl, ElriFen.WS.Wrapper.Model.WSList list)
        {
            string webLevelUrl = string.Empty;
            var tempLevelUrl = GetWebLevelUrl(list);
            if (!string.IsNullOrEmpty(tempLevelUrl))
                webLevelUrl = string.Format("{0}/{1}", webUrl.TrimEnd('/'), tempLevelUrl);
            return webLevelUrl;
        }

        /// <summary>
        /// Maps the service field type to the model value type; a null type and any unlisted type
        /// give Others, and both choice kinds give Choice.
        /// </summary>
        private static ElriFen.OutlookIntegration.Model.FieldValueType ConverFieldType(ElriFen.WS.Wrapper.Model.WSType? wsType)
        {
            if (!wsType.HasValue)
                return OutlookIntegration.Model.FieldValueType.Others;

            switch (wsType.Value)
            {
                case ElriFen.WS.Wrapper.Model.WSType.Bool:
                    return OutlookIntegration.Model.FieldValueType.YesNo;
                case ElriFen.WS.Wrapper.Model.WSType.ChoiceMulti:
                case ElriFen.WS.Wrapper.Model.WSType.Choice:
                    return OutlookIntegration.Model.FieldValueType.Choice;
                case ElriFen.WS.Wrapper.Model.WSType.DateTime:
                    return OutlookIntegration.Model.FieldValueType.DateTime;
                case ElriFen.WS.Wrapper.Model.WSType.Note:
                    return OutlookIntegration.Model.FieldValueType.Note;
                case ElriFen.WS.Wrapper.Model.WSType.Text:
                    return OutlookIntegration.Model.FieldValueType.Text;
                default:
                    return OutlookIntegration.Model.FieldValueType.Others;
            }
        }
    }
}
