/*
 * Lets an administrator choose the base folder for the folder picker data type and keeps it as the
 * data type's prevalue in the database. Its tree starts at the site root "/" and preselects the
 * stored folder. The constructor builds the controls at once, so the Configuration query runs when
 * the editor is created. Save replaces the stored prevalue rows with one row holding the picked
 * web folder, which Configuration reads back and DataType hands to DataEditor as its root.
 */
using System;
using System.Linq;
using umbraco.cms.businesslogic.datatype;
using System.Web.UI.WebControls;
using umbraco.interfaces;
using umbraco;
using umbraco.DataLayer;

namespace TH.FolderPicker
{
    public class PrevalueEditor : PlaceHolder, IDataPrevalue
    {
        private readonly BaseDataType dataType;
        private FolderTreeView tv;
        private Label lblSavedValue;
        private Label lblActualValue;

        public PrevalueEditor(BaseDataType baseDataType)
        {
            this.dataType = baseDataType;
            SetupChildControls();
        }

        private void SelectedChanged(object sender, SelectedFolderChangedEventArgs e)
        {
            this.lblActualValue.Text = e.WebFolder;
        }

        private void SetupChildControls()
        {
            // An empty stored configuration becomes null, so the tree opens with nothing
            // preselected.
            var value = string.IsNullOrEmpty(this.Configuration) ? null : this.Configuration;
            this.lblSavedValue = new Label() { Text = value ?? "" };
            this.lblActualValue = new Label() { Text = value ?? "" };
            this.tv = new FolderTreeView("/", value) { ID = "fpTreeview", Width = Unit.Pixel(350) };
            this.tv.SelectedChanged += new FolderTreeView.SelectedChangedEventHandler(SelectedChanged);
            this.Controls.Add(this.lblActualValue);
            this.Controls.Add(this.lblSavedValue);
            this.Controls.Add(this.tv);
        }

        public System.Web.UI.Control Editor
        {
            get { return this; }
        }

        public void Save()
        {
            // Sets the column type by converting the editorControls Ntext member to DBTypes by
            // name, ignoring case.
            this.dataType.DBType = (DBTypes)Enum.Parse(typeof(DBTypes), umbraco.editorControls.DBTypes.Ntext.ToString(), true);
            // Yields "" when no node is selected.
            string value = this.tv.SelectedNode.GetWebFolder();
            this.lblSavedValue.Text = value;
            // Deletes every prevalue row of this data type definition before inserting one, so the
            // definition keeps a single value with sort order 0 and an empty alias.
            SqlHelper.ExecuteNonQuery("delete from cmsDataTypePreValues where datatypenodeid = @dtdefid",
                SqlHelper.CreateParameter("@dtdefid", this.dataType.DataTypeDefinitionId));
            SqlHelper.ExecuteNonQuery("insert into cmsDataTypePreValues (datatypenodeid,[value],sortorder,alias) values (@dtdefid,@value,0,'')",
                SqlHelper.CreateParameter("@dtdefid", this.dataType.DataTypeDefinitionId),
                SqlHelper.CreateParameter("@value", value));
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            writer.Write("<p><strong>The folder which was saved is: ");
            this.lblSavedValue.RenderControl(writer);
            writer.Write("</strong></p>");
            writer.Write("<p><strong>Your actual selected folder is: ");
            this.lblActualValue.RenderControl(writer);
            writer.Write("</strong></p>");
            writer.Write("<p><strong>Please select the base folder</strong></p>");
            this.tv.RenderControl(writer);
        }

        public string Configuration
        {
            get 
            {
                // ExecuteScalar returns the value column of the first matching row; when there is
                // no row, the code below returns "".
                var value = SqlHelper
                                .ExecuteScalar<object>("select value from cmsDataTypePreValues where datatypenodeid = @datatypenodeid",
                                                        SqlHelper.CreateParameter("@datatypenodeid", this.dataType.DataTypeDefinitionId));
                return value == null ? "" : value.ToString();
            }
        }

        private static ISqlHelper SqlHelper
        {
            get { return umbraco.BusinessLogic.Application.SqlHelper; }
        }
    }
}
