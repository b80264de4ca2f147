/*
 * Describes one site connection: its URL, account choice, version, farm id and the mapping folders
 * that belong to it. The username and password fields are what the serializer writes as XML
 * attributes. The Username and Password properties are skipped by the serializer: they pass each
 * value through OIUtility.EncryptText when set and OIUtility.ButtonImages when read. Callers
 * therefore use the properties, while the fields hold the transformed text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Model
{
 public class SiteSettings
 {
  [System.Xml.Serialization.XmlAttribute("Username")]
  public string username;

  [System.Xml.Serialization.XmlAttribute("Password")]
  public string password;


  [System.Xml.Serialization.XmlAttribute("Version")]
  public SharePointVersion Version;


  public string SiteUrl
  {
   get { return siteUrl; }
   set { siteUrl = value; }
  }

  public bool SpecifyAccount
  {
   get { return specifyAccount; }
   set { specifyAccount = value; }
  }

  [System.Xml.Serialization.XmlAttribute("FarmId")]
  public string FarmId;

  [System.Xml.Serialization.XmlIgnore]
  public string Username
  {
   get { return OIUtility.ButtonImages(username); }
   // Setting the property overwrites the field, so reading the field directly gives the stored
   // form rather than the text that was assigned.
   set { username = OIUtility.EncryptText(value); }
  }
  [System.Xml.Serialization.XmlIgnore]
  public string Password
  {
   get { return OIUtility.ButtonImages(password); }
   set { password = OIUtility.EncryptText(value); }
  }

  public List<MappingFolderSettings> MappingFolders
  {
   get { return mapping_folders_; }
   set { mapping_folders_ = value; }
  }

  /// <summary>
  /// Returns the first folder whose entry ID matches; gives null when none match or when
  /// MappingFolders was set to null.
  /// </summary>
  public MappingFolderSettings GetMappingFolderSettings(string entryID)
  {
   if (MappingFolders != null)
   {
    foreach (var folder_setting in MappingFolders)
    {
     if (folder_setting.MapiFolderEntryID == entryID)
     {
      return folder_setting;
     }
    }
   }

   return null;
  }
  /// <summary>
  /// Same as GetMappingFolderSettings but matches on name; the first match wins.
  /// </summary>
  public MappingFolderSettings GetMappingFolderSettingsByName(string name)
  {
   if (MappingFolders != null)
   {
    foreach (var folder_setting in MappingFolders)
    {
     if (folder_setting.MappingFolderName == name)
     {
      return folder_setting;
     }
    }
   }

   return null;
  }


  private List<MappingFolderSettings> mapping_folders_ = new List<MappingFolderSettings>();

  private string siteUrl;
  private bool specifyAccount = false;

 }
}
