<%@ Page Language="C#" %>
<%@ Import Namespace="VdcCommon.Interfaces" %>
<%@ Import Namespace="VdcCommon.VdcQueries" %>
<script runat="server">
    // The VMs as the backend lists them (VdcFrontend's search query, through TalmeNo's ActionsGeneral);
    // Default.aspx?search=name%3Dweb* narrows the search.
    object LoadDesktops()
    {
        VdcQueryReturnValue result = global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcQueryType.Search, new SearchParameters("Vms: " + Request.QueryString["search"], SearchType.VM));
        if (result == null || !result.Succeeded)
        {
            lblLast.Text = "The backend gave no VMs";
            return null;
        }
        return result.ReturnValue;
    }

    void BindGrid()
    {
        grid.DataSource = LoadDesktops();
        grid.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindGrid();
            ddl.Items.Add(new ListItem("All desktops", "all"));
            ddl.Items.Add(new ListItem("Running", "up"));
            ddl.Items.Add(new ListItem("Stopped", "down"));
            ddl.SelectedIndex = 0;
        }
    }

    protected void grid_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        grid.PageIndex = e.NewPageIndex;
        BindGrid();
    }

    protected void toolbar_ItemClick(object sender, ToolbarEventArgs e)
    {
        lblLast.Text = "Action: " + e.ActionName;
        if (e.ActionName == "New")
            dlg.Show();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
  <meta charset="utf-8" />
  <title>Desktops</title>
  <style type="text/css">
    .selected { background: #cde; } .ddlList { list-style: none; margin: 0; padding: 2px; border: 1px solid #888; background: #fff; }
    .ddlItem { padding: 1px 6px; cursor: pointer; } .ddlItemHover { background: #cde; }
    #pager a { padding: 0 3px; } #pager a.current { font-weight: bold; }
    .modalBg { background: #000; opacity: .3; } #dlg { background: #fff; border: 1px solid #444; padding: 8px; }
  </style>
</head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="sm" runat="server" />
  <q:ListActionProvider ID="actions" runat="server">
    <Actions>
      <q:ActionNew />
      <q:ActionEdit />
      <q:ActionDelete />
    </Actions>
  </q:ListActionProvider>
  <q:ListToolbar ID="toolbar" runat="server" ActionProviderID="actions" OnItemClick="toolbar_ItemClick">
    <q:ToolbarNewItem ID="tbNew" runat="server" />
    <q:ToolbarSeparatorItem ID="tbSep" runat="server" />
    <q:ToolbarEditItem ID="tbEdit" runat="server" />
    <q:ToolbarDeleteItem ID="tbDelete" runat="server" />
  </q:ListToolbar>
  <br style="clear:both" />
  <q:QDropDownList ID="ddl" runat="server" ListCssClass="ddlList" ItemCssClass="ddlItem" HighlightedItemCssClass="ddlItemHover" />
  <q:QGridView ID="grid" runat="server" AutoGenerateColumns="false" DataKeyNames="vm_guid" AllowPaging="true"
      PageSize="5" PagerID="pager" SelectedRowCssClass="selected" OnPageIndexChanging="grid_PageIndexChanging">
    <Columns>
      <asp:BoundField DataField="vm_name" HeaderText="Name" />
      <asp:BoundField DataField="status" HeaderText="Status" />
      <asp:BoundField DataField="run_on_vds_name" HeaderText="Host" />
    </Columns>
  </q:QGridView>
  <q:QGridPager ID="pager" runat="server">
    <FirstItemTemplate><asp:HyperLink runat="server" Text="&laquo;" /></FirstItemTemplate>
    <PrevItemTemplate><asp:HyperLink runat="server" Text="&lsaquo;" /></PrevItemTemplate>
    <ItemTemplate><asp:HyperLink runat="server" /></ItemTemplate>
    <CurrentItemTemplate><asp:HyperLink runat="server" CssClass="current" /></CurrentItemTemplate>
    <NextItemTemplate><asp:HyperLink runat="server" Text="&rsaquo;" /></NextItemTemplate>
    <LastItemTemplate><asp:HyperLink runat="server" Text="&raquo;" /></LastItemTemplate>
  </q:QGridPager>
  <q:QGridCounter ID="counter" runat="server" GridID="grid" Text="{0} selected" />
  <asp:Label ID="lblLast" runat="server" />
  <q:Dialog ID="dlg" runat="server" Title="New desktop" TitlePlaceHolderID="phTitle" ContentPlaceHolderID="phContent"
      OkButtonID="btnOk" CancelButtonID="btnCancel" BackgroundCssClass="modalBg" OkButtonText="Create" CancelButtonText="Cancel">
    <Frame>
      <h3><asp:PlaceHolder ID="phTitle" runat="server" /></h3>
      <asp:PlaceHolder ID="phContent" runat="server" />
      <q:QButton ID="btnOk" runat="server" /><q:QButton ID="btnCancel" runat="server" />
    </Frame>
    <Content>
      Name: <asp:TextBox ID="txtName" runat="server" MaxLength="40" />
      <ajaxToolkit:FilteredTextBoxExtender ID="ftName" runat="server" TargetControlID="txtName" FilterType="Custom" ValidChars="abcdefghijklmnopqrstuvwxyz0123456789-." />
    </Content>
  </q:Dialog>
</form>
</body>
</html>
