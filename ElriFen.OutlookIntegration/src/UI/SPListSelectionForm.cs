/*
 * A modal dialog that lets the user pick a SharePoint list or folder from a lazily loaded tree and
 * writes the choice into a MappingFolderSettings object. Load builds one root Web node per site
 * connection, each with a placeholder "loading" child. Expanding a node whose only child is that
 * placeholder sends the node to one shared BackgroundWorker, which fetches lists and sub-sites, or
 * folders. Its completion handler swaps the placeholder for real child nodes, or turns it into a
 * red error node. Pressing OK copies the selected List or Folder node's data, with derived URLs
 * and a de-duplicated mapping name, into the settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElriFen.Office;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;
using System.Runtime.CompilerServices;
using System.Web;

namespace ElriFen.OutlookIntegration.UI
{
   public class SPListSelectionForm : Form
   {
      private System.ComponentModel.IContainer components = null;
      private Panel panel1;
      private Label label1;
      private TreeView treeView1;
      private Button button0;
      private Button btnCancel;
      private Label label2;
      private Label label3;

      /// <summary>
      /// Order matters: UpdateText reads BrowseMode, so the caller sets it before showing the form,
      /// and the image list must be attached before LoadTreeView assigns image indexes.
      /// </summary>
      private void SPListSelectionForm_Load(object sender, EventArgs e)
      {
         UpdateText();
         InitTreeViewImages();
         LoadTreeView();
      }

      private void UpdateText()
      {
         button0.Text = BrowseMode ? LabelResources.LabelText035() : LabelResources.LabelText033();
         Text = BrowseMode ? LabelResources.LabelText030() : LabelResources.LabelText029();

      }


      /// <summary>
      /// Runs on the worker thread from bw_DoWork. Only connections still at Unknown are probed,
      /// and settings are saved and reloaded only when at least one was probed, so once all
      /// versions are known this does no work.
      /// </summary>
      private void CheckDefaultConnectionSettings()
      {
         bool changed = false;
         foreach (var connection in siteConnections)
         {
            if (connection.Version == SharePointVersion.Unknown)
            {
               OIUtility.DetectSharePointVersion(connection);
               changed = true;
            }
         }
         if (changed)
         {
            ConfigurationLogic logic = new ConfigurationLogic();
            logic.SaveOrUpdateSettings(ClientContext.Current.OISettings);
            ClientContext.Current.ReloadOISettings();
         }
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.Cancel;
      }

      /// <summary>
      /// Null when the parameterless constructor is used; LoadTreeView then shows an empty tree.
      /// </summary>
      private List<SiteSettings> siteConnections;
      /// <summary>
      /// Never created by this form; AssignSelectedNodeToResult writes into it, so the caller must
      /// set MappingFolderSetting before the user can press OK.
      /// </summary>
      private MappingFolderSettings mappingSettings;
      private SiteSettings selectedSiteConnection;

      /// <summary>
      /// Initialize a new instance of the SPListSelectionForm class.
      /// </summary>
      public SPListSelectionForm()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Initialize a new instance of the SPListSelectionForm class with input parameter.
      /// </summary>
      /// <param name="SiteConnections">Specifies the SiteConnections</param>
      public SPListSelectionForm(List<SiteSettings> SiteConnections)
      {
         InitializeComponent();
         this.siteConnections = SiteConnections;
      }

      /// <summary>
      /// Gets or sets the mapping folder settings.
      /// </summary>
      /// <value>The mapping folder settings.</value>
      public MappingFolderSettings MappingFolderSetting
      {
         get { return mappingSettings; }
         set { mappingSettings = value; }
      }

      public SiteSettings SelectedSiteConnection
      {
         get { return selectedSiteConnection; }
         set { selectedSiteConnection = value; }
      }

      /// <summary>
      /// Switches only the OK button caption and the window title, in UpdateText during Load.
      /// </summary>
      private bool browseMode = false;

      public bool BrowseMode
      {
         get { return browseMode; }
         set { browseMode = value; }
      }

      /// <summary>
      /// Set on OK to the connection's SiteUrl, the root of the tree branch, not the URL of the
      /// sub-site that holds the chosen list.
      /// </summary>
      public string SelectedWebUrl = string.Empty;

      /// <summary>
      /// Root nodes are not fetched from the server; each gets a WSWeb built from the connection
      /// URL plus a loading placeholder, so the first expand triggers the real fetch.
      /// </summary>
      private void LoadTreeView()
      {
         if (siteConnections != null)
         {
            foreach (var connection in siteConnections)
            {
               TreeNode rootNode = new TreeNode(connection.SiteUrl);
               int imageIndex = imageHelper.CustomOISiteImageIndex;
               rootNode.ImageIndex = imageIndex;
               rootNode.SelectedImageIndex = imageIndex;
               rootNode.Tag = new TreeNodeData()
               {
                  NodeType = TreeNodeType.Web,
                  Connection = connection,
                  SiteInfo = new WSWeb() { Url = connection.SiteUrl }
               };
               rootNode.Nodes.Add(GetLoadingNode());
               treeView1.Nodes.Add(rootNode);
            }
         }
         this.treeView1.Select();
      }

      /// <summary>
      /// Sub-site nodes take their icon from the connection's version, not from the sub-site
      /// itself; Unknown and any unlisted version get no image.
      /// </summary>
      private int GetImageIndexBySiteType(SharePointVersion version)
      {
         switch (version)
         {
            case SharePointVersion.Unknown:
               return imageHelper.NoImageIndex;
            case SharePointVersion.SharePoint2007:
               return imageHelper.SiteImageIndex;
            case SharePointVersion.SharePoint2010:
               return imageHelper.Site2010ImageIndex;
            default:
               return imageHelper.NoImageIndex;
         }
      }

      /// <summary>
      /// Gets a loading node.
      /// </summary>
      /// <returns></returns>
      private TreeNode GetLoadingNode()
      {
         TreeNode node = new TreeNode(LabelResources.LabelText032());
         TreeNodeData nodeData = new TreeNodeData()
                                 {
            NodeType = TreeNodeType.loading
                                 };
         node.Tag = nodeData;
         node.ImageIndex = imageHelper.NoImageIndex;
         node.SelectedImageIndex = imageHelper.NoImageIndex;
         return node;
      }

      /// <summary>
      ///     Determine if a node is allowed to expand.
      /// </summary>
      private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
      {
         TreeNode node = e.Node;
         if (node != null)
         {
            TreeNodeData nodeData = node.Tag as TreeNodeData;
            // Placeholder and error nodes have no children to show, so expanding them is refused.
            if (nodeData.NodeType == TreeNodeType.Invalid || nodeData.NodeType == TreeNodeType.loading)
            {
               e.Cancel = true;
            }
         }
      }


      /// <summary>
      /// Fill sub nodes.
      /// </summary>
      private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
      {
         TreeNode node = e.Node;
         // A node needs fetching only when its single child is the loading placeholder; nodes
         // already filled, or whose placeholder became an Invalid error node, are left alone, so a
         // failed load is not retried by collapsing and expanding again.
         if (node.Nodes.Count == 1)
         {
            TreeNodeData nodeData = node.FirstNode.Tag as TreeNodeData;
            if (nodeData.NodeType == TreeNodeType.loading)
            {
               // Only one fetch runs at a time. Checked marks a node whose fetch has started; a
               // node that has not started is collapsed so the user can expand it again once the
               // worker is free.
               if (ServiceCaller.IsBusy)
               {
                  if (!node.Checked)
                  {
                     e.Node.Collapse();
                  }
                  return;
               }
               // The placeholder is replaced with a fresh one and the node marked as started
               // before the node is handed to the worker.
               node.Nodes.Clear();
               node.Nodes.Add(GetLoadingNode());
               node.Checked = true;
               ServiceCaller.RunWorkerAsync(node);
            }
         }
      }

      private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
      {
         TreeNode node = treeView1.SelectedNode;
         if (node != null)
         {
            TreeNodeData nodeData = node.Tag as TreeNodeData;
            // Only List and Folder nodes can be mapped; AssignSelectedNodeToResult throws for any
            // other type.
            if (nodeData.NodeType == TreeNodeType.List || nodeData.NodeType == TreeNodeType.Folder)
            {
               this.button0.Enabled = true;
            }
            else
            {
               this.button0.Enabled = false;
            }
         }
      }

      private void button0_Click(object sender, EventArgs e)
      {
         // Any failure while building the result, such as the RootFolder lookup in
         // GetListRelativeUrl, is shown in a message box and the dialog stays open.
         try
         {
            AssignSelectedNodeToResult();
            DialogResult = DialogResult.OK;
         }
         catch (Exception err)
         {
            MessageBox.Show(err.Message, LabelResources.LabelText010(), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }


      /// <summary>
      /// Set the selected node into class given config model.
      /// </summary>
      private void AssignSelectedNodeToResult()
      {
         TreeNode selectedNode = this.treeView1.SelectedNode;
         if (selectedNode != null)
         {
            TreeNodeData nodeData = selectedNode.Tag as TreeNodeData;

            // SelectedSiteConnection must be set before the List branch runs, because
            // GetListRelativeUrl may use it to fetch the list's RootFolder.
            SelectedWebUrl = nodeData.Connection.SiteUrl;
            SelectedSiteConnection = nodeData.Connection;
            if (nodeData.NodeType == TreeNodeType.List)
            {
               WSList listInfo = nodeData.ListInfo;
               mappingSettings.ListId = listInfo.ID;
               mappingSettings.ListName = listInfo.Title;
               mappingSettings.ListType = OIListType.GetSupportedType(listInfo.ServerTemplate);
               mappingSettings.FolderFullUrl = GetListUrl(nodeData.SiteInfo.Url, listInfo);
               mappingSettings.RelativeFolderPath = GetListRelativeUrl(listInfo);
               mappingSettings.MappingFolderName = GetDuplicateMappingFolderName(listInfo.Title);
               mappingSettings.WebId = listInfo.WebId;
               mappingSettings.WebUrl = nodeData.SiteInfo.Url;
               mappingSettings.WebViewUrl = GetListViewUrl(nodeData);
               mappingSettings.IsRootFolder = true;
            }
            else if (nodeData.NodeType == TreeNodeType.Folder)
            {
               WSFolderItem wsFolder = nodeData.FolderInfo;

               // The web part of the server-relative URL is cut off by length. Example:
               // "/sites/a/Shared Documents/A" with WebFullUrl "/sites/a" gives "Shared
               // Documents/A".
               mappingSettings.RelativeFolderPath = wsFolder.ServerRelativeUrl.Substring(nodeData.ListInfo.WebFullUrl.Length).TrimStart(new char[] { '/' });
               mappingSettings.FolderFullUrl = wsFolder.EncodedAbsUrl;
               mappingSettings.ListId = nodeData.ListInfo.ID;
               mappingSettings.ListName = nodeData.ListInfo.Title;
               mappingSettings.ListType = OIListType.GetSupportedType(nodeData.ListInfo.ServerTemplate);
               mappingSettings.MappingFolderName = GetMappingFolderName(selectedNode);
               mappingSettings.WebUrl = nodeData.SiteInfo.Url;
               mappingSettings.WebId = nodeData.ListInfo.WebId;
               mappingSettings.WebViewUrl = GetListViewUrl(nodeData, mappingSettings.RelativeFolderPath);
               mappingSettings.IsRootFolder = false;
            }
            else
            {
               throw new InvalidOperationException(LabelResources.LabelText027());
            }
         }
      }

      private string GetListViewUrl(TreeNodeData nodeData)
      {
         if (!string.IsNullOrEmpty(nodeData.ListInfo.DefaultViewUrl))
         {
            // Substring removes WebFullUrl by length, so DefaultViewUrl is expected to start with
            // it and be at least as long.
            var relatedUrl = nodeData.ListInfo.DefaultViewUrl.Substring(nodeData.ListInfo.WebFullUrl.Length);
            if (!relatedUrl.StartsWith("/"))
            {
               relatedUrl = "/" + relatedUrl;
            }
            return nodeData.SiteInfo.Url.TrimEnd(new char[] { '/' }) + relatedUrl;
         }
         return GetListUrl(nodeData.SiteInfo.Url, nodeData.ListInfo);
      }

      /// <summary>
      /// Same URL as the overload above, with the folder path added as a RootFolder query value.
      /// UrlEncode turns "/" into "%2f" and spaces into "+", so "Shared Documents/A" becomes
      /// "Shared+Documents%2fA".
      /// </summary>
      private string GetListViewUrl(TreeNodeData nodeData, string subFolder)
      {
         if (!string.IsNullOrEmpty(nodeData.ListInfo.DefaultViewUrl))
         {
            var relatedUrl = nodeData.ListInfo.DefaultViewUrl.Substring(nodeData.ListInfo.WebFullUrl.Length);
            if (!relatedUrl.StartsWith("/"))
            {
               relatedUrl = "/" + relatedUrl;
            }
            return nodeData.SiteInfo.Url.TrimEnd(new char[] { '/' }) + relatedUrl + "?RootFolder=" + HttpUtility.UrlEncode(subFolder);
         }
         return GetListViewUrl(nodeData) + "?RootFolder=" + HttpUtility.UrlEncode(subFolder);
      }

      /// <summary>
      /// Gets the mapping folder name.
      /// </summary>
      /// <param name="selectedNode">The selected node.</param>
      /// <returns></returns>
      private string GetMappingFolderName(TreeNode selectedNode)
      {
         string folderName = selectedNode.Text;
         TreeNode parent = selectedNode;
         while (true)
         {
            if (parent.Parent != null)
            {
               parent = parent.Parent;
               folderName = string.Format("{0}/{1}", parent.Text, folderName);
               if ((parent.Tag as TreeNodeData).NodeType == TreeNodeType.List)
               {
                  folderName = GetDuplicateMappingFolderName(folderName);
                  break;
               }
            }
            else
            {
               throw new Exception(LabelResources.LabelText028());
            }
         }

         return folderName;
      }

      /// <summary>
      /// Appends "(2)", "(3)" and so on until the name is free. Example: if "Docs" and "Docs(2)"
      /// are taken, the result is "Docs(3)". An unused name is returned unchanged.
      /// </summary>
      private string GetDuplicateMappingFolderName(string folderName)
      {
         int index = 2;
         string duplicateFolderName = folderName;
         while (CheckDuplicateFolderName(duplicateFolderName))
         {
            duplicateFolderName = folderName + "(" + index++ + ")";
         }

         return duplicateFolderName;
      }

      /// <summary>
      /// Checkes the duplicate folder name.
      /// </summary>
      /// <param name="folderName">Name of the folder.</param>
      /// <returns></returns>
      private bool CheckDuplicateFolderName(string folderName)
      {
         bool result = false;
         foreach (var site in siteConnections)
         {
            foreach (var mappingFolder in site.MappingFolders)
            {
               if (String.Equals(mappingFolder.MappingFolderName, folderName, StringComparison.OrdinalIgnoreCase))
               {
                  result = true;
                  break;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Get the list path relative to its web by given list info instance.
      /// </summary>
      /// <param name="listinfo">Specified the list info.</param>
      /// <returns>
      /// The relative list path.
      /// </returns>
      private string GetListRelativeUrl(WSList listinfo)
      {
         string relativeUrl = string.Empty;

         var listType = OIListType.GetSupportedType(listinfo.ServerTemplate);
         if (!string.IsNullOrEmpty(listinfo.DefaultViewUrl))
         {
            if (OIListType.IsDocumentLibrary(listType))
            {
               relativeUrl = listinfo.DefaultViewUrl.Substring(listinfo.WebFullUrl.Length);
               string[] segments = relativeUrl.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
               // A default view URL with no segments after the web keeps the unsplit remainder,
               // possibly empty or just "/".
               if (segments.Length > 0)
               {
                  relativeUrl = segments[0].TrimStart(new char[] { '/' });
               }
            }
            else if (OIListType.IsItemBasedList(listType))
            {
               relativeUrl = listinfo.DefaultViewUrl.Substring(listinfo.WebFullUrl.Length);
               string[] segments = relativeUrl.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
               if (segments.Length > 1)
               {
                  relativeUrl = string.Format("{0}/{1}", segments[0], segments[1]).TrimStart(new char[] { '/' });
               }
            }
         }
         else
         {
            try
            {
               // The RootFolder is fetched from the server only when missing, and the result is
               // stored back on the list object, so later calls reuse it.
               if (string.IsNullOrEmpty(listinfo.RootFolder))
               {
                  ListHelper listHelper = new ListHelper();
                  WSList detailList = listHelper.GetList(SelectedSiteConnection, listinfo.ID);

                  listinfo.RootFolder = detailList.RootFolder;
               }
               relativeUrl = listinfo.RootFolder.Substring(listinfo.WebFullUrl.Length).TrimStart(new char[] { '/' });
            }
            catch (Exception err)
            {
               // The server or substring failure is wrapped with a localized message and kept as
               // the inner exception.
               throw new Exception(LabelResources.LabelText034(), err);
            }
         }
         return relativeUrl;
      }

      /// <summary>
      /// An empty relative path yields an empty URL rather than just the site URL.
      /// </summary>
      private string GetListUrl(string siteUrl, WSList wslist)
      {
         string listUrl = string.Empty;
         string relativeUrl = GetListRelativeUrl(wslist);
         if (!string.IsNullOrEmpty(relativeUrl))
         {
            listUrl = string.Format("{0}/{1}", siteUrl.TrimEnd(new char[] { '/' }), relativeUrl);
         }
         return listUrl;
      }

      /// <summary>
      /// Set by each background fetch and read by the completion handler to hide that list from the
      /// Web node's children.
      /// </summary>
      private string _DataStorageId = string.Empty;
      private ListTypeImageHelper imageHelper;
      private BackgroundWorker bw;


      /// <summary>
      /// Created on first use with both handlers attached once, so every expand shares one worker
      /// and its IsBusy flag.
      /// </summary>
      public BackgroundWorker ServiceCaller
      {
         get
         {
            if (bw == null)
            {
               bw = new BackgroundWorker();
               bw.DoWork += new DoWorkEventHandler(bw_DoWork);
               bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            }
            return bw;
         }
      }

      private void InitTreeViewImages()
      {
         imageHelper = new ListTypeImageHelper();
         this.treeView1.ImageList = imageHelper.ImageList;
      }

      private void bw_DoWork(object sender, DoWorkEventArgs e)
      {
         // The node passed to RunWorkerAsync comes back in the result, so the completion handler
         // knows which node to fill.
         TreeNode node = e.Argument as TreeNode;
         TreeNodeData nodeData = node.Tag as TreeNodeData;
         SiteSettings connection = nodeData.Connection;
         ListHelper helper = new ListHelper();
         BackgroundWorkerResult result = new BackgroundWorkerResult()
         {
            Node = e.Argument as TreeNode
         };
         // The result is attached before the try block, so even a failing call returns the node
         // along with the error.
         e.Result = result;
         try
         {
            // The version check may call out to each unknown site, save the settings and reload them.
            // Running it here keeps that work off the UI thread, and a failure of it in result.Error.
            // It runs again on every expand, but it only does anything while some connection is
            // still Unknown.
            CheckDefaultConnectionSettings();
            switch (nodeData.NodeType)
            {
               case TreeNodeType.Web:
                  CompareFixParentWebUrl(nodeData.SiteInfo, connection);
                  result.Lists = helper.GetListCollection(connection, nodeData.SiteInfo);
                  // Sub-sites are optional; if they cannot be read, the Web node still shows its
                  // lists.
                  try
                  {
                     result.Webs = helper.GetWebCollection(connection, nodeData.SiteInfo);
                  }
                  catch (Exception)
                  {
                     //ignore the exception if the one does not have the permission to view the webs.
                  }

                  break;
               case TreeNodeType.List:
                  result.Folders = helper.GetWSFolders(connection, node.Text, nodeData.SiteInfo);
                  break;
               case TreeNodeType.Folder:
                  result.Folders = helper.GetWSFolderSubFolders(connection, nodeData.Folder, nodeData.ListInfo.ID);
                  break;
               case TreeNodeType.Invalid:
               case TreeNodeType.loading:
               default:
                  break;
            }
            RegistrationLogic logic = new RegistrationLogic();
            // This lookup runs after the type-specific calls, so its failure also marks the whole
            // expand as failed.
            _DataStorageId = logic.GetDataStorageListId(connection);
         }
         catch (Exception err)
         {
            result.Error = err;
         }
      }

      private static void CompareFixParentWebUrl(WSWeb currentWebInfo, SiteSettings connection)
      {
         //Case: The parent URL of opened SharePoint 2007 site is local host, as getting the web collection in UI, use the same URL of the site in SharePoint 2007 to get the sub sites url in SharePoint 2010
         //as the http handler in SharePoint 2010 site will redirect to the correct url with the virtual server url port, can not get the web collection from the local host url.
         if (connection.SiteUrl != currentWebInfo.Url)
         {
            try
            {
               Uri connectionUri = new Uri(connection.SiteUrl);
               Uri targetWebUri = new Uri(currentWebInfo.Url);
               if (connectionUri.Host != targetWebUri.Host)
               {
                  currentWebInfo.Url = string.Format("{0}://{1}{2}", targetWebUri.Scheme, connectionUri.Host, targetWebUri.PathAndQuery);
               }

            }
            catch { }
         }
      }
      /// <summary>
      /// Executes when BackgroundWorker is completed
      /// The tree view is updated with the lists, sub sites or sub folders of the expanded node.
      /// </summary>
      private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         // e.Result is read only when the worker was not cancelled.
         if (e.Cancelled)
         {
            return;
         }
         if (e.Result != null)
         {
            BackgroundWorkerResult result = e.Result as BackgroundWorkerResult;
            TreeNode rootNode = result.Node;
            // An error is shown in place of the placeholder, which becomes an Invalid node that
            // cannot expand. If the placeholder is gone, processing goes on with whatever results
            // were set.
            if (result.Error != null)
            {
               TreeNode firstNode = rootNode.FirstNode;
               if (firstNode != null && (firstNode.Tag as TreeNodeData).NodeType == TreeNodeType.loading)
               {
                  firstNode.Text = result.Error.Message;
                  firstNode.ForeColor = Color.Red;
                  (firstNode.Tag as TreeNodeData).NodeType = TreeNodeType.Invalid;
                  firstNode.ImageIndex = this.imageHelper.ErrorImageIndex;
                  firstNode.SelectedImageIndex = this.imageHelper.ErrorImageIndex;
                  return;
               }
            }
            TreeNodeData nodeData = rootNode.Tag as TreeNodeData;
            switch (nodeData.NodeType)
            {
               case TreeNodeType.Web:
                  WSLists lists = result.Lists;
                  // The Web branch always removes the placeholder, so a web with no visible lists
                  // or sub-sites ends up with no children.
                  rootNode.FirstNode.Remove();
                  if (lists != null)
                  {
                     foreach (WSList listInfo in lists.Lists)
                     {
                        // A list is shown only if its template is supported, its Hidden text
                        // parses as false, and it is not the data storage list. bool.Parse throws
                        // on text other than true or false.
                        if (OIListType.IsListTypeSupported(listInfo.ServerTemplate)
                           && !bool.Parse(listInfo.Hidden)
                           && !string.Equals(listInfo.ID, _DataStorageId, StringComparison.OrdinalIgnoreCase))
                        {
                           TreeNode node = new TreeNode(listInfo.Title);
                           node.ImageIndex = imageHelper.GetListImageIndex(listInfo.ServerTemplate, nodeData.Connection.Version);
                           node.SelectedImageIndex = imageHelper.GetListImageIndex(listInfo.ServerTemplate, nodeData.Connection.Version);
                           node.Tag = new TreeNodeData()
                           {
                              NodeType = TreeNodeType.List,
                              Connection = nodeData.Connection,
                              SiteInfo = nodeData.SiteInfo,
                              ListInfo = listInfo
                           };
                           // Each new child gets its own placeholder, so it is fetched on its
                           // first expand.
                           node.Nodes.Add(GetLoadingNode());
                           rootNode.Nodes.Add(node);
                        }
                     }
                  }
                  WSWebs webs = result.Webs;
                  if (webs != null)
                  {
                     foreach (var webInfo in webs.Webs)
                     {
                        TreeNode node = new TreeNode(webInfo.Title);
                        node.ImageIndex = GetImageIndexBySiteType(nodeData.Connection.Version);
                        node.SelectedImageIndex = GetImageIndexBySiteType(nodeData.Connection.Version);
                        node.Tag = new TreeNodeData()
                        {
                           NodeType = TreeNodeType.Web,
                           Connection = nodeData.Connection,
                           SiteInfo = webInfo
                        };
                        node.Nodes.Add(GetLoadingNode());
                        rootNode.Nodes.Add(node);
                     }
                  }

                  break;
               case TreeNodeType.List:
                  List<WSFolderItem> rootFolders = result.Folders;
                  // If the folder fetch returned null, the placeholder stays, and the node can be
                  // fetched again on a later expand.
                  if (rootFolders != null)
                  {
                     rootNode.FirstNode.Remove();
                     foreach (WSFolderItem folder in rootFolders)
                     {
                        TreeNode node = new TreeNode(folder.Title);
                        node.ImageIndex = imageHelper.FolderImageIndex;
                        node.SelectedImageIndex = imageHelper.FolderImageIndex;

                        node.Tag = new TreeNodeData()
                        {
                           NodeType = TreeNodeType.Folder,
                           Connection = nodeData.Connection,
                           SiteInfo = nodeData.SiteInfo,
                           ListInfo = nodeData.ListInfo,
                           FolderInfo = folder,
                           FolderUrl = folder.EncodedAbsUrl,
                           Folder = folder.ServerRelativeUrl.TrimStart(new char[] { '/' })
                        };
                        node.Nodes.Add(GetLoadingNode());
                        rootNode.Nodes.Add(node);
                     }
                  }
                  break;
               case TreeNodeType.Folder:
                  List<WSFolderItem> folders = result.Folders;
                  if (folders != null)
                  {
                     rootNode.FirstNode.Remove();
                     foreach (WSFolderItem folder in folders)
                     {
                        TreeNode node = new TreeNode(folder.Title);
                        node.ImageIndex = imageHelper.FolderImageIndex;
                        node.SelectedImageIndex = imageHelper.FolderImageIndex;

                        node.Tag = new TreeNodeData()
                        {
                           NodeType = TreeNodeType.Folder,
                           Connection = nodeData.Connection,
                           SiteInfo = nodeData.SiteInfo,
                           ListInfo = nodeData.ListInfo,
                           FolderInfo = folder,
                           FolderUrl = folder.EncodedAbsUrl,
                           Folder = folder.ServerRelativeUrl.TrimStart(new char[] { '/' })
                        };
                        node.Nodes.Add(GetLoadingNode());
                        rootNode.Nodes.Add(node);
                     }
                  }
                  break;
               case TreeNodeType.Invalid:
               case TreeNodeType.loading:
               default:
                  break;
            }
         }
      }

      /// <summary>
      /// Disposes designer components only when called from Dispose, not from the finalizer, then
      /// lets Form release its own resources.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Layout and text come from the form's resources; the code wires the tree and button events.
      /// btnCancel returns Cancel and is the CancelButton, so Escape closes the dialog, while
      /// button0 is the AcceptButton and returns OK only after a successful assignment.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(SPListSelectionForm));
         this.panel1 = new Panel();
         this.label2 = new Label();
         this.label1 = new Label();
         this.treeView1 = new TreeView();
         this.button0 = new Button();
         this.btnCancel = new Button();
         this.label3 = new Label();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel1
         // 
         this.panel1.BackColor = SystemColors.ControlLightLight;
         this.panel1.Controls.Add(this.label2);
         this.panel1.Controls.Add(this.label1);
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Name = "panel1";
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // treeView1
         // 
         resources.ApplyResources(this.treeView1, "treeView1");
         this.treeView1.HideSelection = false;
         this.treeView1.Name = "treeView1";
         this.treeView1.PathSeparator = "/";
         this.treeView1.BeforeExpand += new TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
         this.treeView1.AfterExpand += new TreeViewEventHandler(this.treeView1_AfterExpand);
         this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
         // 
         // button0
         // 
         resources.ApplyResources(this.button0, "button0");
         this.button0.Name = "button0";
         this.button0.UseVisualStyleBackColor = true;
         this.button0.Click += new EventHandler(this.button0_Click);
         // 
         // btnCancel
         // 
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.DialogResult = DialogResult.Cancel;
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
         // 
         // label3
         // 
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // SPListSelectionForm
         // 
         this.AcceptButton = this.button0;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.CancelButton = this.btnCancel;
         this.Controls.Add(this.label3);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.button0);
         this.Controls.Add(this.treeView1);
         this.Controls.Add(this.panel1);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "SPListSelectionForm";
         this.ShowInTaskbar = false;
         this.Load += new EventHandler(this.SPListSelectionForm_Load);
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
