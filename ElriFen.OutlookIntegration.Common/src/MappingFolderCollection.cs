/*
 * Holds the mapped folders of one site and finds them by destination ID or Outlook entry ID,
 * returning the first match or null. The XmlElement attribute on Folders writes each folder as a
 * repeated OutlookMappingFolder element directly under the FolderCollection root, with no wrapping
 * element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [XmlRoot("FolderCollection")]
    public class MappingFolderCollection
    {
        #region Fields
        private OISite site = new OISite();
        private List<MappingFolder> folders = new List<MappingFolder>();
        #endregion

        #region Constructor

        public MappingFolderCollection()
        {

        }

        /// <summary>
        /// Stores the reference as passed, without copying it as MappingFolder's constructor does;
        /// a null site replaces the default OISite.
        /// </summary>
        public MappingFolderCollection(OISite site)
        {
            Site = site;
        }

        #endregion

        #region public methods
        public void Add(MappingFolder mappingFolder)
        {
            folders.Add(mappingFolder);
        }
        /// <summary>
        /// List.Remove takes out the first entry equal to the argument and does nothing when the
        /// argument is absent or null.
        /// </summary>
        public void Delete(MappingFolder mappingFolder)
        {
            folders.Remove(mappingFolder);
        }

        /// <summary>
        /// When no folder has this ID, the lookup returns null and nothing is removed.
        /// </summary>
        public void Delete(string destinationID)
        {
            Delete(GetMappingFolderFromDestinationID(destinationID));
        }

        /// <summary>
        /// Case-sensitive ordinal match on DestinationID; a null or empty ID returns null without
        /// searching.
        /// </summary>
        public MappingFolder GetMappingFolderFromDestinationID(string destinationID)
        {
            MappingFolder mappingFolder = null;
            if (!string.IsNullOrEmpty(destinationID))
            {
                foreach (MappingFolder item in Folders)
                {
                    if (destinationID.Equals(item.DestinationID))
                    {
                        mappingFolder = item;
                        break;
                    }
                }
            }
            return mappingFolder;
        }

        /// <summary>
        /// Same search as the destination lookup, applied to the Outlook EntryID.
        /// </summary>
        public MappingFolder GetMappingFolderFromEntryID(string entryID)
        {
            MappingFolder mappingFolder = null;
            if (!string.IsNullOrEmpty(entryID))
            {
                foreach (MappingFolder item in Folders)
                {
                    if (entryID.Equals(item.EntryID))
                    {
                        mappingFolder = item;
                        break;
                    }
                }
            }
            return mappingFolder;
        }
        #endregion

        #region public properties

        public OISite Site
        {
            get { return site; }
            set { site = value; }
        }

        [XmlElement("OutlookMappingFolder", typeof(MappingFolder))]
        public List<MappingFolder> Folders
        {
            get { return folders; }
            set { folders = value; }
        }

        public int Count
        {
            get { return Folders.Count; }
        }
        #endregion
    }
}
