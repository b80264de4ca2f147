/*
 * Holds the XML-serialized integration settings: a list of site connections, each with its own
 * mapping folders, plus a few attribute flags. The lookup helpers scan the folders of every site.
 * RemoveMappingFolder and RemoveSiteConnection detach folders and record them in
 * DeletedMappingFolders, which the serializer ignores and so exists only in memory.
 * DeleteMappingFolder removes a folder without recording it. AllMappingFolders and ShowDebugInfo
 * are computed again on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Model
{
 public class OutlookIntegrationSettings
 {
  public List<SiteSettings> SiteConnections
  {
      get { return site_connections_; }
      set { site_connections_ = value; }
  }

  [System.Xml.Serialization.XmlAttribute]
  public bool KeepTemp { get; set; }

  [System.Xml.Serialization.XmlAttribute]
  public string Debug { get; set; }

  public bool ShowDebugInfo
  {
   // Compares Debug with a resource string using exact, case-sensitive equality.
   get { return Debug == StringResources2.GetString(-565558354); }
  }

  /// <summary>
  /// Whether the settings is upgraded from older version.
  /// If yes, a notation is needed to user.
  /// </summary>
  [System.Xml.Serialization.XmlAttribute]
  public string UpgradeFrom { get; set; }

  [System.Xml.Serialization.XmlIgnore]
  public List<MappingFolderSettings> AllMappingFolders
  {
   get
   {
    // A new list is built on every read, so adding to it or removing from it changes no site,
    // though the folder objects inside are the same instances.
    var all_mapping_folders = new List<MappingFolderSettings>();

    foreach (var site_setting in this.site_connections_)
    {
     all_mapping_folders.AddRange(site_setting.MappingFolders);
    }

    return all_mapping_folders;
   }
  }

  [System.Xml.Serialization.XmlIgnore]
  public List<MappingFolderSettings> DeletedMappingFolders
  {
   get { return deleted_mapping_folders_; }
  }

  [System.Xml.Serialization.XmlIgnore]
  public bool NeedPersist { get; set; }

  /// <summary>
  /// Matches on both entry ID and name; the loops don't stop early, so with several matches only
  /// the last one found is removed, and it is not added to DeletedMappingFolders.
  /// </summary>
  public void DeleteMappingFolder(string name, string entryID)
  {
   SiteSettings site = null;
   MappingFolderSettings folder = null;

   foreach (var site_setting in site_connections_)
   {
    foreach (var folder_setting in site_setting.MappingFolders)
    {
     if (folder_setting.MapiFolderEntryID == entryID && folder_setting.MappingFolderName == name)
     {
      site = site_setting;
      folder = folder_setting;
     }
    }
   }

   if (site != null && folder != null)
   {
    site.MappingFolders.Remove(folder);
   }
  }

  /// <summary>
  /// Both outputs stay null when nothing matches; because the loops run to the end, the last match
  /// across all sites wins.
  /// </summary>
  internal void FindFolderByName(string name, out SiteSettings site, out MappingFolderSettings folder)
  {
   site = null;
   folder = null;

   foreach (SiteSettings t in this.site_connections_)
   {
    foreach (MappingFolderSettings tFolder in t.MappingFolders)
    {
     if (tFolder.MappingFolderName == name)
     {
      site = t;
      folder = tFolder;
     }
    }
   }
  }

  /// <summary>
  /// Same last-match rule as FindFolderByName, keyed on entry ID only.
  /// </summary>
  internal void FindFolderByEntryId(string entryID, out SiteSettings site, out MappingFolderSettings folder)
  {
   site = null;
   folder = null;

   foreach (SiteSettings t in site_connections_)
   {
    foreach (MappingFolderSettings tFolder in t.MappingFolders)
    {
     if (tFolder.MapiFolderEntryID == entryID)
     {
      site = t;
      folder = tFolder;
     }
    }
   }
  }

  /// <summary>
  /// Removes the folder from the first site whose list contains it, records it as deleted and
  /// stops; if no site holds it, nothing changes.
  /// </summary>
  internal void RemoveMappingFolder(MappingFolderSettings setting)
  {
   foreach (SiteSettings site in site_connections_)
   {
    if (site.MappingFolders.Contains(setting))
    {
     site.MappingFolders.Remove(setting);
     deleted_mapping_folders_.Add(setting);
     return;
    }
   }

  }

  internal void RemoveSiteConnection(SiteSettings siteToDelete)
  {
   // The folders are recorded before the site is dropped; the site keeps its own folder list,
   // which holds the same objects.
   this.DeletedMappingFolders.AddRange(siteToDelete.MappingFolders);

   this.SiteConnections.Remove(siteToDelete);
  }

  private List<SiteSettings> site_connections_ = new List<SiteSettings>();
  private List<MappingFolderSettings> deleted_mapping_folders_ = new List<MappingFolderSettings>();

 }
}
