/*
 * Shows a site's folders as a TreeView starting at a given web folder and fills nodes lazily from
 * the file system. Each node keeps its loaded flag, physical path and web path in Value.
 * LoadChilds fills a node's children and also their children, so each visible node already knows
 * whether it can expand. The tree is built on the first request and opened down to the preselected
 * folder. Later expansions and selections load more levels, and a selection raises SelectedChanged
 * with the node's folder details.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace TH.FolderPicker
{
    public class FolderTreeView : TreeView
    {
        #region [ Events ]

        public delegate void SelectedChangedEventHandler(object sender, SelectedFolderChangedEventArgs e);
        public event SelectedChangedEventHandler SelectedChanged;
        /// <summary>
        /// Raises SelectedChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnSelectedChanged(SelectedFolderChangedEventArgs e)
        {
            if (this.SelectedChanged != null)
                this.SelectedChanged(this, e);
        }

        #endregion

        private readonly HttpServerUtility server;
        private readonly string rootFolder;
        private readonly string physicalRootFolder;
        private readonly string selectedFolder;
        public FolderTreeView(string startFolder, string selectedFolder)
        {
            // Needs a live HttpContext, because the root web folder is mapped to a physical path
            // here; for example "media" becomes "/media" and then its path on disk.
            this.server = HttpContext.Current.Server;
            this.rootFolder = startFolder ?? "/";
            if (!rootFolder.StartsWith("/")) //always start with a forwardslash
                rootFolder = "/" + rootFolder;
            this.physicalRootFolder = server.MapPath(rootFolder);
            this.selectedFolder = selectedFolder;
            this.ImageSet = TreeViewImageSet.XPFileExplorer;
            this.NodeIndent = 15;
            this.ParentNodeStyle.Font.Bold = false;
            this.HoverNodeStyle.Font.Underline = true;
            this.HoverNodeStyle.ForeColor = System.Drawing.Color.FromArgb(102, 102, 170);
            this.SelectedNodeStyle.BackColor = System.Drawing.Color.FromArgb(181, 181, 181);
            this.SelectedNodeStyle.Font.Underline = false;
            this.SelectedNodeStyle.HorizontalPadding = Unit.Pixel(0);
            this.SelectedNodeStyle.VerticalPadding = Unit.Pixel(0);
            this.NodeStyle.Font.Name = "Tahoma";
            this.NodeStyle.Font.Size = 8;
            this.NodeStyle.ForeColor = System.Drawing.Color.Black;
            this.NodeStyle.HorizontalPadding = Unit.Pixel(2);
            this.NodeStyle.VerticalPadding = Unit.Pixel(2);
            this.NodeStyle.NodeSpacing = Unit.Pixel(0);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Builds the tree only on the first request; postbacks keep the nodes the TreeView
            // already holds.
            if (!this.Page.IsPostBack)
                this.LoadData();
        }

        public void LoadData()
        {
            this.Nodes.Clear();
            // The root node shows "Root" for "/" and shows its web folder otherwise.
            var rootNode = new TreeNode() { Text = this.rootFolder == "/" ? "Root" : this.rootFolder, Value = GetTreeNodeValue(false, this.physicalRootFolder, this.rootFolder) };
            this.Nodes.Add(rootNode);
            LoadChilds(rootNode);
            // Opens the path down to the saved folder and selects it, so that Save keeps that
            // folder when no other node is picked.
            var node = string.IsNullOrEmpty(this.selectedFolder) ? null : rootNode;
            while (node != null && node.GetWebFolder() != this.selectedFolder)
            {
                LoadChilds(node);
                node.Expanded = true;
                // Adding "/" to both sides makes only whole path segments match: for "/media/img"
                // the child "/media" matches but "/med" does not. With no match the loop ends and
                // nothing is selected.
                node = node.ChildNodes.Cast<TreeNode>().FirstOrDefault(childNode => (this.selectedFolder + "/").StartsWith(childNode.GetWebFolder() + "/", StringComparison.Ordinal));
            }
            if (node != null)
                node.Selected = true;
        }


        private static string GetTreeNodeValue(bool childsLoaded, string physicalFolder, string webFolder)
        {
            return string.Format("{0}|{1}|{2}", childsLoaded, physicalFolder, webFolder);
        }

        private static void LoadChilds(TreeNode parentNode)
        {
            // A node's subfolders are read from disk only while its flag says not loaded; the flag
            // set afterwards stops a second read.
            if (!parentNode.ChildsLoaded())
            {
                var directories = Directory.GetDirectories(parentNode.GetPhysicalFolder());
                for (int p = 0; p < directories.Length; p++)
                {
                    string folderName = Path.GetFileName(directories[p]);
                    var treeNode = new TreeNode(folderName, GetTreeNodeValue(false, Path.Combine(parentNode.GetPhysicalFolder(), folderName), GetWebFolder(parentNode.GetWebFolder(), folderName))) { Expanded = false };
                    parentNode.ChildNodes.Add(treeNode);
                }
            }
            // Each child also gets its own subfolders loaded and is then collapsed, so the tree
            // can show an expand sign on folders that have subfolders.
            foreach (TreeNode childNode in parentNode.ChildNodes)
            {
                if (!childNode.ChildsLoaded())
                {
                    var directories = Directory.GetDirectories(childNode.GetPhysicalFolder());
                    for (int p = 0; p < directories.Length; p++)
                    {
                        string folderName = Path.GetFileName(directories[p]);
                        var treeNode = new TreeNode(folderName, GetTreeNodeValue(false, Path.Combine(childNode.GetPhysicalFolder(), folderName), GetWebFolder(childNode.GetWebFolder(), folderName))) { Expanded = false };
                        childNode.ChildNodes.Add(treeNode);
                    }
                    childNode.Value = GetTreeNodeValue(true, childNode.GetPhysicalFolder(), childNode.GetWebFolder());
                    childNode.CollapseAll();
                }
            }
            // Marks the parent loaded only after its children and their children exist.
            parentNode.Value = GetTreeNodeValue(true, parentNode.GetPhysicalFolder(), parentNode.GetWebFolder());
        }

        private static string GetWebFolder(string parentWebFolder, string folderName)
        {
            // Avoids a double slash under the root: "/" with "img" gives "/img", and "/media" with
            // "img" gives "/media/img".
            return parentWebFolder == "/" ? "/" + folderName : parentWebFolder + "/" + folderName;
        }

        protected override void OnTreeNodeExpanded(TreeNodeEventArgs e)
        {
            base.OnTreeNodeExpanded(e);
            // Loads the next level under the expanded node's children.
            LoadChilds(e.Node);
        }

        protected override void OnSelectedNodeChanged(EventArgs e)
        {
            base.OnSelectedNodeChanged(e);
            // Loads the selected node's subfolders before reporting its name, physical path and
            // web path to listeners.
            LoadChilds(this.SelectedNode);

            this.OnSelectedChanged(new SelectedFolderChangedEventArgs()
            {
                FolderName = this.SelectedNode.Text,
                PhysicalFolder = this.SelectedNode.GetPhysicalFolder(),
                WebFolder = this.SelectedNode.GetWebFolder()
            });
        }
    }
}
