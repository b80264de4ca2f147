/*
 * Shows a dialog where the user picks an upload destination in a tree rooted at the current
 * mapping folder, then stores the resulting upload data on the uploader. Loading checks that a
 * connection and a mapping folder were set, then builds a root node with one placeholder child.
 * Expanding a node whose only child is that placeholder starts a background worker: DoWork asks
 * ListHelper for the subfolders on a worker thread, and RunWorkerCompleted, back on the UI thread,
 * replaces the placeholder with folder nodes or turns it into a red error node. Selection refuses
 * placeholder and error nodes, and the Upload button turns the selected node into the upload
 * target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.WS.Wrapper.Model;

namespace ElriFen.OutlookIntegration.UI
{
    public partial class UploadForm : Form
    {
        #region Fields

        /// <summary>
        /// Receives OperationData when Upload is clicked; only the constructor that takes an
        /// uploader sets it.
        /// </summary>
        private UploadLogic uploader;

        /// <summary>
        /// Created in InitTreeView; InitEmptyNode and the completion handler read its image
        /// indexes, so tree building must run after InitImageHelper.
        /// </summary>
        private ListTypeImageHelper imageHelper;

        /// <summary>
        /// use background worker to call web service.
        /// </summary>
        private BackgroundWorker serviceCaller;


        #endregion

        #region Constructions

        /// <summary>
        /// Leaves uploader null, so clicking Upload on a form built this way has nowhere to store
        /// the data.
        /// </summary>
        public UploadForm()
        {
            InitializeComponent();
        }

        public UploadForm(UploadLogic uploader)
        {
            this.uploader = uploader;
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The caller assigns this and CurrentConnection before showing the form; Load closes the
        /// form if either is null.
        /// </summary>
        public MappingFolderSettings CurrentMappingFolder { get; set; }

        public SiteSettings CurrentConnection { get; set; }

        public string MappingFolderEntryID { get; set; }

        public string MappingFolderName { get; set; }

        public IList ItemsToUpload { get; set; }

        public bool AutoScanItems { get; set; }

        /// <summary>
        /// When null, the remove-after-upload flag keeps whatever BuildUploadData produced; when
        /// set, it overrides that value.
        /// </summary>
        public bool? RemoveSourceItem { get; set; }

        #endregion  // end of properties

        #region Event handlers

        /// <summary>
        /// Runs before the form is shown, so the error message replaces the dialog instead of
        /// showing an empty tree.
        /// </summary>
        private void UploadForm_Load(object sender, EventArgs e)
        {
            if (CurrentConnection == null || CurrentMappingFolder == null)
            {
                MessageBox.Show(LabelResources.LabelText095(), LabelResources.LabelText096(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            else
            {
                this.InitTreeView();
                // The designer starts the form topmost; clearing it after the tree is built leaves
                // it an ordinary window.
                this.TopMost = false;
            }
        }

        /// <summary>
        /// The data is built before DialogResult is set, because setting DialogResult closes a
        /// modal dialog.
        /// </summary>
        private void btn_Upload_Click(object sender, EventArgs e)
        {
            uploader.OperationData = this.GetUploadData();
            DialogResult = DialogResult.OK;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Private Methods
        private UploadData GetUploadData()
        {
            // The items, connection and mapping folder go in first; the target chosen in the tree
            // then overrides the default target.
            UploadData data = OIUtility.BuildUploadData(CurrentConnection, CurrentMappingFolder, ItemsToUpload);
            this.SetUploadTarget(data);
            if (RemoveSourceItem.HasValue)
            {
                data.RemoveSourceAfterUploading = RemoveSourceItem.GetValueOrDefault(false);
            }
            return data;
        }

        /// <summary>
        /// With no selected node the target stays as BuildUploadData left it. A list node maps to
        /// the mapping folder's own URL and path, and a folder node uses the URL and path stored in
        /// its tag. Any other node type throws.
        /// </summary>
        private void SetUploadTarget(UploadData data)
        {
            if (CurrentMappingFolder == null)
            {
                return;
            }

            TreeNode selectedNode = this.treeView_Destination.SelectedNode;
            if (selectedNode != null)
            {
                TreeNodeData tag = selectedNode.Tag as TreeNodeData;
                if (tag.NodeType == TreeNodeType.List)
                {
                    data.TargetFolderFullUrl = CurrentMappingFolder.FolderFullUrl;
                    data.TargetRelativeFolderPath = CurrentMappingFolder.RelativeFolderPath;
                }
                else if (tag.NodeType == TreeNodeType.Folder)
                {
                    data.TargetFolderFullUrl = tag.FolderUrl;
                    data.TargetRelativeFolderPath = tag.Folder;
                }
                else if (tag.NodeType == TreeNodeType.Web)
                {
                    // this is an impossible thing, connection level does not allow upload files
                    throw new Exception(LabelResources.LabelText070());
                }
                else
                {
                    throw new Exception(LabelResources.LabelText070());
                }
            }
        }

        /// <summary>
        /// Created on first use with both handlers wired once, so repeated expansions reuse a
        /// single worker.
        /// </summary>
        public BackgroundWorker ServiceCaller
        {
            get
            {
                if (this.serviceCaller == null)
                {
                    this.serviceCaller = new BackgroundWorker();
                    this.serviceCaller.DoWork += this.serviceCaller_DoWork;
                    this.serviceCaller.RunWorkerCompleted += this.serviceCaller_RunWorkerCompleted;
                }
                return this.serviceCaller;
            }
        }
        #endregion

        #region TreeView
        private void InitImageHelper()
        {
            this.imageHelper = new ListTypeImageHelper();
            this.treeView_Destination.ImageList = this.imageHelper.ImageList;
        }

        /// <summary>
        /// A node whose only child is this placeholder has not loaded its children yet; AfterExpand
        /// relies on that to decide when to call the service.
        /// </summary>
        private TreeNode InitEmptyNode()
        {
            TreeNode tn = new TreeNode(LabelResources.LabelText032());
            TreeNodeData tag = new TreeNodeData();
            tag.NodeType = TreeNodeType.loading;
            tn.Tag = tag;
            tn.ImageIndex = imageHelper.NoImageIndex;
            tn.SelectedImageIndex = imageHelper.NoImageIndex;
            return tn;
        }

        /// <summary>
        /// A root mapping folder becomes a list node with its list-type icon; any other folder
        /// becomes a folder node that carries its relative path and URL. The placeholder child
        /// makes the root expandable.
        /// </summary>
        private void InitTreeView()
        {
            InitImageHelper();
            TreeNode tn = new TreeNode(CurrentMappingFolder.MappingFolderName);
            if (CurrentMappingFolder.IsRootFolder)
            {
                tn.ImageIndex = imageHelper.GetListImageIndex(CurrentMappingFolder.ListType, CurrentConnection.Version);
                tn.SelectedImageIndex = tn.ImageIndex;
                tn.Tag = new TreeNodeData() { NodeType = TreeNodeType.List };
            }
            else
            {
                tn.ImageIndex = imageHelper.FolderImageIndex;
                tn.SelectedImageIndex = imageHelper.FolderImageIndex;
                tn.Tag = new TreeNodeData()
                {
                    NodeType = TreeNodeType.Folder,
                    Folder = CurrentMappingFolder.RelativeFolderPath,
                    FolderUrl = CurrentMappingFolder.FolderFullUrl
                };
            }
            tn.Nodes.Add(InitEmptyNode());
            treeView_Destination.Nodes.Add(tn);
            treeView_Destination.Select(); 
        }

        /// <summary>
        /// Only a node whose single child is a placeholder triggers a load. An error child is
        /// marked Invalid, so a node that failed is not fetched again when expanded.
        /// </summary>
        private void treeView_Destination_AfterExpand(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            if (node.Nodes.Count == 1)
            {
                TreeNode firstNode = node.FirstNode;
                if (firstNode != null && (firstNode.Tag as TreeNodeData).NodeType == TreeNodeType.loading)
                {
                    // The worker runs one job at a time. Collapsing keeps the placeholder in
                    // place, so expanding the node again later retries the load.
                    if (ServiceCaller.IsBusy)
                    {
                        // cancel current expant action
                        e.Node.Collapse();
                        return;
                    }

                    // Swapping in a new placeholder keeps the loading row visible while the worker
                    // runs.
                    node.Nodes.Clear();
                    node.Nodes.Add(InitEmptyNode());
                    ServiceCaller.RunWorkerAsync(node);
                }
            }
        }

        /// <summary>
        /// Cancelling here keeps SelectedNode on a real list or folder node, which SetUploadTarget
        /// depends on.
        /// </summary>
        private void treeView_Destination_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null)
            {
                TreeNodeData tag = node.Tag as TreeNodeData;
                // Placeholder and invalid (error) nodes are not valid targets, so selecting them is
                // refused.
                if (tag.NodeType == TreeNodeType.Invalid || tag.NodeType == TreeNodeType.loading)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The node travels in the result, so the handler updates the tree node that started the
        /// load even if the user has moved elsewhere.
        /// </summary>
        private void serviceCaller_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Result != null)
                {
                    BackgroundWorkerResult result = e.Result as BackgroundWorkerResult;
                    TreeNode node = result.Node;
                    if (result.Error != null)
                    {
                        // Only a placeholder is changed into an error node: red text showing the
                        // exception message, the error icon, and the type Invalid so it cannot be
                        // selected.
                        TreeNode firstNode = node.FirstNode;
                        if (firstNode != null && (node.FirstNode.Tag as TreeNodeData).NodeType == TreeNodeType.loading)
                        {
                            firstNode.Text = result.Error.Message;
                            firstNode.ForeColor = Color.Red;
                            (firstNode.Tag as TreeNodeData).NodeType = TreeNodeType.Invalid;
                            firstNode.ImageIndex = imageHelper.ErrorImageIndex;
                            firstNode.SelectedImageIndex = imageHelper.ErrorImageIndex;
                            return;
                        }
                    }

                    // Example: two returned folders remove the placeholder and add two folder
                    // nodes, each with its own placeholder so it can be expanded later. A null
                    // list only removes the placeholder, leaving the node with no children.
                    List<WSFolderItem> folders = result.Folders;
                    if (folders != null)
                    {
                        node.FirstNode.Remove();
                        foreach (WSFolderItem f in folders)
                        {
                            TreeNode tn = new TreeNode(f.Title);
                            tn.ImageIndex = imageHelper.FolderImageIndex;
                            tn.SelectedImageIndex = imageHelper.FolderImageIndex;
                            tn.Tag = new TreeNodeData() { NodeType = TreeNodeType.Folder, FolderUrl = f.EncodedAbsUrl, Folder = f.ServerRelativeUrl };
                            tn.Nodes.Add(InitEmptyNode());
                            node.Nodes.Add(tn);
                        }
                    }
                    else
                    {
                        node.FirstNode.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads no controls, only the node's tag and the form's
        /// settings.
        /// </summary>
        private void serviceCaller_DoWork(object sender, DoWorkEventArgs e)
        {
            TreeNode node = e.Argument as TreeNode;
            TreeNodeData tag = node.Tag as TreeNodeData;
            ListHelper helper = new ListHelper();
            BackgroundWorkerResult res = new BackgroundWorkerResult();
            res.Node = e.Argument as TreeNode;
            // The result is attached before the service call, so the completion handler gets the
            // node even when the call throws.
            e.Result = res;
            try
            {
                // A list node fetches the list's top folders; a folder node fetches the subfolders
                // of its path with the leading slash removed, so "/a/b" is passed as "a/b". Any
                // other node type leaves Folders null.
                if (tag.NodeType == TreeNodeType.List)
                {
                    res.Folders = helper.GetWSFolders(CurrentConnection, CurrentMappingFolder.ListId, null);
                }
                else if (tag.NodeType == TreeNodeType.Folder)
                {
                    res.Folders = helper.GetWSFolderSubFolders(CurrentConnection, tag.Folder.TrimStart('/'), CurrentMappingFolder.ListId);
                }
            }
            catch (WebException wex)
            {
                // Errors are stored instead of rethrown so that the completion handler can show
                // the message in the tree.
                res.Error = wex;
            }
            catch (Exception ex)
            {
                res.Error = ex;
            }
        }
        #endregion

    }
}
