using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using Microsoft.Office.Core;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>
    /// The add-in keeps its settings under the user's application data and its state in process-wide singletons,
    /// so every test runs in one collection, over a fresh application-data folder per test run.
    /// </summary>
    [CollectionDefinition("AddIn")]
    public class AddInCollection
    {
    }

    public static class Settings
    {
        static Settings()
        {
            string appData = Path.Combine(Path.GetTempPath(), "ElriFen.Client.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ClosedSite = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/sites/team";
            listener.Stop();
        }

        /// <summary>A loopback site whose server is not listening: the add-in's start-up licence check ends with an error status.</summary>
        public static readonly string ClosedSite;

        /// <summary>
        /// Saves one connection to siteUrl (signed in as user/secret, farm known) with a document-library mapping
        /// per name, and makes the add-in read them.
        /// </summary>
        public static OutlookIntegrationSettings Save(string siteUrl, params string[] mappingNames)
        {
            PauseEarlierListener();
            SiteSettings site = new SiteSettings();
            site.SiteUrl = siteUrl;
            site.SpecifyAccount = true;
            site.Username = "user";
            site.Password = "secret";
            site.FarmId = Guid.NewGuid().ToString();
            site.Version = SharePointVersion.SharePoint2010;
            site.MappingFolders = new List<MappingFolderSettings>();
            foreach (string name in mappingNames)
            {
                MappingFolderSettings mapping = new MappingFolderSettings();
                mapping.MappingFolderName = name;
                mapping.ListName = "Shared Documents";
                mapping.ListId = Guid.NewGuid().ToString("B");
                mapping.WebUrl = siteUrl;
                mapping.ListType = SupportedListType.DocumentLibrary;
                site.MappingFolders.Add(mapping);
            }
            return Save(site);
        }

        /// <summary>Saves the connection and its mappings as the settings form does, and makes the add-in read them.</summary>
        public static OutlookIntegrationSettings Save(SiteSettings site)
        {
            OutlookIntegrationSettings settings = new OutlookIntegrationSettings();
            settings.SiteConnections.Add(site);
            new ConfigurationLogic().SaveOrUpdateSettings(settings);
            ClientContext.Current.ReloadOISettings();
            return settings;
        }

        /// <summary>
        /// Pauses the drop-folder listener of the add-in an earlier test started: its timer goes on ticking on the thread
        /// pool, and a tick loads the shared settings, racing the next start-up's own load of them.
        /// </summary>
        public static void PauseEarlierListener()
        {
            ThisAddIn earlier = OfficeIntegration.GetAddIn();
            if (earlier != null && earlier.ProcessManager != null)
            {
                FieldInfo listener = typeof(OIProcessManager).GetField("listener", BindingFlags.NonPublic | BindingFlags.Instance);
                ((MappingFolderListener)listener.GetValue(earlier.ProcessManager)).PauseListen();
            }
        }
    }

    /// <summary>The Office side of the ribbon: counts invalidations.</summary>
    public class RibbonUI : IRibbonUI
    {
        public int Invalidated;

        public void Invalidate()
        {
            Invalidated++;
        }

        public void InvalidateControl(string ControlID)
        {
            Invalidated++;
        }
    }

    /// <summary>A ribbon control as Office passes it to a callback.</summary>
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
        public object Context { get; set; }
        public string Tag { get; set; }
    }
}
