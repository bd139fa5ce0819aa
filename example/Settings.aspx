<%@ Page Language="C#" %>
<%@ Import Namespace="TH.FolderPicker" %>
<script runat="server">
    // Stands in for the back office's settings screen of data type definition 1.
    private DataType dataType;

    protected override void OnInit(EventArgs e)
    {
        this.dataType = new DataType() { DataTypeDefinitionId = 1 };
        this.editor.Controls.Add(this.dataType.PrevalueEditor.Editor);
        base.OnInit(e);
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        this.dataType.PrevalueEditor.Save();
    }
</script>
<html>
<head runat="server"><title>Folder picker settings</title></head>
<body>
    <form runat="server">
        <asp:ScriptManager runat="server" />
        <asp:PlaceHolder ID="editor" runat="server" />
        <asp:Button ID="save" Text="Save" OnClick="Save_Click" runat="server" />
    </form>
</body>
</html>
