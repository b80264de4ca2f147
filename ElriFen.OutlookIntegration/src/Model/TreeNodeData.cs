/*
 * A data holder for a tree node: its node type, folder URL and name, owning SiteSettings
 * connection, and web-service site, list and folder objects.
 */
using ElriFen.WS.Wrapper.Model;

namespace ElriFen.OutlookIntegration.Model
{
 public class TreeNodeData
 {
  public TreeNodeType NodeType
  {
   get;
   set;
  }
  public string FolderUrl
  {
   get;
   set;
  }
  public string Folder
  {
   get;
   set;
  }
  public SiteSettings Connection
  {
   get;
   set;
  }
  public WSWeb SiteInfo
  {
   get;
   set;
  }
  public WSList ListInfo
  {
   get;
   set;
  }
  public WSFolderItem FolderInfo
  {
   get;
   set;
  }
 }
}
