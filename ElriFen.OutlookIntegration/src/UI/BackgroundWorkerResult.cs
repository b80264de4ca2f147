/*
 * Plain container with public fields that groups a TreeNode, webs, lists, folder items and an
 * Exception into one object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElriFen.WS.Wrapper.Model;

namespace ElriFen.OutlookIntegration.UI
{
    public class BackgroundWorkerResult
    {
        public TreeNode Node;
        public WSWebs Webs;
        public WSLists Lists;
        public List<WSFolderItem> Folders;
        public Exception Error;
    }
}
