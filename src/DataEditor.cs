/*
 * Edits one folder value of a content property: a FolderTreeView rooted at the configured folder
 * lets the user pick a folder, and Save writes the picked node's web path into the IData value.
 * Each pick raises SelectedChanged, which updates the 'selected' label, while the 'saved' label
 * shows the value that is stored.
 */
using System;
using umbraco.interfaces;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TH.FolderPicker
{
    public sealed class DataEditor : PlaceHolder, IDataEditor
    {
        private readonly IData data;
        private readonly FolderTreeView tv;
        private readonly Label lblSavedValue;
        private readonly Label lblActualValue;
        private readonly UpdatePanel up;
        private readonly string rootPath;

        public DataEditor(IData iData, string configuration)
        {
            this.data = iData;
            var value = this.data.Value == null ? null : (string)this.data.Value;
            // An empty configuration becomes null, which FolderTreeView turns into the site root
            // "/".
            this.rootPath = string.IsNullOrEmpty(configuration) ? null : configuration;
            this.lblSavedValue = new Label() { Text = value ?? "" };
            this.lblActualValue = new Label() { Text = value ?? "" };
            // The saved value is passed as the folder to open and select when the tree first
            // loads.
            this.tv = new FolderTreeView(this.rootPath, value) { ID = "fpTreeview", Width = Unit.Pixel(350) };
            this.tv.SelectedChanged += new FolderTreeView.SelectedChangedEventHandler(SelectedChanged);
            this.up = new UpdatePanel();

            
            if (this.Controls != null)
            {
                this.Controls.Add(this.up);
                this.Controls.Add(this.lblActualValue);
                this.Controls.Add(this.lblSavedValue);
                this.Controls.Add(this.tv);
            }
        }

        private void SelectedChanged(object sender, SelectedFolderChangedEventArgs e)
        {
            this.lblActualValue.Text = e.WebFolder;
        }

        public System.Web.UI.Control Editor
        {
            get { return this; }
        }

        public void Save()
        {
            // With no node selected, GetWebFolder returns "" for the null node, so an empty string
            // is stored.
            this.data.Value = this.tv.SelectedNode.GetWebFolder();
            this.lblSavedValue.Text = this.tv.SelectedNode.GetWebFolder();
        }

        public bool ShowLabel
        {
            get { return true; }
        }

        public bool TreatAsRichTextEditor
        {
            get { return false; }
        }

        protected override void OnInit(EventArgs e)
        {
            // Reloads the saved label from the stored value each time the control initialises,
            // using "" for null.
            this.lblSavedValue.Text = this.data.Value == null ? "" : this.data.Value.ToString();
            base.OnInit(e);
        }

        /// <summary>
        /// Writes the labels and the tree in a fixed order with its own HTML around them, instead
        /// of the default child rendering.
        /// </summary>
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            writer.Write("<p><strong>The folder which was saved is: ");
            this.lblSavedValue.RenderControl(writer);
            writer.Write("</strong></p>");
            writer.Write("<p><strong>Your selected folder is: ");
            this.lblActualValue.RenderControl(writer);
            writer.Write("</strong></p>");
            writer.Write("<p><strong>Please select the folder</strong></p>");
            this.tv.RenderControl(writer);
        }
    }
}
