// Stand-in for Outlook's explorer window (Outlook cannot run here): the ribbon the add-in describes (buttons and
// dynamic menus calling its callbacks by name), or the Outlook 2007 menu bar; the mailbox's folders, the current
// folder's items (the selection is the explorer's Selection), the selected mail's attachments, context menus, and
// "Move to folder".
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    /// <summary>
    /// Shows a window that imitates an Outlook explorer: a toolbar built from the add-in's ribbon
    /// XML (or, when no ribbon object is given, a drop-down of the explorer's menu bar), a tree of
    /// every store's folders, the current folder's items and the attachments of a single selected
    /// item. Selecting rows copies them into the explorer's Selection or AttachmentSelection, which
    /// ribbon and context-menu callbacks then receive as their control's Context. Callbacks are
    /// found by name through reflection on the ribbon object and invoked with those controls. A
    /// one-second timer redraws the item list whenever the current folder's item count differs from
    /// the count last shown.
    /// </summary>
    public class HostWindow : Form, IRibbonUI
    {
        private readonly Microsoft.Office.Interop.Outlook.Application outlook;
        private readonly object ribbon;
        private XElement customUI;
        private readonly ToolStrip ribbonBar = new ToolStrip();
        private readonly TreeView folderTree = new TreeView();
        private readonly ListView itemList = new ListView();
        private readonly ListView attachmentList = new ListView();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly Timer watch = new Timer();
        private int shownCount = -1;

        public HostWindow(Microsoft.Office.Interop.Outlook.Application outlook, IRibbonExtensibility ribbon)
        {
            this.outlook = outlook;
            this.ribbon = ribbon;
            Text = "Outlook (stand-in) " + outlook.Version;
            Size = new Size(1200, 700);
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            SplitContainer right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            Load += delegate { split.SplitterDistance = 260; right.SplitterDistance = 380; };
            folderTree.Dock = DockStyle.Fill;
            folderTree.HideSelection = false;
            folderTree.AfterSelect += delegate { SelectFolder(folderTree.SelectedNode.Tag as MAPIFolder); };
            SetUpList(itemList, "Subject", "From", "Sent");
            itemList.SelectedIndexChanged += delegate { ItemsSelected(); };
            itemList.ContextMenuStrip = new ContextMenuStrip();
            itemList.ContextMenuStrip.Opening += delegate { FillItemMenu(itemList.ContextMenuStrip); };
            SetUpList(attachmentList, "Attachment", "Type", "");
            attachmentList.SelectedIndexChanged += delegate { AttachmentsSelected(); };
            attachmentList.ContextMenuStrip = new ContextMenuStrip();
            attachmentList.ContextMenuStrip.Opening += delegate { FillContextMenu(attachmentList.ContextMenuStrip.Items, "ContextMenuAttachments", delegate { return outlook.ActiveExplorer().AttachmentSelection; }); };
            split.Panel1.Controls.Add(folderTree);
            right.Panel1.Controls.Add(itemList);
            right.Panel2.Controls.Add(attachmentList);
            split.Panel2.Controls.Add(right);
            StatusStrip status = new StatusStrip();
            status.Items.Add(statusLabel);
            Controls.Add(split);
            Controls.Add(ribbonBar);
            Controls.Add(status);
            if (ribbon != null)
            {
                LoadRibbon(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            }
            else
            {
                ToolStripDropDownButton menus = new ToolStripDropDownButton("Menu bar");
                menus.DropDownItems.Add("");
                menus.DropDownOpening += delegate { FillCommandBars(menus, outlook.ActiveExplorer().CommandBars.ActiveMenuBar.Controls); };
                ribbonBar.Items.Add(menus);
            }
            ribbonBar.Items.Add(new ToolStripButton("Refresh view", null, delegate { RefreshFolders(); }));
            RefreshFolders();
            // Items that arrive or leave (drop folders, moves by the add-in) show up within a second.
            watch.Interval = 1000;
            watch.Tick += delegate { if (CurrentFolder() != null && CurrentFolder().Items.Count != shownCount) { ShowItems(); } };
            watch.Start();
        }

        #region Ribbon

        private void LoadRibbon(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }
            customUI = XElement.Parse(xml);
            foreach (XElement group in customUI.Descendants(customUI.Name.Namespace + "group"))
            {
                ribbonBar.Items.Add(new ToolStripLabel((string)group.Parent.Attribute("idMso") + "/" + (string)group.Attribute("label") + ":"));
                foreach (XElement control in group.Elements())
                {
                    ribbonBar.Items.Add(CreateItem(control, delegate { return outlook.ActiveExplorer(); }, true));
                }
                ribbonBar.Items.Add(new ToolStripSeparator());
            }
            string onLoad = (string)customUI.Attribute("onLoad");
            if (onLoad != null)
            {
                Call(onLoad, this);
            }
        }

        /// <summary>A button calls its onAction; a (dynamic) menu fills itself when opened, from getContent.</summary>
        private ToolStripItem CreateItem(XElement control, Func<object> context, bool onBar)
        {
            string id = (string)control.Attribute("id");
            // Only the static label attribute is read, falling back to the id; getLabel and the
            // other get callbacks that Office would call for a control are ignored here.
            string label = (string)control.Attribute("label") ?? id;
            if (control.Name.LocalName == "button")
            {
                string onAction = (string)control.Attribute("onAction");
                string tag = (string)control.Attribute("tag");
                EventHandler click = delegate { Call(onAction, new HostRibbonControl(id, tag, context())); };
                return onBar ? (ToolStripItem)new ToolStripButton(label, null, click) : new ToolStripMenuItem(label, null, click);
            }
            ToolStripDropDownItem menu = onBar ? (ToolStripDropDownItem)new ToolStripDropDownButton(label) : new ToolStripMenuItem(label);
            menu.DropDownItems.Add("");
            menu.DropDownOpening += delegate
            {
                menu.DropDownItems.Clear();
                XElement content = control;
                string getContent = (string)control.Attribute("getContent");
                if (getContent != null)
                {
                    // getContent is called again on every opening here, whereas Office keeps a
                    // dynamic menu's content until the control is invalidated or the menu asks for
                    // fresh content on each drop.
                    string xml = Call(getContent, new HostRibbonControl(id, null, context())) as string;
                    content = string.IsNullOrEmpty(xml) ? new XElement("menu") : XElement.Parse(xml);
                }
                foreach (XElement child in content.Elements())
                {
                    menu.DropDownItems.Add(CreateItem(child, context, false));
                }
            };
            return menu;
        }

        private void FillContextMenu(ToolStripItemCollection items, string idMso, Func<object> context)
        {
            items.Clear();
            if (customUI == null)
            {
                return;
            }
            foreach (XElement menu in customUI.Descendants(customUI.Name.Namespace + "contextMenu"))
            {
                if ((string)menu.Attribute("idMso") == idMso)
                {
                    foreach (XElement control in menu.Elements())
                    {
                        items.Add(CreateItem(control, context, false));
                    }
                }
            }
        }

        private object Call(string callback, params object[] args)
        {
            try
            {
                object result = ribbon.GetType().GetMethod(callback).Invoke(ribbon, args);
                statusLabel.Text = callback;
                return result;
            }
            catch (System.Exception ex)
            {
                System.Exception shown = ex is TargetInvocationException ? ex.InnerException : ex;
                statusLabel.Text = callback + ": " + shown.Message;
                Console.Error.WriteLine(callback + ": " + shown);
                return null;
            }
        }

        public void Invalidate()
        {
            // Unlike Office, where Invalidate makes the ribbon query its callbacks again, this
            // only rebuilds the folder tree and item list, so ribbon items keep what they showed
            // when first loaded.
            BeginInvoke(new MethodInvoker(RefreshFolders));
        }

        /// <summary>Outlook 2007: the menu bar's controls; a button click runs the add-in's Click handler.</summary>
        private void FillCommandBars(ToolStripDropDownItem menu, CommandBarControls controls)
        {
            menu.DropDownItems.Clear();
            foreach (CommandBarControl control in controls)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(control.Caption);
                CommandBarPopup popup = control as CommandBarPopup;
                if (popup != null)
                {
                    FillCommandBars(item, popup.Controls);
                }
                else
                {
                    item.Click += delegate { control.Execute(); };
                }
                menu.DropDownItems.Add(item);
            }
        }

        #endregion

        #region Mailbox

        private static void SetUpList(ListView list, params string[] columns)
        {
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            foreach (string column in columns)
            {
                list.Columns.Add(column, 220);
            }
        }

        private MAPIFolder CurrentFolder()
        {
            return outlook.ActiveExplorer().CurrentFolder;
        }

        private void RefreshFolders()
        {
            folderTree.BeginUpdate();
            folderTree.Nodes.Clear();
            foreach (Store store in outlook.Session.Stores)
            {
                MAPIFolder root = store.GetRootFolder();
                TreeNode node = folderTree.Nodes.Add(root.Name + " (" + store.DisplayName + ")");
                node.Tag = root;
                AddFolders(node, root);
                node.ExpandAll();
            }
            folderTree.EndUpdate();
            ShowItems();
        }

        private static void AddFolders(TreeNode parent, MAPIFolder folder)
        {
            foreach (MAPIFolder child in folder.Folders)
            {
                TreeNode node = parent.Nodes.Add(child.Name);
                node.Tag = child;
                AddFolders(node, child);
            }
        }

        private void SelectFolder(MAPIFolder folder)
        {
            if (folder != null && folder != CurrentFolder())
            {
                outlook.ActiveExplorer().SelectFolder(folder);
                ShowItems();
            }
        }

        private void ShowItems()
        {
            MAPIFolder folder = CurrentFolder();
            itemList.Items.Clear();
            attachmentList.Items.Clear();
            shownCount = folder.Items.Count;
            foreach (object item in folder.Items)
            {
                OutlookItem mail = (OutlookItem)item;
                itemList.Items.Add(new ListViewItem(new string[] { mail.Subject, mail.SenderName, mail.SentOn.ToString() }) { Tag = mail });
            }
            Text = "Outlook (stand-in) " + outlook.Version + " - " + folder.FolderPath;
        }

        private void ItemsSelected()
        {
            Explorer explorer = outlook.ActiveExplorer();
            explorer.ClearSelection();
            attachmentList.Items.Clear();
            foreach (ListViewItem row in itemList.SelectedItems)
            {
                explorer.AddToSelection(row.Tag);
            }
            if (itemList.SelectedItems.Count == 1)
            {
                foreach (Attachment attachment in ((OutlookItem)itemList.SelectedItems[0].Tag).Attachments)
                {
                    attachmentList.Items.Add(new ListViewItem(new string[] { attachment.FileName, attachment.Type.ToString(), "" }) { Tag = attachment });
                }
            }
        }

        private void AttachmentsSelected()
        {
            ArrayList selected = new ArrayList();
            foreach (ListViewItem row in attachmentList.SelectedItems)
            {
                selected.Add(row.Tag);
            }
            outlook.ActiveExplorer().AttachmentSelection = new AttachmentSelection((Attachment[])selected.ToArray(typeof(Attachment)));
        }

        /// <summary>The add-in's item context menu (one item or several), then "Move to folder".</summary>
        private void FillItemMenu(ContextMenuStrip menu)
        {
            FillContextMenu(menu.Items, itemList.SelectedItems.Count > 1 ? "ContextMenuMultipleItems" : "ContextMenuMailItem", delegate { return outlook.ActiveExplorer().Selection; });
            ToolStripMenuItem move = new ToolStripMenuItem("Move to folder");
            foreach (TreeNode node in folderTree.Nodes)
            {
                AddMoveTargets(move, node);
            }
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(move);
        }

        private void AddMoveTargets(ToolStripMenuItem move, TreeNode node)
        {
            MAPIFolder folder = (MAPIFolder)node.Tag;
            move.DropDownItems.Add(folder.FolderPath, null, delegate
            {
                foreach (object item in outlook.ActiveExplorer().Selection)
                {
                    ((OutlookItem)item).Move(folder);
                }
                ShowItems();
            });
            foreach (TreeNode child in node.Nodes)
            {
                AddMoveTargets(move, child);
            }
        }

        #endregion

        private class HostRibbonControl : IRibbonControl
        {
            public HostRibbonControl(string id, string tag, object context)
            {
                Id = id;
                Tag = tag;
                Context = context;
            }

            public string Id { get; private set; }
            public string Tag { get; private set; }
            public object Context { get; private set; }
        }
    }
}
